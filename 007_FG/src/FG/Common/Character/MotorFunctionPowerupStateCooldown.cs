/*
 * Holds the character in cooldown after a powerup use. It returns to equipped when the powerup has
 * no cooldown, when the cooldown has elapsed, or when a different powerup gets equipped. While
 * cooling down it rejects activation requests by raising OnPowerupUseDenied and clearing the
 * request, and MotorFunctionPowerup forwards both of this state's events.
 */
using System;
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    public class MotorFunctionPowerupStateCooldown : MotorFunctionState
    {
        public event Action OnPowerupUseDenied;
        public event Action OnPowerupCooldownStarted;

        private MotorFunctionPowerup _powerupMotorFunction;
        private MotorTaskActivatePowerup _motorTaskActivatePowerup;
        private PowerupSO _powerup;
        /// <summary>
        /// Computed once in Begin from the recorded end time, so it does not move when time is
        /// spent in this state.
        /// </summary>
        private float _endCooldownTime;

        protected override void Init()
        {
            base.Init();
            _powerupMotorFunction = this.GetMotorFunction<MotorFunctionPowerup>();
            _motorTaskActivatePowerup = this.GetTask<MotorTaskActivatePowerup>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            _powerup = _powerupMotorFunction.EquippedPowerupData.GetPowerup();
            // For example, a powerup that ended at 20.0 s with a 5 s cooldown stays in cooldown
            // until the simulation time passes 25.0 s. A set powerup is required here, since its
            // Cooldown is read unconditionally.
            _endCooldownTime = _powerupMotorFunction.PowerupEndTime + _powerup.Cooldown;
            OnPowerupCooldownStarted?.Invoke();
        }

        public override int UpdateState()
        {
            if (!_powerup.HasCooldown)
            {
                return _powerupEquippedState;
            }

            if (MotorAgent.GameState.SimulationTime > _endCooldownTime)
            {
                return _powerupEquippedState;
            }

            PowerupInstance equippedPowerupInstance = _powerupMotorFunction.EquippedPowerupData;
            // An unset instance does not trigger the switch; only a set powerup of a different
            // type does.
            if (equippedPowerupInstance.IsSet() && !equippedPowerupInstance.IsSameType(_powerup))
            {
                return _powerupEquippedState;
            }

            if (_motorTaskActivatePowerup.isRequested)
            {
                OnPowerupUseDenied?.Invoke();
                // The request is cleared so it does not fire later once the cooldown ends.
                MotorAgent.QueueClearMotorTaskRequest(_motorTaskActivatePowerup);
            }

            return base.UpdateState();
        }

        public override void End(int nextState)
        {
            base.End(nextState);
            _powerup = null;
        }

        private static readonly int _powerupEquippedState = GetID<MotorFunctionPowerupStateEquipped>();
    }
}
