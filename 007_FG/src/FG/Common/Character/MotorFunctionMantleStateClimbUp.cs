using UnityEngine;

#if FMOD_ENABLED
using FMODUnity;
#endif
using DG.Tweening;
using FG.Common.Character.MotorSystem;


namespace FG.Common.Character
{
    /// <summary>
    /// This State handle when player is in Mantle Climb Up Action
    /// </summary>
    public sealed class MotorFunctionMantleStateClimbUp : MotorFunctionExitAfterAnim
    {
        private static readonly int mantleTrigger = new HashedAnimatorString("ClimbUp");
        private static readonly int hangBool = new HashedAnimatorString("Hang");
        private static readonly int animStatNameHash = new HashedAnimatorString("FG_Mantle");
        private static readonly int mantleGrabStateId = MotorFunctionState.GetID<MotorFunctionMantleStateGrab>();

        private RootMotionEventResponder _rootMotionResponder;
        private Vector3 _offset;
        private Quaternion _rotOffset;

        private MotorTaskMove _moveTask;
        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.LowerBody,
            MotorResource.ID.UpperBody,
            MotorResource.ID.Movement,
            MotorResource.ID.BeingGrabbed,
            MotorResource.ID.Tag,
            MotorResource.ID.Space
        };

        public override MotorResource.ID[] RequiredResources { get => StateRequiredResources; }

        protected override int AnimStateHash => animStatNameHash;

        private MotorFunctionMantle _motorFunctionMantle;

        public MotorFunctionMantleStateClimbUp() : base(
            isServerOnlyUpdateState: false,
            supportManagedUpdateLocal: true,
            supportManagedFixedUpdateLocal: false,
            supportManagedUpdateRemote: true,
            supportServerStateChangedCallback: false)
        {

        }

        /// <summary>
        /// Set up for when FSM of MotorAgent File receive the State Action
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _moveTask = GetTask<MotorTaskMove>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            _motorFunctionMantle = GetMotorFunction<MotorFunctionMantle>();

            this.MotorAgent.Character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.VO_Effort);
            this.MotorAgent.Animator.SetTrigger(mantleTrigger);

            if (prevState != mantleGrabStateId)
            {
                _motorFunctionMantle.EnterMantle();
                MotorAgent.Character.CachedTransform.SetPositionAndRotation(_motorFunctionMantle.MantleOriginPos,
                _motorFunctionMantle.MantleRotation);
            }

            if (!_rootMotionResponder)
            {
                _rootMotionResponder = MotorAgent.Animator.GetComponent<RootMotionEventResponder>();
            }

            _rootMotionResponder.OnRootmotionUpdate += OnAnimatorUpdate;
        }

        private void UpdateClimbingPosition()
        {
            //Target cover is moving, might need to adjust position
            _motorFunctionMantle.UpdateLedgeHangPos();
            MotorAgent.Character.CachedTransform.SetPositionAndRotation(_motorFunctionMantle.MantleOriginPos,
                _motorFunctionMantle.MantleRotation);
        }

        public override void OnManagedUpdate_Remote()
        {
            UpdateClimbingPosition();
        }

        public override void OnManagedUpdate_Local()
        {
            UpdateClimbingPosition();
        }

        public override int UpdateState()
        {
            if (MotorAgent.IsControlledLocally)
            {
                // If Requesting To Cancel by non-zero movement, and min duration has passed
                if (_moveTask.ShouldMove
                    && AnimProgress >= MotorAgent.CharacterData.mantleClimbUpMinDuration)
                {
                    return InactiveStateID();
                }
            }

            return base.UpdateState();
        }

        private void OnAnimatorUpdate(Vector3 deltaPos, Quaternion deltaRotation)
        {
            if (base.HasEnteredState || base.CheckHasEnteredState())
            {
                this._motorFunctionMantle.AddClimbUpOffset(deltaPos);
            }
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            MotorAgent.Animator.ResetTrigger(mantleTrigger);
            MotorAgent.Animator.SetBool(hangBool, false);

            _rootMotionResponder.OnRootmotionUpdate -= OnAnimatorUpdate;
            _motorFunctionMantle.ExitMantle();
        }
    }
}
