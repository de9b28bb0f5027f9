/*
 * Runs the state in which a character holds another player. Begin sets the grab animation, speed
 * and rotation overrides, and fires grab events. It also takes a snapshot of the target's jump
 * count and seeds the break timer. Each UpdateState call checks whether the hold is still valid,
 * then advances that timer toward a breakout, or returns to the inactive or tag state. Fixed
 * updates apply the pulling force, and local updates turn the grabber and drive its IK. End undoes
 * every override and returns the pooled effects. Begin must run first because it fills
 * _grabbedCharacter and the jump function that UpdateState reads.
 */
using System.Linq;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPlayerGrabStateActive : MotorFunctionState
    {
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;

        /// <summary>
        /// Besides the upper body, this state also claims jostle, lower body and dive, so those
        /// motor functions cannot run while the grab is held.
        /// </summary>
        private static readonly MotorResource.ID[] StateRequiredResources =
        {
            MotorResource.ID.UpperBody, MotorResource.ID.Jostle, MotorResource.ID.LowerBody, MotorResource.ID.Dive
        };

        /// <summary>
        /// The buildup effect starts this many seconds before the break time; with a break time of
        /// 3 the buildup begins once the timer reaches 2.
        /// </summary>
        private const float GrabBreakBuildupTime = 1f;
        /// <summary>
        /// The obstacle check runs only on frames where Time.frameCount % 10 == 0, which is one
        /// frame in ten.
        /// </summary>
        private const int CheckObstacleEveryNthFrame = 10;

        /// <summary>
        /// State IDs are resolved once and compared in UpdateState and End to choose the transition
        /// and the cleanup.
        /// </summary>
        private static readonly int grabBreakStateId = GetID<MotorFunctionPlayerGrabStateBreak>();
        private static readonly int tagGrabStateId = GetID<MotorFunctionPlayerGrabStateTag>();

        private static readonly int playerGrabHash = (int)new HashedAnimatorString("PlayerGrab");

        /// <summary>
        /// Seconds gathered toward breaking the grab, compared against playerGrabBreakTime. Other
        /// grabbers of the same target read this field in DetermineStartingGrabBreakTime.
        /// </summary>
        private float _grabBreakTimer;
        private bool _playingGrabBreakVFX;
        private bool _playingGrabStartVFX;

        /// <summary>
        /// Holds the break-timer value at the moment the start effect played, so the buildup
        /// trigger is offset from that point rather than from zero.
        /// </summary>
        private float _playedGrabStartVFXTime;

        private float _grabBreakBuildupStartTime;
        
        private ParticleSystem _grabStartVFX;
        private ParticleSystem _grabBreakBuildUpVFX;
        private MotorTaskMove _moveTask;
        private MotorTaskGrab _grabTask;
        private MotorFunctionBeingGrabbed _motorFunctionBeingGrabbed;
        private MotorFunctionPlayerGrab _motorFunctionPlayerGrab;
        private FallGuysCharacterController _grabbedCharacter;

        /// <summary>
        /// Snapshot of the grabbed character's ActiveJumpAmount; each increase beyond it lengthens
        /// the break timer in UpdateState.
        /// </summary>
        private uint _grabbedCharacterLastJumpAmount = 0;
        private MotorFunctionJump _grabbedCharacterJumpMotorFunc = null;

        public MotorFunctionPlayerGrabStateActive() : base(false, true, true, true, false)
        {
        }

        protected override void Init()
        {
            base.Init();
            _moveTask = GetTask<MotorTaskMove>();
            _grabTask = GetTask<MotorTaskGrab>();
            // start earlier than the break time for the vfx
            _grabBreakBuildupStartTime = MotorAgent.CharacterData.playerGrabBreakTime - GrabBreakBuildupTime;

        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Cleared again in End, so the grab animation lasts exactly as long as this state.
            MotorAgent.Animator.SetBool(playerGrabHash, true);

            // Play sound on beginning of grab
            MotorAgent.Character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.Grab);

            // Grab speeds stay in force until End calls ClearSpeedOverrides for this same owner.
            MotorFunctionMovement.OverrideSpeeds(this, MotorAgent.CharacterData.grabbingMaxSpeed,
                MotorAgent.CharacterData.grabbingTurnSpeed);

            // The initial orientation during the grab should be the direction
            // the character was heading throughout the active state.
            GetOtherMotorFunction<MotorFunctionMovement>().CanSetRotation = false;

            var motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();

            // Reset before the target is inspected, so a carried-object grab from an earlier hold
            // does not carry over; it is set again further down only if
            // ShouldGrabCarriedObjectInstead agrees.
            motorFunctionPlayerGrab.IsGrabbingCarriedObject = false;

            GetOtherMotorFunction<MotorFunctionGrab>().IsPerformingGrabAction = true;

            _motorFunctionBeingGrabbed = GetOtherMotorFunction<MotorFunctionBeingGrabbed>();
            _motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();

            // Start grab on this character

            _grabbedCharacter = motorFunctionPlayerGrab.GetGrabbedCharacter();

            // With no target the state is still entered, but UpdateState returns InactiveStateID
            // on its first run once it reaches the null check.
            if (_grabbedCharacter == null)
            {
                Debug.LogWarning($"[MotorFunctionPlayerGrabStateActive].Begin, unable to find grabbedCharacter ({motorFunctionPlayerGrab.grabTarget}) from the motorFunction");
            }
            else
            {
                _grabbedCharacterJumpMotorFunc = _grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionJump>();
                // The snapshot is taken at grab start, so jumps made before the grab do not
                // lengthen it.
                _grabbedCharacterLastJumpAmount = _grabbedCharacterJumpMotorFunc.ActiveJumpAmount;

                FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character,
                    MotorAgent.CharacterData.playerGrabIntialVibration);

                FallGuysCharacterControllerInput.RequestVibration(_grabbedCharacter,
                    MotorAgent.CharacterData.playerGrabIntialVibration);

                // if we have the grabbed character's carry obj cached here, this indicates the motor func player
                // grab wants to fight over "who" we want to grab, and it decided that the carry obj is our
                // desired target for this grab
                if (motorFunctionPlayerGrab.ShouldGrabCarriedObjectInstead(_grabbedCharacter,
                    out CarryObject carryObj))
                {
                    motorFunctionPlayerGrab.IsGrabbingCarriedObject = true;
                }

                // If the target is already held by others, the timer starts at their largest
                // elapsed value, so adding a grabber does not restart the breakout clock.
                _grabBreakTimer = DetermineStartingGrabBreakTime(_grabbedCharacter);

                // The buildup effect is fetched only when one of the two characters is controlled
                // on this machine.
                var shouldCreateBuildUpVfx = (MotorAgent.IsControlledLocally || _grabbedCharacter.IsControlledLocally);
                
                if (shouldCreateBuildUpVfx)
                {
                    GetAndConfigureBuildUpVfx();
                }

                // The force opposes the current velocity; a velocity of (4,0,0) with a reduction
                // of 0.5 gives a force of (-2,0,0).
                MotorAgent.RigidBody.AddForceMT(MotorAgent.RigidBody.velocity *
                                                 -MotorAgent.CharacterData.playerGrabImmediateVelocityReduction);

                if (!MotorAgent.IsGameServer)
                {
                    // On a client the grab counts as unconfirmed until GrabConfirmed is set again;
                    // UpdateState drops the grab if that does not happen within the confirmation
                    // window.
                    motorFunctionPlayerGrab.GrabConfirmed = false;
                }

                TryTriggerPlayerGrabEvents();

                MotorAgent.Character.OnGrab(motorFunctionPlayerGrab.GetGrabbedCharacter());
                MotorAgent.GrabController.LODGrabAnimation();
                // Remote clients are flagged as needing fixed updates while the grab lasts; End
                // clears the flag.
                CheckRemoteFixedUpdateScenariosForPlayerGrab();
            }
        }

        /// <summary>
        /// At most one event is broadcast. Being grabbed as the local player takes precedence over
        /// grabbing as the local player.
        /// </summary>
        private void TryTriggerPlayerGrabEvents()
        {
            // note: this event should only be setup to start on a local player,
            // because this event is broadcasting to this local client.

            // the remote player grabbed the local player, I.E. the local player got grabbed by another player
            if (_grabbedCharacter.IsLocalPlayer)
            {
                var @event = new OnRemotePlayerGrabLocal
                {
                    RemotePlayer = MotorAgent.Character,
                };

                Events.Broadcaster.Instance.Broadcast(@event);
            }

            // this computer is controlling the player attempting to grab
            else if (MotorAgent.IsLocalPlayer)
            {
                var @event = new OnLocalPlayerGrab
                {
                    Self = MotorAgent.Character,
                    Target = GetMotorFunction<MotorFunctionPlayerGrab>().GetGrabbedCharacter(),
                };

                Events.Broadcaster.Instance.Broadcast(@event);

            }
        }

        private void CheckRemoteFixedUpdateScenariosForPlayerGrab()
        {
            if (MotorAgent.IsRemoteClient)
            {
                MotorAgent.MarkRemoteInNeedOfFixedUpdate = true;
            }
        }

        /// <summary>
        /// Returns the largest _grabBreakTimer among the active-grab state objects of everyone
        /// listed as grabbing the target, skipping null grabbers and grabbers without that state.
        /// For timers of 0.4 and 1.2 it returns 1.2; with no grab function or no grabbers it
        /// returns 0.
        /// </summary>
        private float DetermineStartingGrabBreakTime(FallGuysCharacterController grabbedCharacter)
        {
            float maxElapsed = 0f;

            MotorFunctionBeingGrabbed motorFunctionBeingGrabbed =
                grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>();

            if (motorFunctionBeingGrabbed == null) return maxElapsed;

            foreach (var grabber in motorFunctionBeingGrabbed.GrabbedBy)
            {
                if (grabber == null) continue;

                MotorFunctionPlayerGrab motorFunctionPlayerGrab =
                    grabber.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();

                var state = motorFunctionPlayerGrab?.GetState<MotorFunctionPlayerGrabStateActive>();

                if (state == null) continue;

                maxElapsed = Mathf.Max(maxElapsed, state._grabBreakTimer);
            }

            return maxElapsed;
        }

        /// <summary>
        /// On a standalone server the field stays null, so the buildup play and stop methods return
        /// early.
        /// </summary>
        private void GetAndConfigureBuildUpVfx()
        {
            _grabBreakBuildUpVFX = GameStateView.Instance.IsStandaloneServer
                ? null
                : MotorAgent.Character.VFXController.GetGrabBreakBuildupVFX();
        }

        /// <summary>
        /// The checks run in a fixed order: server-only request and target-type checks, nearby
        /// characters, target presence, tagging, client confirmation, the server height check,
        /// periodic obstacles, then the break timer. Any failed check leaves the state before the
        /// timer or vibration is touched.
        /// </summary>
        public override int UpdateState()
        {
            if (MotorAgent.IsGameServer && !_grabTask.isRequested)
            {
                return InactiveStateID();
            }

            // Runs only on the server; a client keeps the state until one of the later checks ends
            // it.
            if (MotorAgent.IsGameServer && !(_grabTask.target.TargetType == GrabTarget.Type.Player))
            {
                // Fall back to a non-player grab (like carry) when grabbing whilst carrying
                if (DetailedLogs)
                {
                    GDbg.DebugLog(
                        $"MotorFunctionPlayerGrabStateActive: Grab target is no longer Player. Stop Grabbing. {_grabTask.target}");
                }

                return InactiveStateID();
            }

            // If the trigger tracker holds no characters, nobody is within reach, so the grab
            // ends.
            if (!MotorAgent.CharacterTriggerTracker.HasCharacters)
            {
                return InactiveStateID();
            }

            if (_grabbedCharacter == null)
            {
                return InactiveStateID();
            }

            MotorFunctionPlayerGrab motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();

            // Only the server moves into tagging; clients follow the state the server sends.
            if (MotorAgent.IsGameServer && motorFunctionPlayerGrab.CanBeTagged(_grabbedCharacter))
            {
                // Ideally this would be "most grabbed state", and then we could have a separate carry grab state too,
                // but since there's only two it feels okay to just have this if check.
                return tagGrabStateId;
            }

            // The client gives the server a limited time to confirm. With a window of 0.3, an
            // unconfirmed grab active for 0.31 seconds returns to inactive.
            if (!MotorAgent.IsGameServer && !motorFunctionPlayerGrab.GrabConfirmed)
            {
                if (TimeActiveLocal > MotorAgent.CharacterData.playerGrabServerConfirmationWindow)
                {
                    return InactiveStateID();
                }
            }

            // We have a valid grab target, so update intent
            motorFunctionPlayerGrab.PlayerGrabDragDirection =
                _moveTask.ShouldMove ? _moveTask.DesiredMove : Vector3.zero;

            // The allowed height gap is a linear blend by the steeper of the two inclines. With
            // limits of 0.5 and 1.5 and an incline of 0.5, maxDiff is 1.0. Lerp clamps its factor,
            // so inclines outside 0..1 use the end values.
            if (MotorAgent.IsGameServer)
            {
                float grabberY = MotorAgent.Character.CachedTransform.position.y;
                float grabbeeY = _grabbedCharacter.CachedTransform.position.y;

                float yDiff = Mathf.Abs(grabberY - grabbeeY);
                float maxIncline = Mathf.Max(MotorAgent.Character.CurrentIncline, _grabbedCharacter.CurrentIncline);
                float maxDiff = Mathf.Lerp(
                    MotorAgent.CharacterData.playerGrabMaxHeightDifference,
                    MotorAgent.CharacterData.playerGrabMaxHeightDifferenceOnMaxIncline,
                    maxIncline);

                if (yDiff > maxDiff)
                {
                    // breakout if the grabbed character is carrying something, we may want to stumble them
                    var carry = _grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionCarry>()?.CarryObject;
                    // A target that carries a stealable object is sent through the break state
                    // instead of simply being released.
                    if (carry != null && carry.CanBeStolen)
                    {
                        return grabBreakStateId;
                    }
                    else
                    {
                        return InactiveStateID();
                    }
                }
            }

            if (Time.frameCount % CheckObstacleEveryNthFrame == 0)
            {
                // Once the state is initialized, make sure theres nothing in the way 
                CarryObject carriedObject = null;

                // When the grab is aimed at the carried object, that object is passed to the
                // obstacle check along with the character.
                if (motorFunctionPlayerGrab.IsGrabbingCarriedObject)
                {
                    carriedObject = _grabbedCharacter.MotorAgent.GetMotorFunction<MotorFunctionCarry>()?.CarryObject;
                }

                if (!(motorFunctionPlayerGrab.CheckNoObstaclesInBetween(_grabbedCharacter, carriedObject)))
                {
                    return InactiveStateID();
                }
            }
            
            // Update the grab break timer
            bool isGrabbedByThis = false;

            // This is true when the character being held is itself in this character's GrabbedBy
            // list, meaning the two are grabbing each other.
            if (_motorFunctionBeingGrabbed.IsBeingGrabbed)
            {
                isGrabbedByThis = _motorFunctionBeingGrabbed.GrabbedBy.Contains(_grabbedCharacter);
            }

            float percentage = 0f;

            // The timer advances only when the grab is one-way. The buildup effect starts, at most
            // once until stopped, once the timer passes the start-effect time plus the buildup
            // offset, and only when a participant is local.
            if (!isGrabbedByThis)
            {
                // Check to start playing grab break buildup
                if ((MotorAgent.IsControlledLocally || _grabbedCharacter.IsControlledLocally) &&
                    _grabBreakTimer >= _playedGrabStartVFXTime + _grabBreakBuildupStartTime &&
                    !_playingGrabBreakVFX)
                {
                    PlayGrabBreakBuildUpVFX(_grabbedCharacter);
                }

                // The timer grows by frame time, so it measures real seconds spent in this state.
                _grabBreakTimer += Time.deltaTime;

                // Special Case:
                // The grabbed character jumped, extend the duration of grabbing
                uint jumpAmount = _grabbedCharacterJumpMotorFunc.ActiveJumpAmount;
                // Each new jump by the target adds the jump influence. An influence of 0.5 with 2
                // new jumps adds 1.0. The greater-than check keeps the unsigned subtraction from
                // wrapping.
                if (jumpAmount > _grabbedCharacterLastJumpAmount)
                {
                    uint newJumpAmount = jumpAmount - _grabbedCharacterLastJumpAmount;

                    _grabBreakTimer += (MotorAgent.CharacterData.playerGrabBreakTimeJumpInfluence *
                                        (float)newJumpAmount);

                    _grabbedCharacterLastJumpAmount = jumpAmount;
                }

                // The percentage is clamped to 0..1, and only the server turns a full bar into the
                // break state.
                percentage = GrabBreakPercentage();

                // Check to break out of the grab
                if (MotorAgent.IsGameServer && percentage >= 1f)
                {
                    return grabBreakStateId;
                }
            }
            else
            {
                // A mutual grab resets the timer to zero and hides the buildup, so neither side
                // can break free while both hold on.
                _grabBreakTimer = 0f;
                StopGrabBreakBuildUpVFX();
            }

            // Both players receive the same rumble from the curve. During a mutual grab the
            // percentage stays 0, so the curve's start value is used.
            float vibration =
                MotorAgent.CharacterData.playerGrabBreakVibrationCurve.Evaluate(percentage);

            FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, vibration);
            FallGuysCharacterControllerInput.RequestVibration(_grabbedCharacter, vibration);

            return base.UpdateState();
        }

        /// <summary>
        /// Any effect already playing is returned to the pool first, so at most one start effect is
        /// held at a time.
        /// </summary>
        private void PlayGrabStartVFX()
        {
            if (_grabStartVFX != null)
            {
                StopGrabStartVFX();
            }

            if (_grabbedCharacter != null)
            {
                Vector3 grabPos = ComputeGrabPoint(MotorAgent.Character, _grabbedCharacter);
                _grabStartVFX = MotorAgent.Character.VFXController.GetGrabStartVFX();

                if (_grabStartVFX != null)
                {
                    // Attached to the grabbed character at the grab point, so the effect follows
                    // the target as it moves.
                    _grabStartVFX.transform.Reparent(
                        _grabbedCharacter.transform, grabPos, Quaternion.identity);
                    // Toggling the object off and on and then calling Simulate(0) resets the
                    // particle system before Play, so a reused pooled instance starts fresh.
                    _grabStartVFX.gameObject.SetActive(false);
                    _grabStartVFX.gameObject.SetActive(true);
                    _grabStartVFX.Simulate(0);
                    _grabStartVFX.Play();
                    _playingGrabStartVFX = true;
                    // Records the timer value so the buildup is scheduled relative to when this
                    // effect began.
                    _playedGrabStartVFXTime = _grabBreakTimer;
                }
            }
        }

        /// <summary>
        /// Expects an effect to be present; it stops and clears the effect, then hands it back to
        /// the VFX controller's pool and resets the flag.
        /// </summary>
        private void StopGrabStartVFX()
        {
            GDbg.assert(_grabStartVFX != null);
            _grabStartVFX.Stop();
            _grabStartVFX.Clear();

            MotorAgent.Character.VFXController.ReturnGrabStartVFX(_grabStartVFX);
            _grabStartVFX = null;
            _playingGrabStartVFX = false;
        }

        /// <summary>
        /// Returns early when no buildup effect was fetched in Begin, which happens for non-local
        /// pairs and on a standalone server.
        /// </summary>
        private void PlayGrabBreakBuildUpVFX(FallGuysCharacterController grabbedCharacter)
        {
            if (_grabBreakBuildUpVFX == null)
            {
                return;
            }

            Vector3 grabPos = ComputeGrabPoint(MotorAgent.Character, _grabbedCharacter);

            _grabBreakBuildUpVFX.transform.Reparent(grabbedCharacter.CachedTransform, grabPos, Quaternion.identity);
            _grabBreakBuildUpVFX.gameObject.SetActive(false);
            _grabBreakBuildUpVFX.gameObject.SetActive(true);
            _grabBreakBuildUpVFX.Simulate(0);
            _grabBreakBuildUpVFX.Play();
            _playingGrabBreakVFX = true;
        }

        /// <summary>
        /// Only stops and clears the effect, keeping the instance so it can play again in the same
        /// grab; End returns it to the pool.
        /// </summary>
        private void StopGrabBreakBuildUpVFX()
        {
            if (_grabBreakBuildUpVFX == null)
            {
                return;
            }

            _grabBreakBuildUpVFX.Stop();
            _grabBreakBuildUpVFX.Clear();
            _playingGrabBreakVFX = false;
        }

        /// <summary>
        /// Returns a point 0.25 units from the grabbee toward the grabber and 1 unit up. With the
        /// grabbee at (0,0,0) and the grabber at (2,0,0) the result is (0.25,1,0). If the two
        /// positions match, the normalized offset is zero and only the upward shift applies.
        /// </summary>
        Vector3 ComputeGrabPoint(FallGuysCharacterController grabber, FallGuysCharacterController grabbee)
        {
            Vector3 grabPos = grabbee.CachedTransform.position;
            grabPos += (grabber.CachedTransform.position - grabPos).normalized * 0.25f;
            grabPos += Vector3.up;

            return grabPos;
        }

        /// <summary>
        /// The start effect waits for server confirmation, so an unconfirmed client grab shows
        /// rotation and IK but no effect.
        /// </summary>
        public override void OnManagedUpdate_Local()
        {
            UpdateRotation(_grabbedCharacter);
            MotorAgent.GrabController.UpdatePlayerGrabberIK(MotorAgent.Character, _grabbedCharacter);

            // allow the motor function to do the timing
            if (_motorFunctionPlayerGrab.GrabConfirmed)
            {
                PlayGrabVFXIfNeeded();
            }
        }

        public override void OnManagedUpdate_Remote()
        {
            MotorAgent.GrabController.UpdatePlayerGrabberIK(MotorAgent.Character, _grabbedCharacter);
        }

        /// <summary>
        /// Returns the force it applied, or zero with no target, so the fixed-update callers can
        /// log it.
        /// </summary>
        private Vector3 ApplyPlayerGrabForces()
        {
            if (_grabbedCharacter != null)
            {
                var motorFunction = GetMotorFunction<MotorFunctionPlayerGrab>();

                MotorAgent.GrabController.CalculatePlayerGrabberForce(MotorAgent.Character, _grabbedCharacter,
                    motorFunction.IsGrabbingCarriedObject, out var force);

                MotorAgent.RigidBody.AddForceMT(force);

                return force;
            }
            else return Vector3.zero;
        }

        public override void OnManagedFixedUpdate_Local()
        {
            Vector3 force = ApplyPlayerGrabForces();

            if (DetailedLogs)
            {
                GDbg.DebugLog($"[{nameof(MotorFunctionPlayerGrab)}][OnManagedFixedUpdateLocal] " +
                              $"Applied {force} to {MotorAgent.Character.name} " +
                              $"as result of grabbing {_grabbedCharacter.name}.");
            }
        }

        /// <summary>
        /// Public entry point that applies the same grab force on a remote agent, outside the
        /// normal local fixed update.
        /// </summary>
        public void OnManagedFixedUpdateOnRemoteSpecialCase()
        {
            Vector3 force = ApplyPlayerGrabForces();
            if (DetailedLogs)
            {
                GDbg.DebugLog(
                    $"[{nameof(MotorFunctionPlayerGrab)}][OnManagedFixedUpdateOnRemoteSpecialCase] " +
                    $"Applied {force} to {MotorAgent.Character.name} " +
                    $"as result of grabbing {_grabbedCharacter.name}.");
            }
        }

        /// <summary>
        /// Only the local player plays the start effect, and only if it is not already playing in
        /// this grab.
        /// </summary>
        public void PlayGrabVFXIfNeeded()
        {
            if (MotorAgent.IsLocalPlayer && !_playingGrabStartVFX)
            {
                PlayGrabStartVFX();
            }
        }

        /// <summary>
        /// The height difference is zeroed so the grabber turns only around the vertical axis, at
        /// the grabbing turn speed.
        /// </summary>
        void UpdateRotation(FallGuysCharacterController grabbedPlayer)
        {
            if (_grabbedCharacter == null) return;

            var diff = grabbedPlayer.CachedTransform.position - MotorAgent.Character.CachedTransform.position;

            diff.y = 0f;

            var rot = Quaternion.LookRotation(diff);

            var turnSpeed = MotorAgent.CharacterData.grabbingTurnSpeed;

            MotorAgent.Character.SetDesiredRotation(rot, turnSpeed);
        }

        /// <summary>
        /// Cleanup mirrors Begin. _grabbedCharacter is cleared last because earlier steps, through
        /// GetGrabbedCharacter and the VFX, may still depend on the hold.
        /// </summary>
        public override void End(int nextState)
        {
            base.End(nextState);
            
            _grabbedCharacterLastJumpAmount = 0;
            _grabbedCharacterJumpMotorFunc = null;

            if (_grabStartVFX != null)
            {
                StopGrabStartVFX();
            }

            _playingGrabStartVFX = false;

            // The buildup effect is handed back to the pool here, since StopGrabBreakBuildUpVFX
            // only stops it.
            if (_grabBreakBuildUpVFX != null)
            {
                MotorAgent.Character.VFXController.ReturnGrabBreakBuildupVFX(_grabBreakBuildUpVFX);
                _grabBreakBuildUpVFX = null;
            }

            _playingGrabBreakVFX = false;
            MotorAgent.Animator.SetBool(playerGrabHash, false);

            // Play sound on end of grab
            MotorAgent.Character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.GrabEnd);

            MotorFunctionMovement.ClearSpeedOverrides(this);

            // Restore rotation to last move direction.
            GetOtherMotorFunction<MotorFunctionMovement>().CanSetRotation = true;

            var isNextStateGrabBreak = nextState == grabBreakStateId;
            var isNextStateTag = nextState == tagGrabStateId;

            if (!(isNextStateGrabBreak || isNextStateTag)) // Break & Tag handle their own cleanup
            {
                var motorFunctionPlayerGrab = GetMotorFunction<MotorFunctionPlayerGrab>();
                motorFunctionPlayerGrab.ClearGrabTarget();
            }

            MotorAgent.GrabController.IKController.SetIKActive(false);

            // Clearing the request means a new grab needs a fresh request instead of re-entering
            // from the old one.
            _grabTask.isRequested = false;

            GetOtherMotorFunction<MotorFunctionGrab>().IsPerformingGrabAction = false;

            if (MotorAgent.IsControlledLocally)
            {
                Events.Broadcaster.Instance.Broadcast(new OnLocalPlayerStopGrab());
            }

            /*
             * This is a special case where we have to manually call this because the
             * RemoteServerState is going to call "Setup" on the state that we are transitioning
             * into. It will try to set the lastKnownGroundedPosition to a position that we're not
             * actually grounded on.
             */
            if (MotorAgent.IsRemoteClient)
            {
                MotorAgent.MarkRemoteInNeedOfFixedUpdate = false;
            }

            MotorAgent.GrabController.LODDisableIKController();
            _grabbedCharacter = null;
        }

        /// <summary>
        /// With 1.5 seconds elapsed and a break time of 3, this returns 0.5. Values at or past the
        /// break time return 1.
        /// </summary>
        float GrabBreakPercentage()
        {
            return Mathf.Clamp01(_grabBreakTimer / MotorAgent.CharacterData.playerGrabBreakTime);
        }
    }
}
