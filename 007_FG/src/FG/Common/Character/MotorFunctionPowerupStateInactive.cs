/*
 * Switches to the equipped state once powerups are enabled and the character holds a powerup that
 * is valid for it.
 */
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPowerupStateInactive : MotorFunctionState
    {
        private MotorFunctionPowerup _powerupFunction;

        private static readonly int _powerupEquippedState = GetID<MotorFunctionPowerupStateEquipped>();

        protected override void Init()
        {
            base.Init();
            _powerupFunction = this.GetMotorFunction<MotorFunctionPowerup>();
        }

        public override int UpdateState()
        {
            // Both conditions are checked every update, so disabling powerups keeps the character
            // inactive even while it holds a valid powerup.
            if (CMSGlobalSettings.EnableCharacterPowerups && _powerupFunction.EquippedPowerupData.IsValid(MotorAgent.Character))
            {
                return _powerupEquippedState;
            }

            return base.UpdateState();
        }
    }
}
