/*
 * Runs the hanging phase of a trapeze grab. Begin takes the trapeze from MotorFunctionSwing,
 * computes the hang pose, sets the animator flags, enters the swing and records the starting pose.
 * Every update, on both local and remote instances, blends the transform from that start pose to
 * the live swing pose over mantleHangBlendDuration and then keeps it snapped there. The trapeze's
 * swing phase is fed to the animator as it goes. UpdateState moves to the break state when the
 * grab task is no longer requested, a server sync fails, the client gets no confirmation within a
 * second, or the auto-drop timer expires.
 */
using FG.Common.Character.MotorSystem;
using FG.Common.Utils;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionSwingStateGrab : MotorFunctionState
    {
        /// <summary>
        /// Every exit that UpdateState chooses leads to this state.
        /// </summary>
        private static readonly int swingBreakStateId = GetID<MotorFunctionSwingStateBreak>();

        private static readonly int hangBool = new HashedAnimatorString("Hang");
        private static readonly int trapezeBool = new HashedAnimatorString("Trapeze");
        private static readonly int trapezeAngleValue = new HashedAnimatorString("TrapezeAngle");
        private static readonly int hangTrigger = new HashedAnimatorString("StartHang");
        private static readonly int isGrabbingParam = new HashedAnimatorString("Grab");
        
        private static readonly MotorResource.ID[] StateRequiredResources = new[]
        {
            MotorResource.ID.LowerBody,   
            MotorResource.ID.UpperBody,   
            MotorResource.ID.Movement,   
            MotorResource.ID.Jostle,    
            MotorResource.ID.BeingGrabbed,
            MotorResource.ID.Tag,         
            MotorResource.ID.Space,     
        };
        
        /// <summary>
        /// Seconds a predicting client waits for HasServerConfirmedGrab before dropping.
        /// </summary>
        private const float MaxTimeForServerToConfirmGrab = 1f;
        private MotorTaskGrab _grabTask;
        private COMMON_Trapeze _trapeze;
        /// <summary>
        /// Blend progress from 0 to 1, not a time in seconds.
        /// </summary>
        private float _currentBlendTime;
        private Vector3 _blendStartPosition;
        private Quaternion _blendStartRotation;
        
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        /// <summary>
        /// Set by MotorFunctionSwing.ShouldApplyStateSnapshot when the first matching server
        /// snapshot arrives.
        /// </summary>
        public bool HasServerConfirmedGrab { get; set; } = false;

        private MotorFunctionSwing _motorFunctionSwing = null;

        public MotorFunctionSwingStateGrab() : base(false, true, false, true, false) {}

        protected override void Init()
        {
            base.Init();
            _grabTask = this.GetTask<MotorTaskGrab>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            
            _currentBlendTime = 0f;
            
            _motorFunctionSwing = this.GetMotorFunction<MotorFunctionSwing>();

            _trapeze = _motorFunctionSwing.Trapeze;
            
            // StartHang computes the world swing pose before EnterSwing and before the first blend
            // frame use it.
            _motorFunctionSwing.StartHang();

            MotorAgent.Animator.SetBool(hangBool, true);
            MotorAgent.Animator.SetBool(trapezeBool, true);
            MotorAgent.Animator.SetTrigger(hangTrigger);
            MotorAgent.Animator.SetBool(isGrabbingParam, true);
            
            MotorAgent.Character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.VO_Effort);
            
            _motorFunctionSwing.EnterSwing();
            
            // Captured before any blending, so the blend starts from where the character was when
            // it grabbed.
            _blendStartPosition = MotorAgent.Character.CachedTransform.position;
            _blendStartRotation = MotorAgent.Character.CachedTransform.rotation;
            
            // Only pure clients wait for confirmation, and it is reset here so a confirmation from
            // an earlier grab does not carry over.
            if(MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                HasServerConfirmedGrab = false;
            }
        }

        private void UpdateSwingPosition(out bool reachedEnd)
        {
            reachedEnd = false;
            
            // Recomputed every frame because the trapeze moves.
            _motorFunctionSwing.UpdateLedgeHangPos();

            if (_currentBlendTime < 1f)
            {
                float blendDuration = MotorAgent.CharacterData.mantleHangBlendDuration;
                // For example, with a 0.25 s duration at 60 fps each frame adds about 0.067, so
                // the blend completes after about 15 frames.
                _currentBlendTime += Time.deltaTime / blendDuration;

                if (_currentBlendTime >= 1f)
                {
                    _currentBlendTime = 1f;
                    // reachedEnd is true only on the frame the blend finishes, so the caller's
                    // vibration fires once.
                    reachedEnd = true;
                }

                MotorAgent.Character.CachedTransform.SetPositionAndRotation(
                    Vector3.Lerp(_blendStartPosition, _motorFunctionSwing.WorldSpaceSwingPosition, _currentBlendTime),
                    Quaternion.Lerp(_blendStartRotation, _motorFunctionSwing.WorldSpaceSwingRotation, _currentBlendTime)
                );

                float currentAngle = _trapeze.GetPlayerRelativeSwingPhase(MotorAgent.Character.CachedTransform.forward);
                // The animator angle starts at 0.5 and eases toward the live phase. For example,
                // halfway through the blend with a phase of 0.9, it sends 0.7.
                float targetAngle = Mathf.Lerp(0.5f, currentAngle, _currentBlendTime);
                
                MotorAgent.Animator.SetFloat(trapezeAngleValue, targetAngle);
            }
            else
            {
                MotorAgent.Character.CachedTransform.SetPositionAndRotation(_motorFunctionSwing.WorldSpaceSwingPosition, _motorFunctionSwing.WorldSpaceSwingRotation);
                
                // Vertical angle value
                MotorAgent.Animator.SetFloat(trapezeAngleValue, _trapeze.GetPlayerRelativeSwingPhase(MotorAgent.Character.CachedTransform.forward));
            }
        }

        public override void OnManagedUpdate_Local()
        {
            UpdateSwingPosition(out bool reachedEnd);

            if (reachedEnd && MotorAgent.IsControlledLocally)
            {
                FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, MotorAgent.CharacterData.mantleGrabVibration);
            }
            
            // Before auto-drop we will start a buildup effect
            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                // The build-up window opens swingAutoDropBuildUpDuration before the drop. For
                // example, with a drop at 5 s and a 1 s build-up, it opens at 4 s.
                if (MotorAgent.CharacterData.swingAutoDropAfter > 0.0f && TimeActiveLocal > MotorAgent.CharacterData.swingAutoDropAfter - MotorAgent.CharacterData.swingAutoDropBuildUpDuration)
                {
                    if (!MotorAgent.Character.VFXController.IsPlayMantleGrabBuildupVFX())
                    {
                        MotorAgent.Character.VFXController.StartMantleGrabBuildupVFX();
                    }
                    
                    // Progress runs from 0 at the window's start to 1 at the drop. At 4.5 s in
                    // that example it is 1 - 0.5 / 1 = 0.5.
                    float progress = 1f - Mathf.Clamp01((MotorAgent.CharacterData.swingAutoDropAfter - TimeActiveLocal) /
                                                        MotorAgent.CharacterData.swingAutoDropBuildUpDuration);
                    
                    float vibration = MotorAgent.CharacterData.playerGrabBreakVibrationCurve.Evaluate(progress);
                    
                    FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, vibration);
                }
            }
        }

        /// <summary>
        /// Remote copies get the same pose blend but no vibration or visual effects.
        /// </summary>
        public override void OnManagedUpdate_Remote()
        {
            UpdateSwingPosition(out bool reachedEnd);
        }

        public override void End(int nextState)
        {
            base.End(nextState);
            // The server releases the slot that its per-frame sync kept occupied.
            if (GameStateView.Instance.IsGameServer)
            {
                _motorFunctionSwing.FreeTrapezeSpace();
            }
            
            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                MotorAgent.Character.VFXController.StopMantleGrabBuildupVFX();
            }

            // Only a direct move to inactive cleans up here; the break state calls ExitSwing in
            // its Begin and ClearCacheAndEnableCollisions in its End.
            if (nextState == InactiveStateID())
            {
                _motorFunctionSwing.ExitSwing();

                MotorAgent.Animator.SetBool(hangBool, false);

                _motorFunctionSwing.ClearCacheAndEnableCollisions();
                
                MotorAgent.Animator.SetBool(hangBool, false);
                MotorAgent.Animator.SetBool(trapezeBool, false);
            }
            MotorAgent.Animator.SetBool(isGrabbingParam, false);
        }

        public override int UpdateState()
        {
            // The grab task stops being requested when the player lets go.
            if (!_grabTask.isRequested)
            {
                // The player asked to drop, because he's done hanging
                return swingBreakStateId;
            }

            if (MotorAgent.IsGameServer)
            {
                // Revalidates the client's slot every frame without the reach check, except when
                // the slot has to be newly locked.
                bool successfulSync = _motorFunctionSwing.SyncMotorTaskDataFromClient(false, out string errorMessage);
                if (!successfulSync)
                {
                    MIVAREX.Utility.GDbg.DebugLog("MotorFunctionSwingStateGrab: " + MotorAgent.Character.name + " Target is Invalid. Dropping. " + errorMessage);
                    return swingBreakStateId;
                }
            }
            else if (MotorAgent.IsControlledLocally)
            {
                if (!HasServerConfirmedGrab && TimeActiveLocal > MaxTimeForServerToConfirmGrab)
                {
                    MIVAREX.Utility.GDbg.DebugLog("MotorFunctionSwingStateGrab: " + MotorAgent.Character.name + " Haven't heard back from the server. Dropping.");
                    return swingBreakStateId;
                }
            }
            
            // Check the timer after a while
            if (ShouldDrop())
            {
                MIVAREX.Utility.GDbg.DebugLog("MotorFunctionSwingStateGrab: " + MotorAgent.Character.name + " Should drop as the time has passed. Dropping.");
                return swingBreakStateId;
            }
                
            return base.UpdateState();
        }

        /// <summary>
        /// An auto-drop time of zero or less disables timed dropping.
        /// </summary>
        private bool ShouldDrop()
        {
            return MotorAgent.CharacterData.swingAutoDropAfter > 0.0f && TimeActiveLocal > MotorAgent.CharacterData.swingAutoDropAfter;
        }
    }
} // namespace FG.Common.Character
