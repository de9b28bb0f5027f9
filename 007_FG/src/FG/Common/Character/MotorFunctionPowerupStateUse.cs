/*
 * Runs a character's powerup "use" state inside the motor state machine. On Begin, the locally
 * controlled agent or the game server activates the equipped powerup at the use time recorded on
 * the activation task, and notes how far the simulation has already moved past that time. Each
 * UpdateState then either falls back to the inactive state, waits for server confirmation, or
 * leaves for the inactive, cooldown or equipped state. It leaves on a teleport, a renewed press,
 * an auto-cancel from the powerup, or an expired duration. End finishes the active powerup and
 * queues a clear of the activation task. Begin subscribes to the character's teleport event and
 * End unsubscribes, so the two must stay paired.
 */
using FG.Common.Utils;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionPowerupStateUse : MotorFunctionPowerupStateConfirm
    {
        /// <summary>
        /// Holds the result of UseEquippedPowerup from Begin and is reset in End. While it is
        /// false, UpdateState returns the inactive state before any other check.
        /// </summary>
        private bool _successfulUse = false;
        /// <summary>
        /// Set only by CancelActivePowerup. End reads it to choose _cancelTime instead of the
        /// current simulation time as the powerup's end time.
        /// </summary>
        private bool _isCancelled = false;
        
        /// <summary>
        /// Seconds of local time in this state before a new activation request counts as a cancel;
        /// a request made earlier is ignored by UpdateState.
        /// </summary>
        private const float MinTimeToCancel = 0.75f;

        private MotorFunctionPowerup _powerupMotorFunction;
        private MotorTaskActivatePowerup _motorTaskActivatePowerup;
        /// <summary>
        /// Simulation time handed to the powerup on cancel. A button cancel takes it from the
        /// task's use time, and an auto-cancel takes it from the current simulation time.
        /// </summary>
        private float _cancelTime;
        private float _clientTriggerTime;
        /// <summary>
        /// Lag between the client's use time and the simulation time when Begin ran; it is
        /// subtracted from the duration. Example: duration 5, use time 10.0, simulation 10.3 gives
        /// 0.3, so the state times out after 4.7 seconds.
        /// </summary>
        private float _clientTriggerTimeDif;
        /// <summary>
        /// A negative value means the powerup has no time limit, so UpdateState skips the duration
        /// check.
        /// </summary>
        private float _powerupDuration;
        
        public float CurrentUsePowerupDuration => _powerupDuration;

        /// <summary>
        /// Set by OnTeleport and cleared in Begin, so each use starts untouched by earlier
        /// teleports.
        /// </summary>
        private bool _hasTeleported = false;
        private static readonly int _powerupEquippedState = MotorFunctionState.GetID<MotorFunctionPowerupStateEquipped>();
        private static readonly int _powerupCooldownState = MotorFunctionState.GetID<MotorFunctionPowerupStateCooldown>();

        public event System.Action OnPowerupUnEquipped;

        public MotorFunctionPowerupStateUse() : base(false, false, false, false)
        {
        }

        protected override void Init()
        {
            base.Init();

            _powerupMotorFunction = GetMotorFunction<MotorFunctionPowerup>();
            _motorTaskActivatePowerup = GetTask<MotorTaskActivatePowerup>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Agents that are neither locally controlled nor the server skip activation, leaving
            // _successfulUse false, so their UpdateState returns the inactive state.
            if (MotorAgent.IsControlledLocally || MotorAgent.IsGameServer)
            {
                _clientTriggerTime = _motorTaskActivatePowerup.useTime;
                // This is positive when the state starts after the client's press; UpdateState
                // uses it to shorten the remaining duration.
                _clientTriggerTimeDif = MotorAgent.GameState.SimulationTime - _clientTriggerTime;
                _powerupDuration = _powerupMotorFunction.EquippedPowerupData.GetDuration();

                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[{nameof(MotorFunctionPowerupStateUse)}] Begin PowerupUse: _clientTriggerTime = {_clientTriggerTime}, " +
                                  $"current simulationTime = {MotorAgent.GameState.SimulationTime}, diff = {_clientTriggerTimeDif}");
                }
                
                // Activate Powerup at the time it was used by client
                _successfulUse = _powerupMotorFunction.UseEquippedPowerup(_clientTriggerTime);
                // The state instance is reused for every use, so the per-use flags are reset here
                // rather than relying on their initial values.
                _isCancelled = false;
                _hasTeleported = false;
                
                if (!_powerupMotorFunction.EquippedPowerupData.IsSet())
                {
                    OnPowerupUnEquipped?.Invoke();
                }
                
                // A teleport makes the next confirmed update leave this state; End removes the
                // handler.
                MotorAgent.Character.OnTeleport += OnTeleport;
            }
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            _successfulUse = false;
            // A cancelled use ends at the recorded cancel time; otherwise it ends at the current
            // simulation time.
            _powerupMotorFunction.EndActivePowerup(_isCancelled ? _cancelTime : MotorAgent.GameState.SimulationTime);
            // The clear is queued rather than immediate, and OnServerConfirmedState and
            // CancelActivePowerup queue it too, so one use can queue it more than once.
            MotorAgent.QueueClearMotorTaskRequest(_motorTaskActivatePowerup);
            MotorAgent.Character.OnTeleport -= OnTeleport;
        }

        protected override void OnServerConfirmedState()
        {
            base.OnServerConfirmedState();

            // Clear the requested task
            MotorAgent.QueueClearMotorTaskRequest(_motorTaskActivatePowerup);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: failed use, then confirmation
        /// timeout (which also restores data), then waiting for confirmation, teleport, cancel
        /// press, powerup auto-cancel, and finally an expired duration.
        /// </summary>
        public override int UpdateState()
        {
            if (!_successfulUse)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning($"[{nameof(MotorFunctionPowerupStateUse)}] Use of powerup wasn't successful. Restore previous state.");
                }

                return InactiveStateID();
            }

            if (ShouldQuitDueToUnconfirmedState())
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLogWarning($"[{nameof(MotorFunctionPowerupStateUse)}] Server hasn't confirmed powerup in time. Restore previous data and state.");
                }

                RestoreInitialData();
                return InactiveStateID();
            }

            // Agents that are not the local player count as confirmed at once; the local player
            // defers to the base update until the server confirms.
            if (!IsConfirmedByServer())
            {
                return base.UpdateState();
            }

            // if we've teleported, then we want to move on from this state
            if (_hasTeleported)
                return GetNextStateBasedOnStack();

            // We do not want the next state to cancel the EquippedPowerup unless the button released (and the player has tried to use this powerup for a bit)
            // TimeActiveLocal > MinTimeToCancel means we've attempted to use this powerup (maybe the game server hasn't confirmed it) but since the button was released, we
            // should cancel.
            if (_motorTaskActivatePowerup.isRequested && TimeActiveLocal > MinTimeToCancel)
            {
                // The press time, not the current tick, becomes the end time, so the cancel lines
                // up with the recorded input.
                _cancelTime = _motorTaskActivatePowerup.useTime;
                return CancelActivePowerup();
            }
            
            // if the powerup wants to cancel early (due to a plugin that calls CancelPowerup), we do that here:
            PowerupSO powerup = _powerupMotorFunction.ActivePowerup;

            if (powerup != null)
            {
                // Checked only when an active powerup exists; a true result cancels with the
                // autoCancelled flag set.
                if (powerup.ShouldAutoCancelPowerupUse(MotorAgent.Character, MotorAgent.GameState.SimulationTime))
                {
                    _cancelTime = MotorAgent.GameState.SimulationTime;
                    return CancelActivePowerup(true);
                }
            }

            bool isIndefiniteDuration = _powerupDuration < 0;

            if (!isIndefiniteDuration)
            {
                // Clamped at zero so a very late start still ends cleanly. Example: duration 0.2
                // and lag 0.5 give 0, and the state leaves once TimeActiveLocal passes 0.
                float modifiedDuration = Mathf.Max(_powerupDuration - _clientTriggerTimeDif, 0);

                if (TimeActiveLocal > modifiedDuration)
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLog($"[{nameof(MotorFunctionPowerupStateUse)}] Go to Cooldown State, duration finished.");
                    }

                    return GetNextStateBasedOnStack();
                }
            }

            return base.UpdateState();
        }

        /// <summary>
        /// Marks the use as cancelled for End, tells the powerup function, queues the task clear
        /// and picks the next state from what is still equipped.
        /// </summary>
        private int CancelActivePowerup(bool autoCancelled = false)
        {
            _isCancelled = true;
            _powerupMotorFunction.CancelActivePowerup(_cancelTime, autoCancelled);
            // We no longer need to activate the task since we are cancelling the powerup
            MotorAgent.QueueClearMotorTaskRequest(_motorTaskActivatePowerup);

            return GetNextStateBasedOnStack();
        }

        /// <summary>
        /// Virtual so a subclass can treat every use as confirmed.
        /// </summary>
        protected virtual bool IsConfirmedByServer()
        {
            return !MotorAgent.IsLocalPlayer || HasServerConfirmedState;
        }

        /// <summary>
        /// Returns inactive when no equipped powerup data remains. Otherwise it returns cooldown if
        /// the active powerup has one, and equipped if it does not.
        /// </summary>
        private int GetNextStateBasedOnStack()
        {
            if (!_powerupMotorFunction.EquippedPowerupData.IsSet())
            {
                return InactiveStateID();
            }

            // go to cooldown state if the powerup has a cooldown
            if (_powerupMotorFunction.ActivePowerup.HasCooldown)
            {
                return _powerupCooldownState;
            }

            return _powerupEquippedState;
        }
        
        /// <summary>
        /// The teleport event is raised for any character, so only teleports of this agent's own
        /// character set the flag.
        /// </summary>
        private void OnTeleport(FallGuysCharacterController fgcc)
        {
            if (fgcc == MotorAgent.Character)
                _hasTeleported = true;
        }
    }
}
