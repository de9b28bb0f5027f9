/*
 * Declares the VFX payloads raised on a character's event system. Each subclass of VfxEvent keeps
 * its data in private-set properties that only its Init fills; Init overwrites them and returns
 * the same object, so FGEventFactory can reuse one instance per type, and Clear puts them back to
 * defaults when the factory resets. Types with no data act as pure signals. VfxPositionEvent gives
 * the despawn and teleport events a shared Point property and a generic Init.
 */
using Events;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// The base Clear is empty, so events without a payload need no override.
    /// </summary>
    public abstract class VfxEvent : IFallGuysCharacterEvent, IEvent
    {
        public virtual void Clear()
        {
        }
    }

    public sealed class VfxInfectedEvent : VfxEvent
    {
        public bool Active { get; private set; }

        public VfxInfectedEvent Init(bool state)
        {
            Active = state;
            return this;
        }

        public override void Clear()
        {
            Active = false;
        }
    }

    /// <summary>
    /// This one and the other payload-free signals below are handed out by the factory without
    /// Init.
    /// </summary>
    public sealed class VfxMantleGrabBreakEvent : VfxEvent
    {
    }

    public sealed class VfxDiveEvent : VfxEvent
    {
    }

    public sealed class VfxJumpEvent : VfxEvent
    {
        public bool PlaySFX { get; private set; }

        public VfxJumpEvent Init(bool playSFX)
        {
            PlaySFX = playSFX;
            return this;
        }

        public override void Clear()
        {
            PlaySFX = false;
        }
    }

    public sealed class VfxCheckpointEvent : VfxEvent
    {
    }

    public sealed class VfxDestroyingEvent : VfxEvent
    {
    }

    public sealed class VfxRollingBallSpawnEvent : VfxEvent
    {
    }

    public sealed class VfxLandEvent : VfxEvent
    {
        /// <summary>
        /// Squared length of the collision's relative velocity, so any threshold compared with it
        /// must be squared too: a relative velocity of (3, 4, 0) gives 25, not 5.
        /// </summary>
        public float CollisionSqrMagnitude { get; private set; }
        public Vector3 CollisionContactPoint { get; private set; }
        public SurfaceModifier SurfaceDef { get; private set; }
        public Vector3 SurfaceNormal { get; private set; }

        public VfxLandEvent Init(Collision collision, SurfaceModifier surfaceDef, Vector3 surfaceNormal)
        {
            CollisionSqrMagnitude = collision.relativeVelocity.sqrMagnitude;
            // Only the first contact point is kept; the collision's other contacts are dropped.
            CollisionContactPoint = collision.GetContact(0).point;
            SurfaceDef = surfaceDef;
            SurfaceNormal = surfaceNormal;
            return this;
        }

        public override void Clear()
        {
            CollisionSqrMagnitude = 0.0f;
            CollisionContactPoint = Vector3.zero;
            SurfaceDef = null;
            SurfaceNormal = Vector3.zero;
        }
    }

    public sealed class VfxImpactEvent : VfxEvent
    {
        /// <summary>
        /// Normal is the first member, value 0, and Clear puts Type back to it.
        /// </summary>
        public enum ImpactType
        {
            Normal,
            Stun,
        }

        public GameObject ImpactObject { get; private set; }
        public float ImpactStrength { get; private set; }
        public Vector3 RelativeVelocity { get; private set; }
        public Vector3 SurfaceNormal { get; private set; }
        public Vector3 ContactPoint { get; private set; }
        public Collider ImpactCollider { get; private set; }
        public ImpactType Type { get; private set; }
        public SurfaceModifier SurfaceDef { get; private set; }

        /// <summary>
        /// All eight properties are replaced on every call, surfaceDef included even when it is
        /// left at its null default, so no value carries over from an earlier impact.
        /// </summary>
        public VfxImpactEvent Init(GameObject impactObject, float impactStrength, Vector3 relativeVelocity, Vector3 surfaceNormal, Vector3 contactPoint, Collider impactCollider, ImpactType impactType, SurfaceModifier surfaceDef = null)
        {
            ImpactObject = impactObject;
            ImpactStrength = impactStrength;
            RelativeVelocity = relativeVelocity;
            SurfaceNormal = surfaceNormal;
            ContactPoint = contactPoint;
            ImpactCollider = impactCollider;
            Type = impactType;
            SurfaceDef = surfaceDef;
            return this;
        }
        
        public override void Clear()
        {
            ImpactObject = null;
            ImpactStrength = 0.0f;
            RelativeVelocity = Vector3.zero;
            SurfaceNormal = Vector3.zero;
            ContactPoint = Vector3.zero;
            ImpactCollider = null;
            Type = ImpactType.Normal;
            SurfaceDef = null;
        }
    }

    public sealed class VfxEliminationEvent : VfxEvent
    {
        public Vector3 SurfaceNormal { get; private set; }
        public Vector3 ContactPoint { get; private set; }
        public ParticleSystemPool ParticleSystemPool { get; private set; }

        /// <summary>
        /// The pool is stored as given next to the normal and contact point; Clear drops the
        /// reference and zeroes both vectors.
        /// </summary>
        public VfxEliminationEvent Init(Vector3 surfaceNormal, Vector3 contactPoint, ParticleSystemPool particleSystemPool)
        {
            SurfaceNormal = surfaceNormal;
            ContactPoint = contactPoint;
            ParticleSystemPool = particleSystemPool;
            return this;
        }
        
        public override void Clear()
        {
            SurfaceNormal = Vector3.zero;
            ContactPoint = Vector3.zero;
            ParticleSystemPool = null;
        }
    }

    public sealed class VfxGrabBreakEvent : VfxEvent
    {
        public FallGuysCharacterController GrabbedCharacter { get; private set; }
        public Vector3 GrabPoint { get; private set; }

        /// <summary>
        /// Stores the grabbed character together with the grab point; Clear nulls the character and
        /// zeroes the point.
        /// </summary>
        public VfxGrabBreakEvent Init(FallGuysCharacterController grabbedCharacter, Vector3 grabPoint)
        {
            GrabbedCharacter = grabbedCharacter;
            GrabPoint = grabPoint;
            return this;
        }
        
        public override void Clear()
        {
            GrabbedCharacter = null;
            GrabPoint = Vector3.zero;
        }
    }

    /// <summary>
    /// Base for events whose only payload is a world position; the despawn and teleport events
    /// derive from it.
    /// </summary>
    public abstract class VfxPositionEvent : VfxEvent
    {
        public Vector3 Point { get; private set; }

        /// <summary>
        /// Generic so the caller gets the concrete subtype back: Init(_vfxTeleportEvent, p) returns
        /// a VfxTeleportEvent whose Point is p. It writes to instance rather than this, and the
        /// factory passes the same object for both.
        /// </summary>
        public T Init<T>(T instance, Vector3 point) where T : VfxPositionEvent
        {
            instance.Point = point;
            return instance;
        }
        
        public override void Clear()
        {
            Point = Vector3.zero;
        }
    }

    public sealed class VfxDespawnEvent : VfxPositionEvent
    {
    }

    public sealed class VfxTeleportEvent : VfxPositionEvent
    {
    }

    public sealed class VfxDropCarryObjectEvent : VfxEvent
    {
        public Vector3 CarryObjectPosition { get; private set; }

        public FallGuysCharacterController.StopCarryingReason Reason { get; private set; }

        public bool CarryEndedByBeingGrabbed { get; private set; }

        /// <summary>
        /// The grabPosition argument is stored as CarryObjectPosition.
        /// </summary>
        public VfxDropCarryObjectEvent Init(Vector3 grabPosition, FallGuysCharacterController.StopCarryingReason reason, bool carryEndedByBeingGrabbed)
        {
            CarryObjectPosition = grabPosition;
            Reason = reason;
            CarryEndedByBeingGrabbed = carryEndedByBeingGrabbed;
            return this;
        }

        public override void Clear()
        {
            CarryObjectPosition = Vector3.zero;
            // Dropped is the reason the reused instance falls back to between uses.
            Reason = FallGuysCharacterController.StopCarryingReason.Dropped;
            CarryEndedByBeingGrabbed = false;
        }
    }
    
    public sealed class VfxBodyTrailEvent : VfxEvent
    {
        public bool Inside { get; private set; }
        public bool InvertGravity { get; private set; }
        public ParticleSystemPool Pool { get; private set; }

        /// <summary>
        /// Both flags are stored with the pool; Clear sets the flags to false and drops the pool.
        /// </summary>
        public VfxBodyTrailEvent Init(bool inside, bool invertGravity, ParticleSystemPool pool)
        {
            Inside = inside;
            InvertGravity = invertGravity;
            Pool = pool;
            return this;
        }
        
        public override void Clear()
        {
            Inside = false;
            InvertGravity = false;
            Pool = null;
        }
    }

    public sealed class VfxContinuousSurfaceEvent : VfxEvent
    {
        public SurfaceModifier SurfaceModifier { get; private set; }
        public bool State { get; private set; }

        public VfxContinuousSurfaceEvent Init(SurfaceModifier surfaceModifier, bool state)
        {
            SurfaceModifier = surfaceModifier;
            State = state;
            return this;
        }

        /// <summary>
        /// Declared without override, so it hides VfxEvent.Clear; only a call through a
        /// VfxContinuousSurfaceEvent reference reaches it, as the factory's Reset does through its
        /// typed field.
        /// </summary>
        public void Clear()
        {
            SurfaceModifier = null;
        }
    }

    public sealed class VfxSplashSurfaceEvent : VfxEvent
    {
        public SurfaceModifier SurfaceModifier { get; private set; }
        public Vector3 SurfaceNormal { get; private set; }
        public Vector3 SurfacePoint { get; private set; }

        public VfxSplashSurfaceEvent Init(SurfaceModifier surfaceModifier, Vector3 surfaceNormal, Vector3 surfacePoint)
        {
            SurfaceModifier = surfaceModifier;
            SurfaceNormal = surfaceNormal;
            SurfacePoint = surfacePoint;
            return this;
        }

        /// <summary>
        /// Also hides VfxEvent.Clear rather than overriding it, so it runs only when called through
        /// a VfxSplashSurfaceEvent reference, as the factory does.
        /// </summary>
        public void Clear()
        {
            SurfaceModifier = null;
            SurfaceNormal = Vector3.zero;
            SurfacePoint = Vector3.zero;
        }
    }

    public sealed class VfxScoreZoneTransitionEvent : VfxEvent
    {
        public bool Inside { get; private set; }

        public VfxScoreZoneTransitionEvent Init(bool inside)
        {
            Inside = inside;
            return this;
        }

        public override void Clear()
        {
            Inside = false;
        }
    }

    public sealed class VfxLifeLossInvincibilityEvent : VfxEvent
    {
        public float Duration { get; private set; }
        public float BlinkRate { get; private set; }
        
        /// <summary>
        /// Both values are stored exactly as the caller passes them, with no check or conversion.
        /// </summary>
        public VfxLifeLossInvincibilityEvent Init(float inDuration, float inBlinkRate)
        {
            Duration = inDuration;
            BlinkRate = inBlinkRate;
            return this;
        }
    }

    public sealed class VfxRollingBallMomentumEvent : VfxEvent
    {
        public bool State { get; private set; }

        public VfxRollingBallMomentumEvent Init(bool state)
        {
            State = state;
            return this;
        }

        public override void Clear()
        {
            State = false;
        }
    }

    public sealed class VfxUpdateContinuousSurfaceSpeedEvent : VfxEvent
    {
        public SurfaceModifier SurfaceModifier { get; private set; }
        public float SpeedModifier { get; private set; }

        /// <summary>
        /// The speed modifier is stored unchanged next to the surface it goes with; Clear sets it
        /// back to 0 and drops the surface.
        /// </summary>
        public VfxUpdateContinuousSurfaceSpeedEvent Init(SurfaceModifier surfaceModifier, float speedModifier)
        {
            SurfaceModifier = surfaceModifier;
            SpeedModifier = speedModifier;
            return this;
        }

        public override void Clear()
        {
            SurfaceModifier = null;
            SpeedModifier = 0.0f;
        }
    }
}
