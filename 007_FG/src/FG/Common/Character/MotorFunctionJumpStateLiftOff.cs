/*
 * Lift-off state that, on Begin, turns the rigidbody velocity into a jump, clears the jump
 * request, raises the jump VFX event and Animator trigger, broadcasts a local-player event and
 * records the jump on MotorFunctionJump. The exit-after-animation base class then waits on the
 * chosen jump animation, with a cap of MaxRollingAnimationTime while rolling. End resets the
 * Animator trigger before the base End runs.
 */
using UnityEngine;

namespace FG.Common.Character
{
    using MotorSystem;

    public sealed class MotorFunctionJumpStateLiftOff : MotorFunctionExitAfterAnim
    {
        private const float MaxRollingAnimationTime = 0.75f;
        private static readonly int animStateName = new HashedAnimatorString("FG_JumpStart");
        private static readonly int animRollStateName = new HashedAnimatorString("FG_Roll_Jump");
        private static readonly int isJumpParamIndex = new HashedAnimatorString("Jump");
        
        /// <summary>
        /// One entry holding the enum's default value.
        /// </summary>
        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[1];
        /// <summary>
        /// One shared event instance, reused for every broadcast.
        /// </summary>
        private static readonly OnLocalPlayerJumped eventInstance = new OnLocalPlayerJumped();

        private MotorTaskJump _jumpTask;
        private MotorTaskMove _moveTask;
        private int _animHash;

        protected override int AnimStateHash => _animHash;
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;
        
        private MotorFunctionJump _motorFunctionJump = null;

        public MotorFunctionJumpStateLiftOff() : base(false, false, false, false, true)
        {
        }

        protected override void Init()
        {
            base.Init();
            
            _jumpTask = GetTask<MotorTaskJump>();
            _moveTask = GetTask<MotorTaskMove>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _motorFunctionJump = GetMotorFunction<MotorFunctionJump>();
            
            Vector3 velocity = MotorAgent.RigidBody.velocity;
            
            Vector3 jumpDirection = GetJumpDirection();
            // Drops the velocity along the jump direction so the jump replaces it; e.g. a fall at
            // -5 along up becomes 0 before JumpForce.y is added.
            velocity = Vector3.ProjectOnPlane(velocity, jumpDirection);
            // Only the Y component of JumpForce is used, applied along the slope-adjusted
            // direction.
            velocity += jumpDirection * _motorFunctionJump.JumpForce.y;
            velocity += MotorAgent.Character.InheritedJumpVelocity;

            MotorAgent.RigidBody.velocity = velocity;

            // Cleared so the inactive state does not see this same press again.
            MotorAgent.QueueClearMotorTaskRequest(_jumpTask);
            MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxJumpEvent(playSFX: true));

            MotorAgent.Animator.SetTrigger(isJumpParamIndex);

            bool isRolling = MotorAgent.Character.IsRollingBall;
            _animHash = isRolling ? animRollStateName : animStateName;
            ChangeWaitForAnimStateName(_animHash);

            // Non-rolling jumps pass -1; rolling jumps are capped at MaxRollingAnimationTime.
            float maxExitTimeSeconds = isRolling ? MaxRollingAnimationTime : -1;
            SetMaxExitTime(maxExitTimeSeconds);

            // Only the locally controlled character broadcasts the jump event.
            if (MotorAgent.IsControlledLocally)
            {
                Events.Broadcaster.Instance.Broadcast(eventInstance);
            }

            _motorFunctionJump.ActiveJumpAmount++;
            // Sets the timestamp CanJump checks to refuse further jumps until the character is
            // grounded again.
            _motorFunctionJump.LiftOffUpdateTime();
        }

        public override void End(int nextState)
        {
            // A Unity trigger stays set until consumed, so it is reset here to keep a leftover
            // trigger from firing the jump animation later.
            MotorAgent.Animator.ResetTrigger(isJumpParamIndex);
            
            base.End(nextState);
        }

        private Vector3 GetJumpDirection()
        {
            FallGuysCharacterController character = MotorAgent.Character;

            if (character.IsRollingBall)
            {
                // A rolling ball always jumps straight up.
                return Vector3.up;
            }

            Vector3 desiredMove = _moveTask.DesiredMove;
            // Slope momentum applies on a sliding surface when the character's up axis points
            // below horizontal.
            bool shouldUseSlopeMomentum = character.CurrentSurfaceModifier.SupportSliding && Vector3.Dot(character.CachedTransform.up, Vector3.up) < 0;
            
            float slopeFactor = shouldUseSlopeMomentum ? MotorAgent.CharacterData.jumpSlopeFactorWhenSliding : MotorAgent.CharacterData.jumpSlopeFactor;
            return MotorFunctionJump.CalculateSlopeAdjustedVertical(MotorAgent.Character, desiredMove.normalized, slopeFactor, shouldUseSlopeMomentum);
        }
    }
}
