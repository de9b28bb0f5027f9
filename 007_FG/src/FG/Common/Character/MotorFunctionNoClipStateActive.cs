/*
 * Runs while the no-clip task is requested. Begin turns off every character collider after
 * recording its enabled flag, sets NoClipMode and the zero-gravity flag, and End undoes both. Each
 * fixed update sets velocity from the task's desired move, and each frame update turns the
 * character toward the horizontal part of that move. UpdateState drops back to the inactive state
 * once the request ends.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character {
    public sealed class MotorFunctionNoClipStateActive : MotorSystem.MotorFunctionState {
        private static readonly int noClipInactiveState = GetID<MotorFunctionNoClipStateInactive>();
        private static readonly int noClipModeParam = new HashedAnimatorString("NoClipMode");
        
        private static readonly MotorSystem.MotorResource.ID[] StateRequiredResources = {
            MotorSystem.MotorResource.ID.LowerBody,
            MotorSystem.MotorResource.ID.UpperBody,
            MotorSystem.MotorResource.ID.Jostle,
            MotorSystem.MotorResource.ID.Stop,
            MotorSystem.MotorResource.ID.Tag,
            MotorSystem.MotorResource.ID.BeingGrabbed,
            MotorSystem.MotorResource.ID.Movement
        };

        private MotorTaskNoClip _noClipTask;

        private MotorFunctionNoClip _noClipMotorFunction;

        /// <summary>
        /// Holds one saved flag per collider, sized in Init. ToggleColliders indexes it with the
        /// same index, so the collider array length must not change after Init.
        /// </summary>
        private bool[] _previousCollidersState;
        public override MotorSystem.MotorResource.ID[] RequiredResources => StateRequiredResources;

        public MotorFunctionNoClipStateActive() : base(false, true, true, false, false) { }

        protected override void Init() {
            base.Init();
            _noClipTask = GetTask<MotorTaskNoClip>();
            _noClipMotorFunction = GetMotorFunction<MotorFunctionNoClip>();
            _previousCollidersState = new bool[MotorAgent.Character.Colliders.Length];
        }

        public override void  OnManagedFixedUpdate_Local()
        {
            if (_noClipTask.ShouldHorizontallyMove) {
                Vector3 worldSpaceMove = _noClipTask.DesiredMove;
                // The y part is cleared so the horizontal speed ignores vertical input, which is
                // handled separately below.
                worldSpaceMove.y = 0;
                _noClipMotorFunction.ApplyHorizontalMovement(worldSpaceMove);
            }
            
            if (_noClipTask.ShouldVerticallyMove) {
                // This runs after the horizontal step, so its y value overwrites the zero that the
                // horizontal step wrote.
                _noClipMotorFunction.ApplyVerticalMovement(_noClipTask.DesiredMove.y);
            }

            if (!_noClipTask.ShouldVerticallyMove && !_noClipTask.ShouldHorizontallyMove) {
                // Velocity is zeroed first because floating only rewrites y, and any leftover x or
                // z drift would otherwise continue.
                MotorAgent.RigidBody.velocity = Vector3.zero;
                _noClipMotorFunction.ApplyFloatingMovement();
            }
        }

        public override void OnManagedUpdate_Local() {
            if (_noClipTask.ShouldHorizontallyMove) {
                Vector3 worldSpaceMove = _noClipTask.DesiredMove;
                worldSpaceMove.y = 0;
                // Normalized so that only the direction, not the input length, reaches
                // LookRotation.
                _noClipMotorFunction.ApplyRotation(worldSpaceMove.normalized);
            }
        }

        public override void Begin(int prevState) {
            base.Begin(prevState);
            ToggleColliders(false);
            MotorAgent.Animator.SetBool(noClipModeParam, true);
            MotorAgent.Character.DebugZeroGravity = true;
        }

        public override int UpdateState() {
            if (!_noClipTask.isRequested) {
                return noClipInactiveState;
            }
            return base.UpdateState();
        }

        public override void End(int nextState) {
            // End restores the colliders before base.End, the reverse of Begin, which calls
            // base.Begin first.
            ToggleColliders(true);
            MotorAgent.Animator.SetBool(noClipModeParam, false);
            MotorAgent.Character.DebugZeroGravity = false;
            base.End(nextState);
        }

        private void ToggleColliders(bool active) {
            Collider[] colliders = MotorAgent.Character.Colliders;

            for (int i = 0; i < colliders.Length; i++) {
                if (!active)
                {
                    // The snapshot is taken only while disabling, so a collider that was already
                    // off stays off when restored.
                    _previousCollidersState[i] = colliders[i].enabled;
                    colliders[i].enabled = false;
                    continue;
                }
                
                colliders[i].enabled = _previousCollidersState[i];
            }
        }
    }
}
