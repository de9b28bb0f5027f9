/*
 * Manages a resizable, depth-stepped level-editor object. A per-axis shader scale and an integer
 * depth ID drive the renderer's world-scale property, the box, placement and mesh collider sizes,
 * the shared mesh bounds, a height-scaling pivot and the local heights of attached objects.
 * Hovering shows corner handles, and grabbing one passes that corner and its diagonal opposite to
 * the reticle state's drawable painter. After any resize, wall nodes, magnetism snappables and
 * fillets are rebuilt. Write and Read move scale, depth and pivot through the UGC schema. Awake
 * must run first, because it caches collider start sizes and creates the wall resizer.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using BrisaRa;
using LevelEditor;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Vector3Extensions = Albenia.Framework.ExtensionMethods.Vector3Extensions;

/// <summary>
/// Sits alongside a LevelEditorPlaceableObject. The three shader scale fields are the values that
/// ApplyScaleToObject pushes into renderers, colliders and the child data components.
/// </summary>
[RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorDrawableData
    : LevelEditorObjectInteraction
    , IParameterSwapChildrenMatrixResponder
    , IReadWriteFilletableInterface
    , ILevelEditorOnlyComponent
{
    //*******************************************************************************************************************
    // Data:

    private const string _shaderScale = "Shader Scale";
    private const string _floorPivotPos = "Floor Pivot Pos";
    private const string _floorDepth = "Floor Depth";
    private const string _floorIncrementAmount = "Floor Increment Amount";
    private const string _fillets = "Fillets";

    /// <summary>
    /// Chooses what OnDrawGizmos outlines after the position spheres; any value outside these three
    /// makes it throw.
    /// </summary>
    private enum DebugDrawBounds
    {
        None,
        Collider,
        Mesh
    }
    
    /// <summary>
    /// Axes the painter may not resize along. Right and Forward put the corner handles at zero on
    /// that axis and drop the separation gap there. Up keeps only the top ring of handles, keeps
    /// the collider at its start height and switches resizing to consecutive-placement prompts.
    /// </summary>
    [Flags]
    public enum DrawRestrictedAxis
    {
        None = 0,
        Forward = 1 << 0,
        Up = 1 << 1,
        Right = 1 << 2
    }
    
    
    /// <summary>
    /// Of these values, only CheckpointFloor and ScalingObject change behaviour in this class. Both
    /// keep the collider at its start height in ApplyScaleToObject, and CheckpointFloor also
    /// rescales the checkpoint zone.
    /// </summary>
    public enum DrawableSemantic
    {
        FloorObject,                // Generic floor object, everything is free aside from generic persistence constraints
        [Obsolete]
        Checkpoint,                // Semantically, "a checkpoint", "not a floor", horizontal motion is more strictly constrained, regular containerisation rules no longer apply
        [Obsolete]
        Conveyor,                // Treated as a ... "floor object" for the purposes of containerisation
        CheckpointFloor,                // Checkpoint floor
        [Obsolete]
        Trigger,                // Zone for Triggers / Delegates
        ScalingObject,        // A2S object that change size without affecting other objects
        Default
    }

    /// <summary>
    /// Default value for _painterMaxSize.
    /// </summary>
    private static readonly Vector3 MaxDrawableGridCellAmount = new Vector3(50,50,50);
    
    /// <summary>
    /// Shader property IDs are resolved once per type. Within this class only WorldScale and
    /// RoughnessDivider are written, through SetRendererWorldScale.
    /// </summary>
    public static readonly int WorldScale = Shader.PropertyToID("_WorldScale");
    
    public static readonly int AlbedoU = Shader.PropertyToID("_AlbedoU");
    public static readonly int AlbedoV = Shader.PropertyToID("_AlbedoV");
    public static readonly int MetallicRoughness2U = Shader.PropertyToID("_MetallicRoughness2U");
    public static readonly int MetallicRoughness2V = Shader.PropertyToID("_MetallicRoughness2V");
    public static readonly int BumpMapU = Shader.PropertyToID("_BumpMapU");
    public static readonly int BumpMapV = Shader.PropertyToID("_BumpMapV");
    public static readonly int BumpMap2U = Shader.PropertyToID("_BumpMap2U");
    public static readonly int BumpMap2V = Shader.PropertyToID("_BumpMap2V");
    public static readonly int OffsetV = Shader.PropertyToID("_OffsetV");
    public static readonly int RoughnessDivider = Shader.PropertyToID("_RoughnessDivider");
    
    public static readonly int GoopSpeed = Shader.PropertyToID("_ScrollSpeed");
    
    
    // Conveyor belts
    [NonSerialized] public const float ConveyorBeltUScale = 1f;
    [NonSerialized] public const float ConveyorBeltVScale = 0.6f;
    
    // Shared meshes
    private static Dictionary<Mesh, Vector3> _largestFloorSizes = new Dictionary<Mesh, Vector3>();
    /// <summary>
    /// Depth ID 1 is the lowest valid depth and maps to a CurrentDepth of zero in
    /// ApplyDepthToFloor.
    /// </summary>
    public static readonly int DefaultDepthId = 1;
    
    // Runtime Data
    public int CurrentDepthId { get; set; } = DefaultDepthId;

    /// <summary>
    /// Size of the object at shader scale 1. Corner handles, collider sizes and decorations all
    /// multiply this by the shader scale.
    /// </summary>
    [Header("Drawable Painter")] [SerializeField]
    private Vector3 _defaultDrawableSize = new Vector3(4, 2, 4);

    [SerializeField] private Vector3 _painterDrawOffset = Vector3.zero;
    [SerializeField] private Vector3 _worldSpaceUIOffset = Vector3.zero;
    [SerializeField] private Vector3 _outWardWSUIOffset = Vector3.zero;
    [SerializeField] private Vector3 _painterMaxSize = MaxDrawableGridCellAmount;
    /// <summary>
    /// Default takes the general collider path in ApplyScaleToObject, where height follows depth.
    /// </summary>
    [SerializeField] public DrawableSemantic FloorType = DrawableSemantic.Default;
    /// <summary>
    /// Holds one handle per corner position, filled by CreateWorldSpaceUI in the same order as
    /// _cornerPositions. The first half of the list are top corners and the second half bottom
    /// corners.
    /// </summary>
    private List<LevelEditorWorldSpaceUI> _worldSpaceUIArr = new List<LevelEditorWorldSpaceUI>(8);

    // General Drawable Data
    [SerializeField] [UnityEngine.Serialization.FormerlySerializedAs("_canBePainterResized")]
    private bool _canBePainterDrawn = true;

    [SerializeField] private LevelEditorDrawableData.DrawRestrictedAxis _restrictedDrawingAxis;

    /// <summary>
    /// Height added per depth step: CurrentDepth = (depth ID - 1) × this value.
    /// </summary>
    [SerializeField] [Range(0, 15)]
    private float _drawableDepthIncrement = 1f;

    /// <summary>
    /// Upper bound for depth IDs accepted by IsDepthValid; with 20, IDs 1 to 20 are valid.
    /// </summary>
    [SerializeField] [Range(1, 100)]
    public int DrawableDepthMaxIncrements = 20;
    [Header("Height Scaling")]
    [SerializeField] private GameObject _heightScalingPivot;

    /// <summary>
    /// Chooses the direction ApplyDepthToFloor grows in. True raises the pivot and re-seats
    /// top-attached and placeable objects; false lowers it and re-seats bottom-attached objects.
    /// </summary>
    [NonSerialized]
    public bool ShiftUpwards = true;
    /// <summary>
    /// Height gained above depth ID 1, in units. It is recomputed from CurrentDepthId on every
    /// valid ApplyDepthToFloor call.
    /// </summary>
    [NonSerialized]
    public float CurrentDepth = 0;

    [Header("Magnetism")]
    [SerializeField] private bool _generateSnappables = false;
    /// <summary>
    /// Flags of magnetism pieces that the Snappables constructor skips when it creates pieces.
    /// </summary>
    [SerializeField] private LevelEditorDrawableData.Snappables.Snappable _snappablesToIgnore;
    [SerializeField] private Vector3 _magnetismSnappablesOffset = Vector3.zero;
    [SerializeField] private float _materialRoughnessDivider = 4.0f;
    /// <summary>
    /// Per-axis shader scale. A negative value means the object is flipped on that axis, which is
    /// why sizes take absolute values and CalculateCornerPositions flips the handle offsets.
    /// </summary>
    [NonSerialized] public float ShaderScaleX;
    [NonSerialized] public float ShaderScaleY;
    [NonSerialized] public float ShaderScaleZ;

    // Collider / Bounds
    [SerializeField] private Vector3 _boundsOffset = Vector3.zero;
    /// <summary>
    /// Extra collider centre offset, copied from mesh swap data and added to the cached start
    /// centre.
    /// </summary>
    private Vector3 _boxColliderOffset = Vector3.zero;
    /// <summary>
    /// Start centre and size cached in InitializeComponents, from the box collider or, without one,
    /// from the placement collider. The size's y is reused as a fixed height by Up-restricted
    /// objects, checkpoint floors and scaling objects.
    /// </summary>
    private Vector3 _cachedBoxColliderStartOffset = Vector3.zero;
    private Vector3 _cachedBoxColliderStartSize = Vector3.one;
    [LevelEditorHelpBoxMessage("Fill in following field if the drawable uses a mesh collider that needs to be scaled, make sure the collider and mesh use different meshes and are at a different point in the hierarchy", LevelEditorMessageBoxType.Warning)]
    [SerializeField] private MeshCollider _drawableMeshCollider = null;
    /// <summary>
    /// Extra renderers that receive the same world scale, plus mesh filters whose shared bounds
    /// grow together with the main mesh.
    /// </summary>
    [SerializeField] private List<SecondaryScalingData> _secondaryScalingObjects = new List<SecondaryScalingData>();
    
    /// <summary>
    /// Set from mesh swap data. A locked axis sends 1 to the material world scale instead of the
    /// shader scale.
    /// </summary>
    private bool _meshXShaderScaleLocked = false;
    private bool _meshYShaderScaleLocked = false;
    private bool _meshZShaderScaleLocked = false;
    
    // Collider Parenting
    [Header("Mesh and Colliders")]
    public MeshRenderer Renderer;
    [SerializeField] private MeshFilter _meshFilter;
    [SerializeField] private BoxCollider _boxCollider;
    
     public const string DrawableDataRequiredMessage = "This component relies on there being a LevelEditorDrawableData present at the same point in the hierarchy";
    
    // Object Attachment
    [Header("Attached Objects")] 
    [SerializeField] private List<GameObject> _attachedToSurfaceObjectArr = new List<GameObject>();
    /// <summary>
    /// Each attached object is paired with its local y as captured in Awake. Repositioning treats
    /// that y as a base and adds the pivot height plus or minus half the depth.
    /// </summary>
    private HashSet<Pair<GameObject, float>> _attachedToTopCachedLocation = new HashSet<Pair<GameObject, float>>();
    [SerializeField] private List<GameObject> _attachedToBottomObjectArr = new List<GameObject>();
    private HashSet<Pair<GameObject, float>> _attachedToBottomCachedLocation = new HashSet<Pair<GameObject, float>>();

         /// <summary>
         /// Placeable objects resting on this one. They are moved by the depth change when growing
         /// upwards, and scanned for wall items before a resize.
         /// </summary>
         private readonly List<LevelEditorPlaceableObject>                       _attachedPlaceableObjects = new List<LevelEditorPlaceableObject>();
    /// <summary>
    /// Wrapper built on the first access to AttachedPlaceableObjects and reused after that.
    /// </summary>
    private          Nullable<StructEnumerableList<LevelEditorPlaceableObject>> _attachedPlaceableObjectsEnumerableList;

    public StructEnumerableList<LevelEditorPlaceableObject> AttachedPlaceableObjects
    {
        get
        {
            if (!_attachedPlaceableObjectsEnumerableList.HasValue)
            {
                _attachedPlaceableObjectsEnumerableList = new StructEnumerableList<LevelEditorPlaceableObject>(_attachedPlaceableObjects);
            }

            return _attachedPlaceableObjectsEnumerableList.Value;
        }
    }

    /// <summary>
    /// Grid and handle positions used by the painter and drawn in OnDrawGizmos. WSUIStartPos and
    /// WSUICurrentPos are set when a handle is grabbed.
    /// </summary>
    [NonSerialized] public Vector3 GridStartPos = Vector3.zero;
    [NonSerialized] public Vector3 GridCurrentPos = Vector3.zero;
    [NonSerialized] public Vector3 WSUIStartPos = Vector3.zero;
    [NonSerialized] public Vector3 WSUICurrentPos = Vector3.zero;
    
    [NonSerialized] public Vector3 SnappedReticlePos = Vector3.zero;
    [NonSerialized] public Vector3 ReticlePos = Vector3.zero;
    [NonSerialized] public Vector3 Move = Vector3.zero;
    [NonSerialized] public Vector3 ProjectedRight = Vector3.zero;

    /// <summary>
    /// Resized alongside the box collider in ApplyScaleToObject. Its start values are cached only
    /// when no box collider exists.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("CameraCollider")]
    public BoxCollider PlacementCollider;
    
    [Header("Components")]
    [SerializeField] private LevelEditorPlaceableObject _placeable = null;
    public LevelEditorPlaceableObject Placeable => _placeable;
    
    [SerializeField] private LevelEditorDrawableAttachPointsData _attachPointsData = null;
    public LevelEditorDrawableAttachPointsData AttachPointsData => _attachPointsData;
    
    [SerializeField] private LevelEditorDrawableDecorationsData _decorationsData = null;
    [SerializeField] private LevelEditorScalingObjectData _scalingObjectData = null;
    public LevelEditorScalingObjectData ScalingObjectData => _scalingObjectData;
    /// <summary>
    /// Optional surface component, looked up on the same object in InitializeComponents rather than
    /// serialized.
    /// </summary>
    private ILevelEditorDrawableSurface _surfaceData = null;
    [SerializeField] private LevelEditorDrawableMeshSwapData _meshSwapData = null;
    [SerializeField] private LevelEditorCheckpointZone _checkpointZone = null;

    [Header("Debug:")]
    [SerializeField] private DebugDrawBounds _debugDrawBounds;
    
    // LevelEditorObjectInteraction methods:
    private List<Vector3> _cornerPositions = new List<Vector3>(8);
    /// <summary>
    /// Outward nudge for each corner handle, with signs chosen per corner so the handle sits just
    /// outside the box. It is kept in step with _cornerPositions and is subtracted again to recover
    /// the raw corner when a handle is grabbed.
    /// </summary>
    private List<Vector3> _outwardWSUIOffsets = new List<Vector3>(8);
    private bool _interactable = true;

    public bool Interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            _interactable = value;
        }
    }

    /// <summary>
    /// Set when a handle is grabbed, so that the selection which follows does not hide the corner
    /// handles. The next OnObjectSelected call clears it.
    /// </summary>
    private bool _enteringResize = false;

    #region Getters

    public Vector3 DefaultDrawableSize
    {
        get => _defaultDrawableSize;
    }

    public Vector3 PainterDrawOffset
    {
        get => _painterDrawOffset;
    }

    public Vector3 PainterMaxSize
    {
        get => _painterMaxSize;
    }

    public Transform DrawableMeshTransform
    {
        // Null when no mesh collider is assigned. ApplyScaleToObject and GenerateSnappables read
        // and write its localScale.
        get => Helpers.IsNotNull(_drawableMeshCollider) ? _drawableMeshCollider.transform : null;
    }

    public bool CanBePainterDrawn
    {
        get => _canBePainterDrawn;
    }

    public LevelEditorDrawableData.DrawRestrictedAxis RestrictedDrawingAxis
    {
        get { return _restrictedDrawingAxis;}
    }

    public GameObject HeightScalingPivot
    {
        get => _heightScalingPivot;
    }

    public float DrawableDepthIncrement
    {
        get => _drawableDepthIncrement;
    }

    public Vector3 MagnetismSnappablesOffset
    {
        get => _magnetismSnappablesOffset;
    }

    public Vector3 BoundsOffset
    {
        get => _boundsOffset;
    }

    public bool HasBoxCollider
    {
        get => Helpers.IsNotNull(_boxCollider);
    }

    public Vector3 BoxColliderOffset
    {
        get => _boxColliderOffset;
    }

    public Vector3 CachedBoxColliderStartOffset => _cachedBoxColliderStartOffset;

    LevelEditorSnappableSettings SnappableSettings
    {
        get
        {
            // The settings singleton is fetched on first use and cached; it is fetched again while
            // the cached value is still null.
            if (Helpers.IsNull(_snappableSettings))
            {
                _snappableSettings = LevelEditorSnappableSettings.Instance;
            }

            return _snappableSettings;
        }
    }

    public float SnapSeparation
    {
        get
        {
            LevelEditorSnappableSettings settings = SnappableSettings;
            // Falls back to a gap of 0.025 units when no settings instance is available.
            return Helpers.IsNull(settings) ? 0.025f : settings.SnapSeparation;
        }
    }

    #endregion
        
    // UGC Directly
    public bool IsDepthValid(int depthID)
    {
        // Inclusive range check: IDs below 1 or above DrawableDepthMaxIncrements are rejected.
        return depthID >= DefaultDepthId 
            && depthID <= DrawableDepthMaxIncrements;
    }

    /// <summary>
    /// Re-seats top- and bottom-attached objects around the current pivot height; Read calls it
    /// after moving the pivot below zero. Objects parented under the pivot are skipped because they
    /// already move with it.
    /// </summary>
    void FlipAttachedObjectsPositionDown()
    {
        // Bail if there's no pivot
        if (Helpers.IsNull(_heightScalingPivot))
            return;
            
        Vector3 pivotPos = _heightScalingPivot.transform.localPosition;
        
        // Setup attached objects to top
        foreach (Pair<GameObject, float> obj in _attachedToTopCachedLocation)
        {
            if (Helpers.IsNotNull(obj.First) && !obj.First.transform.IsChildOf(_heightScalingPivot.transform))
            {
                Vector3 objPos = obj.First.transform.localPosition;
                // Top objects sit half the depth above their cached base. For example, pivot y -1,
                // cached base 0.5 and depth 3 give -1 + 0.5 + 1.5 = 1.
                obj.First.transform.localPosition = new Vector3(objPos.x, pivotPos.y + obj.Second + (CurrentDepth * 0.5f), objPos.z);
            }
        }

        // Setup attached objects to bottom
        foreach (Pair<GameObject, float> obj in _attachedToBottomCachedLocation)
        {
            if (Helpers.IsNotNull(obj.First) && !obj.First.transform.IsChildOf(_heightScalingPivot.transform))
            {
                Vector3 objPos = obj.First.transform.localPosition;
                // Bottom objects mirror this and sit half the depth below their base.
                obj.First.transform.localPosition = new Vector3(objPos.x, pivotPos.y + obj.Second - (CurrentDepth * 0.5f), objPos.z);
            }
        }
    }
    
    /// <summary>
    /// Maps depth to vertical shader scale: depth 0 gives 1, depth 3 gives 1.75 and depth 4 gives
    /// 2.
    /// </summary>
    private float DepthToShaderScaleY(float currentDepth)
    {
        return 1 + (currentDepth * .25f); // 1 for base scale, 4 increments * .25 == 1, therefore y = 2
    }

    /// <summary>
    /// Collider height for the general path in ApplyScaleToObject. When Up is not restricted the
    /// height is depth plus default height, so depth 3 with a default height of 2 gives 5.
    /// Otherwise the cached start height is kept.
    /// </summary>
    public float DepthToColliderScaleY(float currentDepth)
    {
        // floor is scaling downwards
        if (!_restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up))
        {
            return currentDepth + DefaultDrawableSize.y;
        }
        
        // floor is scaling upwards from a fixed base
        return _cachedBoxColliderStartSize.y;
    }
    
    /// <summary>
    /// Sets the depth from a depth ID and refreshes everything derived from it. An invalid ID
    /// leaves depth and scale unchanged, but collider bounds, nodes, snappables and handles are
    /// still rebuilt, scale is still reapplied if asked, and the method returns false.
    /// RecenterPivot passes applyScale false so the pivot is left where it placed it.
    /// </summary>
    public bool ApplyDepthToFloor(int depthID, bool applyScale = true)
    {
        // Store Current depth to help position attached objects correctly.
        float currentDepth = CurrentDepth;
        bool depthValid = IsDepthValid(depthID);
        
        if (depthValid)
        {
            // Update Current Depth ID
            CurrentDepthId = depthID;
            
            // set the current depth
            CurrentDepth = (CurrentDepthId - 1) * _drawableDepthIncrement;
            
            // Update Shader Scale & Scale Colliders
            SetShaderScale(ShaderScaleX, DepthToShaderScaleY(CurrentDepth), ShaderScaleZ);
        }

        // Runs even for an invalid ID, re-pushing the unchanged shader scale to the renderer and
        // colliders.
        if (applyScale)
        {
            // we need to know what the apply shader will do so we can modify prevCurrentDepth when actually updating height scaling pivots
            ApplyScaleToObject();
        }

        // The floor has a depth
        if (depthValid == true)
        {
            // scale it's pivot if it has the data to do so
            Vector3 newPivotPos = Helpers.IsNull(_heightScalingPivot) ? Vector3.zero : _heightScalingPivot.transform.localPosition;
            
            if (ShiftUpwards == true)
            {
                // Scale pivot if exists, apply scale if wanted
                if (Helpers.IsNotNull(_heightScalingPivot) & applyScale)
                {
                    // The pivot moves by half the depth change, so going from depth 0 to depth 3
                    // lifts it by 1.5.
                    newPivotPos.y += (CurrentDepth * 0.5f) - (currentDepth * 0.5f);
                    
                    _heightScalingPivot.transform.localPosition = newPivotPos;
                }
                
                // Setup attached objects to top
                foreach (Pair<GameObject, float> obj in _attachedToTopCachedLocation)
                {
                    if (Helpers.IsNotNull(obj.First))
                    {
                        Vector3 objPos = obj.First.transform.localPosition;
                        // Top objects end up at pivot height plus cached base plus half the new
                        // depth.
                        obj.First.transform.localPosition = new Vector3(objPos.x, newPivotPos.y + obj.Second + (CurrentDepth * 0.5f), objPos.z);
                    }
                }
                
                // Setup attached objects to this object 
                for (int i = 0, size = _attachedPlaceableObjects.Count; i < size; i++)
                {
                    LevelEditorPlaceableObject placeableObject = _attachedPlaceableObjects[i];

                    if (Helpers.IsNotNull(placeableObject))
                    {
                        Vector3 objPos = placeableObject.transform.localPosition;
                        // Placeable objects are shifted by the full depth change, relative to
                        // where they are now rather than from a cached base.
                        placeableObject.transform.localPosition = new Vector3(objPos.x, objPos.y + (CurrentDepth - currentDepth), objPos.z);
                    }
                }
            }
            else
            {
                // Scale pivot if exists, apply scale if wanted
                if (Helpers.IsNotNull(_heightScalingPivot) & applyScale)
                {
                    // Growing downwards lowers the pivot by the same half-difference.
                    newPivotPos.y -= (CurrentDepth * 0.5f) - (currentDepth * 0.5f);
                    
                    _heightScalingPivot.transform.localPosition = newPivotPos;
                }
                
                // Setup attached objects to bottom
                foreach (Pair<GameObject, float> obj in _attachedToBottomCachedLocation)
                {
                    if (Helpers.IsNotNull(obj.First))
                    {
                        Vector3 objPos = obj.First.transform.localPosition;
                        obj.First.transform.localPosition = new Vector3(objPos.x, newPivotPos.y + obj.Second - (CurrentDepth * 0.5f), objPos.z);
                    }
                }
            }
        }

        // Collider bounds and corner handles are rebuilt on every call, valid or not. Wall nodes
        // and snappables are rebuilt only inside the level editor.
        _placeable.BuildColliderBounds();

        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            GenerateWallNodes();
            GenerateSnappables();
        }
        
        CalculateCornerPositions();
        
        // Update Screen Space UI
        UpdatePlaceableUIActive();
        // Lets the wall resizer react to the new size.
        UpdateWallResize();

        return depthValid;
    }

    /// <summary>
    /// Selecting an object normally hides its corner handles. A selection caused by grabbing a
    /// handle keeps them visible and clears the flag.
    /// </summary>
    public override void OnObjectSelected()
    {
        // If this isn't because we are entering a resize, hide the corners.
        if (!_enteringResize)
        {
            ToggleCornerUI(false);
        }
        _enteringResize = false;
    }

    public override void OnObjectDeselected()
    {
        ToggleCornerUI(false);
    }

    public override void OnObjectHover()
    {
        CreateCornerUI();
    }

    /// <summary>
    /// Handles are shown only for objects that are painter-drawable and interactable. The camera
    /// buffer is rebuilt after the handles are created.
    /// </summary>
    public void CreateCornerUI()
    {
        if (_canBePainterDrawn && Interactable )
        {
            // Create / or toggle corner UI.
            CreateWorldSpaceUI();
            LevelEditorWorldSpaceUIManager.Instance.CreateCameraBuffer();
        }
    }

    /// <summary>
    /// Shows the bottom half of the handles only above depth ID 1, and only when Up is not
    /// restricted. The visibility change is made, and the camera buffer rebuilt, only when the
    /// first bottom handle's state differs from the wanted one.
    /// </summary>
    public void UpdatePlaceableUIActive()
    {
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            if (!_worldSpaceUIArr.IsNullOrEmpty())
            {
                bool shouldBeActive = CurrentDepthId != 1;
                // count / 2 is the index of the first bottom handle, given the order
                // CalculateCornerPositions produces.
                int index = _worldSpaceUIArr.Count / 2;
                
                // if restrictedDrawingAxis is none or up then we don't need to worry about any of this.
                if (!_restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up) && shouldBeActive != _worldSpaceUIArr[index].gameObject.activeSelf)
                {
                    for (int i = index, size = _worldSpaceUIArr.Count; i < size; i++)
                    {
                        _worldSpaceUIArr[i].gameObject.SetActive(shouldBeActive);
                    }
                    LevelEditorWorldSpaceUIManager.Instance.CreateCameraBuffer();
                }
            }
        }
    }

    public void UpdatePlaceableUIPositions()
    {
        if (Helpers.IsNotNull(LevelEditorWorldSpaceUIManager.Instance))
        {
            LevelEditorWorldSpaceUIManager.Instance.UpdatePlaceableUIPositions(_placeable);
        }
    }

    /// <summary>
    /// Recomputes the corners, then replaces the handle list with one resize handle per corner. At
    /// depth ID 1 the bottom handles start hidden, matching what UpdatePlaceableUIActive would do.
    /// </summary>
    protected virtual void CreateWorldSpaceUI()
    {
        CalculateCornerPositions();
        
        // Create / or toggle corner UI.
        if (_cornerPositions.Count > 0)
        {
            _worldSpaceUIArr.Clear();
            for (int i = 0, size = _cornerPositions.Count; i < size; i++)
            {
                _worldSpaceUIArr.Add(
                    LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(
                        LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize, 
                        this, 
                        _cornerPositions[i]));
            }

            if (CurrentDepthId == 1 && !_restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up))
            {
                for (int i = _worldSpaceUIArr.Count / 2, size = _worldSpaceUIArr.Count; i < size; i++)
                {
                    _worldSpaceUIArr[i].gameObject.SetActive(false);
                }
            }
        }
    }

    // Everything Else:
    public override void OnObjectHoverOff()
    {
        if (_canBePainterDrawn)
        {
            RemoveCornerUI();
        }
    }

    /// <summary>
    /// Finds the clicked handle's index, resets its look to the in-hand colour and starts a resize
    /// from it.
    /// </summary>
    public override void OnUIInteracted(LevelEditorWorldSpaceUI uiSelected)
    {
        int id = _worldSpaceUIArr.IndexOf(uiSelected);
        uiSelected.SetOutlined(false);
        uiSelected.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndValid, false);

        _enteringResize = true;
        OnDrawableUIInteracted(id);
    }

    /// <summary>
    /// Starts a resize from handle id. It records a Resized change on the parent placeable, or on
    /// this one if there is no parent, adding bit 64 when wall items are attached. It then strips
    /// decorations, begins the wall resize and hands the painter the two corners of the new drag.
    /// </summary>
    protected virtual void OnDrawableUIInteracted(int id)
    {
        int recordType = 3;
        if ( HasAttachedWallItems() )
        {
            recordType |= 64;
        }
        LevelEditorManager.Instance.ObjectChange( 
            Helpers.IsNotNull(Placeable.ParentObject) ? Placeable.ParentObject : Placeable, 
            recordType, 
            RecordType.Resized);
        
        if (Helpers.IsNotNull(_decorationsData))
        {
            _decorationsData.RemoveDecorations();
        }
        
        BeginWallResize();
        
        // Put everything in object space
        int oppositeIndex = (id + (_worldSpaceUIArr.Count / 2)) % _worldSpaceUIArr.Count;
        
        // Subtracts the shared and per-corner outward offsets, both rotated into world space, to
        // get the actual box corners.
        Vector3 oppositeCornerOS = (_worldSpaceUIArr[oppositeIndex].transform.position - (transform.rotation * _worldSpaceUIOffset)) - (transform.rotation * _outwardWSUIOffsets[oppositeIndex]);
        Vector3 cornerOS         = (_worldSpaceUIArr[id].transform.position - (transform.rotation * _worldSpaceUIOffset)) - (transform.rotation * _outwardWSUIOffsets[id]);
        
        WSUICurrentPos = cornerOS;
        WSUIStartPos = oppositeCornerOS;
        
        Vector3 oppositeCorner = oppositeCornerOS;
        Vector3 corner = cornerOS;
        
        Vector3 origin = transform.position;
        
        Vector3 forward = transform.forward;
        // Unit directions from the centre toward the grabbed corner along each local axis. Below,
        // the grabbed corner moves half a default grid cell back along them and the opposite
        // corner moves half a cell forward; on each unrestricted horizontal axis this pulls both
        // corners toward the centre.
        Vector3 projectedForward = Vector3.Project(cornerOS - origin, forward).normalized;
        
        Vector3 right = transform.right;
        Vector3 projectedRight = Vector3.Project(cornerOS - origin, right).normalized;
        
        Vector3 up = transform.up;
        Vector3 projectedUp = Vector3.Project(cornerOS - origin, up).normalized;
        
        // adjust both positions by half cell diff
        corner = GeomUtils.FastAdd(
            corner, 
            _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Forward) 
                ? Vector3.zero 
                : GeomUtils.FastMultiply(projectedForward, LevelEditorStateReticleBase.DefaultDrawableGridCellSize.z * -0.5f));
        corner = GeomUtils.FastAdd(
            corner, 
            _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Right) 
                ? Vector3.zero 
                : GeomUtils.FastMultiply(projectedRight, LevelEditorStateReticleBase.DefaultDrawableGridCellSize.x * -0.5f));
        
        oppositeCorner = GeomUtils.FastAdd(
            oppositeCorner, 
            _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Forward) 
                ? Vector3.zero 
                : GeomUtils.FastMultiply(projectedForward, LevelEditorStateReticleBase.DefaultDrawableGridCellSize.z * 0.5f));
        oppositeCorner = GeomUtils.FastAdd(
            oppositeCorner, 
            _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Right) 
                ? Vector3.zero 
                : GeomUtils.FastMultiply(projectedRight, LevelEditorStateReticleBase.DefaultDrawableGridCellSize.x * 0.5f));
        
        // For Up-restricted objects, the two corners are spread apart vertically by the default
        // height in each direction. Otherwise only the grabbed corner is raised by the default
        // height along its projected up direction.
        if (_restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up))
        {
            Vector3 diff = transform.rotation * new Vector3(0, DefaultDrawableSize.y, 0);
            corner = GeomUtils.FastAdd(corner, diff);
            oppositeCorner = GeomUtils.FastSubtract(oppositeCorner, diff);
        }
        else
        {
            corner = GeomUtils.FastAdd(corner, GeomUtils.FastMultiply(projectedUp, DefaultDrawableSize.y));
        }
        
        // The current editor state is cast directly to the reticle state before the painter is
        // re-entered.
        LevelEditorStateReticle levelEditorStateReticle = (LevelEditorStateReticle)LevelEditorManager.Instance.CurrentState;
        if (Helpers.IsNotNull(levelEditorStateReticle))
        {
            levelEditorStateReticle.EnableFloorPainting(true);
            levelEditorStateReticle.SetSelectedObject(_placeable, true);
            // A top handle is one in the first half of the list; that split exists only when Up is
            // unrestricted.
            bool isTop               = !_restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up) && id < _worldSpaceUIArr.Count / 2;
            levelEditorStateReticle.ReEnterDrawablePainter(this, oppositeCorner, corner, isTop);
        }
    }

    public LE_PromptMode GetDrawablePrompts()
    {
        if (RestrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up))
        {
            return LE_PromptMode.FloorPaintConsecutivePlacement;
        }
        else
        {
            return LE_PromptMode.FloorPaintPlacement;
        }
    }

    /// <summary>
    /// Called after placement. It regenerates decorations at the current shader scale and ends the
    /// wall resize.
    /// </summary>
    public void OnObjectPlaced()
    {
        if (Helpers.IsNotNull(_decorationsData))
        {
            _decorationsData.GenerateDecorations(_defaultDrawableSize, GetShaderScale());
        }
        
        EndWallResize();
    }

    public void ToggleCornerUI(bool enable)
    {
        LevelEditorWorldSpaceUIManager.Instance.ToggleWorldSpaceUI(this, enable, LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize);
    }

    /// <summary>
    /// Asks the manager to remove each handle and rebuilds the camera buffer once. The local list
    /// is cleared even when no manager exists.
    /// </summary>
    private void RemoveCornerUI()
    {
        LevelEditorWorldSpaceUIManager manager = LevelEditorWorldSpaceUIManager.Instance;
        if (Helpers.IsNotNull(manager))
        {
            for (int i = 0, size = _worldSpaceUIArr.Count; i < size; i++)
            {
                manager.RemoveWorldSpaceUIForObject(_worldSpaceUIArr[i], false);
            }
            manager.CreateCameraBuffer();
        }
        
        _worldSpaceUIArr.Clear();
    }

    /// <summary>
    /// Builds handle positions in local space. Top corners sit at pivot y plus the full height, and
    /// bottom corners at pivot y minus the height gained from depth. A restricted Forward or Right
    /// axis is set to 0 and its duplicate corners are skipped, giving 8, 4 or 2 handles, or 4, 2 or
    /// 1 with Up restricted. Existing handles are updated in place only when their count still
    /// matches.
    /// </summary>
    public void CalculateCornerPositions()
    {
        // All UI's will be centered at correct 'heightscale pivot' y and then shifted after the xz calculations are complete.
        
        _cornerPositions.Clear();
        _outwardWSUIOffsets.Clear();

        bool restrictForward = _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Forward);
        bool restrictRight = _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Right);
        
        float localPivotY = (Helpers.IsNull(_heightScalingPivot) ? 0 : _heightScalingPivot.transform.localPosition.y);

        // The differnce between current depth height and the amount the depth has been increased
        float diff = Mathf.Abs(ShaderScaleY - 1) * 2 + _defaultDrawableSize.y;
        
        float topYOffset = diff;

        // The difference between how tall the floor would be if it were just depth 1 and the current height of the mesh
        float bottomYOffset = diff - _defaultDrawableSize.y;

        // Top quad
        _cornerPositions.Add(new Vector3(
            restrictRight ? 0 : -(ShaderScaleX * _defaultDrawableSize.x) / 2,
            localPivotY + topYOffset,
            restrictForward ? 0 : -(ShaderScaleZ * _defaultDrawableSize.z) / 2));
        // Each outward offset points away from the box on x and z, and upward for top corners or
        // downward for bottom ones.
        _outwardWSUIOffsets.Add(new Vector3(-_outWardWSUIOffset.x, _outWardWSUIOffset.y, -_outWardWSUIOffset.z));

        if (!restrictForward)
        {
            _cornerPositions.Add(new Vector3(
                restrictRight ? 0 : -(ShaderScaleX * _defaultDrawableSize.x) / 2,
                localPivotY + topYOffset,
                restrictForward ? 0 : (ShaderScaleZ * _defaultDrawableSize.z) / 2));
            _outwardWSUIOffsets.Add(new Vector3(-_outWardWSUIOffset.x, _outWardWSUIOffset.y, _outWardWSUIOffset.z));
        }
        
        if (!restrictRight)
        {
            _cornerPositions.Add(new Vector3(
                restrictRight ? 0 : (ShaderScaleX * _defaultDrawableSize.x) / 2,
                localPivotY + topYOffset,
                restrictForward ? 0 : (ShaderScaleZ * _defaultDrawableSize.z) / 2));
            _outwardWSUIOffsets.Add(new Vector3(_outWardWSUIOffset.x, _outWardWSUIOffset.y, _outWardWSUIOffset.z));
        
            if (!restrictForward)
            {
                _cornerPositions.Add(new Vector3(
                    restrictRight ? 0 : (ShaderScaleX * _defaultDrawableSize.x) / 2,
                    localPivotY + topYOffset,
                    restrictForward ? 0 : -(ShaderScaleZ * _defaultDrawableSize.z) / 2));
                _outwardWSUIOffsets.Add(new Vector3(_outWardWSUIOffset.x, _outWardWSUIOffset.y, -_outWardWSUIOffset.z));
            }
        }
        
        if (!_restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up))
        {
            // bottom quad
            _cornerPositions.Add(new Vector3(
                restrictRight ? 0 : (ShaderScaleX * _defaultDrawableSize.x) / 2,
                localPivotY - bottomYOffset,
                restrictForward ? 0 : (ShaderScaleZ * _defaultDrawableSize.z) / 2));
            // Bottom corners are listed in an order that puts each bottom handle diagonally
            // opposite the top handle count/2 places earlier.
            _outwardWSUIOffsets.Add(new Vector3(_outWardWSUIOffset.x, -_outWardWSUIOffset.y, -_outWardWSUIOffset.z));
        
            if (!restrictForward)
            {
                _cornerPositions.Add(new Vector3(
                    restrictRight ? 0 : (ShaderScaleX * _defaultDrawableSize.x) / 2,
                    localPivotY - bottomYOffset,
                    restrictForward ? 0 : -(ShaderScaleZ * _defaultDrawableSize.z) / 2));
                _outwardWSUIOffsets.Add(new Vector3(_outWardWSUIOffset.x, -_outWardWSUIOffset.y, _outWardWSUIOffset.z));
            }
            
            if (!restrictRight)
            {
                _cornerPositions.Add(new Vector3(
                    restrictRight ? 0 : -(ShaderScaleX * _defaultDrawableSize.x) / 2, 
                    localPivotY - bottomYOffset,
                    restrictForward ? 0 : -(ShaderScaleZ * _defaultDrawableSize.z) / 2));
                _outwardWSUIOffsets.Add(new Vector3(-_outWardWSUIOffset.x, -_outWardWSUIOffset.y, _outWardWSUIOffset.z));
            
                if (!restrictForward)
                {
                    _cornerPositions.Add(new Vector3(
                        restrictRight ? 0 : -(ShaderScaleX * _defaultDrawableSize.x) / 2, 
                        localPivotY - bottomYOffset,
                        restrictForward ? 0 : (ShaderScaleZ * _defaultDrawableSize.z) / 2));
                    _outwardWSUIOffsets.Add(new Vector3(-_outWardWSUIOffset.x, -_outWardWSUIOffset.y, -_outWardWSUIOffset.z));
                }
            }
        }

        // A negative shader scale flips the box, so the outward offsets flip sign on that axis to
        // stay outside it.
        Vector3 mults = new Vector3(ShaderScaleX < 0 ? -1 : 1, ShaderScaleY < 0 ? -1 : 1, ShaderScaleZ < 0 ? -1 : 1);
        int count = _cornerPositions.Count;
        for (int i = 0; i < count; ++i)
        {
            _outwardWSUIOffsets[i] = GeomUtils.FastComponentWiseMultiply(_outwardWSUIOffsets[i], mults);
            _cornerPositions[i] = GeomUtils.FastAdd(GeomUtils.FastAdd(_cornerPositions[i], _outwardWSUIOffsets[i]), _worldSpaceUIOffset);
        }

        // Live handles receive the new positions only when there is one handle per corner.
        if (_worldSpaceUIArr.Count == count)
        {
            for (int i = 0; i < count; ++i)
            {
                _worldSpaceUIArr[i].UpdateOffset(_cornerPositions[i]);
            }
        }
    }

    /// <summary>
    /// Editor gizmos: yellow for the start positions, blue for the current ones and green for the
    /// snapped reticle, followed by the optional bounds outline.
    /// </summary>
    private void OnDrawGizmos()
    {        
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(GridStartPos, _defaultDrawableSize.x / 2);
        Gizmos.DrawWireSphere(WSUIStartPos, _defaultDrawableSize.x / 4);
        
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(GridCurrentPos, _defaultDrawableSize.x / 2);
        Gizmos.DrawWireSphere(WSUICurrentPos, _defaultDrawableSize.x / 4);
        
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(SnappedReticlePos, _defaultDrawableSize.x / 2);
        
        switch (_debugDrawBounds)
        {
            case DebugDrawBounds.None:
            {
                break;
            }
            case DebugDrawBounds.Collider:
            {
                if (Helpers.IsNotNull(_boxCollider))
                {
                    Gizmos.color = Color.red;
                    Gizmos.matrix = _boxCollider.transform.localToWorldMatrix;
                    Gizmos.DrawWireCube(_boxCollider.center, _boxCollider.size);
                }
                break;
            }
            case DebugDrawBounds.Mesh:
            {
                DrawMeshBounds(_meshFilter);
                
                break;
            }
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
    
    /// <summary>
    /// Draws the shared mesh's bounds in the filter's local space; other classes in the assembly
    /// can call it too.
    /// </summary>
    internal static void DrawMeshBounds(MeshFilter mf)
    {
        if (Helpers.IsNotNull(mf))
        {
            Gizmos.color = Color.magenta;
            Gizmos.matrix = mf.transform.localToWorldMatrix;
            Bounds b = mf.sharedMesh.bounds;
            Gizmos.DrawWireCube(b.center, b.size);
        }
    }
    
    public void SetShaderScale(Vector3 scale)
    {
        SetShaderScale(scale.x, scale.y, scale.z);
    }
    
    /// <summary>
    /// Only stores the values. ApplyScaleToObject must run afterwards to push them into renderers
    /// and colliders.
    /// </summary>
    public void SetShaderScale(float x, float y, float z)
    {
        ShaderScaleX = x;
        ShaderScaleY = y;
        ShaderScaleZ = z;
    }

    public Vector3 GetShaderScale()
    {
        return new Vector3(ShaderScaleX, ShaderScaleY, ShaderScaleZ);
    }
    
    /// <summary>
    /// For each material slot, reads the slot's existing property block, then sets world scale and
    /// roughness divider in it. Locked axes are sent as 1, and a new block is allocated on every
    /// call.
    /// </summary>
    public void SetRendererWorldScale(Renderer rend, Vector3 scale)
    {
        int materials = rend.sharedMaterials.Length;
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();

        scale.x = _meshXShaderScaleLocked ? 1 : scale.x;
        scale.y = _meshYShaderScaleLocked ? 1 : scale.y;
        scale.z = _meshZShaderScaleLocked ? 1 : scale.z;
        
        for (int i = 0; i < materials; i++)
        {
            rend.GetPropertyBlock(materialPropertyBlock, i);
            materialPropertyBlock.SetVector(WorldScale, scale);
            materialPropertyBlock.SetFloat(RoughnessDivider, _materialRoughnessDivider);
            rend.SetPropertyBlock(materialPropertyBlock, i);
        }
    }

    /// <summary>
    /// Pushes the shader scale into the renderer, colliders, shared mesh bounds, corner handles and
    /// child data components. Nothing happens unless ComponentsValidTest passes.
    /// </summary>
    public void ApplyScaleToObject(bool subObj = false)
    {
        if (!ComponentsValidTest()) return;
        
        float separation = SnapSeparation;
        
        SetRendererWorldScale(Renderer, GetShaderScale());
        
        // Scale collider size
        Vector3 size = Vector3.one;
        
        Vector3 scalingObjAdd = Helpers.IsNotNull(ScalingObjectData) ? ScalingObjectData.ScalingObjectAddedSize : Vector3.zero;

        // Checkpoint floors and scaling objects keep their start height and scale only
        // horizontally, taking the added size as a magnitude.
        if (FloorType == DrawableSemantic.CheckpointFloor || FloorType == DrawableSemantic.ScalingObject)
        {
            size.x = (Mathf.Abs(ShaderScaleX) * _defaultDrawableSize.x) + Mathf.Abs(scalingObjAdd.x);
            size.y = _cachedBoxColliderStartSize.y;
            size.z = (Mathf.Abs(ShaderScaleZ) * _defaultDrawableSize.z) + Mathf.Abs(scalingObjAdd.z);

            SetBoxColliderSize(size, separation);
        }
        else
        {
            if (Helpers.IsNotNull(_boxCollider))
            {
                // Example: shader scale X 2, default width 4 and no added size give a width of 8,
                // stored unseparated and reduced to 7.975 by the default separation.
                size.x = Mathf.Abs(ShaderScaleX) * _defaultDrawableSize.x + scalingObjAdd.x;
                size.y = DepthToColliderScaleY(CurrentDepth);
                size.z = Mathf.Abs(ShaderScaleZ) * _defaultDrawableSize.z + scalingObjAdd.z;

                SetBoxColliderSize(size, separation);
            }
            else
            {
                // Without a box collider, the unseparated size follows all three shader axes;
                // GenerateSnappables builds from this size.
                size.x = Mathf.Abs(ShaderScaleX) * _defaultDrawableSize.x + scalingObjAdd.x;
                size.y = Mathf.Abs(ShaderScaleY) * _defaultDrawableSize.y + scalingObjAdd.y;
                size.z = Mathf.Abs(ShaderScaleZ) * _defaultDrawableSize.z + scalingObjAdd.z;

                _colliderSizeUnseparated = size;
            }
        }

        // Adjust offset
        if (Helpers.IsNotNull(_boxCollider))
        {
            // The centre is recomputed from the cached start value each time, so offsets do not
            // build up.
            _boxCollider.center = GeomUtils.FastAdd(_cachedBoxColliderStartOffset, _boxColliderOffset);
        }
        
        // Special case for floor that uses a mesh collider and visual mesh collider is a child, should only be NotNull when there's no BoxCollider
        if (Helpers.IsNotNull(_drawableMeshCollider))
        {
            // The mesh collider's transform is scaled directly by the size of the shader scale. It
            // is shrunk by the separation only when there is no box collider.
            DrawableMeshTransform.localScale = new Vector3(Mathf.Abs(ShaderScaleX),  Mathf.Abs(ShaderScaleY), Mathf.Abs(ShaderScaleZ));
            if (Helpers.IsNull(_boxCollider))
            {
                DrawableMeshTransform.localScale = ComputeSeparationSize(DrawableMeshTransform.localScale, separation);
            }
        }
        
        // Update placement collider
        if (Helpers.IsNotNull(PlacementCollider))
        {
            SetPlacementColliderSize(size, separation);
        }
        
        // set renderer node scaling for those that need to
        Vector3 shaderScale = new Vector3(ShaderScaleX, ShaderScaleY, ShaderScaleZ);
        ScaleSecondaryColliders(size, shaderScale); 
        
        // Scale children
        Vector3 finalColSize = GeomUtils.FastAdd(size, Helpers.IsNotNull(ScalingObjectData) ? ScalingObjectData.ScalingObjectAddedBounds : Vector3.zero);
        UpdateSharedFloorMeshBounds(finalColSize);
        CalculateCornerPositions();

        switch (FloorType)
        {
            case DrawableSemantic.CheckpointFloor:
            {
                if (Helpers.IsNotNull(_checkpointZone))
                {
                    _checkpointZone.SetCheckpointZoneColliderScale(shaderScale, FloorType);
                }
                break;
            }
        }
        
        if (Helpers.IsNotNull(ScalingObjectData))
        {
            ScalingObjectData.UpdateObjectPositions(shaderScale);
        }

        if (Helpers.IsNotNull(_meshSwapData))
        {
            _meshSwapData.UpdateMagnetismPositions();
        }
    }

    /// <summary>
    /// Shrinks each unrestricted axis toward zero by the separation and keeps its sign. For
    /// example, (8, 3, -4) with 0.025 gives (7.975, 2.975, -3.975). Restricted axes are returned
    /// unchanged.
    /// </summary>
    public Vector3 ComputeSeparationSize(Vector3 unseparatedSize, float snapSeparation)
    {
        Vector3 diff;
        diff.x = _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Right) ? 0 : snapSeparation * Mathf.Sign(unseparatedSize.x);
        diff.y = _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Up) ? 0 : snapSeparation * Mathf.Sign(unseparatedSize.y);
        diff.z = _restrictedDrawingAxis.HasFlag(DrawRestrictedAxis.Forward) ? 0 : snapSeparation * Mathf.Sign(unseparatedSize.z);
        
        return GeomUtils.FastSubtract(unseparatedSize, diff);
    }

    /// <summary>
    /// Stores the absolute size, unseparated, for snappable building, gives the box collider the
    /// separated size and passes the unseparated size to the surface component.
    /// </summary>
    public virtual void SetBoxColliderSize(Vector3 unseparatedSize, float snapSeparation)
    {
        unseparatedSize = unseparatedSize.Abs();

        if (Helpers.IsNotNull(_boxCollider))
        {
            _colliderSizeUnseparated = unseparatedSize;
            _boxCollider.size = ComputeSeparationSize(unseparatedSize, snapSeparation);
        }

        if (Helpers.IsNotNull(_surfaceData))
        {
            _surfaceData.SetUnseparatedSize(unseparatedSize);
        }
    }

    /// <param name="centre"> In Objects Temp Rotation Space (Where temp Rot Space is local space with the object not in its yaw, basically just rot happening in editor)</param>
    public void SetBoxColliderCentre(Vector3 centre)
    {
        _boxCollider.center = centre;
    }

    /// <summary>
    /// The placement collider gets the same separated size that the box collider would receive.
    /// </summary>
    public virtual void SetPlacementColliderSize(Vector3 finalColSize, float snapSeparation)
    {
        finalColSize = finalColSize.Abs();

        if (Helpers.IsNotNull(PlacementCollider))
        {
            PlacementCollider.size = ComputeSeparationSize(finalColSize, snapSeparation);
        }
    }

    /// <summary>
    /// Resets the pivot's local y to 0. Unless onRead is set, it also moves the whole placeable by
    /// the old pivot offset along its up direction. Depth is then reapplied without scaling, and
    /// bottom-attached objects are placed half the depth below their cached base.
    /// </summary>
    public void RecenterPivot(bool onRead = false)
    {
        if (Helpers.IsNull(_heightScalingPivot))
            return;

        // Get current PivotPos
        float pivotPos = onRead ? 0 : _heightScalingPivot.transform.localPosition.y;

        // Set pivot to new position
        _heightScalingPivot.transform.localPosition = new Vector3(_heightScalingPivot.transform.localPosition.x, 0, _heightScalingPivot.transform.localPosition.z);
        _placeable.transform.position = GeomUtils.FastAdd(_placeable.transform.position, _placeable.transform.rotation * new Vector3(0, pivotPos, 0));
        
        ApplyDepthToFloor(CurrentDepthId, false);

        // Move attached back
        foreach (Pair<GameObject, float> obj in _attachedToBottomCachedLocation)
        {
            if (Helpers.IsNotNull(obj.First))
            {
                Vector3 objPos = obj.First.transform.localPosition;
                objPos.y = obj.Second - (CurrentDepth * 0.5f);
                obj.First.transform.localPosition = objPos;
            }
        }
    }

    /// <summary>
    /// Grows each shared mesh's bounds to the largest size that any object using the mesh has
    /// reached. The dictionary is static and keyed by shared mesh, so every instance sharing a mesh
    /// shares one maximum. Bounds are assigned only when some axis grew, and secondary filters get
    /// the same size centred at the origin.
    /// </summary>
    public void UpdateSharedFloorMeshBounds(Vector3 size)
    {
        // Skipped when the visual mesh and the mesh collider share a transform, because
        // ApplyScaleToObject scales that transform directly.
        if(Helpers.IsNotNull(_drawableMeshCollider) && _meshFilter.transform == DrawableMeshTransform) return;
		
        size.x = System.Math.Abs(size.x); // Negatives need to be removed if the floor has been flipped
        size.y = System.Math.Abs(size.y); // Negatives need to be removed if the floor has been flipped
        size.z = System.Math.Abs(size.z); // Negatives need to be removed if the floor has been flipped

        if (Helpers.IsNotNull(_surfaceData))
        {
            _surfaceData.UpdateSharedMeshbounds(size);
        }
        
        bool hasLargestStoredValue = _largestFloorSizes.TryGetValue(_meshFilter.sharedMesh, out Vector3 maxSize);
        bool hasBeenUpdated = false;

        // A stored maximum of (8,2,8) and a new size of (6,3,10) give (8,3,10) and trigger an
        // update.
        if (hasLargestStoredValue)
        {
            // Checks the (only adds increments currently) to see if new largest
            if (maxSize.x < size.x)
            {
                maxSize.x = size.x;
                hasBeenUpdated = true;
            }

            if (maxSize.y < size.y)
            {
                maxSize.y = size.y;
                hasBeenUpdated = true;
            }

            if (maxSize.z < size.z)
            {
                maxSize.z = size.z;
                hasBeenUpdated = true;
            }
            
            // Store updated size
            _largestFloorSizes[_meshFilter.sharedMesh] = maxSize;
        }
        else
        {
            hasBeenUpdated = true;
            maxSize = size;
            _largestFloorSizes.Add(_meshFilter.sharedMesh, maxSize);
        }

        // Update size if new largest
        if (hasBeenUpdated)
        {
            if (Helpers.IsNotNull(_meshFilter))
            {
                _meshFilter.sharedMesh.bounds = new Bounds(BoundsOffset, maxSize);
            }
            for (int i = 0, size1 = _secondaryScalingObjects.Count; i < size1; i++)
            {
                MeshFilter filter = _secondaryScalingObjects[i].Filter;
                if (Helpers.IsNotNull(filter))
                {
                    filter.sharedMesh.bounds = new Bounds(Vector3.zero, maxSize);
                }
            }
        }
    }

    public override void TiltObject(bool reset = false)
    {
        if (Helpers.IsNotNull(_surfaceData))
        {
            _surfaceData.OnObjectTilted(_placeable, GetShaderScale());
        }
    }

    /// <summary>
    /// Passes the new scale to the scaling object data, to each secondary renderer and to the
    /// surface component. The size is passed only to the surface component.
    /// </summary>
    public void ScaleSecondaryColliders(Vector3 size, Vector3 scale)
    {
        if (Helpers.IsNotNull(ScalingObjectData))
        {
            ScalingObjectData.UpdateObjectPositions(scale);
        }
        
        for (int i = 0, count = _secondaryScalingObjects.Count; i < count; ++i)
        {
            SecondaryScalingData secondaryScalingData = _secondaryScalingObjects[i];
            if (Helpers.IsNotNull(secondaryScalingData.Renderer))
            {
                SetRendererWorldScale(secondaryScalingData.Renderer, GetShaderScale());
            }
        }
        
        if (Helpers.IsNotNull(_surfaceData))
        {
            _surfaceData.ScaleSecondaryColliders( size, GetShaderScale() );
        }
    }

    /// <summary>
    /// Serialized pair for one extra renderer and mesh filter; either field may be left empty.
    /// </summary>
    [Serializable]
    struct SecondaryScalingData
    {
        [SerializeField] public Renderer Renderer;
        [SerializeField] public MeshFilter Filter;
    }
    
    /// <summary>
    /// Writes the shader scale, the pivot height (only when a pivot exists), the current depth and
    /// the depth increment, then the fillets.
    /// </summary>
    public override void Write( UGCObjectDataSchema schema )
    {
        schema.ShaderScale = new[] { ShaderScaleX, ShaderScaleY, ShaderScaleZ };
        if ( Helpers.IsNotNull( _heightScalingPivot ) ) schema.FloorPivotPos = _heightScalingPivot.transform.localPosition.y;
        schema.FloorDepth = CurrentDepth;
        schema.FloorIncrementAmount = _drawableDepthIncrement;

        WriteFillets( schema );
    }

	/// <summary>
	/// Writes the fillets attached to this placeable into the object's own schema, unless fillets
	/// are serialised at top level. Null entries are skipped, and the array is set only when at
	/// least one fillet was written.
	/// </summary>
	void WriteFillets( UGCObjectDataSchema schema )
    {
        if ( !LevelEditorFillet.SerialiseFilletsAtTopLevel )
        {
            var enumerator = LevelEditorFillet.GetAttachedFillets( Placeable ).GetEnumerator();
            if ( enumerator.MoveNext() )
            {
                var fillets = new List<UGCFilletDataSchema>();
                
                // Reads the enumerator's current item. It is called once after the first MoveNext
                // and then once for each further item.
                void DoFillet( IEnumerator<LevelEditorFillet> evt )
                {
                    var fillet = evt.Current;
                    if ( Helpers.IsNotNull( fillet ) )
                    {
                        fillets.Add( fillet.WriteDataSchema( Placeable ) );
                    }
                }

                DoFillet( enumerator );
                while ( enumerator.MoveNext() )
                {
                    DoFillet( enumerator );
                }
                
                if ( fillets.Count > 0 )
                {
                    schema.Fillets = fillets.ToArray();
                }
            }
        }
    }
    
    /// <summary>
    /// Restores shader scale, depth and pivot; without a shader scale it logs and stops before
    /// anything else. Depth is turned back into an ID using the stored increment, or this
    /// component's increment if none was stored; depth 3 at increment 1.5 gives ID 3. The pivot is
    /// then recentred with onRead so the placeable is not moved, and decorations, wall nodes,
    /// snappables and handles are rebuilt.
    /// </summary>
    public override void Read( UGCObjectDataSchema schema )
    {
        if (!schema.ShaderScale.IsNullOrEmpty())
        {
            float[] shaderScale = schema.ShaderScale;
            SetShaderScale(shaderScale[0], shaderScale[1], shaderScale[2]);
        }
        else
        {
            // most likely an older level, presume it worked as expected
            GDbg.DebugLog("Failed to load Shader Scale values - presuming an early level.");
            return;
        }


        // Apply constant stuff.
        float incrementAmount = _drawableDepthIncrement;

        if (schema.FloorIncrementAmount.HasValue)
        {
            incrementAmount = schema.FloorIncrementAmount.Value;
        }

        if (schema.FloorDepth.HasValue)
        {
            // The cast truncates, so a depth that is not an exact multiple of the increment lands
            // on the lower step.
            int depth = (int)((schema.FloorDepth.Value / incrementAmount) + 1);
            ApplyDepthToFloor(depth, true);
        }

        if (schema.FloorPivotPos.HasValue && Helpers.IsNotNull(_heightScalingPivot))
        {
            float pivotPos = schema.FloorPivotPos.Value;
            // Only a negative stored pivot is applied, and the attached objects are then flipped
            // down around it.
            if (pivotPos < 0)
            {
                _heightScalingPivot.transform.localPosition = new Vector3(0, pivotPos, 0);
                FlipAttachedObjectsPositionDown();
             }
        }

        // Scale pivot up - hacks for V0 depth 1 allowance
        if (LevelIO.CurrentVersion == 0 && !schema.FloorPivotPos.HasValue)
        {
            // For version 0 files without a pivot value, the object is raised by the height the
            // shader scale adds over the default height.
            transform.position = GeomUtils.FastAdd(transform.position, transform.rotation * new Vector3(0, (ShaderScaleY - 1) * DefaultDrawableSize.y, 0));
        }

        RecenterPivot(true);

        // Re-initialise decorations with new sizes
        if (Helpers.IsNotNull(_decorationsData))
        {
            _decorationsData.GenerateDecorations(_defaultDrawableSize, GetShaderScale());
        }
        
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            // gen wall nodes here, but also gen them in apply depth -> this serves as original placement, apply depth covers height scaling
            GenerateWallNodes();

            GenerateSnappables();
            
            LevelEditorWorldSpaceUIManager.Instance.UpdatePlaceableUIPositions(_placeable);
        }
    }

    /// <summary>
    /// Explicit interface implementation that recreates each stored fillet against this placeable.
    /// </summary>
    void IReadWriteFilletableInterface.ReadFillets( UGCObjectDataSchema schema )
    {
        if ( !schema.Fillets.IsNullOrEmpty() )
        {
            for ( int i = 0; i < schema.Fillets.Length; i++ )
            {
                LevelEditorFillet.CreateFromDataSchema( schema.Fillets[i], Placeable );
            }
        }
    }

    public void GenerateWallNodes()
    {
        if (Helpers.IsNotNull(_attachPointsData))
        {
            _attachPointsData.GenerateWallNodes();
        }
    }

    #region Snappables
        
    /// <summary>
    /// Owns the magnetism pieces, created under a root named by MagnetismRootName. There is one
    /// slot per Snappable value, indexed in the order Enum.GetValues returns them. Build lays the
    /// pieces out around given bounds, and SetRootScale scales the root.
    /// </summary>
    class Snappables
    {
        public const string MagnetismRootName = "Magnetism";
        
        /// <summary>
        /// Enum.GetValues returns the values sorted by magnitude, so slot i matches the i-th flag
        /// counting up from NorthPlane.
        /// </summary>
        static readonly Snappable[] EnumValues = (Snappable[])Enum.GetValues(typeof(Snappable));
        static readonly int NumSnappables = EnumValues.Length;

        readonly LevelEditorSnappableBase[] _snappables;

        Transform MagnetismRoot { get; set; }
        
        /// <summary>
        /// Fixed ids assigned to fillet-capable pieces in Build. A fillet-capable piece of any kind
        /// not listed here makes Build throw.
        /// </summary>
        static readonly Dictionary<Snappable, int> _filletIds = new Dictionary<Snappable, int>
        {
            {Snappable.NorthFilletFace,  8},
            {Snappable.EastFilletFace,   9},
            {Snappable.SouthFilletFace, 10},
            {Snappable.WestFilletFace,  11},
            {Snappable.TopFilletFace,   12},
            {Snappable.BottomFilletFace,13}
        };

        /// <summary>
        /// Creates a piece for each flag not in toIgnore. Side planes and side bars are
        /// alternatives, chosen by the settings' UseBarsOnTileableFloors; top and bottom planes and
        /// fillet faces do not depend on it. Skipped flags leave a null slot. Ranges come from the
        /// tileable floor settings, and fillet faces use the plane ranges.
        /// </summary>
        public Snappables(Transform rootTransform, Snappable toIgnore)
        {
            _snappables = new LevelEditorSnappableBase[NumSnappables];
            var neobj = new GameObject(MagnetismRootName);
            if (Helpers.IsNotNull(neobj))
            {
                MagnetismRoot = neobj.transform;
                MagnetismRoot.SetParent(rootTransform, false);
                
                var settings = LevelEditorSnappableSettings.Instance;
                var useBarsOnTilebaleFloors = settings.UseBarsOnTileableFloors;
                var planeRange = settings.TileableFloorPlaneRange;
                var planeStickyRange = settings.TileableFloorPlaneStickyRange;
                var barRange = settings.TileableFloorBarRange;
                var barStickyRange = settings.TileableFloorBarStickyRange;
                
                for (int i = 0; i < EnumValues.Length; i++)
                {
                    var snappable = EnumValues[i];
                    if (toIgnore.HasFlag(snappable))
                        continue;

                    Type ctype;
                    float cRange;
                    float cStickyRange;
                    switch (snappable)
                    {
                        case Snappable.NorthPlane:
                        case Snappable.EastPlane:
                        case Snappable.SouthPlane:
                        case Snappable.WestPlane:
                            if (useBarsOnTilebaleFloors)
                            {
                                continue;
                            }
                            ctype = typeof(LevelEditorSnappablePlane);
                            cRange = planeRange;
                            cStickyRange = planeStickyRange;
                            break;
                        case Snappable.TopPlane:
                        case Snappable.BottomPlane:
                            ctype = typeof(LevelEditorSnappablePlane);
                            cRange = planeRange;
                            cStickyRange = planeStickyRange;
                            break;
                        case Snappable.NorthBar:
                        case Snappable.EastBar:
                        case Snappable.SouthBar:
                        case Snappable.WestBar:
                            if (!useBarsOnTilebaleFloors)
                            {
                                continue;
                            }
                            ctype = typeof(LevelEditorSnappableBar);
                            cRange = barRange;
                            cStickyRange = barStickyRange;
                            break;
                        case Snappable.NorthFilletFace:
                        case Snappable.EastFilletFace:
                        case Snappable.SouthFilletFace:
                        case Snappable.WestFilletFace:
                        case Snappable.TopFilletFace:
                        case Snappable.BottomFilletFace:
                            ctype = typeof(LevelEditorSnappableFilletFace);
                            cRange = planeRange;
                            cStickyRange = planeStickyRange;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }

                    neobj = new GameObject(snappable.ToString());
                    
                    if (Helpers.IsNotNull(neobj))
                    {
                        neobj.transform.SetParent(MagnetismRoot, false);
                        // Slot i matches EnumValues[i], which Build relies on; Kind stores the
                        // flag value.
                        LevelEditorSnappableBase snapComp = _snappables[i] = neobj.AddComponent(ctype) as LevelEditorSnappableBase;
                        snapComp.Range = cRange;
                        snapComp.StickyRange = cStickyRange;
                        snapComp.Kind = (int)snappable;
                    }
                }
            }
        }

        /// <summary>
        /// The top offset comes from the surface component, or is 0 when there is none.
        /// </summary>
        public void Build(Bounds bounds, LevelEditorDrawableData floorData)
        {
            float topOffset = Helpers.IsNotNull(floorData._surfaceData) ? floorData._surfaceData.GetTopMagnetismOffset() : 0;
            
            for (int i = 0; i < EnumValues.Length; i++)
            {
                Build(bounds, EnumValues[i], floorData, i, topOffset);
            }
        }
        
        /// <summary>
        /// Lays out one piece; slots holding neither a plane nor a bar, including null slots, are
        /// left alone. Top pieces sit at half the height plus 1 plus the top offset, bottom pieces
        /// at minus half the height plus 1, and side pieces at y = 1; a height of 5 gives 3.5 and
        /// -1.5. The fillet-face cases write through the plane reference.
        /// </summary>
        void Build(Bounds bounds, Snappable s, LevelEditorDrawableData drawableData, int currentId, float topOffset)
        {
            var plane = _snappables[currentId] as LevelEditorSnappablePlane;
            var bar = _snappables[currentId] as LevelEditorSnappableBar;
            var filletable = _snappables[currentId] as ILevelEditorFilletable;

            if ( Helpers.IsNotNull( plane ) || 
                 Helpers.IsNotNull( bar ) )
            {
                float topPosition = bounds.size.y * 0.5f + 1 + topOffset;
                float bottomPosition = -(bounds.size.y * 0.5f - 1);
                              
                if (Helpers.IsNotNull( filletable ) )
                {
                    if ( !_filletIds.TryGetValue( s, out int id ) )
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }
                    filletable.Id = id;
                }
                
                switch (s)
                {
                    case Snappable.NorthPlane:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(0, 1, bounds.extents.z);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
                        break;
                    }
                    case Snappable.EastPlane:
                    {
                        plane.Width = bounds.size.z;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(bounds.extents.x, 1, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
                        break;
                    }
                    case Snappable.SouthPlane:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(0, 1, -bounds.extents.z);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.back, Vector3.up);
                        break;
                    }
                    case Snappable.WestPlane:
                    {
                        plane.Width = bounds.size.z;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(-bounds.extents.x, 1, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
                        break;
                    }
                    case Snappable.TopPlane:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.z;
                        plane.transform.localPosition = new Vector3(0, topPosition, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.up, Vector3.back);
                        break;
                    }
                    case Snappable.BottomPlane:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.z;
                        plane.transform.localPosition = new Vector3(0, bottomPosition, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
                        break;
                    }
                     case Snappable.NorthBar:
                    {
                        bar.Length = bounds.size.x;
                        bar.transform.localPosition = new Vector3(0, 1, bounds.extents.z);
                        bar.transform.localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
                        break;
                    }
                    case Snappable.EastBar:
                    {
                        bar.Length = bounds.size.z;
                        bar.transform.localPosition = new Vector3(bounds.extents.x, 1, 0);
                        bar.transform.localRotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
                        break;
                    }
                    case Snappable.SouthBar:
                    {
                        bar.Length = bounds.size.x;
                        bar.transform.localPosition = new Vector3(0, 1, -bounds.extents.z);
                        bar.transform.localRotation = Quaternion.LookRotation(Vector3.back, Vector3.up);
                        break;
                    }
                    case Snappable.WestBar:
                    {
                        bar.Length = bounds.size.z;
                        bar.transform.localPosition = new Vector3(-bounds.extents.x, 1, 0);
                        bar.transform.localRotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
                        break;
                    }
                    case Snappable.NorthFilletFace:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(0, 1, bounds.extents.z);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.down);
                        break;
                    }
                    case Snappable.EastFilletFace:
                    {
                        plane.Width = bounds.size.z;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(bounds.extents.x, 1, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.right, Vector3.down);
                        break;
                    }
                    case Snappable.SouthFilletFace:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(0, 1, -bounds.extents.z);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.back, Vector3.down);
                        break;
                    }
                    case Snappable.WestFilletFace:
                    {
                        plane.Width = bounds.size.z;
                        plane.Height = bounds.size.y;
                        plane.transform.localPosition = new Vector3(-bounds.extents.x, 1, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.left, Vector3.down);
                        break;
                    }
                    case Snappable.TopFilletFace:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.z;
                        plane.transform.localPosition = new Vector3(0, topPosition, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.up, Vector3.back);
                        break;
                    }
                    case Snappable.BottomFilletFace:
                    {
                        plane.Width = bounds.size.x;
                        plane.Height = bounds.size.z;
                        plane.transform.localPosition = new Vector3(0, bottomPosition, 0);
                        plane.transform.localRotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
                        break;
                    }
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }

                // Both offsets are added after the switch, so every piece is shifted by the same
                // bounds and magnetism offset.
                if (Helpers.IsNotNull(bar))
                {
                    bar.transform.localPosition = GeomUtils.FastAdd(bar.transform.localPosition, GeomUtils.FastAdd(drawableData.BoundsOffset, drawableData.MagnetismSnappablesOffset));
                }
                
                if (Helpers.IsNotNull(plane))
                {
                    plane.transform.localPosition = GeomUtils.FastAdd(plane.transform.localPosition, GeomUtils.FastAdd(drawableData.BoundsOffset, drawableData.MagnetismSnappablesOffset));
                }
                
                if ( Helpers.IsNotNull( filletable ) )
                {
                    filletable.Initialise();
                }
            }
        }

        public void SetRootScale(Vector3 scale)
        {
            MagnetismRoot.localScale = scale;
        }

        /// <summary>
        /// Flag values, so that a set of pieces can be ignored through one field; the declared
        /// order is also the slot order.
        /// </summary>
        [Flags]
        public enum Snappable
        {
            NorthPlane = 1 << 0,
            EastPlane = 1 << 1,
            SouthPlane = 1 << 2,
            WestPlane = 1 << 3,
            TopPlane = 1 << 4,
            BottomPlane = 1 << 5,
            NorthBar = 1 << 6,
            EastBar = 1 << 7,
            SouthBar = 1 << 8,
            WestBar = 1 << 9,
            // bits 10 through 17 are reserved
            NorthFilletFace = 1 << 18,
            EastFilletFace = 1 << 19,
            SouthFilletFace = 1 << 20,
            WestFilletFace = 1 << 21,
            TopFilletFace = 1 << 22,
            BottomFilletFace = 1 << 23
        }
    }
    
    Snappables _snappables;
    
    // cached for convenience
    private LevelEditorSnappableSettings _snappableSettings;

    /// <summary>
    /// Refreshes magnetism. Scaling object data always gets a size first: either the unseparated
    /// collider size or the mesh transform's scale times the default size plus the added size. The
    /// rest runs only when _generateSnappables is set. The pieces are created once under the pivot
    /// or this transform, rebuilt around the collider bounds, and then fillets are updated unless
    /// prevented.
    /// </summary>
    public void GenerateSnappables(bool preventFilletUpdates = false)
    {
        if (Helpers.IsNotNull(ScalingObjectData))
        {
            ScalingObjectData.GenerateSnappables(Helpers.IsNotNull(_boxCollider)
                ? _colliderSizeUnseparated
                : GeomUtils.FastAdd(Vector3.Scale(DrawableMeshTransform.localScale, DefaultDrawableSize), ScalingObjectData.ScalingObjectAddedSize));
        }
        
        if ( !_generateSnappables ) 
            return;
        
        if (Helpers.IsNotNull(_snappables) == false)
        {
            Transform t = Helpers.IsNotNull(_heightScalingPivot) ? _heightScalingPivot.transform : transform;
            
            // Do not allow duplication of snappables via an abandoned set
            var i = t.Find( Snappables.MagnetismRootName );
            if ( Helpers.IsNotNull( i ) )
            {
                Helpers.SafeDestroy( i.gameObject );
            }
            
            // The placeable helper has to scan for snappable components again once the new pieces
            // exist.
            _snappables = new Snappables(t, _snappablesToIgnore);
            _placeable.Helper.LocateSnappableComponents();
        }
        
        if (Helpers.IsNotNull(_snappables))
        {
            if (Helpers.IsNotNull(_boxCollider))
            {
                // The bounds centre comes from the world-space collider bounds, while the size is
                // the local unseparated size.
                _snappables.Build( new Bounds(_boxCollider.bounds.center, _colliderSizeUnseparated), this );
            }
            else if (Helpers.IsNotNull(_drawableMeshCollider))
            {
                _snappables.Build( new Bounds(_drawableMeshCollider.transform.localPosition, _colliderSizeUnseparated), this );
            }
            
            if ( !preventFilletUpdates )
            {
                UpdateFillets();
            }
        }
    }
    
    /// <summary>
    /// While the manager is restoring, the placeable is queued for a deferred fillet update.
    /// Otherwise fillets are updated at once, except while loading, multi-selecting or in floor
    /// painter mode.
    /// </summary>
    private void UpdateFillets()
    {
        var levelEditorManager = LevelEditorManager.Instance;
        if ( Helpers.IsNotNull( levelEditorManager ) )
        {
            if ( levelEditorManager.IsRestoring )
            {
                LevelEditorRecordChanges.AddToDeferredFilletUpdates(_placeable);
            }
            else if (!levelEditorManager.LevelLoading && !levelEditorManager.MultiSelectEnabled && !levelEditorManager.InFloorPainterMode)
            {
                // We want to make sure that the place we're basing everything off on at least the same
                // physis frame as where we've moved / placed the floor
                Physics.SyncTransforms();
                LevelEditorFillet.SyncTransforms( _placeable );
                LevelEditorFillet.UpdateFillets( _placeable, null );
            }
        }
    }
    #endregion

    #region Attach Objects Data
    
    /// <summary>
    /// Adds only when the object is not already present, so attaching it again leaves the list
    /// unchanged.
    /// </summary>
    public void AddPlaceableObject(LevelEditorPlaceableObject LEPO)
    {
        if ( !_attachedPlaceableObjects.Contains( LEPO ) ) _attachedPlaceableObjects.Add( LEPO );
    }
    
    public void RemovePlaceableObject(LevelEditorPlaceableObject LEPO)
    {
        _attachedPlaceableObjects.Remove( LEPO );
    }
    
    /// <summary>
    /// Rebuilds the attached list from the direct children of the nearest LevelEditorGroup (this
    /// object or an ancestor) that are tagged OnFloorObject and carry a placeable component.
    /// Without a group the list stays empty.
    /// </summary>
    public void FindAttachedObjects()
    {
        _attachedPlaceableObjects.Clear();

        if (Helpers.IsNotNull(_decorationsData))
        {
            _decorationsData.FindDecorations();
        }
        
        // loop all children of our parent to find stuff
        var group = gameObject.GetComponentInParent<LevelEditorGroup>();
        if (Helpers.IsNotNull(group))
        {
            foreach (Transform child in group.transform)
            {
                if (child.CompareTag("OnFloorObject"))
                {
                    var LEPO = child.GetComponent<LevelEditorPlaceableObject>();
                    if (Helpers.IsNotNull(LEPO))
                    {
                        _attachedPlaceableObjects.Add( LEPO );
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Called after a child mesh swap. It fetches the swap data again, copies its layout and
    /// unsnaps the selected object. Outside a read it then asks the reticle state to snap again
    /// after the resize.
    /// </summary>
    public void OnChildSwapped(bool fromRead = false)
    {
        _meshSwapData = GetComponentInChildren<LevelEditorDrawableMeshSwapData>();
        if (Helpers.IsNull(_meshSwapData))
        {
            GDbg.DebugLogWarning("LevelEditorOnParameterChangeDrawableRamp OnParameterChange LevelEditorDrawableMeshSwapData data not set.");
            return;
        }
        
        UpdateFromMeshSwapData(_meshSwapData);
        if(Helpers.IsNotNull(LevelEditorManager.Instance) && Helpers.IsNotNull(LevelEditorManager.Instance.GetReticleBase()))
        {
            LevelEditorManager.Instance.GetReticleBase().SelectedObjectSetUnsnapped();
        }
        
        _meshSwapData.UpdateMagnetismPositions();
        
        if (FraggleCommonManager.Instance.IsInLevelEditor && !fromRead)
        {
            if( Helpers.IsNotNull(LevelEditorManager.Instance))
            {
                var reticleState = LevelEditorManager.Instance.CurrentState as LevelEditorStateReticle;
                if(Helpers.IsNotNull(reticleState))
                {
                    reticleState.SnapAfterParameterResize();
                }
            }
        }
    }

    /// <summary>
    /// Copies layout values from the swap data, replacing the pivot and the mesh collider only when
    /// the data says to use them. It then reapplies scale and rebuilds collider bounds, and in the
    /// editor it repositions the painter grid.
    /// </summary>
    public void UpdateFromMeshSwapData(LevelEditorDrawableMeshSwapData meshSwapData)
    {
        // Update all data and references from swap to this
        _boxColliderOffset = meshSwapData.BoxColliderOffset;
        _defaultDrawableSize = meshSwapData.DefaultDrawableSize;
        _painterDrawOffset = meshSwapData.PainterDrawOffset;
        _boundsOffset = meshSwapData.BoundsOffset;
        _worldSpaceUIOffset = meshSwapData.WSUIOffset;
        _outWardWSUIOffset = meshSwapData.OutwardWSUIOffset;
        
        if (meshSwapData.UseHeightScalingPivot)
        {
            _heightScalingPivot= meshSwapData.HeightScalingPivot;
        }
        
        if (meshSwapData.UseCollider)
        {
            _drawableMeshCollider = meshSwapData.MeshCollider;
        }
        
        _meshXShaderScaleLocked = meshSwapData.MeshShaderScaleXLocked;
        _meshYShaderScaleLocked = meshSwapData.MeshShaderScaleYLocked;
        _meshZShaderScaleLocked = meshSwapData.MeshShaderScaleZLocked;
        
        _meshFilter = meshSwapData.MeshFilter;
        Renderer = meshSwapData.MeshRenderer;
        ApplyScaleToObject(false);
        _placeable.BuildColliderBounds();
        
        // Reposition grid if we're in an single instance when swapping height 
        if (FraggleCommonManager.Instance.IsInLevelEditor && Helpers.IsNotNull(LevelEditorManager.Instance))
        {
            LevelEditorStateReticleBase reticleState = LevelEditorManager.Instance.GetReticleBase();
            if (Helpers.IsNotNull(reticleState))
            {
                reticleState.TryRepositionDrawablePainterGrid(this);
            }
        }
    }

    #region TestAndInitTools

    // returns True if the needed components are found
    private bool ComponentsValidTest()
    {
        // Requires the placeable, the renderer, the mesh filter and either a box collider or a
        // mesh collider. A surface component, if present, must also report itself valid.
        return Helpers.IsNotNull(_placeable) && Helpers.IsNotNull(Renderer) &&
               (Helpers.IsNotNull(_boxCollider) || Helpers.IsNotNull(_drawableMeshCollider)) &&
               Helpers.IsNotNull(_meshFilter) && (Helpers.IsNull(_surfaceData) || _surfaceData.ComponentsValid());
    }

    /// <summary>
    /// Order matters here: the collider start values are cached before mesh swap data is applied,
    /// because UpdateFromMeshSwapData runs ApplyScaleToObject, which reads them.
    /// </summary>
    private bool InitializeComponents()
    {
        if (Helpers.IsNull(_surfaceData))
        {
            _surfaceData = gameObject.GetComponent<ILevelEditorDrawableSurface>();
            if (Helpers.IsNotNull(_surfaceData))
            {
                _surfaceData.Initialize(_placeable);
            }
        }
        
        if (Helpers.IsNotNull(_attachPointsData))
        {
            _attachPointsData.Initialize(this);
            RegisterAttachPointsData();
        }
        
        if (Helpers.IsNotNull(_scalingObjectData))
        {
            _scalingObjectData.Initialize();
        }

        if (Helpers.IsNotNull(_boxCollider))
        {
            _cachedBoxColliderStartOffset = _boxCollider.center;
            _cachedBoxColliderStartSize = _boxCollider.size;
        }
        else if (Helpers.IsNotNull(PlacementCollider))
        {
            _cachedBoxColliderStartOffset = PlacementCollider.center;
            _cachedBoxColliderStartSize = PlacementCollider.size;
        }

        if (Helpers.IsNotNull(_meshSwapData))
        {
            UpdateFromMeshSwapData(_meshSwapData);
        }
        
        return ComponentsValidTest();
    }

    #endregion

    /// <summary>
    /// True if any attached placeable is a wall item; a resize started from a handle then adds the
    /// extra record flag.
    /// </summary>
    public bool HasAttachedWallItems()
    {
        for (int i = 0, size = _attachedPlaceableObjects.Count; i < size; i++)
        {
            if (LevelEditorWallController.IsWallItem(_attachedPlaceableObjects[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With a pivot, returns a point half the default height above it along the placeable's up
    /// direction; otherwise returns this transform's position.
    /// </summary>
    public Vector3 GetDrawableCenteredPosition()
    {
        if (Helpers.IsNotNull(_heightScalingPivot))
        {
            return GeomUtils.FastAdd(_heightScalingPivot.transform.position, _placeable.transform.rotation * new Vector3(0, DefaultDrawableSize.y * 0.5f, 0));
        }
        else return transform.position;
    }

    #region Checkpoint Wall stuff
    /// <summary>
    /// Thin wrappers over the wall resizer created in Awake. Begin runs on a handle grab, update on
    /// each depth change, end on placement and cancel on destroy.
    /// </summary>
    void BeginWallResize()
    {
        _wallResizer.Begin();
    }
	
    public void UpdateWallResize()
    {
        _wallResizer.Update();
    }
	
    void EndWallResize()
    {
        _wallResizer.End();
    }
	void CancelWallResize()
    {
        _wallResizer.Cancel();
    }
    
    LevelEditorWallResizer _wallResizer;
    #endregion

    #region LevelEditorNonEnforceablePlacement
    private Vector3 _colliderSizeUnseparated;
    
    /// <summary>
    /// Placement validity is decided entirely by the wall resizer.
    /// </summary>
    public bool IsInValidPosition()
    {
        return _wallResizer.IsInValidPosition();
    }
    #endregion
    
    #region Traits, Props, UGC Behaviors Hooking Component

    /// <summary>
    /// Registers at most once; the flag stops InitializeComponents and OnRegistered from both
    /// registering.
    /// </summary>
    private void RegisterAttachPointsData()
    {
        if (!_attachPointsRegistered && Helpers.IsNotNull(_attachPointsData) && Helpers.IsNotNull(_placeable))
        {
            LevelEditorWallAttachPoint.RegisterFloorDataForPlaceable(_placeable, _attachPointsData);
            _attachPointsRegistered = true;
        }
    }

    private void UnregisterAttachPointsData()
    {
        if (_attachPointsRegistered && Helpers.IsNotNull(_placeable))
        {
            LevelEditorWallAttachPoint.UnregisterFloorDataForPlaceable(_placeable);
            _attachPointsRegistered = false;
        }
    }

    private bool _attachPointsRegistered;

    public void OnRegistered()
    {
        RegisterAttachPointsData();
    }

    public void OnUnregistered()
    {
        UnregisterAttachPointsData();
    }
    
    #endregion

    #region Unity Life Cycle
    
    /// <summary>
    /// Creates the wall resizer before initialisation, then caches the heights of attached objects.
    /// Start later collects the attached placeables.
    /// </summary>
    void Awake()
    {
        _wallResizer = new LevelEditorWallResizer(this);
        InitializeComponents();
        CacheAttachedObjectsPosition();
    }

    /// <summary>
    /// Records each attached object with its local y at wake time; later repositioning uses that
    /// value as the base height.
    /// </summary>
    private void CacheAttachedObjectsPosition()
    {
        int i = 0; int count = _attachedToSurfaceObjectArr.Count;
        for( ; i < count; i++ )
        {
            GameObject attachedObject = _attachedToSurfaceObjectArr[i];
            _attachedToTopCachedLocation.Add(new Pair<GameObject, float>(attachedObject, attachedObject.transform.localPosition.y));
        }

        i = 0; count = _attachedToBottomObjectArr.Count;
        for( ; i < count; i++ )
        {
            GameObject attachedObject = _attachedToBottomObjectArr[i];
            _attachedToBottomCachedLocation.Add(new Pair<GameObject, float>(attachedObject, attachedObject.transform.localPosition.y));
        }
    }

    void Start()
    {
        FindAttachedObjects();
    }

    /// <summary>
    /// Corner handles are removed when no common manager exists, or when running inside the level
    /// editor.
    /// </summary>
    void OnDestroy()
    {
        CancelWallResize();
        UnregisterAttachPointsData();
        if (_canBePainterDrawn && (Helpers.IsNull(FraggleCommonManager.Instance ) || FraggleCommonManager.Instance.IsInLevelEditor  ))
        {
            RemoveCornerUI();
        }
    }
    #endregion
}
