/*
 * Offline variant of the powerup motor function. It uses a use state that needs no server
 * confirmation, takes the online function's id, and ignores network state snapshots. Equipping
 * locally fills the equipped data from the given state and raises the equipped delegate. If a
 * powerup of a different type arrives during use, it cancels the active powerup at the current
 * simulation time and forces the equipped state.
 */
namespace FG.Common.Character
{
    public sealed class OfflineMotorFunctionPowerup : MotorFunctionPowerup
    {
        public OfflineMotorFunctionPowerup()
        {
            _originalStates = new MotorSystem.MotorFunctionState[] {
                new MotorFunctionPowerupStateInactive(),
                
                new MotorFunctionPowerupStateEquipped(),
                new OfflineMotorFunctionPowerupStateUse(),
                new MotorFunctionPowerupStateCooldown(),
            };
        }
        
        protected override void OnPostInit()
        {
            base.OnPostInit();

            // Takes the id of MotorFunctionPowerup rather than one for its own type.
            ID = Common.Character.MotorSystem.MotorFunction.GetID<MotorFunctionPowerup>();
        }

        protected override void EquipPowerup_Local(PowerupSO powerup, PowerupState state)
        {
            // Evaluated before Init overwrites the equipped data, so the comparison sees the
            // powerup held before this call.
            bool isSameTypeAsCurrentPowerup = IsSameTypeAsCurrentPowerup(powerup);

            EquippedPowerupData.Init(powerup, state.stackCount, state.duration, state.hasInfiniteStacks);

            TriggerPowerupEquippedDelegate();

            // If we are actively using a powerup, cancel this powerup, equip the new one and enter EquippedState
            if (!isSameTypeAsCurrentPowerup)
            {
                if (CurrentState().ID == _useStateId)
                {
                    CancelActivePowerup(MotorAgent.GameState.SimulationTime, false);
                    ForceState(_equippedStateId);
                }
            }
        }

        /// <summary>
        /// Always false, so no incoming snapshot is applied; the state-change handler below is
        /// empty for the same reason.
        /// </summary>
        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            return false;
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
        }
    }
}
