#if FMOD_ENABLED
using FMODUnity;
#endif
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionMantleStateGrab : MotorFunctionGrabStateConfirm
    {
        #region Variables

        //PRIVATE
        private static readonly int hangBool = new HashedAnimatorString("Hang");
        private static readonly int hangTrigger = new HashedAnimatorString("StartHang");
        private static readonly int isGrabbingParam = new HashedAnimatorString("Grab");

        protected static readonly int mantleClimbUpStateId = MotorFunctionState.GetID<MotorFunctionMantleStateClimbUp>();
        private const float ServerMinRequiredTimeBeforeAutoDropToClimbUp = 0.25f;

        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.LowerBody,
            MotorResource.ID.UpperBody,
            MotorResource.ID.Movement,
            MotorResource.ID.Jostle,
            MotorResource.ID.BeingGrabbed,
            MotorResource.ID.Tag,
            MotorResource.ID.Space
        };

        private float _currentBlendTime;
        private Vector3 _blendStartPosition;
        private Quaternion _blendStartRotation;

        protected MotorFunctionMantle _motorFunctionMantle = null;
        private MotorTaskMove _moveTask;
        protected MotorTaskGrab _grabTask;
        private bool _hasTriggeredGrabBreakCues;

        #endregion

        #region Properties

        public override MotorResource.ID[] RequiredResources { get => StateRequiredResources; }

        #endregion

        //==================================================================================================================================================
        #region Updates

        public MotorFunctionMantleStateGrab() : base(
            isServerOnlyUpdateState: false,
            supportManagedUpdateLocal: true,
            supportManagedFixedUpdateLocal: false,
            supportManagedUpdateRemote: true)
        {

        }

        protected override void Init()
        {
            base.Init();
            _moveTask = GetTask<MotorTaskMove>();
            _grabTask = GetTask<MotorTaskGrab>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            _motorFunctionMantle = GetMotorFunction<MotorFunctionMantle>();

            _currentBlendTime = 0f; // Reset the timer

            _motorFunctionMantle.StartHang();
            this.MotorAgent.Animator.SetBool(hangBool, true);
            this.MotorAgent.Animator.SetTrigger(hangTrigger);
            this.MotorAgent.Animator.SetBool(isGrabbingParam, true);
            this.MotorAgent.Character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.VO_Effort);

            this.GetMotorFunction<MotorFunctionMantle>().EnterMantle();

            // Store the starting position and rotation of the character
            _blendStartPosition = MotorAgent.Character.CachedTransform.position;
            _blendStartRotation = MotorAgent.Character.CachedTransform.rotation;

            _hasTriggeredGrabBreakCues = false;
            
            // For the player who is using the client.
            // But not the server, because the server will never try to drop the player locally.
            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                HasServerConfirmedGrab = false;
            }

            if (MotorAgent.IsControlledLocally)
            {
                Events.Broadcaster.Instance.RaiseEvent(new OnLocalPlayerMantleEvent()
                {
                    Target = _motorFunctionMantle.grabTarget
                });
            }
        }

        private void UpdateClimbingPosition(out bool reachedTop)
        {
            reachedTop = false;

            _motorFunctionMantle.UpdateLedgeHangPos();

            if (_currentBlendTime < 1f)
            {
                float blendDuration = MotorAgent.CharacterData.mantleHangBlendDuration;
                _currentBlendTime += Time.deltaTime / blendDuration;

                if (_currentBlendTime >= 1f)
                {
                    _currentBlendTime = 1f;
                    reachedTop = true;
                }

                var lastMantlePosition = Vector3.Lerp(_blendStartPosition, _motorFunctionMantle.MantleOriginPos, _currentBlendTime);
                var lastMantleRotation = Quaternion.Lerp(_blendStartRotation, _motorFunctionMantle.MantleRotation, _currentBlendTime);

                MotorAgent.Character.CachedTransform.SetPositionAndRotation(
                    lastMantlePosition,
                    lastMantleRotation
                );
            }
            else
            {
                MotorAgent.Character.CachedTransform.SetPositionAndRotation(
                    _motorFunctionMantle.MantleOriginPos,
                    _motorFunctionMantle.MantleRotation
                );
            }
        }

        public override void OnManagedUpdate_Local()
        {
            if (Vector3.Distance(MotorAgent.RigidBody.position, _motorFunctionMantle.MantleOriginPos) > 10f)
            {
                var message = $"MantleOriginPos {_motorFunctionMantle.MantleOriginPos} appears to be too far from the character {MotorAgent.RigidBody.position} !";
                Debug.LogError(message, this.MotorAgent.Character);
                GDbg.assert(false, message);
            }

            UpdateClimbingPosition(out bool reachedTop);

            if (reachedTop && MotorAgent.IsControlledLocally)
            {
                // use cc input because of smoothing, but we are locally owned so it works
                FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, MotorAgent.CharacterData.mantleGrabVibration);
            }
            
            // Local Update -> Play VFX to indicate how close player is at being dropped.
            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                if (MotorAgent.CharacterData.mantleAutoDropAfter > 0f && TimeActiveLocal > (MotorAgent.CharacterData.mantleAutoDropAfter - MotorAgent.CharacterData.mantleAutoDropBuildUpDuration))
                {
                    if (!MotorAgent.Character.VFXController.IsPlayMantleGrabBuildupVFX())
                    {
                        MotorAgent.Character.VFXController.StartMantleGrabBuildupVFX();
                    }

                    float remainingTimeBeforeDrop = MotorAgent.CharacterData.mantleAutoDropAfter - TimeActiveLocal;
                    float buildupProgress = 1.0f - Mathf.Clamp01(remainingTimeBeforeDrop / MotorAgent.CharacterData.mantleAutoDropBuildUpDuration);

                    float currentVibration = MotorAgent.CharacterData.playerGrabBreakVibrationCurve.Evaluate(buildupProgress);
                    FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, currentVibration);

                    if (!_hasTriggeredGrabBreakCues && TimeActiveLocal > (MotorAgent.CharacterData.mantleAutoDropAfter - MotorAgent.CharacterData.mantleAutoDropBreakVFXTimeOffset))
                    {
                        TriggerGrabBreakCues();
                    }
                }
            }
        }

        public override void OnManagedUpdate_Remote()
        {
            UpdateClimbingPosition(out bool _);
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                MotorAgent.Character.VFXController.StopMantleGrabBuildupVFX();
            }

            if (nextState == InactiveStateID())
            {
                // Play the VFX to indicate the player is falling down due to being at the edge of the ledge for too long.
                if (MotorAgent.IsControlledLocally && ShouldDrop() && !_hasTriggeredGrabBreakCues)
                {
                    TriggerGrabBreakCues();
                }

                _motorFunctionMantle.ExitMantle();
                this.MotorAgent.Animator.SetBool(hangBool, false);
            }

            this.MotorAgent.Animator.SetBool(isGrabbingParam, false);
        }

        #endregion
        //==================================================================================================================================================
        #region Tick

        /// <summary>
        /// this is where mantle state Update between while the state mantle is active
        /// </summary>
        public override int UpdateState()
        {
            if (MotorAgent.IsControlledLocally)
            {
                if (!_grabTask.isRequested)
                {
                    _grabTask.isRequested = true;
                    _grabTask.LocalPlayerTryToReassignTarget(_motorFunctionMantle.grabTarget, GrabTarget.Type.Mantle, Time.frameCount);
                }
            }

            if (MotorAgent.IsGameServer)
            {
                bool isTargetValid = _motorFunctionMantle.SyncMotorTaskDataFromClient();
                if (!isTargetValid)
                {
                    if (DetailedLogs)
                    {
                        GDbg.DebugLog($"[MotorFunctionMantleStateGrab] Target is Invalid. Dropping. {MotorAgent.Character.name} at {Time.frameCount}");
                    }

                    return InactiveStateID();
                }
            }

            if (ShouldQuitDueToUnconfirmedGrab())
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[MotorFunctionMantleStateGrab] Haven't heard back from the server. Dropping. {MotorAgent.Character.name} at {Time.frameCount}");
                }

                return InactiveStateID();
            }
            else if (ShouldDrop())
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[MotorFunctionMantleStateGrab] Should drop as the time has passed. Dropping. {MotorAgent.Character.name} at {Time.frameCount}");
                }

                return InactiveStateID();
            }
            else if (MotorAgent.IsGameServer && ServerShouldStartClimbingUp())
            {
                GDbg.DebugLog($"[MotorFunctionMantleStateGrab] Yay!!! We climbing up!!! {MotorAgent.Character.name} at {Time.frameCount} ");
                return mantleClimbUpStateId;
            }

            return base.UpdateState();
        }

        #endregion
        //=========================================================================================================
        #region Checker

        /// <summary>
        /// Whether the player has hung on the ledge longer than the auto drop time
        /// </summary>
        /// <returns></returns>
        protected bool ShouldDrop()
        {
            if (MotorAgent.CharacterData.mantleAutoDropAfter > 0f && TimeActiveLocal > MotorAgent.CharacterData.mantleAutoDropAfter)
            {
                return true;
            }

            return false;
        }

        private void TriggerGrabBreakCues()
        {
            if (MotorAgent.IsLocalPlayer)
            {
                MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxMantleGrabBreakEvent());
                FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, MotorAgent.CharacterData.mantleAutoDropVibration);
            }

            _hasTriggeredGrabBreakCues = true;
        }

        /// <summary>
        /// Check whether the pause has passed, the auto drop is not too close and the ledge is still clear,
        /// then we can move to climb up state
        /// </summary>
        /// <returns></returns>
        protected bool ServerShouldStartClimbingUp()
        {
            if(TimeActiveLocal < MotorAgent.CharacterData.mantlePauseBeforeClimbDuration)
                return false;
            
            float playerLatency = MotorAgent.GameState.GetCurrentEstimatedLatencyFor(MotorAgent.Character.NetObject);
            float minTimeRequiredBeforeAutoClimb = ServerMinRequiredTimeBeforeAutoDropToClimbUp + playerLatency;
            if (MotorAgent.CharacterData.mantleAutoDropAfter > 0f 
                && TimeActiveLocal > MotorAgent.CharacterData.mantleAutoDropAfter - minTimeRequiredBeforeAutoClimb)
            {
                return false;
            }
            
            return _motorFunctionMantle.CheckLedgeIsStillClear();
        }
        #endregion
    }

}
