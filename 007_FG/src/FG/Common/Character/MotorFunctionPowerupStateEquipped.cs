/*
 * Waits with a powerup equipped and turns activation requests into transitions. It drops to
 * inactive when nothing is set, enters the use state when a requested use passes CanUsePowerup,
 * and otherwise denies the request and clears it. Without a request, it signals on each update
 * that a powerup cancelled automatically can be used again, until MotorFunctionPowerup clears the
 * flag.
 */
using System;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    public class MotorFunctionPowerupStateEquipped : MotorFunctionState
    {
        private MotorFunctionPowerup _powerupMotorFunction;
        private MotorTaskActivatePowerup _motorTaskActivatePowerup;

        public event Action OnPowerupUseDenied;
        public event Action OnPowerupEquipped;

        public event Action OnCancelledPowerupAvailable;

        private static readonly int _powerupUseState = GetID<MotorFunctionPowerupStateUse>();

        protected override void Init()
        {
            base.Init();
            _powerupMotorFunction = this.GetMotorFunction<MotorFunctionPowerup>();
            _motorTaskActivatePowerup = this.GetTask<MotorTaskActivatePowerup>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            OnPowerupEquipped?.Invoke();
        }

        public override int UpdateState()
        {
            PowerupInstance equippedData = _powerupMotorFunction.EquippedPowerupData;

            if (!equippedData.IsSet())
            {
                // Reached, for example, after UpdatePowerupData applies a snapshot with InvalidId,
                // which clears the powerup.
                return InactiveStateID();
            }

            if (_motorTaskActivatePowerup.isRequested)
            {
                float currentTime = MotorAgent.GameState.SimulationTime;

                if (_powerupMotorFunction.CanUsePowerup(currentTime))
                {
                    return _powerupUseState;
                }

                if (DetailedLogs)
                {
                    GDbg.DebugLog(
                        $"[{nameof(MotorFunctionPowerupStateEquipped)}] Player Requested to use the powerup [{equippedData.GetPowerup().DisplayName}]" +
                        $",but CanUse() verification failed. Clear task.");
                }

                OnPowerupUseDenied?.Invoke();
                // Clearing the denied request stops it from being denied again on every following
                // update.
                MotorAgent.QueueClearMotorTaskRequest(_motorTaskActivatePowerup);
            }
            else
            {
                if (_powerupMotorFunction.HasPowerupBeenAutoCancelled &&
                    _powerupMotorFunction.CanUsePowerup(MotorAgent.GameState.SimulationTime))
                {
                    OnCancelledPowerupAvailable?.Invoke();
                }
            }

            return base.UpdateState();
        }
    }
}
