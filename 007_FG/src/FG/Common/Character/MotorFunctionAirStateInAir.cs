/*
 * Runs the airborne part of the air motor function and decides how the character lands. Once the
 * character has touched ground for landingJumpDelay seconds, the state hands over to the landing
 * stagger state if that state reports a positive stagger strength. Otherwise it returns to
 * inactive and re-raises any jump requested during the delay. While airborne it drives the falling
 * audio. For the local player only, it adds up fall time and distance and broadcasts them as
 * LocalPlayerFellTotalEvent in one-second chunks, plus once more on End. A jump lift-off may
 * interrupt the state unless the character is in a fan.
 */
using Events;
using FG.Common.Audio;
using FG.Common.Character.MotorSystem;
using FMOD.Studio;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// Carries the fall time in seconds and the distance summed from per-frame position changes;
    /// the constructor stores its arguments unchanged.
    /// </summary>
    public struct LocalPlayerFellTotalEvent: IEvent
    {
        public float seconds;
        public float distance;
        
        public LocalPlayerFellTotalEvent(float time, float distanceKM)
        {
            this.seconds = time;
            this.distance = distanceKM;
        }
    }

    public sealed class MotorFunctionAirStateInAir : MotorFunctionState, Common.Audio.IFallingAudio
    {
        /// <summary>
        /// Resolved once per type, so UpdateState can look up and return the stagger state by ID.
        /// </summary>
        private static readonly int staggerStateId = GetID<MotorFunctionAirStateLandStagger>();

        private MotorFunctionJump _motorFunctionJump = null;
        /// <summary>
        /// Filled together with _motorFunctionJump by the MotorFunctionJump getter, so it stays
        /// null until that getter first runs.
        /// </summary>
        private MotorFunctionJumpStateLiftOff _motorFunctionJumpStateLiftOff = null;
        
        public bool HasPlayedFallingVOSound { get; set; }
        public EventInstance FallEventInstance { get; set; }
        
        private UnityEngine.Vector3 _prevPosition;
        private bool _isFalling = false;
        /// <summary>
        /// Seconds of ground contact during this airborne stay. Only Begin resets it, so separate
        /// touches add up.
        /// </summary>
        private float _landDelayTimer;
        private float _fallingTime;
        private float _fallingDistance;
        /// <summary>
        /// Remembers a jump requested during the landing delay, so it can be raised again when the
        /// state exits to inactive.
        /// </summary>
        private bool _queueJump;
        /// <summary>
        /// Fall time, in seconds, at which the accumulated chunk is broadcast.
        /// </summary>
        private const float _fallingTimeNotificationThreshold = 1f;

        private MotorTaskJump _jumpTask;

        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
        {
            MotorResource.ID.LowerBody,
            MotorResource.ID.Airborne,
        };
        public override MotorResource.ID[] RequiredResources { get { return StateRequiredResources; } }
        
        protected override void Init()
        {
            base.Init();
            _jumpTask = this.GetTask<MotorTaskJump>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _landDelayTimer = 0f;
            _fallingTime = 0.0f;
            _fallingDistance = 0.0f;
            // Gives RecordDistance a starting point, so the first frame measures from where the
            // character became airborne.
            _prevPosition = MotorAgent.Character.CachedTransform.position;
            _queueJump = false;
            HasPlayedFallingVOSound = false;

            MotorFunctionMovement.OverrideSpeeds(this, -1f, MotorAgent.CharacterData.aerialTurnSpeed);
        }

        public override int UpdateState()
        {
            if (MotorAgent.Character.IsTouchingGround)
            {
                // With landingJumpDelay 0.1 and 0.05 s frames, the timer reads 0, 0.05 and 0.1 on
                // successive grounded frames, and the third frame leaves the state.
                if (this._landDelayTimer >= (double) this.MotorAgent.CharacterData.landingJumpDelay)
                {
                    MotorFunctionAirStateLandStagger motorFunctionAirStateLandStagger = this._motorFunction.GetState<MotorFunctionAirStateLandStagger>(staggerStateId);
                    // Stagger takes priority over a queued jump. A strength of zero or less falls
                    // through to the inactive path.
                    if (motorFunctionAirStateLandStagger != null && (double) motorFunctionAirStateLandStagger.CalculateStaggerStrengthAtLanding() > 0.0)
                        return staggerStateId;
                    if (this._queueJump)
                        this._jumpTask.isRequested = true;
                    return this.InactiveStateID();
                }
                this._landDelayTimer += Time.deltaTime;
                // The request is recorded before the state exits, so a jump pressed inside the
                // delay window is not lost.
                if (this._jumpTask.isRequested)
                    this._queueJump = true;
            }
            
            ((Common.Audio.IFallingAudio)this).PlayFallingAudio(MotorAgent.Character);
            if (this.MotorAgent.IsLocalPlayer)
            {
                // Only the local player accumulates totals, so remote characters keep zero and End
                // broadcasts nothing for them.
                this.RecordDistance();
                
                // A 2.5 s fall broadcasts one chunk near 1 s and another near 2 s; End sends the
                // remaining half second.
                if ((double) this._fallingTime >= (double) _fallingTimeNotificationThreshold)
                {
                    Events.Broadcaster.Instance.Broadcast(new LocalPlayerFellTotalEvent(this._fallingTime, this._fallingDistance));
                    this._fallingTime = 0.0f;
                    this._fallingDistance = 0.0f;
                }
            }
            return base.UpdateState();
        }

        public override void End(int nextState)
        {
            base.End(nextState);
            
            FallGuysCharacterFxController fxController = MotorAgent.Character.FXController;
            ((Common.Audio.IFallingAudio) this).StopFallingAudio(MotorAgent.Character);
            // Runs on every exit, whether to stagger, to inactive or to an interrupting state.
            fxController.PlaySurfaceSound(AudioManager.EventMasterData.Land, fxController.CurrentSurfaceAudioMaterialType, AudioManager.EventMasterData.SurfaceParam);

            // Sends whatever has built up since the last chunk, then clears the totals.
            if (MotorAgent.IsLocalPlayer && this._fallingTime > 0.0f)
            {
                Events.Broadcaster.Instance.Broadcast(new LocalPlayerFellTotalEvent(this._fallingTime, this._fallingDistance));
                this._fallingTime = 0.0f;
                this._fallingDistance = 0.0f;
            }
                
            // Undoes the turn speed override set in Begin.
            MotorFunctionMovement.ClearSpeedOverrides(this);
        }

        /// <summary>
        /// Looks up the jump motor function and its lift-off state on first access and caches both.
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

        internal override bool CanBeInterruptedBy(MotorFunction requestingMotorFunction, MotorFunctionState requestingState)
        {
            // The getter on the left runs first, so the cached lift-off state is filled in before
            // the comparison.
            if (requestingMotorFunction == MotorFunctionJump &&
                requestingState == _motorFunctionJumpStateLiftOff)
            {
                // Inside a fan, lift-off gets no special permission and the base rule decides.
                if (!MotorAgent.Character.IsInFan)
                    return true;
            }

            return base.CanBeInterruptedBy(requestingMotorFunction, requestingState);
        }

        void RecordDistance()
        {
            var currentPosition = MotorAgent.Character.CachedTransform.position;
            // Straight-line distance per frame, so the total is the path length sampled at the
            // frame rate.
            float distance = UnityEngine.Vector3.Distance(currentPosition, this._prevPosition);
            this._prevPosition = currentPosition;
            this._fallingTime += Time.deltaTime;
            this._fallingDistance += distance;
        }
    }
}
