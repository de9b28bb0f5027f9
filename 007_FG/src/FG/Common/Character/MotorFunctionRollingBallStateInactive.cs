/*
 * Idle state of the rolling-ball motor function: it keeps the base update result while the global
 * rolling-ball setting is off or the motor function is disabled, and otherwise starts rolling.
 * Entering a ball state from here is what makes the base class set up ball form.
 */
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionRollingBallStateInactive : MotorFunctionState
    {
        public MotorFunctionRollingBallStateInactive() : base(false, false, false, false, false)
        {
        }

        protected override void Init()
        {
            base.Init();
            _rollingBallMotorFunction = GetMotorFunction<MotorFunctionRollingBall>();
            _character = MotorAgent.Character;
            _rollingBallData = _character.Data.rollingBallData;
        }

        public override int UpdateState()
        {
            if (!CMSGlobalSettings.EnableCharacterRollingBall || !_rollingBallMotorFunction.IsEnabled)
                return base.UpdateState();

            // Ground contact picks the first ball state: the move state on ground, the in-air
            // state otherwise.
            return _character.IsTouchingGround ? rollingBallMoveStateID : rollingBallInAirStateID;
        }

        private static readonly int rollingBallMoveStateID = GetID<MotorFunctionRollingBallStateMove>();
        private static readonly int rollingBallInAirStateID = GetID<MotorFunctionRollingBallStateInAir>();        

        private MotorFunctionRollingBall _rollingBallMotorFunction;
        private CharacterControllerData.RollingBallData _rollingBallData;
        private FallGuysCharacterController _character;
    }
}
