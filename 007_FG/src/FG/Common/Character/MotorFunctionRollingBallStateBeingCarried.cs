/*
 * Rolling-ball state used while another character carries the ball: the roll animation speed stays
 * at zero, and the state leaves for the move or in-air state when carrying stops or a jump is
 * requested, or for inactive when the motor function is disabled. Leaving straight for inactive
 * drops the ball from its carrier with a forward push. End stamps the simulation time so
 * CanBeCarried refuses a new carry until TimeBetweenCarries seconds have passed.
 */
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionRollingBallStateBeingCarried : MotorFunctionRollingBallStateBase
    {
        /// <summary>
        /// Adds LowerBody and Tag to the resources the base states hold.
        /// </summary>
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        private static readonly int rollingBallMoveStateID = GetID<MotorFunctionRollingBallStateMove>();
        private static readonly int rollingBallInAirStateID = GetID<MotorFunctionRollingBallStateInAir>();
        private static readonly int rollingSpeedAnimParam = (HashedAnimatorString)"RollingSpeed";
        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody,
            MotorResource.ID.LowerBody,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Dive,
            MotorResource.ID.Tag,
            MotorResource.ID.Stop,
            MotorResource.ID.BeingGrabbed
        };

        private const float TimeBetweenCarries = 1f;
        private MotorTaskJump _jumpTask;
        private FallGuyCarryObject _fallGuyCarryObject;
        private float _endTimestamp;

        protected override void Init()
        {
            base.Init();
            
            _character = MotorAgent.Character;
            _fallGuyCarryObject = _character.RollingBallCarryObject;
            _jumpTask = GetTask<MotorTaskJump>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Set after base.Begin, whose forced write only steps toward the target; this snaps
            // the animator to zero at once.
            MotorAgent.Animator.SetFloat(rollingSpeedAnimParam, 0f);
        }

        public override void End(int nextState)
        {
            // check if we want to stop being carried
            if (nextState == InactiveStateID() && _fallGuyCarryObject != null)
            {
                float forceInfluence = MotorAgent.CharacterData.carryDropPlayerForceInfluence;
                // Push along the ball's facing, scaled by the normal drop force, with the player
                // influence from the character data.
                Vector3 force = _character.CachedTransform.forward * _characterData.carryNormalDropForce;
                _fallGuyCarryObject.StopCarryImmediately(_fallGuyCarryObject.CarriedByCharacter, force, false, forceInfluence);
            }

            // Stamped on every exit, whatever the next state.
            _endTimestamp = MotorAgent.GameState.SimulationTime;

            base.End(nextState);
        }

        public override int UpdateState()
        {
            if (!_rollingBallMotorFunction.IsEnabled)
            {
                return InactiveStateID();
            }

            // if we no longer wish to be carried and we're moving, start rolling again
            if (!_character.IsRollingBallBeingCarried || _jumpTask.isRequested)
            {
                // Ground contact decides whether rolling resumes on the ground or in the air.
                if (MotorAgent.Character.IsTouchingGround) { return rollingBallMoveStateID; }
                return rollingBallInAirStateID;
            }

            return base.UpdateState();
        }

        public bool CanBeCarried()
        {
            // Strictly after the cooldown; e.g. a carry ending at 10.0 s allows a new one only
            // once the time passes 11.0 s.
            return MotorAgent.GameState.SimulationTime > _endTimestamp + TimeBetweenCarries;
        }

        protected override bool ShouldTransitionToBeingCarried()
        {
            // Keeps the base UpdateState from sending this state back to itself.
            return false;
        }

        protected override float CalculateAnimSpeed(float currentSpeed)
        {
            return 0f;
        }
    }
}
