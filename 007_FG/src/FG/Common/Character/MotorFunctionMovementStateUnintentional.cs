/*
 * Drives the state for movement the character did not ask for. While this state is current, the
 * animator's Moving flag stays true. Each update copies the rigidbody velocity into the animated
 * velocity, then hands over to the move state if the move task wants to move. If not, it goes
 * inactive once horizontal speed falls low enough.
 */
using MIVAREX.Utility;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character {
    public sealed class MotorFunctionMovementStateUnintentional : MotorSystem.MotorFunctionState {
        private static readonly int movingParam = new HashedAnimatorString("Moving");
        private static readonly int moveStateId = GetID<MotorFunctionMovementStateMove>();

        private MotorTaskMove _moveTask;
        
        private static readonly MotorSystem.MotorResource.ID[] StateRequiredResources = { MotorSystem.MotorResource.ID.Movement };
        public override MotorSystem.MotorResource.ID[] RequiredResources => StateRequiredResources;
        public MotorFunctionMovementStateUnintentional() : base(false, false, true, false, false) { }

        protected override void Init() {
            base.Init();
            // The task is cached once here, so UpdateState depends on Init having run first.
            _moveTask = GetTask<MotorTaskMove>();
        }

        public override void Begin(int prevState) {
            base.Begin(prevState);
            MotorAgent.Animator.SetBool(movingParam, true);
        }

        public override void End(int nextState) {
            base.End(nextState);
            MotorAgent.Animator.SetBool(movingParam, false);
        }

        public override int UpdateState() {
            // This copy runs before either early return, so the animation sees the real velocity
            // even on the update that leaves the state.
            MotorAgent.Character.AnimatedPlayerVelocity = MotorAgent.RigidBody.velocity;
            // A move request wins over the speed check.
            if (_moveTask.ShouldMove) {
                return moveStateId;
            }

            // The exit point is 70% of the threshold: with a threshold of 5, a speed of 4 stays in
            // this state and 3.4 leaves it.
            if (MotorAgent.Character.XZVelocityMagnitude < MotorAgent.CharacterData.unintentionalMoveSpeedThreshold * 0.7f) {
                return InactiveStateID();
            }

            return base.UpdateState();
        }
    }
}
