/*
 * Defines the dive-slide audio payloads and a static factory that keeps one preallocated instance
 * of each character event type and hands it out on request. Getters for events with data call the
 * instance's Init, which overwrites its fields and returns the same object, so no event is
 * allocated per call. Because every caller of a getter receives the same object, an event must be
 * consumed before that getter runs again, or its fields will have changed underneath it. Reset
 * calls Clear on the stored VFX and respawn payloads.
 */
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// Sent when a dive slide begins; carries the surface plus the animation speed and turn values
    /// that FallGuyAudioController writes into the slide sound's parameters.
    /// </summary>
    public sealed class AudioDiveSlideStartEvent : AudioEvent
    {
        public SurfaceModifier SurfaceModifier { get; private set; }
        public float AnimSpeed { get; private set; }
        public float AnimTurn { get; private set; }

        /// <summary>
        /// Overwrites all three fields and returns this, so the factory can fill and return the
        /// shared instance in one expression.
        /// </summary>
        public AudioDiveSlideStartEvent Init(SurfaceModifier surfaceModifier, float animSpeed, float animTurn)
        {
            SurfaceModifier = surfaceModifier;
            AnimSpeed = animSpeed;
            AnimTurn = animTurn;
            return this;
        }

        /// <summary>
        /// Drops the SurfaceModifier reference and zeroes the floats, so the reused instance holds
        /// no values from its last use.
        /// </summary>
        public override void Clear()
        {
            SurfaceModifier = null;
            AnimSpeed = 0.0f;
            AnimTurn = 0.0f;
        }
    }

    /// <summary>
    /// Sent repeatedly during a slide; it has no surface field, so the audio controller reads the
    /// current surface from the character's FX controller.
    /// </summary>
    public sealed class AudioDiveSlideUpdateEvent : AudioEvent
    {
        public float AnimSpeed { get; private set; }
        public float AnimTurn { get; private set; }
        
        public AudioDiveSlideUpdateEvent Init(float animSpeed, float animTurn)
        {
            AnimSpeed = animSpeed;
            AnimTurn = animTurn;
            return this;
        }
        
        public override void Clear()
        {
            AnimSpeed = 0.0f;
            AnimTurn = 0.0f;
        }
    }

    /// <summary>
    /// Carries no data, so the factory returns its single instance without an Init step.
    /// </summary>
    public sealed class AudioDiveSlideStopEvent : AudioEvent
    {
    }

    public static class FGEventFactory
    {
        /// <summary>
        /// Static readonly instances are created once and shared by every character, so two
        /// characters requesting the same event type get the same object.
        /// </summary>
        private static readonly AudioDiveSlideStartEvent _audioDiveSlideStartEvent = new AudioDiveSlideStartEvent();
        private static readonly AudioDiveSlideUpdateEvent _audioDiveSlideUpdateEvent = new AudioDiveSlideUpdateEvent();
        private static readonly AudioDiveSlideStopEvent _audioStopDiveSlideEvent = new AudioDiveSlideStopEvent();
        private static readonly VfxDiveEvent _vfxDiveEvent = new VfxDiveEvent();
        private static readonly VfxJumpEvent _vfxJumpEvent = new VfxJumpEvent();
        private static readonly VfxLandEvent _vfxLandEvent = new VfxLandEvent();
        private static readonly VfxImpactEvent _vfxImpactEvent = new VfxImpactEvent();
        private static readonly VfxEliminationEvent _vfxEliminationEvent = new VfxEliminationEvent();
        private static readonly VfxCheckpointEvent _vfxCheckpointEvent = new VfxCheckpointEvent();
        private static readonly VfxGrabBreakEvent _vfxGrabBreakEvent = new VfxGrabBreakEvent();
        private static readonly VfxDespawnEvent _vfxDespawnEvent = new VfxDespawnEvent();
        private static readonly VfxTeleportEvent _vfxTeleportEvent = new VfxTeleportEvent();
        private static readonly VfxDropCarryObjectEvent _vfxDropCarryObjectEvent = new VfxDropCarryObjectEvent();
        private static readonly VfxDestroyingEvent _vfxDestroyingEvent = new VfxDestroyingEvent();
        private static readonly VfxBodyTrailEvent _vfxBodyTrailEvent = new VfxBodyTrailEvent();
        private static readonly VfxScoreZoneTransitionEvent _vfxScoreZoneTransitionEvent = new VfxScoreZoneTransitionEvent();
        private static readonly RespawnPlayerEvent _respawnPlayerEvent = new RespawnPlayerEvent();
        private static readonly VfxInfectedEvent _vfxInfectedEvent = new VfxInfectedEvent();
        private static readonly VfxMantleGrabBreakEvent _vfxMantleGrabBreakEvent = new VfxMantleGrabBreakEvent();
        private static readonly VfxContinuousSurfaceEvent _vfxContinuousSurfaceEvent = new VfxContinuousSurfaceEvent();
        private static readonly VfxSplashSurfaceEvent _vfxSplashSurfaceEvent = new VfxSplashSurfaceEvent();
        private static readonly VfxLifeLossInvincibilityEvent _vfxLifeLossInvincibilityEvent = new VfxLifeLossInvincibilityEvent();
        private static readonly VfxRollingBallMomentumEvent _vfxRollingBallMomentumEvent = new VfxRollingBallMomentumEvent();
        private static readonly VfxUpdateContinuousSurfaceSpeedEvent _vfxUpdateContinuousSurfaceSpeedEvent = new VfxUpdateContinuousSurfaceSpeedEvent();
        private static readonly VfxRollingBallSpawnEvent _vfxRollingBallSpawnEvent = new VfxRollingBallSpawnEvent();
        private static readonly GameEndedEvent _gameEndedEvent = new GameEndedEvent();

        /// <summary>
        /// Example: calling this with (s, 0.5, -0.2) and then with (t, 0.8, 0.1) returns the same
        /// reference both times, and afterwards it holds t, 0.8 and 0.1.
        /// </summary>
        public static AudioDiveSlideStartEvent GetAudioDiveSlideStartEvent(SurfaceModifier surfaceModifier, float animSpeed, float animTurn)
            => _audioDiveSlideStartEvent.Init(surfaceModifier, animSpeed, animTurn);
        
        public static AudioDiveSlideUpdateEvent GetAudioDiveSlideUpdateEvent(float animSpeed, float animTurn)
            => _audioDiveSlideUpdateEvent.Init(animSpeed, animTurn);
        
        public static AudioDiveSlideStopEvent GetAudioDiveSlideStopEvent()
            => _audioStopDiveSlideEvent;

        /// <summary>
        /// Returns each VFX event and the respawn event to zero, false or null through its Clear;
        /// the dive-slide audio events and the game-ended event are not cleared here.
        /// </summary>
        public static void Reset()
        {
            _vfxDiveEvent.Clear();
            _vfxJumpEvent.Clear();
            _vfxLandEvent.Clear();
            _vfxImpactEvent.Clear();
            _vfxEliminationEvent.Clear();
            _vfxCheckpointEvent.Clear();
            _vfxGrabBreakEvent.Clear();
            _vfxDespawnEvent.Clear();
            _vfxTeleportEvent.Clear();
            _vfxDropCarryObjectEvent.Clear();
            _vfxDestroyingEvent.Clear();
            _vfxBodyTrailEvent.Clear();
            _vfxScoreZoneTransitionEvent.Clear();
            _respawnPlayerEvent.Clear();
            _vfxInfectedEvent.Clear();
            _vfxMantleGrabBreakEvent.Clear();
            _vfxContinuousSurfaceEvent.Clear();
            _vfxSplashSurfaceEvent.Clear();
            _vfxLifeLossInvincibilityEvent.Clear();
            _vfxRollingBallMomentumEvent.Clear();
            _vfxRollingBallSpawnEvent.Clear();
            _vfxUpdateContinuousSurfaceSpeedEvent.Clear();
        }

        /// <summary>
        /// Payload-free events are returned as they are.
        /// </summary>
        public static VfxMantleGrabBreakEvent GetVfxMantleGrabBreakEvent() => _vfxMantleGrabBreakEvent;
        public static VfxDiveEvent GetVfxDiveEvent() => _vfxDiveEvent;
        /// <summary>
        /// PlaySFX is overwritten on every call, so a reader sees the value from the most recent
        /// request.
        /// </summary>
        public static VfxJumpEvent GetVfxJumpEvent(bool playSFX) => _vfxJumpEvent.Init(playSFX);
        public static VfxDestroyingEvent GetVfxDestroyingEvent() => _vfxDestroyingEvent;
        public static VfxCheckpointEvent GetVfxCheckpointEvent() => _vfxCheckpointEvent;

        /// <summary>
        /// The Collision itself is not stored; Init keeps only its squared relative speed and its
        /// first contact point.
        /// </summary>
        public static VfxLandEvent GetVfxLandEvent(Collision collision, SurfaceModifier surfaceDef, Vector3 surfaceNormal)
        {
            return _vfxLandEvent.Init(collision, surfaceDef, surfaceNormal);
        }

        /// <summary>
        /// surfaceDef defaults to null for impacts where no surface is passed; Init stores it as
        /// given.
        /// </summary>
        public static VfxImpactEvent GetVfxImpactEvent(GameObject impactObject, float impactStrength, Vector3 relativeVelocity, Vector3 surfaceNormal, Vector3 contactPoint, Collider impactCollider, VfxImpactEvent.ImpactType impactType, SurfaceModifier surfaceDef = null)
        {
            return _vfxImpactEvent.Init(impactObject, impactStrength, relativeVelocity, surfaceNormal, contactPoint, impactCollider, impactType, surfaceDef);
        }

        public static VfxEliminationEvent GetVfxEliminationEvent(Vector3 surfaceNormal, Vector3 contactPoint, ParticleSystemPool particleSystemPool)
        {
            return _vfxEliminationEvent.Init(surfaceNormal, contactPoint, particleSystemPool);
        }

        public static VfxGrabBreakEvent GetVfxGrabBreakEvent(FallGuysCharacterController grabbedCharacter, Vector3 grabPoint)
        {
            return _vfxGrabBreakEvent.Init(grabbedCharacter, grabPoint);
        }

        public static VfxDespawnEvent GetVfxDespawnEvent(Vector3 point)
        {
            // Passing the instance to the generic Init lets VfxPositionEvent set Point and return
            // the same object typed as VfxDespawnEvent, with no cast.
            return _vfxDespawnEvent.Init(_vfxDespawnEvent, point);
        }

        public static VfxTeleportEvent GetVfxTeleportEvent(Vector3 point)
        {
            // Uses the same pattern as the despawn getter; the teleport instance is separate, so a
            // despawn point and a teleport point do not overwrite each other.
            return _vfxTeleportEvent.Init(_vfxTeleportEvent, point);
        }

        public static VfxDropCarryObjectEvent GetVfxDropCarryObjectEvent(Vector3 grabPosition, FallGuysCharacterController.StopCarryingReason reason, bool carryEndedByBeingGrabbed)
        {
            // grabPosition ends up in the event's CarryObjectPosition property.
            return _vfxDropCarryObjectEvent.Init(grabPosition, reason, carryEndedByBeingGrabbed);
        }

        public static VfxBodyTrailEvent GetVfxBodyTrailEvent(bool inside, bool invertGravity, ParticleSystemPool pool)
        {
            return _vfxBodyTrailEvent.Init(inside, invertGravity, pool);
        }

        public static VfxScoreZoneTransitionEvent GetVfxScoreZoneTransitionEvent(bool inside)
        {
            return _vfxScoreZoneTransitionEvent.Init(inside);
        }

        public static VfxLifeLossInvincibilityEvent GetVfxLifeLossInvincibilityEvent(float duration, float blinkRate)
        {
            return _vfxLifeLossInvincibilityEvent.Init(duration, blinkRate);
        }

        public static RespawnPlayerEvent GetRespawnPlayerEvent(Vector3 beforePosition, Vector3 afterPosition)
        {
            return _respawnPlayerEvent.Init(beforePosition, afterPosition);
        }

        public static VfxInfectedEvent GetVfxInfectedEvent(bool state)
        {
            return _vfxInfectedEvent.Init(state);
        }

        public static VfxContinuousSurfaceEvent GetVfxContinuousSurfaceEvent(SurfaceModifier surfaceModifier, bool state)
        {
            return _vfxContinuousSurfaceEvent.Init(surfaceModifier, state);
        }

        public static VfxSplashSurfaceEvent GetVfxSplashSurfaceEvent(SurfaceModifier surfaceModifier, Vector3 surfaceNormal, Vector3 surfacePoint)
        {
            return _vfxSplashSurfaceEvent.Init(surfaceModifier, surfaceNormal, surfacePoint);
        }

        public static VfxRollingBallMomentumEvent GetVfxRollingBallMomentumEvent(bool state)
        {
            return _vfxRollingBallMomentumEvent.Init(state);
        }

        public static VfxUpdateContinuousSurfaceSpeedEvent GetVfxSlideUpdateSpeedEvent(SurfaceModifier surfaceModifier, float speedModifier)
        {
            // Fills the continuous-surface speed event with the surface and its speed modifier.
            return _vfxUpdateContinuousSurfaceSpeedEvent.Init(surfaceModifier, speedModifier);
        }

        public static VfxRollingBallSpawnEvent GetVfxRollingBallSpawnEvent() => _vfxRollingBallSpawnEvent;
        
        /// <summary>
        /// Payload-free; FallGuyAudioController stops its dive sound when this event arrives.
        /// </summary>
        public static GameEndedEvent GetGameEndedEvent() => _gameEndedEvent;
    }
}
