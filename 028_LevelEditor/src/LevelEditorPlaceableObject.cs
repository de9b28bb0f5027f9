/*
 * Represents one object that can be placed in the level editor and manages its colliders, bounds,
 * outlines, layers, shadows, snapping links, costs, group membership and selection state. Awake
 * caches components, discovers colliders and renderers, records default layers and rigidbody
 * interpolation, and adds the instance to the static Collection. Setup, called from Start, builds
 * collider bounds and registers the colliders in static lookup tables. While editing, SelectObject
 * adds a kinematic rigidbody and turns colliders into triggers, and PlaceObject reverses this and
 * notifies the active objects. Static dictionaries for layers and collider lookup are shared by
 * every instance, cleared by ClearCaches, and pruned per object in OnDestroy, which also removes
 * snap links and may delete a parent group left with too few children.
 */
#define NEW_SCREENSPACE_SELECTED

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Levels.Obstacles;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Serialization;
using MIVAREX.Utility;
using LevelEditor;
using System.Collections;
using FG.Common;
using FG.Common.Fraggle;
using JetBrains.Annotations;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

public class LevelEditorPlaceableObject : MonoBehaviour
{
    /// <summary>
    /// Disposable scope that blocks SetOutlined while it is open: the constructor raises one static
    /// flag and Dispose lowers it. Because there is a single flag and no count, disposing any
    /// instance re-enables outlining, even if another instance is still open.
    /// </summary>
    public class PreventSetOutline : IDisposable
    {
        public static bool Prevented { get; private set; }
        public PreventSetOutline()
        {
            Prevented = true;
        }

        public void Dispose()
        {
            Prevented = false;
        }
    }

    /// <summary>
    /// Bit flags, one distinct bit per member, so several can be combined in invalidActions.
    /// IsActionValid tests one member at a time with HasFlag.
    /// </summary>
    [Flags]
    public enum Action
    {
        None = 0,
        Clone = 1 << 0,
        Delete = 1 << 1,
        Parameters = 1 << 2,
        Tilt = 1 << 3,
        Link = 1 << 4,
        Multiselect = 1 << 5,
        Movement = 1 << 6,
        Select = 1 << 7,
    }

    /// <summary>
    /// None marks a standalone object. Regular and FloorGroup change how colliders, triggers,
    /// validity and bounds are handled, mainly when the object has no colliders of its own and
    /// works through its children or the group's main object.
    /// </summary>
    public enum GroupType
    {
        None,
        Regular,
        FloorGroup,
    }

    /// <summary>
    /// Values are given explicitly and do not follow declaration order (Hidden is 6, Obstacles is
    /// 7), so a stored number maps to the member carrying that number, not to its position.
    /// </summary>
    public enum Category
    {
        Advanced = 0,
        Platforms = 1,
        Walls = 2,
        BasicBlocks = 3,
        Decoration = 4,
        MovingSurfaces = 5,
        Obstacles = 7,
        Hidden = 6,
    }

    /// <summary>
    /// Read only through KillPlaneBounds; the choice between render bounds and object bounds is
    /// acted on by the code that reads that property.
    /// </summary>
    public enum EKillPlaneBounds
    {
        UseRenderBounds,
        UseObjectAxisAlignedBounds
    };

    /// <summary>
    /// PlaceObject branches on Seesaw, Turnstile, Floor, Button and MovingPlatform_Object.
    /// Wall_Pillar is used to find the pillar for floor-group bounds, and wall semantics drive
    /// RevertUpdate.
    /// </summary>
    public enum Semantic
    {
        None = 0,
        Wall_Pillar,
        Wall_Segment,
        Floor,
        MovingPlatform_Object,
        Seesaw,
        Slope,
        Cannon,
        Explore_Spawnpoint,
        Floor_NonTile,
        Common_Rotator_Object,
        Button,
        Flipper,
        Expanding_Balloon,
        Pendulum_Object,
        Compound,
        Turnstile,
        BoomBlaster
    }

    /// <summary>
    /// Looks the layer up by name on every read rather than caching it. Used to skip caching the
    /// selection layer as a default and as the layer applied on selection.
    /// </summary>
    public static int SelectionLayer
    {
        get { return LayerMask.NameToLayer("LevelEditorSelection"); }
    }

    /// <summary>
    /// Objects[0] is treated as the primary visual: renderers, gizmo meshes, the turnstile and the
    /// moving platform component are all read from it. A null or empty array makes ProcessColliders
    /// and renderer setup do nothing.
    /// </summary>
    [FormerlySerializedAs("m_objects")]
    public GameObject[] Objects = null;

    [Header("Object Data")]
    [FormerlySerializedAs("_parameterTypes")]
    public LevelEditorParametersManager.LegacyParameterTypes ParameterTypes = LevelEditorParametersManager.LegacyParameterTypes.None;
    [SerializeField]
    private bool hasParameterComponents = false;
    [SerializeField]
    private LevelEditorParameterOrderList _overrideOrderList = null;
    public string SizeLabelOverride;

    [Header("Group Data")]

    [FormerlySerializedAs("_groupType")]
    public GroupType ObjectGroupType = GroupType.None;
    [SerializeField]
    private LevelEditorPlaceableObject _parentObject;

    [Header("Invalid Actions - Limit Editing Capabilities")]

    [FormerlySerializedAs("_invalidActions")]
    public Action invalidActions = Action.Link;

    [Header("Invalid Actions Contextual - Limit Editing Capabilities")]
    public List<LevelEditorPrompt> invalidActionsContext = new List<LevelEditorPrompt>();

    [FormerlySerializedAs("_helper")] 
    public LevelEditorHelper Helper = null;
    
    [FormerlySerializedAs("_semantic")]
    public Semantic ObjectSemantic = Semantic.None;

    [AudioEvent]
    public string OverridenPlacementAudio = null;
    [AudioParam]
    public string OverridenBerlinistParam = null;

    [SerializeField]
    private UnityEngine.Renderer[] _outlineMultiRenderers = new UnityEngine.Renderer[0];

    [FormerlySerializedAs("_editorOnlyRenderers")]
    public UnityEngine.Renderer[] EditorOnlyRenderers = new UnityEngine.Renderer[0];

    [SerializeField]
    private bool _useHeightHelper = true;
    [SerializeField]
    private List<UnityEngine.Renderer> _renderersToExcludeFromLowestPointCheck = new List<UnityEngine.Renderer>();
    public List<UnityEngine.Renderer> RenderersToExcludeFromLowestPointCheck
    {
        get { return _renderersToExcludeFromLowestPointCheck; }
    }

    [Tooltip("Enforce collision detection validation whilst performing Object Magnetism (usually magnetism disables validation check).\nThis is useful for objects such as the start line where we snap to the floor but still need to validate collision against side-walls.")]
    [SerializeField]
    private bool _performCollisionValidationDuringMagnetism = false;

    [Tooltip("Should the user be able to enter play mode (explore) on this object?")]
    [SerializeField]
    private bool _allowPlayModeSpawning = true;

    [Header("World Space UI")]
    public List<LevelEditorWorldSpaceUI.WorldSpaceUIType> alwaysShowUIType = null;

    [SerializeField]
    [Header("Bumper Component Addition")]
    [FormerlySerializedAs("shouldAddBumper")]
    public bool ShouldAddBumper = false;
    [SerializeField]
    private LevelEditor_CommonBumper bumperComponent = null;

    [Header("Collider To Disable")]
    [SerializeField]
    private Collider[] collidersToDisable = new Collider[0];

    [SerializeField]
    private LevelEditorDrawableData levelEditorDrawableData = null;

    [SerializeField]
    private LevelEditorCheckpointZone _checkpointZone = null;
    public LevelEditorCheckpointZone CheckpointZone
    {
        get { return _checkpointZone; }
    }

    [Header("Occurance Chance Component")]
    [SerializeField]
    private LevelEditorBigYeetusOccurrenceParameter _bigYeetusOccuranceComponent;

    [Header("Kill Plane")]
    [SerializeField]
    private EKillPlaneBounds _killPlaneBounds = EKillPlaneBounds.UseRenderBounds;

    [Header("Other")]
    [SerializeField]
    private LevelEditorMarker[] markers = null;
    [SerializeField]
    private LevelEditorActiveObjectBase[] activeObjectBases = null;
    [SerializeField]
    private LevelEditorGenericBuoyancy[] levelEditorBuoyancys = null;

    [Header("Debug:")]
    [SerializeField]
    private bool _debugDrawColliderBounds = false;
    [SerializeField]
    private bool _debugDrawMeshes = false;
    [FormerlySerializedAs("considerDisabledColliders")]
    [SerializeField]
    private bool _considerDisabledColliders = false;

    [HideInInspector]
    [NotNull]
    public ScriptableObjects.PlaceableVariant_Base ObjectData;
    /// <summary>
    /// Filled in Awake only inside the level editor, so outside it every world-space UI loop runs
    /// zero times.
    /// </summary>
    private readonly List<IWorldSpaceUI> _worldSpaceUIs = new List<IWorldSpaceUI>();

    // Changing layers will set this value to true to stop visualisers from being added
    private bool _layersChanged = false;
    /// <summary>
    /// Written only by IsInValidPosition: reset to false on each call, and set to true when a floor
    /// item's invalid overlap involves another floor item.
    /// </summary>
    private bool _isFloorOverlappingFloor = false;
    public bool IsFloorOverlappingFloor { get { return _isFloorOverlappingFloor; } }

    /// <summary>
    /// Shared by all instances and keyed by GameObject instance ID. Only non-zero layers other than
    /// the selection layer are stored, so a missing entry restores to layer 0.
    /// </summary>
    private static readonly Dictionary<int, int> ObjectDefaultLayer = new Dictionary<int, int>();
    /// <summary>
    /// _baseColliders holds every base collider component found in the editor; _colliders holds the
    /// LevelEditorObjectCollider subset used for validity and activation.
    /// </summary>
    private LevelEditorBaseObjectCollider[] _baseColliders;
    private LevelEditorObjectCollider[] _colliders;
    /// <summary>
    /// Derived colliders from all active descendants, rebuilt by ProcessCollidersWhenGroup whenever
    /// a child's ParentObject changes. Used in place of _colliders for grouped objects in snap
    /// exceptions.
    /// </summary>
    private LevelEditorObjectCollider[] _collidersWhenGroup;

    /// <summary>
    /// Read-only wrappers rebuilt whenever the matching array is replaced; each is null when its
    /// array is null.
    /// </summary>
    private ReadOnlyCollection<LevelEditorObjectCollider> _readOnlyObjectColliders;
    private ReadOnlyCollection<LevelEditorObjectCollider> _readOnlyObjectCollidersWhenGroup;
    private ReadOnlyCollection<LevelEditorBaseObjectCollider> _readOnlyBaseColliders;
    public ReadOnlyCollection<LevelEditorObjectCollider> ObjectColliders { get { return _readOnlyObjectColliders; } }
    public ReadOnlyCollection<LevelEditorBaseObjectCollider> BaseColliders { get { return _readOnlyBaseColliders; } }
    public ReadOnlyCollection<LevelEditorObjectCollider> ObjectCollidersWhenGroup { get { return _readOnlyObjectCollidersWhenGroup; } }

    public bool PerformCollisionValidationDuringMagnetism { get { return _performCollisionValidationDuringMagnetism; } }

    /// <summary>
    /// Bounds in this transform's local space. The gizmo draws it with localToWorldMatrix, and
    /// GetWorldSpaceAxisAlignedBounds transforms it to world space.
    /// </summary>
    Bounds _colliderBounds = new Bounds();
    /// <summary>
    /// _unityColliders holds enabled colliders used for placement; the IncludingInactive array also
    /// keeps disabled ones so SetActiveColliders and deferred snapping can reach them.
    /// </summary>
    Collider[] _unityColliders;
    Collider[] _unityCollidersIncludingInactive;
    Rigidbody _colliderRigidbody = null;
    /// <summary>
    /// True only when ActivatePlaceableRigidBody created the body, so RemovePlaceableRigidbody
    /// destroys only a body this component added.
    /// </summary>
    private bool _addedRigidbody = false;
    /// <summary>
    /// Rebuilt by the editor branch of ProcessColliders from OfflineGrabTargetID components on the
    /// colliders; the runtime branch leaves it untouched.
    /// </summary>
    List<OfflineGrabTargetID> _grabTargets;
    /// <summary>
    /// Layer last applied by SetLayerForThisAndChildren; 0 means no override. ResetColliderLayers
    /// reapplies this value when it is non-zero.
    /// </summary>
    private int _currentLayer = 0;

    private LevelEditorTransmitter _transmitter;
    private LevelEditorReceiver _receiver;
    private MaterialPropertyBlock _materialPropertyBlock;

    private bool _spawnBounceActive = false;
    /// <summary>
    /// -1 while no bounce runs. UpdateSpawnBounce animates only while this is positive.
    /// </summary>
    private float _timeSpawnedBounceStarted = -1f;
    /// <summary>
    /// Scale the object returns to when the bounce ends; GetRegularScale reports it while a bounce
    /// is active.
    /// </summary>
    private Vector3 _spawnBounceDefaultScale = Vector3.one;

    public ScriptableObjects.PlaceableObjectRotationHandler.RotationData RotationData { get; private set; }
    public bool DestroyingDueToGroupRootDelete { get; internal set; }
    public LevelEditor.LevelEditorPillarData PillarData { get; set; }

    LevelEditorGroup _objectGroup = null;
    /// <summary>
    /// Lowers the minimum corner checked against the map bounds in IsInValidPosition.
    /// </summary>
    float _mapBoundsMinYOffset = 0f;
    private bool HasParameters { get => hasParameterComponents || ParameterTypes != 0; }
    public IReadOnlyList<IWorldSpaceUI> WorldSpaceUIs { get { return _worldSpaceUIs; } }
    public bool SpawnBounceActive { get { return _spawnBounceActive; } }

    public Bounds ColliderBounds
    {
        get
        {
            return _colliderBounds;
        }
    }

    public bool IsVolume { get; set; } = false;
    public IVolumeObject VolumeObject { get; set; } = null;
    public LevelEditorDrawableData DrawableData
    {
        get { return levelEditorDrawableData; }
    }

    List<UnityEngine.Renderer> _renderers = null;
    /// <summary>
    /// Returns all renderers of the placeable object, could be 0 if object was destroyed, or no renderers were specified on the object.
    /// </summary>
    public List<UnityEngine.Renderer> Renderers
    {
        get { return _renderers; }
    }

    UnityEngine.Renderer[] _outlineRenderers = null;
    private bool HasOutlineRenderers { get => !_outlineRenderers.IsNullOrEmpty(); }
    public List<OfflineGrabTargetID> GrabTargets
    {
        get { return _grabTargets; }
    }

    public EKillPlaneBounds KillPlaneBounds
    {
        get { return _killPlaneBounds; }
    }
    /// <summary>
    /// The getter searches only this GameObject and only while the cache is null, so a missing
    /// group is searched again on every read. The private setter lets OnDestroy drop the cached
    /// reference.
    /// </summary>
    public LevelEditorGroup ObjectGroup
    {
        get
        {
            if (_objectGroup.IsNull())
            {
                TryGetComponent<LevelEditorGroup>(out _objectGroup);
            }

            return _objectGroup;
        }

        private set
        {
            _objectGroup = value;
        }
    }

    /// <summary>
    /// Built on the first read: from _outlineMultiRenderers when it has entries, otherwise from all
    /// child renderers. Later reads return the cached array until a CacheOutlineRenderers call
    /// replaces it.
    /// </summary>
    public UnityEngine.Renderer[] OutlineRenderers
    {
        get
        {
            if (_outlineRenderers.IsNull())
            {
                if (_outlineMultiRenderers.Length != 0)
                {
                    CacheOutlineRenderers(new List<UnityEngine.Renderer>(_outlineMultiRenderers));
                }
                else
                {
                    UseDefaultOutlineRenderers();
                }
            }

            return _outlineRenderers;
        }
    }

    /// <summary>
    /// Returns the owner's cost handler when ObjectData is set. For an object without ObjectData (a
    /// group root), it returns the handler only when includeCostOfGroupObjects is true; otherwise
    /// null.
    /// </summary>
    public ScriptableObjects.PlaceableObjectCostHandler GetCostHandler(bool includeCostOfGroupObjects = true)
    {
        if (ObjectDataOwner.IsNotNull())
        {
            if (ObjectData.IsNotNull())
            {
                return ObjectDataOwner.GetCostHandler();
            }
            else if (includeCostOfGroupObjects)
            {
                return ObjectDataOwner.GetCostHandler();
            }
        }

        return null;
    }

    /// <summary>
    /// Calculate the cost of our ScriptableObject 'Owner', which is not this placeable, but the placeable it inherits from.
    /// </summary>
    public int GetCost(bool includeCostOfGroupObjects = false, bool forClone = false)
    {
        // With the default includeCostOfGroupObjects of false, a group root gets no handler and
        // costs 0.
        ScriptableObjects.PlaceableObjectCostHandler costHandler = GetCostHandler(includeCostOfGroupObjects);

        return costHandler.IsNotNull() ? costHandler.GetCalculatedCost(this, includeCostOfGroupObjects, forClone) : 0;
    }

    /// <summary>
    /// Returns 0 when no cost handler applies, for the same reasons as GetCost.
    /// </summary>
    public int GetRemainingStockCount(bool includeCostOfGroupObjects)
    {
        ScriptableObjects.PlaceableObjectCostHandler costHandler = GetCostHandler(includeCostOfGroupObjects);
        return costHandler.IsNotNull() ? costHandler.GetRemainingStockCount(this) : 0;
    }

    /// <summary>
    /// Resolved lazily from the owner's secondary-prefab variant. When the variant or its prefab is
    /// missing, it asserts and returns null without caching, so the next read tries again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public LevelEditorPlaceableObject SecondaryPlaceableObject
    {
        get
        {
            if (_secondaryPlaceableObject.IsNull())
            {
                ScriptableObjects.PlaceableVariant_SecondaryPrefab secondaryPrefabVariant = ObjectData.Owner.GetVariant<ScriptableObjects.PlaceableVariant_SecondaryPrefab>();

                if (secondaryPrefabVariant.IsNull())
                {
                    GDbg.assert(false, "Tried to get secondary prefab variant, but does not exist on " + ObjectData.Owner.name, this);
                    return null;
                }

                if (secondaryPrefabVariant.Prefab.IsNull())
                {
                    GDbg.assert(false, "Prefab field is null on Secondary Prefab Variant  on " + ObjectData.Owner.name, this);
                    return null;
                }

                _secondaryPlaceableObject = secondaryPrefabVariant.Prefab.GetComponent<LevelEditorPlaceableObject>();
            }

            return _secondaryPlaceableObject;
        }
    }

    private LevelEditorPlaceableObject _secondaryPlaceableObject = null;
    /// <summary>
    /// Standalone objects return their own owner. Group roots without ObjectData return the owner
    /// of the group's main placeable; the asserts report a missing group or main object but do not
    /// stop the dereference that follows.
    /// </summary>
    public ScriptableObjects.PlaceableObjectData ObjectDataOwner
    {
        get
        {
            if (ObjectData.IsNotNull())
            {
                return ObjectData.Owner;
            }

            LevelEditorGroup grpPrefab = ObjectGroup;
            GDbg.assert(grpPrefab.IsNotNull(), "In a groupPrefab, ObjectGroup should not be null.", null);

            LevelEditorPlaceableObject placeableObj = grpPrefab.GetMainPlaceableObject();
            GDbg.assert(placeableObj.IsNotNull() && placeableObj.ObjectData.IsNotNull(), "The floor or its objectData is missing.", null);

            return placeableObj.ObjectData.Owner;
        }
    }

    // Object Parenting Referenced at game/editor time
    public LevelEditorPlaceableObject ParentObject
    {
        get
        {
            return _parentObject;
        }

        // The old parent is processed before the new one. Each parent's group-collider list is
        // rebuilt from its transform children as they are at the moment of assignment, and its
        // group is told about the removal or addition.
        set
        {
            if (_parentObject != value)
            {
                if (_parentObject.IsNotNull())
                {
                    _parentObject.ProcessCollidersWhenGroup();

                    if (_parentObject.ObjectGroup.IsNotNull())
                    {
                        _parentObject.ObjectGroup.OnObjectRemovedFromGroup(this);
                    }
                }
                _parentObject = value;
                if (_parentObject.IsNotNull())
                {
                    _parentObject.ProcessCollidersWhenGroup();

                    if (_parentObject.ObjectGroup.IsNotNull())
                    {
                        _parentObject.ObjectGroup.OnObjectAddedToGroup(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Set when AssignColliderBounds rejects a zero-size result, so SetActiveTo rebuilds the bounds
    /// once the object is active.
    /// </summary>
    private bool _triedAssigningInvalidBounds = false;

    /// <summary>
    /// Kinds share one int slot, so an object can be only one kind at a time.
    /// </summary>
    bool GetIsA(int isA)
    {
        return _isA == isA;
    }

    /// <summary>
    /// Setting true overwrites any other kind. Setting false resets the slot to unknown only when
    /// it currently holds this kind. Example: with the slot at _IsAFillet, SetIsA(_IsAFillet,
    /// false) gives _IsAUnknown, while clearing another kind leaves it unchanged.
    /// </summary>
    void SetIsA(int isA, bool value)
    {
        if (value)
        {
            _isA = isA;
        }
        else if (GetIsA(isA))
        {
            _isA = _IsAUnknown;
        }
    }

    private int _isA = _IsAUnknown;

    /// <summary>
    /// Used for Fillets
    /// </summary>
    public bool IsAFillet
    {
        get { return GetIsA(_IsAFillet); }
        set { SetIsA(_IsAFillet, value); }
    }


    /// <summary>
    /// One-sided record of snap partners; each side keeps its own set, so callers keep both sides
    /// in step. ClearSnappedWith(true) removes this object from its partners' sets.
    /// </summary>
    private readonly HashSet<LevelEditorPlaceableObject> _snappedWith = new HashSet<LevelEditorPlaceableObject>();
    private Framework.ReadOnlyCollection<LevelEditorPlaceableObject> _snappedWithReadOnly;

    /// <summary>
    /// Returns a read only view of the potentially multiple snappables the placeable object is currently snapped with
    /// </summary>
    public Framework.ReadOnlyCollection<LevelEditorPlaceableObject> SnappedWith
    {
        get
        {
            // Created once as a view over the live set, so later additions and removals show
            // through it.
            return _snappedWithReadOnly ?? (_snappedWithReadOnly = new Framework.ReadOnlyCollection<LevelEditorPlaceableObject>(_snappedWith));
        }
    }

    /// <summary>
    /// Add this object to the object's snappedWith list for when we are fine tuning position.
    /// </summary>
    public bool AddToSnappedWith(LevelEditorPlaceableObject po)
    {
        return _snappedWith.Add(po);
    }

    /// <summary>
    /// Remove o object from our snappedWith list
    /// </summary>
    public bool RemovedFromSnappedWith(LevelEditorPlaceableObject po)
    {
        return _snappedWith.Remove(po);
    }

    /// <summary>
    /// For each partner outside the whitelist, removes the whitelisted objects from that partner's
    /// set, then keeps only whitelisted partners here. Example: partners {A, B} with whitelist {A}:
    /// B's set loses A, and this set becomes {A}.
    /// </summary>
    public void RemoveFromSnappedWithUsingWhitelist(IEnumerable<LevelEditorPlaceableObject> whiteList)
    {
        foreach (LevelEditorPlaceableObject snappedWith in _snappedWith)
        {
            if (!whiteList.Contains(snappedWith))
            {
                snappedWith._snappedWith.ExceptWith(whiteList);
            }
        }
        
        _snappedWith.IntersectWith(whiteList);
    }

    /// <summary>
    /// Clear the snappedWith list of our object.
    /// </summary>
    public void ClearSnappedWith(bool removeFromOthers = false)
    {
        // Without removeFromOthers, partners still list this object; OnDestroy passes true so no
        // partner keeps a reference to a destroyed object.
        if (removeFromOthers)
        {
            foreach (LevelEditorPlaceableObject snappedWithPo in _snappedWith)
            {
                if (snappedWithPo.IsNotNull())
                {
                    snappedWithPo.RemovedFromSnappedWith(this);
                }
            }
        }

        _snappedWith.Clear();
    }

    public LevelEditorSnappableBase ActiveSnapSocket { get; set; } = null;

    /// <summary>
    /// Is the placeable object currently snapped to a wall, platform etc?
    /// </summary>
    public bool IsSnapped
    {
        get
        {
            // Very often this is called for objects that are not snapped, so basing off of a list is more optimal
            if (_snappedWith.Count > 0)
            {
                return true;
            }
            else if (ObjectGroup.IsNotNull())
            {
                LevelEditorPlaceableObject main = ObjectGroup.GetMainPlaceableObject();

                if (main.IsNotNull())
                {
                    return main.SnappedWith.Count > 0;
                }
            }

            return false;
        }
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }

        set
        {
            // The transform moves first; NonSnappedPosition follows only when the object is not
            // snapped, so it keeps the last free-standing position while the object sits in a
            // snap.
            transform.position = value;
            
            if (!IsSnapped)
            {
                NonSnappedPosition = value;
            }
        }
    }
    
    /// <summary>
    /// Object position that is not snapped/attached to the ground or walls
    /// </summary>
    public Vector3 NonSnappedPosition { get; set; } = Vector3.zero;
    public LevelEditorActiveObjectBase[] AllActiveObjects { get { return activeObjectBases; } }
    public LevelEditorParameterOrderList OverrideOrderList { get { return _overrideOrderList; } }

    public bool ShouldUseHeightHelper 
    {
        get
        {
            return _useHeightHelper;
        }
    }

    public bool AllowPlayModeSpawning
    {
        get { return _allowPlayModeSpawning; }
    }
    public bool LayersChanged
    {
        get { return _layersChanged; }
    }

    /// <summary>
    /// Set by FindRigidBodyStateAndDisableLODControllers, which runs only inside the level editor;
    /// the interpolation methods iterate this list.
    /// </summary>
    List<Rigidbody> _placeableRigidbodies = null;
    /// <summary>
    /// Holds the original interpolation of each rigidbody whose value was not None, recorded once
    /// and restored by ResetRigidbodyInterpolationState.
    /// </summary>
    private readonly Dictionary<Rigidbody, RigidbodyInterpolation> _rigidbodyDefaultInterpolation = new Dictionary<Rigidbody, RigidbodyInterpolation>();

    /// <summary>
    /// Every instance adds itself in Awake and removes itself in OnDestroy.
    /// </summary>
    public static List<LevelEditorPlaceableObject> Collection = new List<LevelEditorPlaceableObject>();

    /// <summary>
    /// Walks the whole hierarchy recursively. Layer 0 and the selection layer are skipped, so
    /// caching while an object is selected does not record the selection layer as its default. The
    /// first value recorded for an ID is kept.
    /// </summary>
    internal static void CacheDefaultLayerForObjects(Transform transform)
    {
        if (transform.IsNotNull())
        {
            GameObject go = transform.gameObject;

            if (go.layer != 0 && go.layer != SelectionLayer)
            {
                int id = go.GetInstanceID();

                if (!ObjectDefaultLayer.ContainsKey(id))
                {
                    ObjectDefaultLayer.Add(id, go.layer);
                }
            }

            for (int i = 0; i < transform.childCount; ++i)
            {
                CacheDefaultLayerForObjects(transform.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Replaces both arrays together and rebuilds their read-only wrappers, so the public
    /// collections always match the arrays.
    /// </summary>
    private void SetObjectColliders(LevelEditorObjectCollider[] derivedList, LevelEditorBaseObjectCollider[] baseList)
    {
        _colliders = derivedList;
        _baseColliders = baseList;

        _readOnlyObjectColliders = _colliders.IsNotNull() ? new ReadOnlyCollection<LevelEditorObjectCollider>(_colliders) : null;
        _readOnlyBaseColliders = _baseColliders.IsNotNull() ? new ReadOnlyCollection<LevelEditorBaseObjectCollider>(_baseColliders) : null;
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not skip entries. It drops null renderers, renderers on or
    /// under a LevelEditorSnappableBase, and renderers the jump-flood outline cannot draw. The
    /// passed list is modified in place.
    /// </summary>
    private void CacheOutlineRenderers(List<UnityEngine.Renderer> renderers)
    {
        for (int i = renderers.Count - 1; i != -1; --i)
        {
            if ((renderers[i].IsNull() || renderers[i].GetComponentInParent<LevelEditorSnappableBase>().IsNotNull()) ||
                !JumpFloodOutlineRenderer.IsSupportedRenderer(renderers[i]))
            {
                renderers.RemoveAt(i);
            }
        }

        _outlineRenderers = renderers.ToArray();
    }

    /// <summary>
    /// Attempt to use this object, and any children's, renderers as they are for our outlining.
    /// </summary>
    public void UseDefaultOutlineRenderers()
    {
        // GetComponentsInChildren without the includeInactive flag skips renderers on inactive
        // GameObjects.
        CacheOutlineRenderers(new List<UnityEngine.Renderer>(GetComponentsInChildren<UnityEngine.Renderer>()));
    }

    /// <summary>
    /// Removes the renderers of any LevelEditorWallAttachPoint children from the outline list.
    /// </summary>
    public void CacheOutlineRenderersNoWalls(List<UnityEngine.Renderer> renderersToUse = null)
    {
        // Each wall attach point removes its own renderers from the list before the shared filter
        // runs; a list passed in by the caller is modified in place.
        var items = GetComponentsInChildren<LevelEditorWallAttachPoint>();
        var renderers = renderersToUse ?? new List<UnityEngine.Renderer>(GetComponentsInChildren<UnityEngine.Renderer>());
        for (int i = 0; i < items.Length; i++)
        {
            items[i].RemoveRenderersFromSet(ref renderers);
        }

        CacheOutlineRenderers(renderers);
    }

    /// <summary>
    /// Cache outlines, we ignore disabled UnityEngine.Renderers
    /// </summary>
    /// <param name="renderersToUse">The UnityEngine.Renderers we will be checking, or null to auto find child components.</param>
    public void CacheOutlineRenderersEnabledOnly(List<UnityEngine.Renderer> renderersToUse = null)
    {
        CacheOutlineRenderers(r => r.enabled, renderersToUse);
    }

    /// <summary>
    /// Cache with a delegate function to determine if the renderer should be included.
    /// </summary>
    /// <param name="include">
    /// Function that returns true/false depending on if the UnityEngine.Renderer should be included.
    /// </param>
    /// <param name="renderersToUse">
    /// The UnityEngine.Renderers we will be checking, or null to auto find child components.
    /// </param>
    public void CacheOutlineRenderers(Func<UnityEngine.Renderer, bool> include, List<UnityEngine.Renderer> renderersToUse = null)
    {
        // A caller-supplied list is filtered in place rather than copied.
        List<UnityEngine.Renderer> renderers;
        if (renderersToUse.IsNull())
        {
            renderers = new List<UnityEngine.Renderer>(GetComponentsInChildren<UnityEngine.Renderer>());
        }
        else
        {
            renderers = renderersToUse;
        }

        for (var i = renderers.Count - 1; i >= 0; --i)
        {
            if (renderers[i].IsNull() || !include(renderers[i]))
            {
                renderers.RemoveAt(i);
            }
        }

        CacheOutlineRenderers(renderers);
    }

    /// <summary>
    /// The predicate here returns true for renderers to exclude, the opposite sense of the include
    /// overload. Disabled and null renderers are removed before it is called.
    /// </summary>
    public void CacheOutlineRenderersEnabledOnly(Func<UnityEngine.Renderer, bool> IgnoreRenderer)
    {
        var renderers = new List<UnityEngine.Renderer>(GetComponentsInChildren<UnityEngine.Renderer>());
        for (var i = renderers.Count - 1; i >= 0; --i)
        {
            if (renderers[i].IsNull() || !renderers[i].enabled)
            {
                renderers.RemoveAt(i);
                continue;
            }

            if (IgnoreRenderer(renderers[i]))
            {
                renderers.RemoveAt(i);
            }
        }

        CacheOutlineRenderers(renderers);
    }

    /// <summary>
    /// Draws collider bounds in local space when that flag is set; otherwise, with the mesh flag
    /// set, draws the first object's mesh bounds in red and each outline renderer's local bounds in
    /// blue.
    /// </summary>
    void OnDrawGizmos()
    {
        if (_debugDrawColliderBounds)
        {
            Gizmos.color = Color.magenta;
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(_colliderBounds.center, _colliderBounds.size);
        }
        else if (_debugDrawMeshes)
        {
            if (!Objects.IsNullOrEmpty() && Objects[0].IsNotNull() && Objects[0].GetComponentInChildren<MeshFilter>().IsNotNull())
            {
                Gizmos.color = Color.red;
                Mesh mesh = Objects[0].GetComponentInChildren<MeshFilter>().sharedMesh;
                if (mesh.IsNotNull())
                {
                    Bounds bounds = mesh.bounds;
                    Gizmos.matrix = Objects[0].transform.localToWorldMatrix;
                    Gizmos.DrawWireCube(bounds.center, bounds.size);
                }

                if (OutlineRenderers != null)
                {
                    Gizmos.color = Color.blue;
                    for (int i = 0; i < OutlineRenderers.Length; i++)
                    {
                        var r = OutlineRenderers[i];
                        if (r.IsNull())
                        {
                            continue;
                        }

                        var skinned = r as SkinnedMeshRenderer;
                        if (skinned != null)
                        {
                            Bounds bounds = skinned.localBounds;
                            Gizmos.matrix = skinned.transform.localToWorldMatrix;
                            Gizmos.DrawWireCube(bounds.center, bounds.size);
                        }
                        else
                        {
                            MeshFilter mf;
                            if (r.gameObject.TryGetComponent<MeshFilter>(out mf) && mf.sharedMesh.IsNotNull())
                            {
                                Bounds bounds = mf.sharedMesh.bounds;
                                Gizmos.matrix = mf.transform.localToWorldMatrix;
                                Gizmos.DrawWireCube(bounds.center, bounds.size);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order matters: ProcessColliders fills _unityColliders before OnApplicationStateChanged
    /// reads them, and default layers are recorded before any selection can change layers.
    /// </summary>
    void Awake()
    {
        // The value is unused; reading the property caches any LevelEditorGroup on this GameObject
        // for later reads.
        LevelEditorGroup grp = ObjectGroup;

        // Group roots without ObjectData get rotation data later from SetupRotationData, via the
        // group's main object.
        if (ObjectData.IsNotNull() && ObjectData.Owner.IsNotNull())
        {
            RotationHandler = ObjectData.Owner.RotationHandler;
            RotationData = RotationHandler.Initialise(transform);
        }

        // Is this going to cause an allocation in the level editor when we move a placeable object?
        _materialPropertyBlock = new MaterialPropertyBlock();

        // World space UI is completely irrelevant outside of the LevelEditor. Skip all of this GetComponents,
        // so that we don't kill performance on startup.
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            gameObject.GetComponentsInChildren(_worldSpaceUIs);
        }

        _transmitter = gameObject.GetComponent<LevelEditorTransmitter>();
        _receiver = gameObject.GetComponent<LevelEditorReceiver>();

        if (_checkpointZone.IsNull())
            _checkpointZone = gameObject.GetComponentInChildren<LevelEditorCheckpointZone>();

        ProcessColliders();
        OnApplicationStateChanged();

        if(!Objects.IsNullOrEmpty())
        {
            SetLevelEditorRenderers();

            // Checks only the first material slot of the first renderer, logging an error when
            // that slot exists but is empty.
            if(_renderers.Count > 0)
            {
                var materials = _renderers[0].sharedMaterials;
                if (materials.Length != 0 && materials[0].IsNull())
                {
                    GDbg.DebugLogError("Placeable object " + gameObject.name + " is missing material references.", gameObject);
                }
            }
        }

        AddModeChangeListener();

        if (LevelEditorManager.Instance != null)
        {
            // The Contains check keeps the manager's list free of duplicates if Awake runs on an
            // instance already listed.
            if (!LevelEditorManager.Instance.objectsWithOptionalColliders.Contains(this))
            {
                LevelEditorManager.Instance.objectsWithOptionalColliders.Add(this);
            }
        }

        FindDefaultLayers();
        FindRigidBodyStateAndDisableLODControllers();
        Collection.Add(this);
        if (!invalidActionsContext.IsNullOrEmpty())
        {
            invalidActionsContext.RemoveAll(item => item.IsNull() || item.RewiredAction == 128);
        }

        // Scaling is added only to non-group objects, because group roots have no ObjectData of
        // their own.
        if (!TryGetComponent<LevelEditorGroup>(out LevelEditorGroup group))
        {
            AddScalingFeature();
        }
    }

    /// <summary>
    /// Colliders switched off by SetActiveColliders(false), kept so SetActiveColliders(true)
    /// re-enables only those.
    /// </summary>
    private readonly List<UnityEngine.Collider> _setActiveDisabledColliders = new List<UnityEngine.Collider>();

    public void AddModeChangeListener()
    {
        // The flag stops Awake and OnRegistered from registering the same callback twice.
        if (!_modeChangeListenerAdded)
        {
            LevelEditorEventController.Instance.AddModeChangeListener(OnModeChange);
            _modeChangeListenerAdded = true;
        }
    }

    private void RemoveModeChangeListener()
    {
        if (_modeChangeListenerAdded)
        {
            LevelEditorEventController.Instance.RemoveModeChangeListener(OnModeChange);
            _modeChangeListenerAdded = false;
        }
    }

    /// <summary>
    /// Scans include inactive children, so active objects on disabled GameObjects are kept. A call
    /// with no arguments binds to the parameterless overload below, which also includes inactive
    /// ones.
    /// </summary>
    public void CacheActiveObjects(List<LevelEditorActiveObjectBase> overrideList = null)
    {
        if (overrideList.IsNotNull())
        {
            activeObjectBases = overrideList.ToArray();
        }
        else
        {
            List<LevelEditorActiveObjectBase> activeComponents = new List<LevelEditorActiveObjectBase>();
            GetComponentsInChildren(true, activeComponents);
            activeObjectBases = activeComponents.ToArray();
        }
    }

    public void RelinkTransmitters(IReadOnlyList<LevelEditorTransmitter> transmitterList, List<LevelEditorActiveObjectBase> activeObjects)
    {
        // Every transmitter first gets the given active objects as receivers, then links to this
        // object's own active objects.
        for (int i = 0, c = transmitterList.Count; i < c; ++i)
        {
            LevelEditorTransmitter transmitter = transmitterList[i];

            transmitter.SetReceivers(activeObjects);
            transmitter.LinkReceiver(AllActiveObjects);
        }
    }

    public void CacheActiveObjects()
    {
        activeObjectBases = GetComponentsInChildren<LevelEditorActiveObjectBase>(true);
    }

    void Start()
    {
        Setup();
    }

    // We stop using start because it's getting rather complex and we need complete control over the ordering of initializes on all AOB's
    public void Setup()
    {
        SetupRotationData();

        if (ObjectGroupType != GroupType.FloorGroup)
        {
            CacheShadowParameters();
            if (FraggleCommonManager.Instance.IsInLevelEditor)
                EnableShadows(false);
        }

        BuildColliderBounds();
        RegisterAllCollidersForPlaceable(this);
    }


    /// <summary>
    /// Uses the transform's current Euler angles as both the snapped and the free rotation.
    /// </summary>
    [Obsolete("InitialiseRotation() is deprecated and should only used when loading old saves (i.e. before the inlcusion of CurrentRotation in the json file), please use InitialiseRotation(Vector3 value) instead.")]
    public void InitialiseRotation()
    {
        InitialiseRotation(transform.eulerAngles);
    }

    /// <summary>
    /// Intended use (only to be used) initialise snap and non-snap rotations to the same value.
    /// </summary>
    public void InitialiseRotation(Vector3 value)
    {
        if (RotationData.IsNotNull())
        {
            // Does nothing until Awake or SetupRotationData has produced rotation data.
            RotationData.SetInitialObjectRotations(value);
        }
    }


    public void OnRegistered()
    {
        // Only standalone objects change the cost count; members of groups and group roots are not
        // counted here.
        if (LevelEditorManager.Instance.CostManager.IsNotNull() && ObjectGroupType == GroupType.None)
        {
            // Floor Groups will not count towards object cost, only the Floor itself
            LevelEditorManager.Instance.CostManager.Increment(ObjectData.Owner);
        }

        if (LevelEditorManagerProxy.HasInstance)
        {
            LevelEditorManagerProxy.Instance.TryAddStartPositions(this);
        }

        AddModeChangeListener();

        if (DrawableData.IsNotNull())
        {
            DrawableData.OnRegistered();
        }
    }

    /// <summary>
    /// Mirrors OnRegistered with a matching decrement, and also removes fillets attached to this
    /// placeable.
    /// </summary>
    public void OnUnregistered()
    {
        if (LevelEditorManager.Instance.CostManager.IsNotNull() && ObjectGroupType == GroupType.None)
        {
            LevelEditorManager.Instance.CostManager.Decrement(ObjectData.Owner);
        }

        if (LevelEditorManagerProxy.HasInstance)
        {
            LevelEditorManagerProxy.Instance.TryRemoveStartPositions(this);
        }

        LevelEditor.LevelEditorFillet.CullFilletsForPlaceable(this);

        if (DrawableData.IsNotNull())
        {
            DrawableData.OnUnregistered();
        }
    }

    public void StartSpawnBounce()
    {
        // Falls back to a start scale of 1 when no manager exists, which makes the initial shrink
        // a no-op.
        float startScale = 1.0f;

        if (LevelEditorManager.Instance.IsNotNull())
        {
            startScale = LevelEditorManager.Instance.SpawnBounceStartScale;
        }

        // The scale at the moment of the call becomes the resting scale that StopSpawnBounce
        // restores.
        _spawnBounceDefaultScale = this.transform.localScale;
        this.transform.localScale = _spawnBounceDefaultScale * startScale;
        _spawnBounceActive = true;
        _timeSpawnedBounceStarted = Time.time;
    }

    public void Update()
    {
        if (_spawnBounceActive)
        {
            UpdateSpawnBounce();
        }
    }

    /// <summary>
    /// Scales up with SmoothStep from the start scale to the over-scale limit, then settles back to
    /// 1, multiplying the resting scale each time. Example: start 0.5, limit 1.2, up time 0.2s,
    /// retract time 0.1s. At 0.1s, SmoothStep(0.5, 1.2, 0.5) gives 0.85; at 0.25s, t = 0.5 gives
    /// 1.1; from 0.3s the bounce stops.
    /// </summary>
    private void UpdateSpawnBounce()
    {
        LevelEditorManager levelEditor = LevelEditorManager.Instance;

        if (_timeSpawnedBounceStarted > 0 && levelEditor.IsNotNull())
        {
            float maxScale = levelEditor.SpawnBounceOverScaleLimit;
            float minScale = levelEditor.SpawnBounceStartScale;
            float scaleUpTime = levelEditor.SpawnBounceScaleUpTime;
            float scaleRetractTime = levelEditor.SpawnBounceScaleRetractTime;

            float timeSinceSpawn = Time.time - _timeSpawnedBounceStarted;

            // If this is a value between 1.0f and 1.x
            if (timeSinceSpawn < scaleUpTime)
            {
                float timeValue = timeSinceSpawn / scaleUpTime;
                float scaleValue = Mathf.SmoothStep(minScale, maxScale, timeValue);

                this.transform.localScale = _spawnBounceDefaultScale * scaleValue;
            }
            // If this is a value less than 1.0f, but greater than 0
            else if (timeSinceSpawn < scaleUpTime + scaleRetractTime)
            {
                float timeValue = ((timeSinceSpawn - scaleUpTime) / scaleRetractTime);
                float scaleValue = Mathf.SmoothStep(maxScale, 1.0f, timeValue);

                this.transform.localScale = _spawnBounceDefaultScale * scaleValue;
            }
            else
            {
                StopSpawnBounce();
            }

            // Keeps the height helper in step with the changing size on every frame of the bounce.
            LevelEditorManager.Instance.SetHeightHelperPosition(this);
        }
    }

    public void StopSpawnBounce()
    {
        this.transform.localScale = _spawnBounceDefaultScale;
        _spawnBounceActive = false;
        _timeSpawnedBounceStarted = -1.0f;

        // Once the final scale is restored, connected wall items are updated and the outline
        // manager is flagged to refresh.
        LevelEditor.LevelEditorWallController.UpdateConnectedWallItems(this);

        if (LevelEditorOutlineManager.Instance.IsNotNull())
        {
            LevelEditorOutlineManager.Instance.OverrideOutlineTickValid = true;
        }
    }

    public Vector3 GetRegularScale()
    {
        if (_spawnBounceActive)
        {
            return _spawnBounceDefaultScale;
        }
        else
        {
            return this.transform.localScale;
        }
    }

    private void ProcessCollidersWhenGroup()
    {
        // Scans active descendants only, since includeInactive is not passed.
        _collidersWhenGroup = GetComponentsInChildren<LevelEditorObjectCollider>();
        _readOnlyObjectCollidersWhenGroup = _collidersWhenGroup.IsNotNull() ? new ReadOnlyCollection<LevelEditorObjectCollider>(_collidersWhenGroup) : null;
    }

    /// <summary>
    /// Runs backwards because ignore-tagged colliders are removed from both input lists during the
    /// loop. Concave mesh colliders are skipped but stay in the discovered lists. Outside the
    /// editor the base list stays null, so _baseColliders becomes null.
    /// </summary>
    void FindPlacementCollidersAndAddBaseColliders(List<Collider> discoveredColliders, List<Collider> discoveredCollidersIncludingInactive)
    {
        List<LevelEditorBaseObjectCollider> baseObjectColliders = null;

        if(FraggleCommonManager.Instance.IsInLevelEditor)
            baseObjectColliders = new List<LevelEditorBaseObjectCollider>(discoveredColliders.Count);

        var objectColliders = new List<LevelEditorObjectCollider>(discoveredColliders.Count);

        for (int i = discoveredColliders.Count - 1; i >= 0; --i)
        {
            var col = discoveredColliders[i];

            // Never allow concave mesh colliders. Unity can't deal, plain and simple, and having trigger volumes that touch an object prevents even convex colliders.

            var meshCollider = col as MeshCollider;
            if (meshCollider != null && !meshCollider.convex)
            {
                continue;
            }

            var b = col.gameObject.GetComponent<LevelEditorBaseObjectCollider>();

            // A collider with no base component gets one added in the editor, unless it carries
            // the ignore tag, in which case it is dropped from placement entirely.
            if (b.IsNull())
            {
                if (!col.gameObject.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag))
                {
                    if (FraggleCommonManager.Instance.IsInLevelEditor)
                    {
                        var newBaseCollider = col.gameObject.AddComponent<LevelEditorBaseObjectCollider>();
                        baseObjectColliders.Add(newBaseCollider);
                    }
                }
                else
                {
                    discoveredColliders.RemoveAt(i);
                    discoveredCollidersIncludingInactive.Remove(col);
                }
            }
            else
            {
                var derived = b as LevelEditorObjectCollider;
                if (derived.IsNotNull())
                {
                    if (FraggleCommonManager.Instance.IsInLevelEditor)
                    {
                        if (!baseObjectColliders.Contains(derived))
                            baseObjectColliders.Add(derived);
                    }

                    if (!objectColliders.Contains(derived))
                        objectColliders.Add(derived);

                    // Derived colliders are told which placeable owns them; colliders that only
                    // have the base component are not.
                    derived.SetAttachedPlaceableObject(this);
                }
                else
                {
                    if (FraggleCommonManager.Instance.IsInLevelEditor &&
                        !baseObjectColliders.Contains(b))
                    {
                        baseObjectColliders.Add(b);
                    }
                }
            }
        }

        _unityColliders = discoveredColliders.ToArray();
        _unityCollidersIncludingInactive = discoveredCollidersIncludingInactive.ToArray();
        SetObjectColliders(objectColliders.ToArray(), baseObjectColliders?.ToArray());
    }


    /// <summary>
    /// Processes colliders in the object. Ignores colliders that have the 'IgnorePlacementCollider' tag.
    /// Also adds a LevelEditorBaseObjectCollider component to each collider in the level editor.
    /// Finally, sets their attached objected to this object.
    /// </summary>
    public void ProcessColliders(List<Collider> newColliders = null)
    {
        ProcessColliders(newColliders?.ToArray());
    }

    /// <summary>
    /// At runtime, unless forDeferredSnapping is set, it only builds the two Unity collider arrays,
    /// leaving out ignore-tagged colliders. In the editor or for deferred snapping, it also
    /// collects grab targets and passes enabled colliders to
    /// FindPlacementCollidersAndAddBaseColliders, which adds base components and sets up the editor
    /// collider arrays.
    /// </summary>
    public void ProcessColliders(Collider[] newColliders, bool forDeferredSnapping = false)
    {
        if(!Objects.IsNullOrEmpty())
        {
            if ((!FraggleCommonManager.Instance.IsInLevelEditor) && !forDeferredSnapping)
            {
                List<Collider> faultyColliders;
                List<Collider> faultyColliders2;

                if (newColliders.IsNotNull())
                {
                    // Both lists start equal so the same index refers to the same collider;
                    // backward removal keeps lower indices aligned.
                    faultyColliders2 = new List<Collider>(newColliders);
                    faultyColliders = new List<Collider>(newColliders);
                }
                else
                {
                    var list = GetComponentsInChildren<Collider>(true);
                    faultyColliders2 = new List<Collider>(list);
                    faultyColliders = new List<Collider>(list);
                }

                for (int i = faultyColliders2.Count - 1; i > 0; --i)
                {
                    var col = faultyColliders2[i];

                    // Ignore any colliders which our object get placed through, or on top of in scene.
                    if (col.gameObject.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag))
                    {
                        faultyColliders2.RemoveAt(i);
                        faultyColliders.RemoveAt(i);
                    }
                    else if (!col.enabled)
                    {
                        faultyColliders.RemoveAt(i);
                    }
                }

                _unityColliders = faultyColliders.ToArray();
                _unityCollidersIncludingInactive = faultyColliders2.ToArray();
            }
            else
            {
                _grabTargets = new List<OfflineGrabTargetID>();

                Collider[] cols;
                if (newColliders.IsNotNull())
                {
                    cols = newColliders;
                }
                else
                {
                    cols = GetComponentsInChildren<Collider>(true);
                }
                // washedCols keeps only enabled colliders for placement, while
                // colIncludingInactive keeps every collider for later re-enabling.
                List<Collider> washedCols = new List<Collider>(cols.Length);
                List<Collider> colIncludingInactive = new List<Collider>(cols.Length);
                for (int i = 0; i < cols.Length; ++i)
                {
                    Collider col = cols[i];
                    colIncludingInactive.Add(col);
                    if (col.enabled)
                    {
                        washedCols.Add(col);
                    }

                    if (FraggleCommonManager.Instance.IsInLevelEditor)
                    {
                        var g = col.GetComponent<OfflineGrabTargetID>();
                        if (g.IsNotNull())
                            _grabTargets.Add(g);
                    }
                }

                FindPlacementCollidersAndAddBaseColliders(washedCols, colIncludingInactive);
            }
        }
    }


    public void EnableOptionalColliders(bool enabled)
    {
        for (var i = 0; i < collidersToDisable.Length; ++i)
        {
            collidersToDisable[i].gameObject.SetActive(enabled);
        }
    }

    /// <summary>
    /// Explore and Test turn off the placement colliders on the player-ignore layer and deactivate
    /// ignore-tagged colliders on the camera-collider layer. Reticle turns the placement colliders
    /// back on. Outside the editor, placement-tagged colliders on the player-ignore layer are
    /// destroyed. Any other editor state changes nothing.
    /// </summary>
    public void OnApplicationStateChanged()
    {
        LevelEditorManager editorManager = LevelEditorManager.Instance;
        bool editManagerExists = editorManager.IsNotNull();

        bool isRuntime = !FraggleCommonManager.Instance.IsInLevelEditor;
        bool isExplore = !isRuntime && editManagerExists && editorManager.IsInLevelEditorState<BrisaRa.LevelEditorStateExplore>();
        bool isTest = !isRuntime && editManagerExists && editorManager.IsInLevelEditorState<BrisaRa.LevelEditorStateTest>();
        bool isReticle = !isRuntime && editManagerExists && editorManager.IsInLevelEditorState<BrisaRa.LevelEditorStateReticle>();

        int playerIgnoreLayer = LevelEditorManager.PlayerIgnoreLayer;
        int blockingBoundaryLayer = LevelEditorManager.CameraColliderLayer;

        if (isExplore || isTest)
        {
            SetPlacementCollidersActive(false, playerIgnoreLayer);

            if (!_unityColliders.IsNullOrEmpty())
            {
                for (int i = 0; i < _unityColliders.Length; i++)
                {
                    GameObject collider = _unityColliders[i].gameObject;

                    if (collider.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag)
                        && collider.layer == blockingBoundaryLayer)
                    {
                        // Deactivates the whole GameObject, and no branch here reactivates it.
                        collider.SetActive(false);
                    }
                }
            }
        }
        else if (isReticle)
        {
            SetPlacementCollidersActive(true, playerIgnoreLayer);
        }
        else if (isRuntime)
        {
            if (!_unityColliders.IsNullOrEmpty())
            {
                for (int i = 0; i < _unityColliders.Length; ++i)
                {
                    var col = _unityColliders[i];
                    var obj = col.gameObject;

                    if (obj.CompareTag(LevelEditorManager.PlaceableColliderTag) && obj.layer == playerIgnoreLayer)
                    {
                        Destroy(col);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Affects only colliders tagged as placeable colliders that sit on the given layer; others
    /// keep their enabled state.
    /// </summary>
    public void SetPlacementCollidersActive(bool active, int playerIgnoreLayer)
    {
        if (!_unityColliders.IsNullOrEmpty())
        {
            for (int i = 0; i < _unityColliders.Length; i++)
            {
                Collider collider = _unityColliders[i];

                if (collider.gameObject.CompareTag(LevelEditorManager.PlaceableColliderTag)
                    && collider.gameObject.layer == playerIgnoreLayer)
                {
                    collider.enabled = active;
                }
            }
        }
    }

    /// <summary>
    /// For a floor-group root, the bounds cover the main floor plus its wall pillar. A member of a
    /// floor group, or a root whose combined build failed, builds from its own enabled colliders,
    /// or from every collider on the GameObject when it has none. Asking a member also rebuilds the
    /// root's bounds.
    /// </summary>
    public void BuildColliderBounds()
    {
        var successfulBuild = false;

        var parentRoot = LevelEditorGroup.FloorGroupRootOrSelf(this);

        if (parentRoot.ObjectGroup.IsNotNull())
        {
            if (parentRoot.ObjectGroupType == GroupType.FloorGroup)
            {
                successfulBuild = parentRoot.BuildColliderBoundsFloorGroup();
            }
        }

        if (!successfulBuild || parentRoot != this)
        {
            if (!_unityColliders.IsNullOrEmpty())
            {
                AssignColliderBounds(Utilities.EncapsulateColliders(transform, _unityColliders, true));
            }
            else
            {
                AssignColliderBounds(Utilities.EncapsulateColliders(gameObject));
            }
        }
    }

    /// <summary>
    /// Uses the first Wall_Pillar member found; returns false when there is no main object or no
    /// pillar, so the caller falls back to its own colliders.
    /// </summary>
    private bool BuildColliderBoundsFloorGroup()
    {
        var mainObject = ObjectGroup.GetMainPlaceableObject();
        if (mainObject.IsNotNull())
        {
            LevelEditorPlaceableObject wallPiller = null;

            foreach (var member in ObjectGroup.Members)
            {
                if (member.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Pillar)
                {
                    wallPiller = member;
                    break;
                }
            }

            if (wallPiller.IsNotNull())
            {
                var concat = ArrayHelpers.ConcatenateArrays(mainObject._unityColliders, wallPiller._unityColliders);

                AssignColliderBounds(Utilities.EncapsulateColliders(gameObject.transform, concat, false));
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A zero-size result, usually from colliders on an inactive object, is rejected and the
    /// previous bounds are kept.
    /// </summary>
    private void AssignColliderBounds(Bounds newBounds)
    {
        if(newBounds.size == Vector3.zero)
        {
            //if bounds are (0,0,0) this is invalid, this will be assigned later when the object gets setactive(true), since that assigns perfectly fine
            _triedAssigningInvalidBounds = true;
            GDbg.DebugLog("Trying to assign colliderbounds with a size of (0,0,0), your object is probably still this disabled", this);
        }
        else
        {
            _triedAssigningInvalidBounds = false;
            _colliderBounds = newBounds;
        }
    }

    public void ClearOutlines()
    {
        _outlineMultiRenderers = null;
    }

    const int _IsAUnknown = 0;
    const int _IsAFillet = 1;

    /// <summary>
    /// Moves the object vertically so its world bounds' lowest point lands on the given height.
    /// Example: min.y of 2.3 with value 0 moves the transform down by 2.3.
    /// </summary>
    public void SitOnGroundLevel(float value)
    {
        transform.position -= new Vector3(0, GetWorldSpaceAxisAlignedBounds().min.y - value, 0);
    }

    public void EnableGrids(bool e)
    {
    }

    /// <summary>
    /// Floor groups look at the main object's markers first and fall back to their own markers when
    /// it has none of that type.
    /// </summary>
    public LevelEditorMarker GetMarkerOfType(LevelEditorMarker.eMarkerType type)
    {
        if (ObjectGroupType == GroupType.FloorGroup 
            && ObjectGroup.IsNotNull())
        {
            var mainObject = ObjectGroup.GetMainPlaceableObject();
            if (mainObject.IsNotNull())
            {
                var mainMarker = mainObject.GetMarkerOfType(type);
                if (mainMarker.IsNotNull())
                {
                    return mainMarker;
                }
            }
        }

        for (int i = 0; i < markers.Length; ++i)
        {
            LevelEditorMarker m = markers[i];
            if (m.MarkerType == type)
            {
                return m;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the straight-line distance between the two markers, not only the vertical difference,
    /// and returns 0 when either marker is missing.
    /// </summary>
    public float CalcHeight()
    {
        float result = 0f;

        LevelEditorMarker obMarker = GetMarkerOfType(LevelEditorMarker.eMarkerType.ReticleHover);
        LevelEditorMarker groundMarker = GetMarkerOfType(LevelEditorMarker.eMarkerType.GroundPosition);

        if (obMarker.IsNotNull() && groundMarker.IsNotNull())
        {
            result = (obMarker.transform.position - groundMarker.transform.position).magnitude;
        }

        return result;
    }

    /// <summary>
    /// Each local extent axis is transformed to world space and the absolute components are summed,
    /// which gives the axis-aligned box around the rotated, scaled box. Example: extents (1, 0.5,
    /// 0.5) rotated 90° about Y become world extents (0.5, 0.5, 1).
    /// </summary>
    public Bounds GetWorldSpaceAxisAlignedBounds()
    {
        if (DrawableData.IsNull())
        {
            GDbg.assert(_colliderBounds.extents != Vector3.zero, "The objects collider bounds should never be empty.", this);
        }

        var t = this.transform;

        // Get center in world space
        Bounds bounds = ColliderBounds;
        Vector3 center = t.TransformPoint(bounds.center);

        // Transform bounds extents from local to world space
        Vector3 worldExtents = bounds.extents;
        Vector3 right = t.TransformVector(worldExtents.x, 0, 0);
        Vector3 up = t.TransformVector(0, worldExtents.y, 0);
        Vector3 forward = t.TransformVector(0, 0, worldExtents.z);

        worldExtents.x = System.Math.Abs(right.x) + System.Math.Abs(up.x) + System.Math.Abs(forward.x);
        worldExtents.y = System.Math.Abs(right.y) + System.Math.Abs(up.y) + System.Math.Abs(forward.y);
        worldExtents.z = System.Math.Abs(right.z) + System.Math.Abs(up.z) + System.Math.Abs(forward.z);

        // Store in worldSpaceBounds
        var worldSpaceBounds = new Bounds()
        {
            center = center,
            extents = worldExtents
        };

        // Corners are truncated to three decimals by an int cast, which rounds toward zero.
        // Example: a min.x of -1.23456 becomes -1.234 and a max.x of 2.00098 becomes 2.0.
        var scaledMin = GeomUtils.FastMultiply(worldSpaceBounds.min, 1000f);
        worldSpaceBounds.min = new Vector3((int)scaledMin.x / 1000f, (int)scaledMin.y / 1000f, (int)scaledMin.z / 1000f);

        var scaledMax = GeomUtils.FastMultiply(worldSpaceBounds.max, 1000f);
        worldSpaceBounds.max = new Vector3((int)scaledMax.x / 1000f, (int)scaledMax.y / 1000f, (int)scaledMax.z / 1000f);

        return worldSpaceBounds;
    }

    /// <summary>
    /// The object must first fit inside the map placement bounds, with its minimum lowered by
    /// _mapBoundsMinYOffset. Example: an offset of 2 turns min.y 1 into -1. After that, the
    /// drawable check and every own collider must pass.
    /// </summary>
    public bool IsInValidPosition()
    {
        // The floating object check is contained within the map bounds
        var worldSpaceBounds = GetWorldSpaceAxisAlignedBounds(); 
        var newMin = GeomUtils.FastAdd(worldSpaceBounds.min, GeomUtils.FastMultiply(Vector3.down, _mapBoundsMinYOffset));
        var newMax = worldSpaceBounds.max;

        var levelEditorManager = LevelEditorManager.Instance;
        var mapPlacementBounds = levelEditorManager.MapPlacementBounds;

        _isFloorOverlappingFloor = false;

        var isContainedInMap = mapPlacementBounds.Contains(newMin) && mapPlacementBounds.Contains(newMax);
        if (!isContainedInMap)
        {
            return false;
        }

        // Special scenarios if we don't have a collider, not necessarily invalid
        if (_colliders == null)
        {
            // Only FloorGroup has extra checks; Regular groups and plain objects without colliders
            // count as valid once inside the map.
            if (ObjectGroupType != GroupType.None)
            {
                switch (ObjectGroupType)
                {
                    case (GroupType.FloorGroup):
                    {
                        if (ObjectGroup.IsNotNull())
                        {
                            // Checks the main floor's colliders and then each wall item in the
                            // group. Without a group component, wall items among direct children
                            // are checked instead.
                            var mainObjectColliders = ObjectGroup.GetMainPlaceableObject()._colliders;

                            for (int i = 0; i < mainObjectColliders.Length; i++)
                            {
                                if (!mainObjectColliders[i].IsInValidPosition())
                                    return false;
                            }

                            foreach (var member in ObjectGroup.Members)
                            {
                                if (LevelEditor.LevelEditorWallController.IsWallItem(member))
                                {
                                    if (!member.IsInValidPosition()) return false;
                                }
                            }
                        }
                        else
                        {
                            foreach (Transform child in transform)
                            {
                                if (child.TryGetComponent(out LevelEditorPlaceableObject component) && LevelEditor.LevelEditorWallController.IsWallItem(component))
                                {
                                    if (!component.IsInValidPosition())
                                        return false;
                                }
                            }
                        }

                        break;
                    }
                }
            }

            return true;
        }

        // As soon as one of the colliders is invalid, return false
        if (DrawableData.IsNotNull() && !DrawableData.IsInValidPosition())
            return false;


        for (int i = 0; i < _colliders.Length; ++i)
        {
            if (!_colliders[i].IsInValidPosition())
            {
                // Before returning false for a floor item, records whether any blocking collider
                // belongs to another floor item, so callers can tell floor-on-floor overlaps apart
                // from other failures.
                if (LevelEditor.LevelEditorWallController.IsFloorItem(this))
                {
                    _isFloorOverlappingFloor = false;

                    var invalidColliders = _colliders[i].InvalidColliders;
                    foreach (var inValidCollider in invalidColliders)
                    {
                        if (inValidCollider.IsNotNull())
                        {
                            if (LevelEditor.LevelEditorWallController.IsFloorItem(inValidCollider.PlaceableObject))
                            {
                                _isFloorOverlappingFloor = true;
                                break;
                            }
                        }
                    }
                }


                return false;
            }
        }

        return true;
    }

    public void SetMapBoundsMinYOffset(float offset)
    {
        _mapBoundsMinYOffset = offset;
    }

    /// <summary>
    /// A body is added only when none exists and multiselect is off, or when this object is a
    /// fillet. Any body found or added is made kinematic with gravity off, so it takes part in
    /// collisions without being simulated.
    /// </summary>
    public void ActivatePlaceableRigidBody()
    {
        _colliderRigidbody = gameObject.GetComponent<Rigidbody>();

        if (_colliderRigidbody.IsNull() 
            && (!LevelEditorMultiSelectionHandler.MultiSelectActive || IsAFillet))
        {
            _colliderRigidbody = gameObject.AddComponent<Rigidbody>();
            _addedRigidbody = true;
        }

        if (_colliderRigidbody.IsNotNull())
        {
            _colliderRigidbody.useGravity = false;
            _colliderRigidbody.isKinematic = true;
        }
    }

    /// <summary>
    /// Returns the point on the other collider's bounding box nearest this object's pivot, not
    /// nearest its surface.
    /// </summary>
    public Vector3 GetClosestPointBetweenObstacles(Collider other)
    {
        return other.ClosestPointOnBounds(gameObject.transform.position);
    }

    /// <summary>
    /// Turns colliders into active triggers on a kinematic body and sets interpolation to None on
    /// interpolated bodies, so the held object follows the cursor exactly.
    /// </summary>
    public void SelectObject()
    {
        ActivatePlaceableRigidBody();
        ActivateColliders(true);
        ActivateTriggers(true);

        SetRigidbodyInterpolationState(RigidbodyInterpolation.None);

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if(_useHeightHelper && !IsSnapped && levelEditorManager.IsNotNull())
        {
            levelEditorManager.ShowHeightHelper(this);
        }
    }

    /// <summary>
    /// Only a body added by ActivatePlaceableRigidBody is destroyed; the cached reference is kept.
    /// </summary>
    public void RemovePlaceableRigidbody()
    {
        if (_colliderRigidbody.IsNotNull())
        {
            if (_addedRigidbody)
            {
                Helpers.SafeDestroy(_colliderRigidbody);
                _addedRigidbody = false;
            }
        }
    }

    /// <summary>
    /// Reverses SelectObject and restores interpolation before removing the added body. It then
    /// notifies each active object of the final position and runs the placement step for this
    /// object's semantic.
    /// </summary>
    public void PlaceObject()
    {
        ActivateColliders(false);
        ActivateTriggers(false);

        ResetRigidbodyInterpolationState();
        RemovePlaceableRigidbody();
        RemoveObjectOverlappingUI();

        for (int j = 0; j < AllActiveObjects.Length; j++)
        {
            var aob = AllActiveObjects[j];
            if (aob.IsNotNull())
            {
                aob.OnPlaced(this.transform.position);
            }
        }

        switch (ObjectSemantic)
        {
            case Semantic.Seesaw:
                {
                    if (TryGetComponent<LevelEditorSeeSaw>(out LevelEditorSeeSaw  component))
                    {
                        component.OnPlaced(this.transform.position);
                    }
                    break;
                }
            case Semantic.Turnstile:
                {
                    // Reads the turnstile from Objects[0], so turnstile prefabs need it on their
                    // first object.
                    if (Objects[0].TryGetComponent<LevelEditorTurnstile>(out LevelEditorTurnstile turnstile))
                    {
                        turnstile.SetObjectConnectedAnchorPositionRotation(transform.position);
                    }

                    break;
                }
            case Semantic.Floor:
                {
                    if (DrawableData.IsNotNull())
                    {
                        DrawableData.OnObjectPlaced();
                    }
                    break;
                }
            case Semantic.Button:
                {
                    LevelEditorCommonButton button = GetComponentInChildren<LevelEditorCommonButton>();
                    if (button.IsNotNull())
                    {
                        button.CalculateDefaultAndDepressedPositions();
                    }
                    break;
                }
            case Semantic.MovingPlatform_Object:
                {
                    Events.Broadcaster.Instance.RaiseEvent(new StopDynamicItemPlacementAudioEvent(true));
                    break;
                }
        }

        UpdateBuoyancyCachedValues();
        Events.Broadcaster.Instance.RaiseEvent(new BerlinistParamChangedAudioEvent());
    }

    private void RemoveObjectOverlappingUI()
    {
        if (_colliders.IsNotNull())
        {
            for (var i = 0; i < _colliders.Length; i++)
            {
                LevelEditorObjectCollider col = _colliders[i];

                if (col.IsNotNull())
                {
                    col.RemoveObjectOverlappingUI(true);
                }
            }
        }
    }

    public void CorrectColliders()
    {
        // Only in the reticle state: colliders and triggers are enabled when this is the selected
        // object and disabled otherwise.
        if (LevelEditorManager.Instance != null && LevelEditorManager.Instance.IsInLevelEditorState<BrisaRa.LevelEditorStateReticle>())
        {
            var state = LevelEditorManager.Instance.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            bool activate = state.GetSelectedObject() == this;

            ActivateColliders(activate);
            ActivateTriggers(activate);
        }
    }

    /// <summary>
    /// Disables colliders before undoing; wall pillars and segments with drawable data then update
    /// their connected wall items.
    /// </summary>
    public void RevertUpdate(BrisaRa.LevelEditorStateReticle levelEditorStateReticle)
    {
        ActivateColliders(false);

        var levelEditor = LevelEditorManager.Instance;
        if (levelEditor.IsNotNull())
        {
            levelEditor.DoUndo(true, -1, false);
        }

        if (DrawableData.IsNotNull())
        {
            if (ObjectSemantic == Semantic.Wall_Pillar || ObjectSemantic == Semantic.Wall_Segment)
            {
                levelEditorStateReticle.UpdateConnectedWallItems(this);
            }
        }
    }

    /// <summary>
    /// Objects with their own colliders toggle each one. Without them, Regular groups recurse into
    /// every direct child placeable, and FloorGroups toggle the main floor's first collider and the
    /// wall-item children.
    /// </summary>
    void ActivateColliders(bool active)
    {
        if (_colliders == null)
        {
            if (ObjectGroupType != GroupType.None)
            {
                int i = 0;
                int count = transform.childCount;

                switch (ObjectGroupType)
                {
                    case GroupType.Regular:
                    {
                        for (; i < count; ++i)
                        {
                            if (transform.GetChild(i).TryGetComponent<LevelEditorPlaceableObject>(out var placeable))
                            {
                                placeable.ActivateColliders(active);
                            }
                        }

                        break;
                    }
                    case GroupType.FloorGroup:
                    {
                        ObjectGroup.GetMainPlaceableObject()._colliders[0].SetActiveObject(active);

                        for (; i < count; ++i)
                        {
                            if (transform.GetChild(i).TryGetComponent<LevelEditorPlaceableObject>(out var placeableComponent))
                            {
                                if (LevelEditor.LevelEditorWallController.IsWallItem(placeableComponent))
                                {
                                    placeableComponent.ActivateColliders(active);
                                }
                            }
                        }
                        break;
                    }

                }
            }

        }
        else
        {
            for (var i = 0; i < _colliders.Length; i++)
            {
                LevelEditorObjectCollider col = _colliders[i];
                col.SetActiveObject(active);
            }
        }
    }

    /// <summary>
    /// Same dispatch as ActivateColliders, but converts colliders to triggers and back. Objects
    /// with their own colliders act on the base colliders, so placement colliders without the
    /// derived component are included.
    /// </summary>
    void ActivateTriggers(bool active)
    {
        if (_colliders == null)
        {
            if (ObjectGroupType != GroupType.None)
            {
                int i = 0;
                int count = transform.childCount;

                switch (ObjectGroupType)
                {
                    case GroupType.Regular:
                    {
                        for (; i < count; ++i)
                        {
                            if (transform.GetChild(i).TryGetComponent<LevelEditorPlaceableObject>(out var placeable))
                            {
                                placeable.ActivateTriggers(active);
                            }
                        }

                        break;
                    }
                    case GroupType.FloorGroup:
                    {
                        if (active)
                        {
                            // The Floor base will always be the first item in the group
                            ObjectGroup.GetMainPlaceableObject()._colliders[0].ConvertToTrigger();
                        }
                        else
                        {
                            ObjectGroup.GetMainPlaceableObject()._colliders[0].RevertFromTrigger();
                        }

                        for (; i < count; ++i)
                        {
                            if (transform.GetChild(i).TryGetComponent<LevelEditorPlaceableObject>(out var placeableComponent))
                            {
                                if (LevelEditor.LevelEditorWallController.IsWallItem(placeableComponent))
                                {
                                    placeableComponent.ActivateTriggers(active);
                                }
                            }
                        }
                        break;
                    }
                }
            }

        }
        else
        {
            for (var i = 0; i < _baseColliders.Length; i++)
            {
                LevelEditorBaseObjectCollider col = _baseColliders[i];
                if (active)
                {
                    col.ConvertToTrigger();
                }
                else
                {
                    col.RevertFromTrigger();
                }
            }
        }
    }

    /// <summary>
    /// Copies the start state from the other object's first active object into each of this
    /// object's active objects.
    /// </summary>
    public void CopyPreviousData(LevelEditorPlaceableObject obj)
    {
        if(obj.IsNull())
        {
            GDbg.DebugLogError("LevelEditorPlaceableObject.CopyPreviousData() - called with null object.");
            return;
        }

        var targetAOBs = obj.AllActiveObjects;
        if(!targetAOBs.IsNullOrEmpty())
        {
            //Passing in only first element for SEe-Saw Magnetism.
            //As the second item will only be ObjectConnectedTo Component which has nothing to copy from.
            var primaryAOB = targetAOBs[0];
            if(primaryAOB.IsNotNull())
            {
                for (int j = 0; j < AllActiveObjects.Length; j++)
                {
                    LevelEditorActiveObjectBase aob = AllActiveObjects[j];
                    if (aob.IsNotNull())
                    {
                        aob.CopyActiveObjectStartState(primaryAOB);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A child of a parent outlines the whole parent group: itself in the full colour and the other
    /// members with alpha scaled by the fade factor. Example: alpha 1 with a fade of 0.3 gives 0.3
    /// for the others. A floor-group root emphasises floor items the same way. A plain object
    /// enables its outline only when it has cached outline renderers, and can always disable it.
    /// </summary>
    public void SetOutlined(bool enableOutline, Color col = default, bool checkParent = true, bool fadeParentColour = true)
    {
        if (PreventSetOutline.Prevented) return;

        var levelEditorOutlineManager = LevelEditorOutlineManager.Instance;

        if (levelEditorOutlineManager.IsNotNull())
        {
            if (checkParent && ParentObject.IsNotNull())
            {
                if (fadeParentColour)
                {
                    var faded = col;
                    faded.a *= levelEditorOutlineManager.FadeNonTargetGroupMember;

                    // The comparison uses transforms, so the target member gets the full colour
                    // inside the lambda applied to every member.
                    ParentObject.SetOutlinedObjectGroup(enableOutline, p => (p.transform == this.transform) ? col : faded);
                }
                else
                {
                    ParentObject.SetOutlinedObjectGroup(enableOutline, p => col);
                }
            }
            else if (ObjectGroupType == GroupType.FloorGroup)
            {
                if (fadeParentColour)
                {
                    var faded = col;
                    faded.a *= levelEditorOutlineManager.FadeNonFloorTileCheckpointGroupMember;

                    SetOutlinedObjectGroup(enableOutline, p => LevelEditor.LevelEditorWallController.IsFloorItem(p) ? col : faded);
                }
                else
                {
                    SetOutlinedObjectGroup(enableOutline, p => col);
                }
            }
            else if (!enableOutline || HasOutlineRenderers)
            {
                levelEditorOutlineManager.EnableOutline(enableOutline, col, gameObject, OutlineRenderers);
            }
        }
    }

    /// <summary>
    /// Calls members with checkParent false, so a member does not redirect back to its parent and
    /// loop.
    /// </summary>
    void SetOutlinedObjectGroup(bool enableOutline, Func<LevelEditorPlaceableObject, Color> colourFunc)
    {
        LevelEditorGroup grp = ObjectGroup;

        if (grp.IsNotNull())
        {
            foreach (LevelEditorPlaceableObject p in grp.Members)
            {
                if (p.IsNotNull())
                {
                    p.SetOutlined(enableOutline, colourFunc(p), checkParent: false);
                }
            }
        }
    }

    // Recusirvley loop through all the game object's children and cache their original layers
    // so they can be set back when needed.
    public void FindDefaultLayers()
    {
        // Outside the editor no layers change, so nothing is cached.
        if (!FraggleCommonManager.Instance.IsInLevelEditor)
            return;

        CacheDefaultLayerForObjects(transform);
    }

    /// <summary>
    /// The flag is raised even when the layer is unchanged, but the hierarchy is rewritten only
    /// when the layer differs from the last one applied.
    /// </summary>
    public void SetLayerForThisAndChildren(int layer)
    {
        _layersChanged = true;

        if (layer != _currentLayer)
        {
            _currentLayer = layer;
            SetLayerInHierarchy(transform, layer);
        }
    }

    static void SetLayerInHierarchy(Transform transform, int layer)
    {
        if (transform.IsNotNull())
        {
            transform.gameObject.layer = layer;

            for (int i = 0; i < transform.childCount; ++i)
            {
                SetLayerInHierarchy(transform.GetChild(i), layer);
            }
        }
    }
        
    // Recursively loop through all the game object's children and reset them to
    // their previous original layers.
    public void ResetLayerForThisAndChildren()
    {
        // Clearing _currentLayer to 0 makes the next SetLayerForThisAndChildren call apply its
        // layer, even if it matches the previous one.
        _layersChanged = false;
        _currentLayer = 0;
        ResetLayersInHierarchy(transform);
    }

    static void ResetLayersInHierarchy(Transform transform)
    {
        if (transform.IsNotNull())
        {
            GameObject go = transform.gameObject;

            if (go.IsNotNull())
            {
                int defaultLayer;
                // Objects without a cached default go to layer 0.
                go.layer = ObjectDefaultLayer.TryGetValue(go.GetInstanceID(), out defaultLayer) ? defaultLayer : 0;
            }

            for (int i = 0; i < transform.childCount; ++i)
            {
                ResetLayersInHierarchy(transform.GetChild(i));
            }
        }
    }

    // Find all Rigidbodies and check every Rigidbody's interpolation setting, if the setting isn't none and we do not already
    // store the value in the interpolation lookup, store the value for later restoration
    public void FindRigidBodyStateAndDisableLODControllers(List<Rigidbody> rigidbodiesToUse = null)
    {
        if(!FraggleCommonManager.Instance.IsInLevelEditor)
            return;

        if (rigidbodiesToUse.IsNotNull())
        {
            _placeableRigidbodies = rigidbodiesToUse;
        }
        else
        {
            _placeableRigidbodies = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>(true));
        }
        if (_addedRigidbody && _colliderRigidbody.IsNotNull())
        {
            _placeableRigidbodies.Remove(_colliderRigidbody);
        }

        for (int i = 0, c = _placeableRigidbodies.Count; i < c; ++i)
        {
            var r = _placeableRigidbodies[i];

            if (r.interpolation == RigidbodyInterpolation.None)
            {
                continue;
            }

            // TryAdd
            if (!_rigidbodyDefaultInterpolation.ContainsKey(r))
            {
                _rigidbodyDefaultInterpolation.Add(r, r.interpolation);
            }
        }

        // If there's LodControllers attached to the prefab, disable them
        FG.Common.LODs.LodController[] lodControllers = GetComponentsInChildren<FG.Common.LODs.LodController>(true);

        if (lodControllers != null && lodControllers.Length > 0)
        {
            for (int i = 0; i < lodControllers.Length; ++i)
            {
                lodControllers[i].SetLodBehaviour(FG.Common.LODs.LodController.LodControllerBehaviour.ForceHighestLod);
            }
        }
    }

    /// <summary>
    /// Bodies already at None are skipped, so only bodies with interpolation are changed.
    /// </summary>
    void SetRigidbodyInterpolationState(RigidbodyInterpolation state)
    {
        for (int i = 0, c = _placeableRigidbodies.Count; i < c; ++i)
        {
            Rigidbody r = _placeableRigidbodies[i];

            if (r.interpolation == RigidbodyInterpolation.None)
            {
                continue;
            }

            r.interpolation = state;
        }
    }

    void ResetRigidbodyInterpolationState()
    {
        for (int i = 0, c = _placeableRigidbodies.Count; i < c; ++i)
        {
            var r = _placeableRigidbodies[i];

            if (r.IsNotNull())
            {
                // Bodies without a stored entry are set to None, which matches their value when
                // they were recorded.
                r.interpolation = _rigidbodyDefaultInterpolation.TryGetValue(r, out RigidbodyInterpolation value) ? value : RigidbodyInterpolation.None;
            }
        }
    }

    /// <summary>
    /// Every collider is tried even after a failure; the result is true only if all succeed.
    /// </summary>
    private bool SetColliderLayers(int mask)
    {
        bool success = true;

        // We do not need to consider concave colliders
        for (var i = 0; i < _baseColliders.Length; ++i)
        {
            var col = _baseColliders[i];
            success &= col.SetLayerMask(mask);
        }

        return success;
    }

    /// <summary>
    /// A layer override still in force is reapplied. Otherwise each base collider returns to its
    /// cached default layer, or to 0 when none was cached.
    /// </summary>
    public bool ResetColliderLayers()
    {
        if (_currentLayer != 0 )
        {
            return SetColliderLayers(_currentLayer);
        }

        bool success = true;

        for (var i = 0; i < _baseColliders.Length; ++i)
        {
            var col = _baseColliders[i];

            int defaultLayer;
            if (ObjectDefaultLayer.TryGetValue(col.gameObject.GetInstanceID(), out defaultLayer))
            {
                success &= col.SetLayerMask( defaultLayer);
            }
            else
            {
                success &= col.SetLayerMask(0);
            }
        }

        return success;
    }

    /// <summary>
    /// Clears helpers, lets each active object clean up and drops the mode-change callback before
    /// the GameObject is destroyed.
    /// </summary>
    public void OnPreDestroy()
    {
        if (Helper.IsNotNull())
        {
            Helper.ClearHelpers();
        }

        for (int j = 0; j < AllActiveObjects.Length; j++)
        {
            LevelEditorActiveObjectBase aob = AllActiveObjects[j];
            aob.OnPreDestroy();
        }

        RemoveModeChangeListener();

    }

    /// <summary>
    /// Clears helpers and resets layers, except for a moving platform still on its first placement.
    /// Drawable objects then reapply scale and regenerate wall nodes and snappables before bounds
    /// are rebuilt, so the bounds reflect the regenerated shape.
    /// </summary>
    public void OnDeselectInGameEditor(bool preventFilletUpdates = false)
    {
        if (Helper.IsNotNull())
        {
            Helper.ClearHelpers();
        }

        EnableGrids(false);

        // Edge case that if we are deselecting a moving platform that has not been placed yet, we shouldn't
        // reset it back to regular layers, since it's part of creating the platform, it should
        // remain in selection layer.
        if (ObjectSemantic != Semantic.MovingPlatform_Object ||
           (ObjectSemantic == Semantic.MovingPlatform_Object && !Objects[0].GetComponent<LevelEditorCommonMovingPlatform>().FirstTimePlacement))
        {
            ResetLayerForThisAndChildren();
        }

        if (DrawableData.IsNotNull())
        {
            DrawableData.ApplyScaleToObject(false);
            DrawableData.GenerateWallNodes();
            DrawableData.GenerateSnappables(preventFilletUpdates);
        }

        BuildColliderBounds();

        int i = 0;
        for (int c = _worldSpaceUIs.Count; i < c; ++i)
        {
            _worldSpaceUIs[i].OnObjectDeselected();
        }

        LevelEditorGroup grp = ObjectGroup;

        if (grp.IsNotNull())
        {
            LevelEditorPlaceableObject mainPO = grp.GetMainPlaceableObject();

            if (mainPO.IsNotNull())
            {
                for (int c = mainPO._worldSpaceUIs.Count; i < c; ++i)
                {
                    mainPO._worldSpaceUIs[i].OnObjectDeselected();
                }
            }
        }

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if(levelEditorManager.IsNotNull())
        {
            levelEditorManager.HideHeightHelper();
        }
    }

    /// <summary>
    /// Moves the whole hierarchy onto the selection layer, notifies world-space UIs and shows the
    /// height helper.
    /// </summary>
    public void OnSelectInGameEditor()
    {
        EnableGrids(true);
        SetLayerForThisAndChildren(SelectionLayer);

        int i = 0;
        for (int c = _worldSpaceUIs.Count; i < c; ++i)
        {
            _worldSpaceUIs[i].OnObjectSelected();
        }

        LevelEditorGroup grp = ObjectGroup;

        if (grp.IsNotNull())
        {
            LevelEditorPlaceableObject mainPO = grp.GetMainPlaceableObject();

            if (mainPO.IsNotNull())
            {
                for (int c = mainPO._worldSpaceUIs.Count; i < c; ++i)
                {
                    mainPO._worldSpaceUIs[i].OnObjectDeselected();
                }
            }
        }

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if (levelEditorManager.IsNotNull())
        {
            levelEditorManager.ShowHeightHelper(this);
        }
    }

    /// <summary>
    /// Uses the hover colour, except while linking, when the colour shows whether this object can
    /// accept the source transmitter. World-space UI hover is skipped during multiselect.
    /// </summary>
    public void OnHoverInGameEditor(BrisaRa.LevelEditorStateReticle reticleState)
    {
        Color col = LevelEditorOutlineManager.Instance.ColorHover;

        if (reticleState.CurrentReticleMode == BrisaRa.LevelEditorStateReticleBase.ReticleMode.Linking)
        {
            if (CanConnectToTransmitter(reticleState.CurrentlyLinkingSourceTransmitter))
            {
                col = LevelEditorOutlineManager.Instance.ColorInHandAndValid;
            }
            else
            {
                col = LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;
            }
        }

        SetOutlined(true, col);

        if (!LevelEditorManager.Instance.IsMultiselectEnabled())
        {
            for (int i = 0, c = _worldSpaceUIs.Count; i < c; ++i)
            {
                _worldSpaceUIs[i].OnObjectHover();
            }
        }
    }

    public void OnHoverOffInGameEditor()
    {
        // Passing checkParent also clears the outline on every member of a parent group.
        SetOutlined(false, default, checkParent: true);

        for (int i = 0, c = _worldSpaceUIs.Count; i < c; ++i)
        {
            _worldSpaceUIs[i].OnObjectHoverOff();
        }
    }

    public bool HasWorldSpaceUIForObject(GameObject gameObject)
    {
        for (int i = 0, c = _worldSpaceUIs.Count; i < c; ++i)
        {
            if (_worldSpaceUIs[i].gameObject == gameObject)
            {
                return true;
            }
        }

        return false;
    }

    bool _modeChangeListenerAdded = false;

    /// <summary>
    /// Build hides shadows, and Test and Explore restore them; all three reset layers. Every mode
    /// then goes through the occurrence check.
    /// </summary>
    void OnModeChange(LevelEditorEventController.EditorModes newMode)
    {
        switch (newMode)
        {
            case (LevelEditorEventController.EditorModes.Build):
                {
                    EnableGrids(false);
                    EnableShadows(false);
                    ResetLayerForThisAndChildren();
                    break;
                }
            case (LevelEditorEventController.EditorModes.Test):
            case (LevelEditorEventController.EditorModes.Explore):
                {
                    EnableGrids(false);
                    EnableShadows(true);
                    ResetLayerForThisAndChildren();
                    break;
                }
        }

        GetOccuranceChance(newMode);
    }

    /// <summary>
    /// ShouldAppear is evaluated on every call. In Test mode a failed roll disables every active
    /// object and deactivates the GameObject; any other mode reactivates it.
    /// </summary>
    public void GetOccuranceChance(LevelEditorEventController.EditorModes mode)
    {
        if (_bigYeetusOccuranceComponent.IsNotNull())
        {
            bool shouldAppear = _bigYeetusOccuranceComponent.ShouldAppear();

            if (mode == LevelEditorEventController.EditorModes.Test)
            {
                if (!shouldAppear)
                {
                    for (int j = 0; j < AllActiveObjects.Length; j++)
                    {
                        AllActiveObjects[j].DisableActiveObject();
                    }
                }

                if (gameObject.activeSelf != shouldAppear)
                {
                    gameObject.SetActive(shouldAppear);
                }
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }

    readonly HashSet<LevelEditorPlaceableObject> _groupedPlaceableObjects = new HashSet<LevelEditorPlaceableObject>();
    /// <summary>
    /// Returns null for ungrouped objects. The set includes this object, because
    /// GetComponentsInChildren includes the caller, and all active descendants. It is rebuilt only
    /// when its size differs from the direct child count plus one. Example: a root with three
    /// children expects 4.
    /// </summary>
    public HashSet<LevelEditorPlaceableObject> GetAllObjectsInGroup()
    {
        if (ObjectGroupType == GroupType.None)
            return null;

        //Loop cost: N^2. Since the amount of elements correspond to the amount of elements added in the hierarchy.
        //Optimization: If the element count is the same, we shouldn't be doing any updates.
        if (_groupedPlaceableObjects.Count != transform.childCount + 1)
        {
            _groupedPlaceableObjects.Clear();
            LevelEditorPlaceableObject[] components = GetComponentsInChildren<LevelEditorPlaceableObject>();

            for (int i = 0; i < components.Length; i++)
            {
                _groupedPlaceableObjects.Add(components[i]);
            }
        }

        return _groupedPlaceableObjects;
        
    }

    /// <summary>
    /// Emptying the set forces the next GetAllObjectsInGroup to rebuild it.
    /// </summary>
    public void ResetGroupedObjects()
    {
        _groupedPlaceableObjects.Clear();
    }

    System.Guid _GUID = System.Guid.Empty;

    public void LoadGuidFromBytes(byte[] guid)
    {
        // The Guid byte constructor needs exactly 16 bytes and throws otherwise.
        _GUID = new System.Guid(guid);
    }

    public void SetGuid(System.Guid guid)
    {
        _GUID = guid;
    }

    public byte[] GetGuidByteArray()
    {
        return GetGuid().ToByteArray();
    }

    /// <summary>
    /// An empty GUID is replaced with a new random one on first read, so each object gets an
    /// identity that stays stable once read or loaded.
    /// </summary>
    public System.Guid GetGuid()
    {
        if (_GUID == System.Guid.Empty)
            RegenerateGuid();
        return _GUID;
    }

    private void RegenerateGuid()
    {
        _GUID = System.Guid.NewGuid();
    }

    public bool CanBroadcast()
    {
        return _transmitter.IsNotNull();
    }

    // Called when Object is Destroyed, Moved or Rotated.
    public void UnlinkReceiversFromTrasmitter()
    {
        if (CanBroadcast())
        {
            _transmitter.UnlinkAllReceivers();
        }
    }

    public bool CanReceiveBroadcast()
    {
        return _receiver.IsNotNull();
    }

    public bool CanConnectToTransmitter(LevelEditorTransmitter fromTransmitter)
    {
        // The first active object may be null; it is passed to the transmitter, which makes the
        // final decision.
        return CanReceiveBroadcast() && fromTransmitter != null && fromTransmitter.CanConnect(GetFirstActiveAOB());
    }

    /// <summary>
    /// Gets the remaining receiver capacity
    /// </summary>
    /// <returns>The remaining receiver capacity.</returns>
    public int GetRemainingReceiverCapacity()
    {
        // Objects without a transmitter report 0.
        if(_transmitter != null)
        {
            return _transmitter.GetRemainingReceiverCapacity();
        }

        return 0;
    }

    ScriptableObjects.PlaceableObjectRotationHandler _rotationHandler = null;
    public ScriptableObjects.PlaceableObjectRotationHandler RotationHandler 
    {
        get 
        { 
            return _rotationHandler; 
        }
        set
        {
            _rotationHandler = value;
        }
    }

    /// <summary>
    /// Applies only inside the editor, to grouped objects that did not get rotation data in Awake,
    /// using the handler from the group's main object.
    /// </summary>
    void SetupRotationData()
    {
        // If a non-root does not have its own rotation data (such as an object in a group, or a fillet)
        // We then need to find the root, and get its rotation data
        if (RotationData == null &&
            ObjectGroup.IsNotNull() &&
            FraggleCommonManager.Instance.IsInLevelEditor)
        {
            var grpRoot = ObjectGroup.GetMainPlaceableObject();

            if (grpRoot.IsNull())
                return;

            var data = grpRoot.ObjectData;

            RotationHandler = data.Owner.RotationHandler;
            RotationData = RotationHandler.Initialise(this.transform);
        }
    }

    /// <summary>
    /// NOTE: This function will clear the outline cache
    /// </summary>
    public void MakeGroupOutline()
    {
        LevelEditorGroup grp = ObjectGroup;

        if (grp.IsNotNull())
        {
            foreach (var m in grp.Members)
            {
                if (m.IsNotNull())
                {
                    _makeGroupOutlineScratchMem.AddRange(m.OutlineRenderers);
                }
            }

            CacheOutlineRenderers(_makeGroupOutlineScratchMem);

            _makeGroupOutlineScratchMem.Clear();
        }
    }

    private static readonly List<UnityEngine.Renderer> _makeGroupOutlineScratchMem = new List<UnityEngine.Renderer>(64);
    /// <summary>
    /// Original shadow mode for each renderer, so EnableShadows(true) can restore what the prefab
    /// had.
    /// </summary>
    private Dictionary<UnityEngine.Renderer, ShadowCastingMode> _shadowModeStorage = new Dictionary<UnityEngine.Renderer, ShadowCastingMode>();

    /// <summary>
    /// Scans inactive renderers too. Existing entries are kept, so a second call made after shadows
    /// were turned off does not overwrite the originals with Off.
    /// </summary>
    void CacheShadowParameters()
    {
        var levelEditorRenderers = GetComponentsInChildren<UnityEngine.Renderer>(true);

        for (int i = 0; i < levelEditorRenderers.Length; i++)
        {
            var levelEditorRenderer = levelEditorRenderers[i];
            if (!_shadowModeStorage.ContainsKey(levelEditorRenderer))
                _shadowModeStorage[levelEditorRenderer] = levelEditorRenderer.shadowCastingMode;
        }
    }

    void EnableShadows(bool e)
    {
        // Only cached renderers are affected; null entries are skipped rather than removed.
        foreach (var keyPair in _shadowModeStorage)
        {
            // protect against null
            UnityEngine.Renderer r = keyPair.Key;
            if (r.IsNotNull())
            {
                if (!e)
                {
                    r.shadowCastingMode = ShadowCastingMode.Off;
                }
                else
                {
                    // Set it back
                    r.shadowCastingMode = keyPair.Value;
                }
            }
        }
    }

    public void RemoveFromShadowCache(List<UnityEngine.Renderer> rendererList)
    {
        for (int i = 0, c = rendererList.Count; i < c; ++i)
        {
            _shadowModeStorage.Remove(rendererList[i]);
        }
    }

    /// <summary>
    /// New renderers record their current mode; in the editor, shadows are then turned off again
    /// for every cached renderer.
    /// </summary>
    public void AddToShadowCache(List<UnityEngine.Renderer> newRenderers)
    {
        if(!newRenderers.IsNullOrEmpty())
        {
            for (int i = 0, c = newRenderers.Count; i < c; ++i)
            {
                UnityEngine.Renderer r = newRenderers[i];
                if (!_shadowModeStorage.ContainsKey(r))
                {
                    _shadowModeStorage[r] = r.shadowCastingMode;
                }
            }
        }

        if (FraggleCommonManager.Instance.IsInLevelEditor)
            EnableShadows(false);
    }

    void OnDisable()
    {
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        // Fillets do not hide the height helper when disabled.
        if(levelEditorManager.IsNotNull() && !LevelEditor.LevelEditorFillet.AsFillet(this, out LevelEditor.LevelEditorFillet _))
        {
            levelEditorManager.HideHeightHelper();
        }
    }

    /// <summary>
    /// Snap links and snap exceptions are removed first, while collider arrays still exist, and
    /// collider and layer cache entries are unregistered before the group check. References are
    /// cleared last.
    /// </summary>
    void OnDestroy()
    {
        ClearSnappedWith(removeFromOthers: true);
        RemoveAllSnapExceptions();

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if (levelEditorManager.IsNotNull())
        {
            levelEditorManager.HideHeightHelper();
        }

        UnregisterAllCollidersFromPlaceable(this);
        UnregisterObjectDefaultLayers(this);

        // Delete the parent object if there's only 2 members left. 1 being the OnFloorObject wall pillar
        if (!FraggleCommonManager.isQuitting()
            && FraggleCommonManager.HasInstance
            && FraggleCommonManager.Instance.IsInLevelEditor
            && !DestroyingDueToGroupRootDelete)
        {
            TryDeleteGroup();
        }

        // Runs before ObjectGroup is cleared, so the parent group can still be reached to remove
        // its outline.
        SetOutlined(false, new Color(), true);
        ObjectGroup = null;

        Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();

        if (rbs.IsNotNull() && rbs.Length > 0)
        {
            for (int i = 0; i < rbs.Length; i++)
            {
                _rigidbodyDefaultInterpolation.Remove(rbs[i]);
            }
        }

        if (levelEditorManager.IsNotNull())
        {
            if (LevelEditorManager.Instance.objectsWithOptionalColliders.Contains(this))
            {
                levelEditorManager.objectsWithOptionalColliders.Remove(this);
            }
        }
        
        Collection.Remove(this);
        LevelEditor.LevelEditorFillet.UnregisterAsFillet(this);

        _secondaryPlaceableObject = null;
        _parentObject = null;

        _baseColliders = null;
        _colliders = null;
        _collidersWhenGroup = null;

        _readOnlyObjectColliders = null;
        _readOnlyBaseColliders = null;
        _readOnlyObjectCollidersWhenGroup = null;

        _unityColliders = null;
        _unityCollidersIncludingInactive = null;
        _colliderRigidbody = null;

        _groupedPlaceableObjects.Clear();
        _setActiveDisabledColliders.Clear();

        for (int i = 0; i < markers.Length; ++i)
        {
            markers[i] = null;
        }

        markers = null;
        Objects = null;
        ObjectData = null;
        Helper = null;
    }

    /// <summary>
    /// Uses the parent's child count. With one child the parent is destroyed. With two, the first
    /// child that is not this object, or that carries the OnFloorObject tag, is detached and its
    /// ParentObject cleared before the parent is unregistered and destroyed. Larger groups only
    /// rebuild the parent's outline.
    /// </summary>
    void TryDeleteGroup()
    {
        if(ParentObject.IsNotNull())
        {
            var shouldDestroy = false;

            switch (ParentObject.transform.childCount)
            {
                case 1:
                    {
                        shouldDestroy = true;
                        break;
                    }
                case 2:
                    {
                        for (int i = 0; i < ParentObject.transform.childCount; ++i)
                        {
                            Transform child = ParentObject.transform.GetChild(i);

                            if (child.IsNotNull())
                            {
                                if (child.gameObject != this.gameObject || child.CompareTag("OnFloorObject"))
                                {
                                    child.parent = null;

                                    if (child.TryGetComponent<LevelEditorPlaceableObject>(out LevelEditorPlaceableObject po))
                                    {
                                        po.ParentObject = null;
                                    }

                                    break;
                                }
                            }
                        }

                        shouldDestroy = true;
                        break;
                    }
                default:
                    {
                        ParentObject.MakeGroupOutline();
                        break;
                    }
            }

            if (shouldDestroy)
            {
                LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
                if (levelEditorManager.IsNotNull())
                {
                    levelEditorManager.UnregisterObject(ParentObject, true);
                }

                ParentObject.OnPreDestroy();
                Helpers.SafeDestroy(ParentObject.gameObject);
            }
        }
    }

    /// <summary>
    /// After this, ActivateColliders and ActivateTriggers treat the object as having no colliders
    /// of its own.
    /// </summary>
    public void ClearLevelEditorObjectColliders()
    {
        SetObjectColliders(null, null);
        _unityColliders = null;
        _unityCollidersIncludingInactive = null;
    }

    public void ClearLevelEditorRenderers()
    {
        _renderers = null;
    }

    /// <summary>
    /// Rebuilds from the active mesh and skinned renderers under Objects[0], mesh renderers first.
    /// Awake reads the first entry to check materials.
    /// </summary>
    private void SetLevelEditorRenderers()
    {
        ClearLevelEditorRenderers();

        if (Objects.IsNotNull() && Objects.Length > 0)
        {
            if (_renderers == null)
            {
                _renderers = new List<UnityEngine.Renderer>();
            }

            _renderers.AddRange(Objects[0].GetComponentsInChildren<MeshRenderer>());
            _renderers.AddRange(Objects[0].GetComponentsInChildren<SkinnedMeshRenderer>());
        }
    }

    public void SetLevelEditorRenderers(List<UnityEngine.Renderer> rendererList)
    {
        // Uses the caller's list itself rather than a copy.
        _renderers = rendererList;
    }

    public LevelEditorActiveObjectBase GetFirstActiveAOB()
    {
        // Returns the first active object that is active and enabled, or null.
        for (int j = 0; j < activeObjectBases.Length; j++)
        {
            LevelEditorActiveObjectBase aob = activeObjectBases[j];
            if (aob.isActiveAndEnabled)
                return aob;
        }
        return null;
    }

    /// <summary>
    /// Finds the editor collider that owns the given Unity collider and clears its invalid-collider
    /// list; colliders owned by none are ignored.
    /// </summary>
    public void ResetLEOC(Collider col)
    {
        for (int i = 0; i < _colliders.Length; ++i)
        {
            var leoc = _colliders[i];
            for (int n = 0; n < leoc.OwnColliders.Length; ++n)
            {
                if (leoc.OwnColliders[n] == col)
                {
                    leoc.ClearInvalidColliders();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Static two-way index between Unity colliders and their placeables, shared by all instances.
    /// </summary>
    private static readonly Dictionary<Collider, LevelEditorPlaceableObject> ColliderToPlaceable = new Dictionary<Collider, LevelEditorPlaceableObject>(256);
    private static readonly Dictionary<LevelEditorPlaceableObject, HashSet<Collider>> PlaceableToColliders = new Dictionary<LevelEditorPlaceableObject, HashSet<Collider>>(64);

    /// <summary>
    /// On a cache miss, searches the collider's parents and caches the result, including a null
    /// result, so later lookups for that collider skip the search until the entry is removed.
    /// </summary>
    public static LevelEditorPlaceableObject LookupFromCollider(Collider c)
    {
        LevelEditorPlaceableObject placeable;
        if (!ColliderToPlaceable.TryGetValue(c, out placeable))
        {
            placeable = c.GetComponentInParent<LevelEditorPlaceableObject>();
            RegisterColliderForPlaceable(placeable, c);
        }
        return placeable;
    }

    /// <summary>
    /// Removes stale entries first. Because registration skips a collider already in the collider
    /// map, a collider still mapped to another placeable keeps that mapping.
    /// </summary>
    public static void RegisterAllCollidersForPlaceable(LevelEditorPlaceableObject placeable)
    {
        UnregisterAllCollidersFromPlaceable(placeable);

        if (!placeable._unityColliders.IsNullOrEmpty())
        {
            for (int i = 0; i < placeable._unityColliders.Length; ++i)
            {
                Collider c = placeable._unityColliders[i];
                RegisterColliderForPlaceable(placeable, c);
            }
        }
    }

    private static void RegisterColliderForPlaceable(LevelEditorPlaceableObject placeable, Collider c)
    {
        if (!ColliderToPlaceable.ContainsKey(c))
        {
            ColliderToPlaceable.Add(c, placeable);
        }

        if (placeable.IsNotNull())
        {
            HashSet<Collider> colInPlaceable;
            if (!PlaceableToColliders.TryGetValue(placeable, out colInPlaceable))
            {
                colInPlaceable = new HashSet<Collider>();
                PlaceableToColliders.Add(placeable, colInPlaceable);
            }
            colInPlaceable.Add(c);
        }
    }

    /// <summary>
    /// Removes this placeable's colliders from the collider map, then its own entry.
    /// </summary>
    public static void UnregisterAllCollidersFromPlaceable(LevelEditorPlaceableObject placeable)
    {
        HashSet<Collider> cols;
        if (PlaceableToColliders.TryGetValue(placeable, out cols))
        {
            foreach (var col in cols)
            {
                ColliderToPlaceable.Remove(col);
            }

            PlaceableToColliders.Remove(placeable);
        }
    }

    /// <summary>
    /// Empties all three static caches at once.
    /// </summary>
    public static void ClearCaches()
    {
        ColliderToPlaceable.Clear();
        PlaceableToColliders.Clear();
        ObjectDefaultLayer.Clear();
    }

    /// <summary>
    /// Checks a single Action. Parameters also needs HasParameters. Clone needs a manager and
    /// either no world-space UI in the 2D reticle or a Resize UI. Link needs a TriggerMarker UI.
    /// Tilt is always allowed. Any other action is allowed unless its bit is set. Example: with
    /// invalidActions Link | Delete, Delete is refused and Select is allowed.
    /// </summary>
    public bool IsActionValid(Action action)
    {
        var lem = LevelEditorManager.Instance;

        // Explicitly handle Parameters to check for HasParameters/null/etc
        if (action == Action.Parameters)
        {
            return HasParameters && !invalidActions.HasFlag(action);
        }

        // General case
        if (action == Action.Clone)
        {
            //While in scale mode, it still should be possible to clone
            return (lem.IsNotNull() && (lem.WorldSpaceUIIn2DReticle.IsNull() || lem.WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize) && !invalidActions.HasFlag(action));
        }
        else if (action == Action.Link)
        {
            return (lem.IsNotNull() && lem.WorldSpaceUIIn2DReticle.IsNotNull() && lem.WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker && !invalidActions.HasFlag(action));
        }
        else if (action == Action.Tilt)
        {
            return true;
        }
        else
        {
            return action == Action.None || !invalidActions.HasFlag(action);
        }
    }

    /// <summary>
    /// Does our object have a restricted rotation?
    /// </summary>
    /// <returns><c>true</c>, if our object has an restricted rotation, <c>false</c> otherwise.</returns>
    public bool HasAnyRestrictedRotation()
    {
        // Tilt is always valid here, so the result comes from the rotation handler's locked axes,
        // and the handler must be set.
        return !IsActionValid(Action.Tilt) || (RotationHandler.AnyAxisLocked);
    }

    /// <summary>
    /// The last remaining copy of the current start gantry cannot be deleted. Example: with a count
    /// of 1 the result is false; with 2, deletion depends only on the Delete flag.
    /// </summary>
    public bool CanBeDeleted()
    {
        ScriptableObjects.PlaceableObjectData po = ObjectDataOwner;
        // If it is the last remaining start gantry
        return IsActionValid(Action.Delete)
               && (po != ThemeManager.CurrentStartGantry
               || !(LevelEditorManager.Instance.CostManager.GetCount(po) <= 1));
    }

    public bool CanBeSelected()
    {
        return IsActionValid(Action.Select);
    }

    public bool CanBeClipped()
    {
        // Only grouped objects can be clipped: true when any of the main object's colliders allows
        // local clipping.
        if (ObjectGroup != null)
        {
            var cols = ObjectGroup.GetMainPlaceableObject()._colliders;
            for (int i = 0; i < cols.Length; ++i)
            {
                if (cols[i].CanBeClippedLocal)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // Recursively loop through all transforms so that we un-cache the previous/default layer of an object
    // for reloading previous layers.
    // This should be done outside of FraggleCommonManager.isQuitting since the layers should be forced to the way the
    // are for the play editor (BlockingBoundaries, say)
    public static void UnregisterObjectDefaultLayers(LevelEditorPlaceableObject placeable)
    {
        // Returns early when the cache is empty, avoiding the recursive walk.
        if (ObjectDefaultLayer.Count == 0)
            return;

        RemoveDefaultLayerCache(placeable.transform);
    }

    static void RemoveDefaultLayerCache(Transform t)
    {
        if (t.IsNotNull() && t.gameObject.IsNotNull())
        {
            ObjectDefaultLayer.Remove(t.gameObject.GetInstanceID());

            for (int i = 0, c = t.childCount; i < c; ++i)
            {
                RemoveDefaultLayerCache(t.GetChild(i));
            }
        }
    }

    /// <summary>
    /// A placeable with exactly one object treats any GameObject as primary; otherwise the
    /// GameObject must be Objects[0] or this object itself.
    /// </summary>
    public bool IsPrimaryObject(GameObject activeGameObject)
    {
        return (Objects.Length == 1 || Objects[0] == activeGameObject) || gameObject == activeGameObject;
    }

    public Vector3 GetCenteredPosition()
    {
        // Drawable objects report their own centre; others use the centre of their world
        // axis-aligned bounds.
        if (DrawableData.IsNotNull())
        {
            return DrawableData.GetDrawableCenteredPosition();
        }
        else
            return GetWorldSpaceAxisAlignedBounds().center;
    }

    public Vector3 GetTransmitterOffset()
    {
        // Drawable objects use no offset; others use the local height of their collider bounds'
        // centre, with X and Z zeroed.
        if (DrawableData.IsNotNull())
        {
            return Vector3.zero;
        }
        else
            return new Vector3(0, ColliderBounds.center.y, 0);
    }

    /// <summary>
    /// Disabling turns off every enabled collider, inactive ones included, and records each in the
    /// list. Enabling turns back on only those recorded, then clears the list. Colliders that were
    /// already off stay off.
    /// </summary>
    public void SetActiveColliders(bool active)
    {
        if (!active)
        {
            if (!_unityCollidersIncludingInactive.IsNullOrEmpty())
            {
                // The list capacity grows only when the collider count exceeds it, so repeated
                // disable calls avoid reallocating.
                if (_setActiveDisabledColliders.Capacity < _unityCollidersIncludingInactive.Length)
                {
                    _setActiveDisabledColliders.Capacity = _unityCollidersIncludingInactive.Length;
                }

                for (int i = 0; i < _unityCollidersIncludingInactive.Length; ++i)
                {
                    Collider col = _unityCollidersIncludingInactive[i];
                    if (col.IsNotNull() && col.enabled)
                    {
                        col.enabled = false;
                        _setActiveDisabledColliders.Add(col);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < _setActiveDisabledColliders.Count; ++i)
            {
                Collider col = _setActiveDisabledColliders[i];
                if (col.IsNotNull() && !col.enabled)
                {
                    col.enabled = true;
                }
            }

            _setActiveDisabledColliders.Clear();
        }
    }

    /// <summary>
    /// Restores each buoyancy component's cached movement and rotation; UpdateBuoyancyCachedValues
    /// records the values that are restored.
    /// </summary>
    public void ResetBuoyancy()
    {
        for (int i = 0; i < levelEditorBuoyancys.Length; ++i)
        {
            LevelEditorGenericBuoyancy buoyancy = levelEditorBuoyancys[i];
            if (buoyancy.IsNotNull())
            {
                buoyancy.ResetMoveAndRotate(false);
            }
        }
    }

    public void UpdateBuoyancyCachedValues()
    {
        for (int i = 0; i < levelEditorBuoyancys.Length; ++i)
        {
            LevelEditorGenericBuoyancy buoyancy = levelEditorBuoyancys[i];
            if (buoyancy.IsNotNull())
            {
                buoyancy.CachePositionAndRotation();
            }
        }
    }

    public void SetActiveTo(bool active)
    {
        // Skips SetActive when the state already matches.
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }

        // Bounds could not be built while the object was disabled, so build them now
        if (active && _triedAssigningInvalidBounds)
        {
            BuildColliderBounds();
        }
    }

    #region Snapping Exceptions

    public IEnumerable<LevelEditorPlaceableObject> SnapExceptions
    {
        get
        {
            return _snapExceptions;
        }
    }

    private readonly HashSet<LevelEditorPlaceableObject> _snapExceptions = new HashSet<LevelEditorPlaceableObject>();

    /// <summary>
    /// Group objects use their grouped collider lists. Standalone objects whose colliders were
    /// never processed are processed on demand with forDeferredSnapping, which takes the editor
    /// branch even at runtime. Each source collider then ignores every destination collider.
    /// </summary>
    public void AddSnapExceptions(LevelEditorPlaceableObject other)
    {
        // Support for when ObjectColliders isn't initialized, such as while in BuildState, and trying to determine the best fillet attempts.
        var srcColliders = ObjectGroupType == GroupType.None ? ObjectColliders : ObjectCollidersWhenGroup;
        if (srcColliders == null && ObjectGroupType == GroupType.None)
        {
            ProcessColliders(_unityCollidersIncludingInactive, true);
            srcColliders = ObjectColliders;
        }
        var destColliders = other.ObjectGroupType == GroupType.None ? other.ObjectColliders : other.ObjectCollidersWhenGroup;
        if (destColliders == null && other.ObjectGroupType == GroupType.None)
        {
            other.ProcessColliders(other._unityCollidersIncludingInactive, true);
            destColliders = other.ObjectColliders;
        }

        foreach (var col in srcColliders)
        {
            if (col.IsNotNull())
            {
                col.AddSnapExceptions(destColliders);
            }
        }
        _snapExceptions.Add(other);
    }

    /// <summary>
    /// Does nothing for a null other; the collider lists are not built here, so both objects must
    /// already have been processed.
    /// </summary>
    public void RemoveSnapExceptions(LevelEditorPlaceableObject other)
    {
        if (other.IsNotNull())
        {
            var srcColliders = ObjectGroupType == GroupType.None ? ObjectColliders : ObjectCollidersWhenGroup;
            var destColliders = other.ObjectGroupType == GroupType.None ? other.ObjectColliders : other.ObjectCollidersWhenGroup;

            foreach (var col in srcColliders)
            {
                if (col.IsNotNull())
                {
                    col.RemoveSnapExceptions(destColliders);
                }
            }
            _snapExceptions.Remove(other);
        }
    }

    /// <summary>
    /// Gathers the colliders of every whitelisted placeable, keeps only those exceptions on each
    /// own collider, and trims the placeable set the same way.
    /// </summary>
    public void RemoveSnapExceptionsUsingWhitelist(IEnumerable<LevelEditorPlaceableObject> whiteListPlaceables)
    {
        if (whiteListPlaceables.IsNotNull())
        {
            var whiteListColliders = new List<LevelEditorObjectCollider>();

            foreach (var w in whiteListPlaceables)
            {
                whiteListColliders.AddRange(w.ObjectGroupType == GroupType.None ? w.ObjectColliders : w.ObjectCollidersWhenGroup);
            }

            var srcColliders = ObjectGroupType == GroupType.None ? ObjectColliders : ObjectCollidersWhenGroup;

            foreach (var col in srcColliders)
            {
                if (col.IsNotNull())
                {
                    col.RemoveSnapExceptionsUsingWhitelist(whiteListColliders);
                }
            }

            _snapExceptions.IntersectWith(whiteListPlaceables);
        }
    }

    /// <summary>
    /// Clears collider-level exceptions toward each stored placeable, then empties the set;
    /// OnDestroy calls this so destroyed objects leave no exceptions behind.
    /// </summary>
    public void RemoveAllSnapExceptions()
    {
        var shouldRemoveExceptions = _snapExceptions.Count > 0;
        if (shouldRemoveExceptions)
        {
            foreach (var otherPO in _snapExceptions)
            {
                if (otherPO.IsNotNull())
                {
                    var srcColliders = ObjectGroupType == GroupType.None ? ObjectColliders : ObjectCollidersWhenGroup;
                    var destColliders = otherPO.ObjectGroupType == GroupType.None ? otherPO.ObjectColliders : otherPO.ObjectCollidersWhenGroup;

                    foreach (var col in srcColliders)
                    {
                        if (col.IsNotNull())
                        {
                            col.RemoveSnapExceptions(destColliders);
                        }
                    }
                }
            }

            _snapExceptions.Clear();
        }
    }

    #endregion

    /// <summary>
    /// Adds a scale parameter only when the global scaling setting and the object's CMS settings
    /// allow it. It also marks the object as having parameters and clears the Parameters bit so the
    /// parameters action becomes available.
    /// </summary>
    private void AddScalingFeature()
    {
        if (!BrisaRa.PlayerTargetSettings.ScalingEnabled)
        {
            return;
        }

        var handler = GetCostHandler(true);
        if (handler == null)
        {
            return;
        }

        var cms = handler.CMSData;
        if (cms?.Settings == null)
        {
            return;
        }

        if (cms.Settings.IsScalingEnabled)
        {
            if (!gameObject.GetComponent<LevelEditorScaleParameter>())
            {
                gameObject.AddComponent<LevelEditorScaleParameter>();
            }

            hasParameterComponents = true;
            invalidActions &= ~Action.Parameters;
        }
    }

    public bool IsSnappable()
    {
        // Objects without a scale parameter are snappable; otherwise the parameter decides.
        return gameObject.GetComponent<LevelEditorScaleParameter>()?.AllowSnapping() ?? true;
    }
}
