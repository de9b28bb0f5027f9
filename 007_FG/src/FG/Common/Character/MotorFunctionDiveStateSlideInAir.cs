/*
 * Keeps a slide going while the character is airborne. Begin raises the falling animation and aims
 * the target rotation into the last surface along the velocity. Each UpdateState either leaves on
 * a dive-reset flag, picks the slide or land state on touching ground, or plays falling audio and
 * ragdolls the locally controlled player after a set airtime. Per-frame rotation and fixed-tick
 * movement are handed to MotorFunctionDive only while off the ground. A jump lift-off may
 * interrupt unless the character is in a fan.
 */
using FG.Common.Audio;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionDiveStateSlideInAir : MotorFunctionState, IFallingAudio
    {
        private static readonly int slideFallingAnimParam = (HashedAnimatorString)"SlideFalling";

        private static readonly int diveSlideStateId = MotorFunctionState.GetID<MotorFunctionDiveStateSlide>();
        private static readonly int diveLandStateId = MotorFunctionState.GetID<MotorFunctionDiveStateLand>();

        private static readonly MotorResource.ID[] StateRequiredResources = {
            MotorResource.ID.LowerBody,
            MotorResource.ID.Airborne,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.Dive
        };

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        private MotorFunctionDive _diveMotorFunction;
        private MotorTaskMove _moveTask;
        private MotorTaskDive _diveTask;

        /// <summary>
        /// Passed by ref to ApplyDiveRotation, which updates it each frame from the value set in
        /// Begin.
        /// </summary>
        private Quaternion _targetRotation = Quaternion.identity;

        MotorFunctionJump _motorFunctionJump = null;
        MotorFunctionJumpStateLiftOff _motorFunctionJumpStateLiftOff = null;

        /// <summary>
        /// Read and written by the PlayFallingAudio and StopFallingAudio extension calls through
        /// IFallingAudio.
        /// </summary>
        public bool HasPlayedFallingVOSound { get; set; }
        public FMOD.Studio.EventInstance FallEventInstance { get; set; }

        public MotorFunctionDiveStateSlideInAir() : base(false, true, true, false, false) { }

        protected override void Init()
        {
            base.Init();

            _moveTask = GetTask<MotorTaskMove>();
            _diveTask = GetTask<MotorTaskDive>();
            _diveMotorFunction = GetMotorFunction<MotorFunctionDive>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            HasPlayedFallingVOSound = false;
            MotorAgent.Animator.SetBool(slideFallingAnimParam, true);

            // Clears the flag so one left over from earlier can't end this state on its first
            // update.
            _diveMotorFunction.ResetDiveFlag = false;

            _targetRotation = Quaternion.LookRotation(-MotorAgent.Character.LastSurfaceNormal, MotorAgent.RigidBody.velocity.normalized);
        }

        public override void End(int nextState)
        {
            base.End(nextState);
            MotorAgent.Animator.SetBool(slideFallingAnimParam, false);
            MotorAgent.Character.ClearRaycastToFloorOffset();

            FallGuysCharacterFxController fxController = MotorAgent.Character.FXController;
            // Falling audio stops and a landing sound plays whichever state comes next.
            this.StopFallingAudio(MotorAgent.Character);

            fxController.PlaySurfaceSound(
                AudioManager.EventMasterData.Land,
                fxController.CurrentSurfaceAudioMaterialType,
                AudioManager.EventMasterData.SurfaceParam);
        }

        public override int UpdateState()
        {
            // A dive reset restores air orientation and leaves this state for the inactive state.
            if (_diveMotorFunction.ResetDiveFlag)
            {
                _diveMotorFunction.ResetAirOrientation(MotorAgent.CharacterData.diveRotateToInAirSpeed);
                return InactiveStateID();
            }

            MotorAgent.Character.OverrideRaycastToFloorOffset(
                MotorAgent.CachedTransform.up * MotorAgent.CharacterData.slideRaycastForwardOffset);

            if (MotorAgent.Character.IsTouchingGround)
            {
                if (_diveMotorFunction.CanTransitionToSlide())
                {
                    // Only the controlling client writes the slide request; the server then
                    // honours it below even when its own CanTransitionToSlide check fails.
                    if (MotorAgent.IsControlledLocally)
                    {
                        _diveTask.ShouldSlide = true;
                        _diveTask.isRequested = true;
                    }

                    return diveSlideStateId;
                }

                if (MotorAgent.IsGameServer && _diveTask.isRequested && _diveTask.ShouldSlide)
                {
                    return diveSlideStateId;
                }

                // Grounded with no slide allowed or requested, so the character lands.
                return diveLandStateId;
            }

            this.PlayFallingAudio(MotorAgent.Character);

            bool isTouchingGround = MotorAgent.Character.IsTouchingGround;

            // After timeTillSlideInAirRagdolls seconds in the air, the locally controlled player
            // starts a ragdoll.
            if (MotorAgent.IsControlledLocally && !isTouchingGround && TimeActiveLocal > MotorAgent.CharacterData.timeTillSlideInAirRagdolls)
            {
                MotorAgent.Character.InitiateUnpinnedRagdollTaskLocalPlayerOnly();
            }

            return base.UpdateState();
        }

        public override void OnManagedUpdate_Local()
        {
            if (MotorAgent.Character.IsTouchingGround)
            {
                return;
            }

            _diveMotorFunction.ApplyDiveRotation(_moveTask, TimeActiveLocal, MotorAgent.CharacterData.slideInAirCurveTurnSpeed, MotorAgent.CharacterData.slideInAirTurnSpeed, ref _targetRotation);
        }

        public override void OnManagedFixedUpdate_Local()
        {
            if (MotorAgent.Character.IsTouchingGround)
            {
                return;
            }

            _diveMotorFunction.ApplyDiveMovement(_moveTask, TimeActiveLocal);
        }

        internal override bool CanBeInterruptedBy(MotorFunction requestingMotorFunction, MotorFunctionState requestingState)
        {
            // The property getter runs first and fills _motorFunctionJumpStateLiftOff, so the
            // second comparison never sees it unset on the first call.
            if (requestingMotorFunction == MotorFunctionJump && requestingState == _motorFunctionJumpStateLiftOff)
            {
                // HARD NO to jumping if we're in fan no matter what.
                if (!MotorAgent.Character.IsInFan)
                {
                    return true;
                }
            }

            return base.CanBeInterruptedBy(requestingMotorFunction, requestingState);
        }

        /// <summary>
        /// Looked up on first use rather than in Init, and the lift-off state is cached at the same
        /// time.
        /// </summary>
        private MotorFunctionJump MotorFunctionJump
        {
            get
            {
                if (_motorFunctionJump == null)
                {
                    _motorFunctionJump = GetOtherMotorFunction<MotorFunctionJump>();
                    _motorFunctionJumpStateLiftOff = _motorFunctionJump.GetState<MotorFunctionJumpStateLiftOff>();
                }

                return _motorFunctionJump;
            }
        }
    }
}
