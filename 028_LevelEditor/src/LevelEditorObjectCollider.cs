/*
 * Tracks which other level-editor colliders an object currently overlaps and decides from that
 * whether its position is valid. Trigger enter and exit callbacks look up the other object's
 * collider through a static registry filled in OnEnable. They test the pair against one of two
 * type-by-type permission tables (the clipping table when geometry clipping is on), then apply
 * magnetism and wall rules before recording a blocking overlap. Recorded overlaps minus snap
 * exceptions and plain exceptions form the invalid set that IsInValidPosition reads. Overlap
 * warnings appear as world-space UI, and a static flag lets one LateUpdate sweep stale entries
 * from every registered collider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using FG.Common.Fraggle;
using JetBrains.Annotations;
using LevelEditor;
using MIVAREX.Utility;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorObjectCollider : LevelEditorBaseObjectCollider
{
	/// <summary>
	/// Each member's integer value is used as the row and column index into both permission tables,
	/// so member order must match table order and any new member needs a new row and column in each
	/// table.
	/// </summary>
	public enum ObjectColliderType
	{
		[Tooltip("Colliders that follow no special rules and cannot intersect with anything beyond the standard magnetism amounts")]
		Static,
		[Tooltip("Colliders that are allowed to be inside of others colliders, e.g. the glove on the punch-floors")]
		Dynamic,
		[Tooltip("Colliders nothing can be placed inside of except for volumes")]
		Start_EndLine, 
		[Tooltip("Colliders that are allowed to be inside of EVERY other collider, e.g. camera volume")]
		Volume,
		[Tooltip("Colliders that are allowed to be inside of other Decoration_Area and Decoration_Center but nothing else")]
		Decoration_Area,
		[Tooltip("Colliders that are allowed to be inside of other Decoration_Area but nothing else")]
		Decoration_Center,
		[Tooltip("Similar to static but with the added functionality of FLOOR_DYNAMIC being able to be placed inside of them")]
        Floors,
		[Tooltip("Similar to Dynamic but can only be put inside FLOORS")]
		Floor_Dynamic,
	}

    // Appropriate types can overlap/clip into others, e.g. a top down camera volume and a platform
    private static readonly bool[,] CollisionMatrix = 
    {
        // static       dynamic    start/end  volume     deco-area  deco-center   floors   floors-dynamic
        { false,       true,      false,     true,      false,     false,        false,   false        },   // static
        { true,        true,      false,     true,      false,     false,        true,    true         },   // dynamic
        { false,       false,     false,     true,      false,     false,        false,   false        },   // start/end
        { true,        true,      true,      true,      true,      true,         true,    true         },   // volume
        { false,       false,     false,     true,      true,      true,         false,   false        },   // decoration-area
        { false,       false,     false,     true,      true,      false,        false,   false        },   // decoration-center
        { false,       true,      false,     true,      false,     false,        false,   true         },   // floors
        { false,       true,      false,     true,      false,     false,        true,    true         },   // floors-dynamic
    };

    
    // Appropriate types can overlap/clip into others, e.g. a top down camera volume and a platform
    private static readonly bool[,] ClippingCollisionMatrix = 
    {
        // static       dynamic    start/end  volume     deco-area  deco-center   floors   floors-dynamic
        { true,       true,      false,     true,      false,     false,        true,   false        },   // static
        { true,        true,      false,     true,      false,     false,        true,    true         },   // dynamic
        { false,       false,     false,     true,      false,     false,        false,   false        },   // start/end
        { true,        true,      true,      true,      true,      true,         true,    true         },   // volume
        { false,       false,     false,     true,      true,      true,         false,   false        },   // decoration-area
        { false,       false,     false,     true,      true,      false,        false,   false        },   // decoration-center
        { true,       true,      false,     true,      false,     false,          true,   true         },   // floors
        { false,       true,      false,     true,      false,     false,          true,   true         },   // floors-dynamic
    };

    /// <summary>
    /// Selects this collider's row in the permission tables, while the other collider's type
    /// selects the column; for example a Static collider meeting a Volume reads
    /// CollisionMatrix[0,3], which is true, so that overlap is allowed.
    /// </summary>
    [SerializeField] private LevelEditorObjectCollider.ObjectColliderType _type = LevelEditorObjectCollider.ObjectColliderType.Static;
    [SerializeField] private bool _canBeClipped = false; // Obstacles can ignore the collision matrix by having this flag set.

    /// <summary>
    /// The single overlap warning currently shown for this collider; CreateObjectOverlappingUI
    /// replaces it and RemoveObjectOverlappingUI releases it.
    /// </summary>
    private LevelEditorWorldSpaceUI _objectOverlappingUI = null;

    private bool _activeObject = false; // Should we check for being invalid?
    private bool _firstFrameActive = false;
    
    // list of colliders that currently intersect (but may not be categorically "invalid")
    private HashSet<LevelEditorObjectCollider> _allColliders = new HashSet<LevelEditorObjectCollider>();
    // list of "invalid" colliders extracted from "all colliders" by excluding snapped items
    private HashSet<LevelEditorObjectCollider> _invalidColliders = new HashSet<LevelEditorObjectCollider>();

    // list of objects that are totally blocking i.e. shouldn't be intersected
    private readonly HashSet<LevelEditorObjectCollider> _exceptions = new HashSet<LevelEditorObjectCollider>();
    // list of objects that are allowed to intersect with current collider for snapping reasons
    private readonly HashSet<LevelEditorObjectCollider> _snapExceptions = new HashSet<LevelEditorObjectCollider>();

    /// <summary>
    /// Visited list borrowed by the outermost SnappedTogether call; it is preallocated for eight
    /// entries and cleared when that call returns.
    /// </summary>
    private readonly List<LevelEditorPlaceableObject> _snappedTogetherScratchMem = new List<LevelEditorPlaceableObject>(8);
    /// <summary>
    /// Registry shared by every instance and keyed by the owning game object, so a trigger callback
    /// can turn a Unity Collider into its level-editor collider; entries exist only while the
    /// component is enabled in the level editor.
    /// </summary>
    private static readonly Dictionary<GameObject, LevelEditorObjectCollider> _gameObjectColliders = new Dictionary<GameObject, LevelEditorObjectCollider>(64);


    public HashSet<LevelEditorObjectCollider> Exceptions { get { return _exceptions; } }
    public Collider[] OwnColliders { get { return _colliders; } }
    public LevelEditorObjectCollider.ObjectColliderType Type { get { return _type; } }

    // Configures whether or not to destroy the game object to which this collider is attached.
    [SerializeField] private bool _dontDestroyGO;
    #region Accessors
    public bool DontDestroyGO
    {
        get { return _dontDestroyGO; }
    }
    
    public bool CanBeClippedLocal
    {
        get { return _canBeClipped; }
    }
    /// <summary>
    /// Recomputed from the overlap and exception sets by RebuildInvalidColliders; an empty set
    /// makes IsInValidPosition report true.
    /// </summary>
    public HashSet<LevelEditorObjectCollider> InvalidColliders { get { return _invalidColliders; } }
    #endregion

    private void OnEnable()
    {
        if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }
        // Dictionary.Add throws if the game object is already registered;
        // DisallowMultipleComponent keeps one instance per object, and OnDisable removes the entry
        // again.
        RegisterColliderForGameObject(this.gameObject, this);
    }

    private void OnDisable()
    {
        if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }
        UnregisterColliderForGameObject(this.gameObject);
    }

    private void OnDestroy()
    {
        // Drops every reference the collider holds, including the base collider array, and
        // force-removes any overlap warning so that none outlives the object.
        PlaceableObject = null;
        _allColliders.Clear();
        _invalidColliders.Clear();
        _exceptions.Clear();
        _snapExceptions.Clear();
        if (_colliders != null)
        {
            for (int i = 0; i < _colliders.Length; i++)
            {
                _colliders[i] = null;
            }
            _colliders = null;
        }
        RemoveObjectOverlappingUI(true);
    }

    // Requested exceptions data e.g. snap-exceptions or just temporarily relaxed magnetism exceptions.
    private void PruneInvalid(IEnumerable<LevelEditorObjectCollider> exceptions)
    {
        // Removes exactly the listed colliders, so an overlap stays invalid only if it is in none
        // of the exception sets.
        _invalidColliders.ExceptWith(exceptions);
    }

    private void RebuildInvalidColliders()
    {
        // Invalid = current overlaps minus snap exceptions minus plain exceptions; for example
        // overlaps {A, B} with snap exceptions {B} gives {A}. Changes to _exceptions through
        // AddExceptions or RemoveExceptions take effect only at the next rebuild.
        _invalidColliders.Clear();
        _invalidColliders.UnionWith(_allColliders);
        PruneInvalid(_snapExceptions);
        PruneInvalid(_exceptions);
    }

    // Check the invalid colliders list to see if we are valid to be placed here
    public bool IsInValidPosition()
    {
        // An object inactive in the hierarchy counts as valid whatever it overlaps.
        return !this.gameObject.activeInHierarchy || _invalidColliders.Count == 0;
    }

    public bool IsCollisionAllowed(LevelEditorObjectCollider other)
    {
        // With clipping on, the other collider must belong to a placeable object whose overlap
        // setting allows it, and only then does the clipping table decide; otherwise the result is
        // false, even for types such as Volume that the plain table always allows.
        if (IsClippingEnabled())
        {
            if (other.PlaceableObject != null && CanObstacleOverlap(other.PlaceableObject))
            {
                return ClippingCollisionMatrix[(int)_type, (int)other.Type];
            }
            return false;
        }
        return CollisionMatrix[(int)_type, (int)other.Type];
    }
    
    public bool IsCollisionAllowed(ObjectColliderType type)
    {
        // This type-only variant skips the per-obstacle overlap check and reads the clipping table
        // whenever clipping is enabled.
        if (IsClippingEnabled())
        {
            return ClippingCollisionMatrix[(int)_type, (int)type];
        }
        return CollisionMatrix[(int)_type, (int)type];
    }
    
    /// <summary>
    /// Returns whether clipping is enabled. This checks both global
    /// enablement and whether this collider (or its FraggleObject)
    /// allows clipping.
    /// </summary>
    public bool IsClippingEnabled()
    {
        // Global clipping check.
        if (BrisaRa.PlayerTargetSettings.GeometryClippingEnabled && LevelEditorManager.Instance.GetAdvancedConfig().GeometryClipping)
        {
            // CMS budget settings take precedence, and the serialized _canBeClipped flag applies
            // only when there is no CMS data; PlaceableObject is dereferenced here without a
            // check, so it must be set.
            PlaceableObjectCostHandler costHandler = this.PlaceableObject.GetCostHandler(true);
            var cmsBudget = costHandler != null ? costHandler.CMSData : null;
            if (cmsBudget != null)
            {
                return cmsBudget.Settings.IsOverlappingEnabled;
            }
            // If there's no CMSData, we use the old secret FraggleObject check. 
            return _canBeClipped;
        }
        
        return false;    
    }

    public bool CanObstacleOverlap(LevelEditorPlaceableObject obstacle)
    {
        // Without a cost handler the obstacle cannot overlap; with one, its CMS settings decide,
        // falling back to the obstacle's own CanBeClipped when no settings are present.
        PlaceableObjectCostHandler costHandler = obstacle.GetCostHandler(true);
        if (costHandler != null)
        {
            FG.Common.CMS.CMSFraggleBudgetSchema cmsSchema = costHandler.CMSData;
            if (cmsSchema != null && cmsSchema.Settings != null)
            {
                return cmsSchema.Settings.IsOverlappingEnabled;
            }
            return obstacle.CanBeClipped();
        }
        
        return false;
    }

    public void RemoveObjectOverlappingUI(bool force = false)
    {
        // Unless the call is forced, the warning stays while any overlap is recorded or while the
        // placeable object reports an invalid position; once removed, the camera buffer is
        // rebuilt.
        if (force == false)
        {
            if (Helpers.IsNotNull(_allColliders) || Helpers.IsNotNull(_invalidColliders))
            {
                if (_allColliders.Count > 0 || _invalidColliders.Count > 0)
                {
                    return;
                }
            }
            if (PlaceableObject.IsInValidPosition() == false)
            {
                return;
            }
        }
        LevelEditorWorldSpaceUIManager controller = LevelEditorWorldSpaceUIManager.Instance;
        if (controller.IsNotNull() && _objectOverlappingUI.IsNotNull())
        {
            controller.RemoveWorldSpaceUIForObject(_objectOverlappingUI, false);
            controller.CreateCameraBuffer();
        }
        _objectOverlappingUI = null;
    }

    /// <summary>
    /// Runs a depth-first search over SnappedWith links, so objects joined through a chain count as
    /// snapped together. Example: A is snapped with B and B with C; for (A, C), A's list lacks C,
    /// so A is marked visited, and recursion into B finds C directly and returns true. The visited
    /// list stops cycles, and nested calls must pass it along because the outermost call clears it.
    /// </summary>
    private bool SnappedTogether(LevelEditorPlaceableObject lepo1, LevelEditorPlaceableObject lepo2, List<LevelEditorPlaceableObject> tested = null)
    {
        if (lepo1.SnappedWith.Contains(lepo2))
        {
            return true;
        }

        bool clear = tested == null;

        if (clear)
        {
            tested = _snappedTogetherScratchMem;
        }

        tested.Add(lepo1);

        var foundMatch = false;
        foreach (var lepoL in lepo1.SnappedWith)
        {
            // Null entries are skipped, and visited objects are not entered again.
            if (lepoL.IsNotNull())
            {
                if (!tested.Contains(lepoL))
                {
                    foundMatch = SnappedTogether(lepoL, lepo2, tested);
                }
            }

            // Stops at the first neighbour whose chain reaches lepo2.
            if (foundMatch)
            {
                break;
            }
        }

        if (clear)
        {
            _snappedTogetherScratchMem.Clear();
        }

        return foundMatch;
    }

    [FormerlySerializedAs("_placeableObject")] public LevelEditorPlaceableObject PlaceableObject;

    private LevelEditor.LevelEditorSnappableSettings _snappableSettings;

    private LevelEditor.LevelEditorSnappableSettings SnappableSettings
    {
        get
        {
            // Looks up the settings asset once and reuses it until the cached reference reads as
            // null.
            if (Helpers.IsNull(_snappableSettings))
            {
                _snappableSettings = UGCSingletonScriptableObject<LevelEditor.LevelEditorSnappableSettings>.Instance;
            }
            return _snappableSettings;
        }
    }

    private bool MagnetismTrumpsCollisions
    {
        get
        {
            var settings = SnappableSettings;
            return settings.IsNotNull() && settings.MagnetismTrumpsCollisions;
        }
    }

    private bool ShouldIgnoreCollisionDueToMagnetism([NotNull] LevelEditorObjectCollider otherLEOCollider)
    {
        // Magnetism wins only when the setting is on, the other side has a placeable object that
        // does not request collision checks during magnetism, and the two objects are linked
        // through snapping.
        return MagnetismTrumpsCollisions &&
               otherLEOCollider.PlaceableObject.IsNotNull() &&
               !otherLEOCollider.PlaceableObject.PerformCollisionValidationDuringMagnetism &&
               SnappedTogether(otherLEOCollider.PlaceableObject, PlaceableObject);
    }

    private bool CollisionIsBlocking([NotNull] LevelEditorObjectCollider otherLEOCollider)
    {
        // The method returns false only when both objects share the same ParentObject and both are
        // floor or wall items according to LevelEditorWallController; a missing parent or a
        // missing placeable on the other side gives true, which the caller records as blocking.
        if (PlaceableObject.ParentObject.IsNull())
        {
            // Not a child of anybody (ground is a good example) so its collision is allowed.
            return true;
        }

        if (otherLEOCollider.PlaceableObject.IsNull())
        {
            return true;
        }
        
        // In all the cases where we are trying to intersect like an "on wall item" inside of its own "FLOOR" or "WALL"
        // We ignore collisions since we are trying to place this item on the wall
        var mutualParent = PlaceableObject.ParentObject == otherLEOCollider.PlaceableObject.ParentObject;
        var isPlaceableOnWall = LevelEditorWallController.IsFloorOrWallItem(PlaceableObject);
        var isPartOfWallStructure = LevelEditorWallController.IsFloorOrWallItem(otherLEOCollider.PlaceableObject);
        return !mutualParent || !isPlaceableOnWall || !isPartOfWallStructure;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Overlaps are recorded only while SetActiveObject(true) is in effect. An allowed pair
        // clears any earlier record of the other collider, and an excepted pair is recorded but
        // pruned by the rebuild. Otherwise a different object's overlap is either forgotten
        // because of magnetism or recorded as blocking.
        if (_activeObject)
        {
            LevelEditorObjectCollider otherLevelEditorObjectCollider = other.IsNotNull() ? LookupFromGameObject(other.gameObject) : null;
            var foundLevelEditorObjectCollider = otherLevelEditorObjectCollider.IsNotNull();
            if (foundLevelEditorObjectCollider && IsCollisionAllowed(otherLevelEditorObjectCollider))
            {
                // If it's not in the list then it was never here in the first place
                _allColliders.Remove(otherLevelEditorObjectCollider);
                RebuildInvalidColliders();
            }
            else if (foundLevelEditorObjectCollider)
            {
                if (_snapExceptions.Contains(otherLevelEditorObjectCollider) || _exceptions.Contains(otherLevelEditorObjectCollider))
                {
                    // If in the snap ex/exceptions list then add this entry to the list and continue
                    _allColliders.Add(otherLevelEditorObjectCollider);
                    RebuildInvalidColliders();
                    return;
                }
                
                // A null result from the cast means the collider is another shape, which still
                // counts; non-convex mesh colliders are skipped by the check below.
                MeshCollider otherMeshCollider = other as MeshCollider;

                if (PlaceableObject != otherLevelEditorObjectCollider.PlaceableObject && 
                    (otherMeshCollider.IsNull() || otherMeshCollider.convex))
                {
                    if (ShouldIgnoreCollisionDueToMagnetism(otherLevelEditorObjectCollider))
                    {
                        _allColliders.Remove(otherLevelEditorObjectCollider);
                        RebuildInvalidColliders();
                    }
                    else if (CollisionIsBlocking(otherLevelEditorObjectCollider))
                    {
                        _allColliders.Add(otherLevelEditorObjectCollider);
                        // The warning is placed at the closest point between the two obstacles,
                        // and only when geometry clipping is on both globally and in the advanced
                        // config.
                        if (BrisaRa.PlayerTargetSettings.GeometryClippingEnabled && LevelEditorManager.Instance.GetAdvancedConfig().GeometryClipping)
                        {
                            var location = PlaceableObject.GetClosestPointBetweenObstacles(other);
                            CreateObjectOverlappingUI(PlaceableObject.transform, location);
                        }
                        RebuildInvalidColliders();
                    }
                }
            }
        }
    }

    private void CreateObjectOverlappingUI(Transform transform, Vector3 position)
    {
        RemoveObjectOverlappingUI(true);
        _objectOverlappingUI = LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectOverlapping, transform, position);
    }

    private void OnTriggerExit(Collider other)
    {
        if (_activeObject)
        {
            // Removing a collider that was never recorded, or null for an unregistered game
            // object, leaves the set unchanged.
            _allColliders.Remove(LookupFromGameObject(other.gameObject));
            RebuildInvalidColliders();

            LevelEditorScalingObjectData scalingData = PlaceableObject.GetComponent<LevelEditorScalingObjectData>();
            if (scalingData.IsNotNull())
            {
                scalingData.UnlinkObject();
            }
            // The call is not forced, so the warning stays while other overlaps remain.
            RemoveObjectOverlappingUI();
        }
    }

    public void SetActiveObject(bool active)
    {
        // Nothing happens if the state is unchanged; a real change forgets every recorded overlap,
        // so each activation starts with no invalid colliders.
        if (_activeObject != active)
        {
            _activeObject = active;
            _firstFrameActive = active;
            _allColliders.Clear();
            RebuildInvalidColliders();
        }
    }

    public void ClearInvalidColliders()
    {
        _allColliders.Clear();
        RebuildInvalidColliders();
    }

    public void SetAttachedPlaceableObject(LevelEditorPlaceableObject attachedObject)
    {
        PlaceableObject = attachedObject;
    }

    public LevelEditorPlaceableObject GetAttachedPlaceableObject()
    {
        return PlaceableObject;
    }

    public bool GetOriginalColliderIsTrigger()
    {
        // The cache comes from the base class; only its first entry is reported, and a null or
        // empty cache reads as false.
        if (_cachedColliderTriggerValues.IsNullOrEmpty())
        {
            return false;
        }
        return _cachedColliderTriggerValues[0];
    }

    public void OverrideOriginalColliderIsTrigger(bool isTrigger)
    {
        // A null or empty cache is left as it is; otherwise every cached value is overwritten.
        if (_cachedColliderTriggerValues.IsNullOrEmpty())
        {
            return;
        }
        for (var i = 0; i < _cachedColliderTriggerValues.Length; i++)
        {
            _cachedColliderTriggerValues[i] = isTrigger;
        }
    }

    public void AddExceptions(IEnumerable<LevelEditorObjectCollider> exceptions)
    {
        if (exceptions.IsNotNull())
        {
            _exceptions.UnionWith(exceptions);
        }
    }

    public void RemoveExceptions(IEnumerable<LevelEditorObjectCollider> exceptions)
    {
        if (exceptions.IsNotNull())
        {
            _exceptions.ExceptWith(exceptions);
        }
    }

    public void AddSnapExceptions(IEnumerable<LevelEditorObjectCollider> exceptions)
    {
        if (exceptions.IsNotNull())
        {
            _snapExceptions.UnionWith(exceptions);
            RebuildInvalidColliders();
        }
    }

    public void RemoveSnapExceptions(IEnumerable<LevelEditorObjectCollider> exceptions)
    {
        if (exceptions.IsNotNull())
        {
            _snapExceptions.ExceptWith(exceptions);
            RebuildInvalidColliders();
        }
    }

    public void RemoveSnapExceptionsUsingWhitelist(IEnumerable<LevelEditorObjectCollider> itemsToKeep)
    {
        if (itemsToKeep.IsNotNull())
        {
            foreach (var se in _snapExceptions)
            {
                if (!itemsToKeep.Contains(se))
                {
                    se.RemoveSnapExceptions(itemsToKeep);
                }
            }

            // Keeps only the snap exceptions that also appear in itemsToKeep; itemsToKeep is
            // enumerated by Contains for each current entry and again here, so it must support
            // repeated enumeration.
            _snapExceptions.IntersectWith(itemsToKeep);
            RebuildInvalidColliders();
        }
    }

    private void RemoveStaleColliders()
    {
        // This logic shouldn't be necessary if we could guarantee even legacy
        // events didn't leave colliders dangling, however we can't know for
        // sure that they happened in the right order. Therefore this is our
        // last defence against dangling colliders causing invalid placements.
        if (_allColliders.IsNotNull())
        {
            // Unity's null check catches destroyed colliders and game objects, and inactive ones
            // are dropped too; a rebuild runs only when something was removed.
            var numRemoved = _allColliders.RemoveWhere(invalidCollider => invalidCollider.IsNull() || invalidCollider.gameObject.IsNull() || !invalidCollider.gameObject.activeInHierarchy);
            if (numRemoved > 0)
            {
                // Number changed, call RebuildInvalidColliders
                RebuildInvalidColliders();
            }
        }
    }

    /// <summary>
    /// Shared by all instances; the first LateUpdate to see it set clears it and sweeps every
    /// registered collider.
    /// </summary>
    private static bool _removeStaleCollidersFlag = false;

    public static void RemoveStaleCollidersAll()
    {
        // Only raises the flag; the sweep runs in the next LateUpdate of any enabled instance.
        _removeStaleCollidersFlag = true;
    }

    private void LateUpdate()
    {
        if (_removeStaleCollidersFlag)
        {
            _removeStaleCollidersFlag = false;
            // Doing this in LateUpdate ensures this every-frame operation happens once
            // per frame, rather than every time we manipulate any 1 LEOC.
            foreach (var leoCollider in _gameObjectColliders.Values)
            {
                leoCollider.RemoveStaleColliders();
            }
        }
    }

    public static LevelEditorObjectCollider LookupFromGameObject(GameObject go)
    {
        // Returns null for a null game object or for one with no enabled, registered collider.
        if (go.IsNotNull() && _gameObjectColliders.TryGetValue(go, out var value))
        {
            return value;
        }
        return null;
    }

    public static void ClearCaches()
    {
        // Empties the registry for every instance; colliders enabled afterwards register again in
        // OnEnable.
        _gameObjectColliders.Clear();
    }

    private static void RegisterColliderForGameObject(GameObject go, LevelEditorObjectCollider c)
    {
        _gameObjectColliders.Add(go, c);
    }

    private static void UnregisterColliderForGameObject(GameObject go)
    {
        _gameObjectColliders.Remove(go);
    }
}
