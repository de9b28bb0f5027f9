/*
 * Acts as a central lookup for physics-related gameplay data keyed by Unity objects. Awake turns
 * the surface and volume definition assets into dictionaries keyed by PhysicMaterial, and the
 * lookups then answer per-material queries. Separate tables map colliders, rigidbodies and
 * GameObjects to bounce surfaces, common bouncers, rigidbody flag sets, explosion detection,
 * bounce-board collider events and self respawners. Callers register entries and query them later.
 * Most register methods skip null keys and keep the first entry for a key. The brace-ignore list
 * instead allows repeats.
 */
using FG.Common;
using Levels.Obstacles;
using MIVAREX.Utility;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhysicsManager : Singleton<PhysicsManager>
{
    [DefaultToFirstInstance(typeof(SurfaceDefinitions))]
    [SerializeField] private SurfaceDefinitions _surfaceData;
    /// <summary>
    /// Filled only by BuildPhysicsSurfaceLookup; if two modifiers share a material, the later one
    /// in SurfaceModifiers wins because the indexer overwrites.
    /// </summary>
    Dictionary<PhysicMaterial, SurfaceModifier> _physicsSurfaceDict;

    [DefaultToFirstInstance(typeof(VolumeDefinitions))]
    [SerializeField] private VolumeDefinitions _volumeData;
    Dictionary<PhysicMaterial, VolumeModifier> _physicsVolumeDict;

    private readonly Dictionary<Collider, BounceSurface> _bounceSurfaceDict = new Dictionary<Collider, BounceSurface>();

    private readonly Dictionary<GameObject, ExplosionDetection> _explosionDetectionDict = new Dictionary<GameObject, ExplosionDetection>();

    private readonly HashSet<Collider> _commonBouncerCollidersSet = new HashSet<Collider>();

    private readonly Dictionary<Rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags> _rigidbodyFlagsDict = new Dictionary<Rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags>();

    //Dictionary containing rigidbody connected to bounce board entity container (ie ColliderEvents component) 
    private readonly Dictionary<Rigidbody, ColliderEvents> _bounceBoardEntityColliderEventsDict = new Dictionary<Rigidbody, ColliderEvents>();

    private readonly Dictionary<GameObject, COMMON_SelfRespawner> _selfRespawnerGameObjects = new Dictionary<GameObject, COMMON_SelfRespawner>();

    /// <summary>
    /// A linked list allows the same object to be added more than once; Remove drops only the first
    /// occurrence, and Contains scans the whole list.
    /// </summary>
    private readonly LinkedList<GameObject> _ignoreBraceActionObjects = new LinkedList<GameObject>();
    /// <summary>
    /// Both lookups must exist before GetSurfaceModifier or GetVolumeModifier is called with a
    /// non-null material; before Awake the dictionaries are null and TryGetValue throws.
    /// </summary>
    private void Awake()
    {
        BuildPhysicsSurfaceLookup();
        BuildPhysicsVolumeLookup();
    }

    /// <summary>
    /// Replaces the dictionary rather than updating it, so calling it again after SurfaceModifiers
    /// changes drops entries that were removed.
    /// </summary>
    public void BuildPhysicsSurfaceLookup()
    {
        _physicsSurfaceDict = new Dictionary<PhysicMaterial, SurfaceModifier>();

        foreach (SurfaceModifier modifier in _surfaceData.SurfaceModifiers)
        {
            _physicsSurfaceDict[modifier.PhysicMaterial] = modifier;
        }
    }

    public void BuildPhysicsVolumeLookup()
    {
        _physicsVolumeDict = new Dictionary<PhysicMaterial, VolumeModifier>();

        foreach (VolumeModifier modifier in _volumeData.VolumeModifiers)
        {
            _physicsVolumeDict[modifier.PhysicMaterial] = modifier;
        }
    }

    /// <summary>
    /// Falls back to DefaultSurfaceModifier for a null or unlisted material, so it returns null
    /// only if that default is itself null.
    /// </summary>
    public SurfaceModifier GetSurfaceModifier(PhysicMaterial physicMaterial)
    {
        SurfaceModifier surfaceModifier;

        if ((physicMaterial == null) || !_physicsSurfaceDict.TryGetValue(physicMaterial, out surfaceModifier))
        {
            surfaceModifier = _surfaceData.DefaultSurfaceModifier;
        }

        return surfaceModifier;
    }

    /// <summary>
    /// Unlike the surface lookup, there is no default: a null or unlisted material returns null,
    /// and callers must handle that.
    /// </summary>
    public VolumeModifier GetVolumeModifier(PhysicMaterial physicMaterial)
    {
        VolumeModifier volumeModifier;
        if (physicMaterial != null && _physicsVolumeDict.TryGetValue(physicMaterial, out volumeModifier))
        {
            return volumeModifier;
        }

        return null;
    }

    public void RegisterBounceSurface(Collider collider, BounceSurface surface)
    {
        // A null collider is skipped, and a second registration for the same collider is ignored,
        // so the first BounceSurface stays.
        if (collider == null || _bounceSurfaceDict.ContainsKey(collider)) return;
        _bounceSurfaceDict.Add(collider, surface);
    }

    /// <summary>
    /// The collider must be non-null, because Dictionary.TryGetValue throws ArgumentNullException
    /// for a null key; IsColliderBounceSurface guards against this instead.
    /// </summary>
    public bool TryGetBounceSurface(Collider collider, out BounceSurface surface)
    {
        return _bounceSurfaceDict.TryGetValue(collider, out surface);
    }

    public bool IsColliderBounceSurface(Collider collider)
    {
        return collider != null && _bounceSurfaceDict.ContainsKey(collider);
    }

    public void RegisterCommonBouncerCollider(Collider collider)
    {
        if (collider == null || _commonBouncerCollidersSet.Contains(collider))
        {
            return;
        }
        _commonBouncerCollidersSet.Add(collider);
    }

    public void UnregisterCommonBouncerCollider(Collider collider)
    {
        if (collider != null)
        {
            _commonBouncerCollidersSet.Remove(collider);
        }
    }

    public bool IsBouncerEffectedRigidbody(Rigidbody rigidbody)
    {
        return RigidbodyHasFlag(rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags.BouncerEffected);
    }

    public bool IsFanEffectedRigidbody(Rigidbody rigidbody)
    {
        return RigidbodyHasFlag(rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags.FanEffected);
    }

    public bool ShouldChangeCollisionModeOnTrigger(Rigidbody rigidbody)
    {
        return RigidbodyHasFlag(rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags.CollisionDetectionModeOnTrigger);
    }

    /// <summary>
    /// HasFlag is true only when all bits of the flag are present. For example, with
    /// BouncerEffected|FanEffected registered, FanEffected gives true and
    /// CollisionDetectionModeOnTrigger gives false. An unregistered or null rigidbody gives false.
    /// </summary>
    public bool RigidbodyHasFlag(Rigidbody rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags flag)
    {
        if (rigidbody == null)
        {
            return false;
        }
        else
        {
            if (_rigidbodyFlagsDict.TryGetValue(rigidbody, out RigidbodyPhysicsSettings.RigidbodyPhysicsFlags flags))
            {
                return flags.HasFlag(flag);
            }
        }

        return false;
    }

    /// <summary>
    /// There is no null guard, so a null rigidbody throws from ContainsKey. A second call keeps the
    /// flags registered first, so changing flags needs UnregisterRigidbodyFlags first.
    /// </summary>
    public void RegisterRigidbodyFlags(Rigidbody rigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags flags)
    {
        if (!_rigidbodyFlagsDict.ContainsKey(rigidbody))
        {
            _rigidbodyFlagsDict.Add(rigidbody, flags);
        }
    }

    public void UnregisterRigidbodyFlags(Rigidbody rigidbody)
    {
        if (rigidbody != null)
        {
            _rigidbodyFlagsDict.Remove(rigidbody);
        }
    }

    public bool IsColliderCommonBouncer(Collider collider)
    {
        return collider != null && _commonBouncerCollidersSet.Contains(collider);
    }

    public void RegisterExplosionDetection(GameObject gO, ExplosionDetection explosionDetection)
    {
        if (gO == null || _explosionDetectionDict.ContainsKey(gO)) return;
        _explosionDetectionDict.Add(gO, explosionDetection);
    }

    /// <summary>
    /// The GameObject must be non-null, since TryGetValue throws on a null key.
    /// </summary>
    public bool TryGetExplosionDetection(GameObject gO, out ExplosionDetection explosionDetection)
    {
        return _explosionDetectionDict.TryGetValue(gO, out explosionDetection);
    }

    /// <summary>
    /// Each call appends even if the object is already listed, so it must be unregistered the same
    /// number of times to stop being reported.
    /// </summary>
    public void RegisterObjectToIgnoreBraceAction(GameObject gO)
    {
        if (gO != null)
        {
            _ignoreBraceActionObjects.AddLast(gO);
        }
    }

    public void UnregisterObjectToIgnoreBraceAction(GameObject gO)
    {
        if (gO != null)
        {
            _ignoreBraceActionObjects.Remove(gO);
        }
    }

    public bool IsObjectRegisteredToIgnoreBraceAction(GameObject gO)
    {
        return gO != null && _ignoreBraceActionObjects.Contains(gO);
    }

    /// <summary>
    /// Exposes the definition asset's list, not the lookup; edits to it reach GetSurfaceModifier
    /// only after BuildPhysicsSurfaceLookup runs again.
    /// </summary>
    public List<SurfaceModifier> SurfaceModifiers => _surfaceData.SurfaceModifiers;

    public void RegisterBounceBoardEntityColliderEvents(Rigidbody entityRigidbody, ColliderEvents entityColliderEvents)
    {
        if (entityRigidbody == null || _bounceBoardEntityColliderEventsDict.ContainsKey(entityRigidbody)) return;
        _bounceBoardEntityColliderEventsDict.Add(entityRigidbody, entityColliderEvents);
    }

    public void UnregisterBounceBoardEntityColliderEvents(Rigidbody entityRigidbody)
    {
        if (entityRigidbody != null)
        {
            _bounceBoardEntityColliderEventsDict.Remove(entityRigidbody);
        }
    }

    /// <summary>
    /// A null rigidbody returns false with a null out value instead of throwing.
    /// </summary>
    public bool TryGetColliderEventsForBounceBoardEntity(Rigidbody entityRigidbody, out ColliderEvents colliderEvents)
    {
        if (entityRigidbody == null)
        {
            colliderEvents = null;
            return false;
        }
        return _bounceBoardEntityColliderEventsDict.TryGetValue(entityRigidbody, out colliderEvents);
    }

    /// <summary>
    /// The table is keyed by GameObject; a null or already-registered object is skipped.
    /// </summary>
    public void RegisterCommonSelfRespawnerRigidbody(GameObject gO, COMMON_SelfRespawner respawner)
    {
        if (gO == null || _selfRespawnerGameObjects.ContainsKey(gO)) return;
        _selfRespawnerGameObjects.Add(gO, respawner);
    }

    public void UnRegisterCommonSelfRespawnerRigidbody(GameObject gO)
    {
        if (gO != null)
        {
            _selfRespawnerGameObjects.Remove(gO);
        }
    }

    public bool TryGetSelfRespawnerForGameObject(GameObject gO, out COMMON_SelfRespawner selfRespawner)
    {
        if (gO == null)
        {
            selfRespawner = null;
            return false;
        }
        return _selfRespawnerGameObjects.TryGetValue(gO, out selfRespawner);
    }
}
