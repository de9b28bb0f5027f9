/*
 * Lays out a grid of wall attach points over the top face of a drawable surface and keeps them in
 * three parallel arrays: local positions, one Color32 per point packing its row, column and state
 * flags, and wrapper objects that expose each point through the level editor interface.
 * GenerateWallNodes sizes the grid from the drawable's scale, fills the arrays, and uploads
 * positions and packed data into a point-topology mesh whose vertex colours carry the flags to the
 * shader. Flag changes made through the wrappers mark the packed data dirty, and Update then
 * re-uploads the colours and shows the points object only while some point is visible. A static
 * bit set of shader globals is shared by all instances and is pushed with Shader.SetGlobalInt by
 * the next Update after it changes.
 */
using System;
using System.Collections;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Rendering;
using Albenia.Framework;

// ---------------------------------------------------------------------------------------------------------------------

[RequireComponent(typeof(LevelEditorDrawableData))]
public class LevelEditorDrawableAttachPointsData: MonoBehaviour, IParameterColourSwapResponder, ILevelEditorOnlyComponent
{
    /// <summary>
    /// Set only through Initialize; GenerateWallNodes and the regeneration coroutine read it
    /// without a null check, so Initialize must run before either.
    /// </summary>
    private LevelEditorDrawableData _drawableData;
    public LevelEditorDrawableData DrawableData => _drawableData;

    #region In Editor Configurable Variables (and related constants)

    /// <summary>
    /// Margin kept clear on each side, in local units; twice this is taken off each surface extent
    /// before points are spaced, so a side shorter than 1.7 leaves no points at all.
    /// </summary>
    private readonly Vector2 _border = new Vector2(0.85F, 0.85F);

    /// <summary>
    /// Target distance between neighbouring points; the spacing actually used is stretched so the
    /// outer points land exactly on the margins.
    /// </summary>
    [LevelEditorHelpBoxMessage("This component relies on there being a LevelEditorDrawableData present at the same point in the hierarchy", LevelEditorMessageBoxType.Info)]
    private const float _attachPointSpacing = 4F;

    /// <summary>
    /// Caps the steps per axis so at most 255 points per axis fit the byte loop counters and the
    /// byte row and column channels of the packed colours.
    /// </summary>
    private const int _MaxGridSizeMetres = 254;

    private const DistributionMethod _distributionMethod = DistributionMethod.BorderExact;

    /// <summary>
    /// Surface height given to a generated height locator when no box collider is assigned.
    /// </summary>
    private const float _AttachPointSurfaceHeightFallback = 1.945F;
    [SerializeField]
    private Transform _attachPointSurfaceHeightLocator;

    #endregion In Editor Configurable Variables (and related constants)

    #region Attach Point Data

    /// <summary>
    /// Bit flags held in the blue channel of each packed Color32; new points start usable and valid
    /// but not visible, so the points object stays hidden until a visible flag is set.
    /// </summary>
    private const int _VisibleFlag = 1;
    private const int _UsableFlag = 2;
    private const int _ValidFlag = 4;
    private const int _AutoPillarFlag = 8;
    private const int _DefaultFlags = _UsableFlag | _ValidFlag;

    /// <summary>
    /// Handle over one point that holds only an index into the owner's arrays, so every property
    /// reads the owner's current data and the index must be reassigned whenever the arrays are
    /// refilled.
    /// </summary>
    public class LevelEditorWallAttachPointData: LevelEditor.ILevelEditorWallAttachPointData
    {
        private int _index;

        public LevelEditorWallAttachPointData(LevelEditorDrawableAttachPointsData data)
        {
            AttachPointData = data;
        }

        public void SetIndex(int index)
        {
            _index = index;
        }

        public Vector3 Normal => AttachPointData.transform.up;
        /// <summary>
        /// Converts the stored local position to world space through the owner's transform at the
        /// time of the call.
        /// </summary>
        public Vector3 Position => AttachPointData.transform.TransformPoint(AttachPointData._attachPointPositions[_index]);
        public Quaternion Rotation => AttachPointData.transform.rotation;

        /// <summary>
        /// Column and row are the z and x grid counters that GenerateWallNodes writes into the
        /// green and red channels.
        /// </summary>
        public int GridColumn => AttachPointData._attachPointPackedData[_index].g;
        public int GridRow => AttachPointData._attachPointPackedData[_index].r;

        public LevelEditorDrawableAttachPointsData AttachPointData {get;}

        private bool GetFlag(byte flag)
        {
            return AttachPointData.GetFlag(_index, flag);
        }

        private void SetFlag(byte flag, bool value)
        {
            AttachPointData.SetFlag(_index, flag, value);
        }

        public bool Visible
        {
            get => GetFlag(_VisibleFlag);
            set => SetFlag(_VisibleFlag, value);
        }

        public bool CurrentlyUsable
        {
            get => GetFlag(_UsableFlag);
            set => SetFlag(_UsableFlag, value);
        }

        public bool Valid
        {
            get => GetFlag(_ValidFlag);
            set => SetFlag(_ValidFlag, value);
        }

        public bool AutoPillar
        {
            get => GetFlag(_AutoPillarFlag);
            set => SetFlag(_AutoPillarFlag, value);
        }
    }

    /// <summary>
    /// Colour properties copied from the floor material onto the attach point renderer.
    /// </summary>
    private static readonly int _validColour = Shader.PropertyToID("_ValidColour");
    private static readonly int _invalidColour = Shader.PropertyToID("_InvalidColour");
    private static readonly int _nonValidationColour = Shader.PropertyToID("_NonValidationColour");

    /// <summary>
    /// Parallel arrays indexed alike; GenerateWallNodes resizes all three together so their lengths
    /// stay equal.
    /// </summary>
    private Vector3[] _attachPointPositions = Array.Empty<Vector3>();
    private Color32[] _attachPointPackedData = Array.Empty<Color32>();

    private LevelEditorWallAttachPointData[] _wallAttachPointData = Array.Empty<LevelEditorWallAttachPointData>();

    /// <summary>
    /// Rebuilt whenever _wallAttachPointData is replaced by a resize, so it wraps the current
    /// array.
    /// </summary>
    private StructEnumerableArray<LevelEditorWallAttachPointData> _wallAttachPointDataStructEnumerableArray;

    [SerializeField]
    private GameObject _attachPointObject;
    [SerializeField]
    private MeshFilter _attachPointMeshFilter;
    private Mesh _attachPointMesh;
    [SerializeField]
    private Renderer _attachPointRenderer;
    [SerializeField]
    private BoxCollider _boxCollider;

    /// <summary>
    /// Set by SetFlag only when a flag actually changes; Update clears it after pushing colours to
    /// the mesh.
    /// </summary>
    private bool _attachPointPackedDataDirty;

    /// <summary>
    /// Steps along local x (rows) and z (columns); each axis holds one more point than its step
    /// count.
    /// </summary>
    private int _attachPointRepeatX, _attachPointRepeatZ;

    /// <summary>
    /// Local x and z of the first point, half the point area below zero so the grid is centred on
    /// the transform.
    /// </summary>
    private Vector2 _attachPointOrigin;
    private Vector2 _actualSpacing;
    /// <summary>
    /// Full surface size and the span covered by the points; GetNearestPointOnSurface chooses
    /// between the two.
    /// </summary>
    private Vector2 _entireSurfaceArea;
    private Vector2 _attachPointArea;

    private MaterialPropertyBlock _materialPropertyBlock;

    public Vector3[] AttachPointPositions => _attachPointPositions;

    public StructEnumerableArray<LevelEditorWallAttachPointData> AttachPoints => _wallAttachPointDataStructEnumerableArray;

    #endregion Attach Point Data

    #region Attach Point GPU Packed Data

    /// <summary>
    /// Static, so one set of global flags serves every instance; the shader reads it as
    /// _AttachPointGlobals.
    /// </summary>
    private static int _attachPointGlobalsStorage;

    private const int _ShowValidationFlag = 1 << 0;

    /// <summary>
    /// Created on first use and reused for every colour copy.
    /// </summary>
    private MaterialPropertyBlock PropertyBlock
    {
        get
        {
            if (_materialPropertyBlock.IsNull())
            {
                _materialPropertyBlock = new MaterialPropertyBlock();
            }

            return _materialPropertyBlock;
        }
    }

    #endregion Attach Point GPU Packed Data

    public void Initialize(LevelEditorDrawableData drawableData)
    {
        _drawableData = drawableData;
    }

    #region MonoBehaviour Functions

    /// <summary>
    /// Batches any number of flag changes made in a frame into one colour upload and one visibility
    /// check.
    /// </summary>
    private void Update()
    {
        if (_attachPointPackedDataDirty)
        {
            // Any time this data changes the mesh needs to be updated accordingly.
            UpdateAttachPointPackedData();
            UpdateAttachPointObjectActive();
            _attachPointPackedDataDirty = false;
        }

        // Whichever instance updates first pushes the shared value; the static dirty flag then
        // stops the others from pushing it again.
        if (_attachPointGlobalsStorageDirty)
        {
            Shader.SetGlobalInt(_attachPointGlobals, _attachPointGlobalsStorage);
            _attachPointGlobalsStorageDirty = false;
        }
    }

    /// <summary>
    /// Activates the points object if at least one point has its visible flag and deactivates it
    /// otherwise, calling SetActive only on a change; with no points it is hidden.
    /// </summary>
    private void UpdateAttachPointObjectActive()
    {
        if (_attachPointObject.IsNotNull())
        {
            bool anyVisible = false;

            for (int i = 0; i < _attachPointPackedData.Length; i++)
            {
                if (GetFlag(i, _VisibleFlag))
                {
                    anyVisible = true;
                    break;
                }
            }

            if (_attachPointObject.activeInHierarchy != anyVisible)
            {
                _attachPointObject.SetActive(anyVisible);
            }
        }
    }

    #endregion MonoBehaviour Functions

    public LevelEditor.ILevelEditorWallAttachPointData GetAttachPoint(int row, int column)
    {
        // The index counts a full grid of (_attachPointRepeatZ + 1) per row; when centre nodes
        // are skipped (fewer points than a full grid), each row between the first and the last
        // holds only its two end points, and its other points are not there.
        if (row >= 0 && column >= 0)
        {
            // Example: with 3 and 3 steps and no centre nodes, 12 points are stored; row 2, column
            // 3 gives 2*4+3 = 11, minus 1*2 + 2 = 4, which is index 7, since row 0 holds 0 to 3,
            // row 1 holds 4 and 5, and row 2 holds 6 and 7.
            int packedDataIndex = row * (_attachPointRepeatZ + 1) + column;

            // The length test detects the reduced layout; with a zero step count on either axis
            // nothing is skipped and the full-grid index is kept.
            if (row > 0 && _wallAttachPointData.Length < (_attachPointRepeatX + 1) * (_attachPointRepeatZ + 1))
            {
                bool middleRow = row < _attachPointRepeatX;
                if (middleRow && column > 0 && column < _attachPointRepeatZ)
                {
                    return null;
                }

                packedDataIndex -= (Mathf.Min(row, _attachPointRepeatX) - 1) * (_attachPointRepeatZ - 1) + (middleRow && column > 0 ? _attachPointRepeatZ - 1 : 0);
            }

            // Indices past the end give null rather than throwing.
            if (packedDataIndex < _wallAttachPointData.Length)
            {
                return _wallAttachPointData[packedDataIndex];
            }
        }

        return null;
    }

    /// <summary>
    /// Maps a world position to the nearest grid point by undoing the transform, shifting to the
    /// grid origin and surface height, and dividing by the spacing actually used.
    /// </summary>
    public LevelEditor.ILevelEditorWallAttachPointData GetAttachPoint(Vector3 pos)
    {
        float surfaceHeight = _attachPointSurfaceHeightLocator.IsNotNull() ? _attachPointSurfaceHeightLocator.localPosition.y : 0F;

        Vector3 localSpacePos = transform.localToWorldMatrix.inverse.MultiplyPoint(pos);
        localSpacePos.x -= _attachPointOrigin.x;
        localSpacePos.y -= surfaceHeight;
        localSpacePos.z -= _attachPointOrigin.y;

        // Get the coordinates of the nearest attachPoint by taking each component of the localSpacePos and dividing by its associated actualSpacing component.
        int x = Mathf.RoundToInt(Math.Abs(localSpacePos.x / _actualSpacing.x));
        // Abs folds positions before the origin onto positive indices; x becomes the row and z the
        // column, matching the packing order.
        int z = Mathf.RoundToInt(Math.Abs(localSpacePos.z / _actualSpacing.y));

        return GetAttachPoint(x, z);
    }

    /// <summary>
    /// True only when every bit of the given mask is set.
    /// </summary>
    private bool GetFlag(int index, byte flag)
    {
        return (_attachPointPackedData[index].b & flag) == flag;
    }

    /// <summary>
    /// Writes only on a real change, so no-op writes leave the dirty flag and the mesh upload it
    /// triggers untouched.
    /// </summary>
    private void SetFlag(int index, byte flag, bool value)
    {
        if (GetFlag(index, flag) != value)
        {
            if (value)
            {
                _attachPointPackedData[index].b |= flag;
            }
            else
            {
                _attachPointPackedData[index].b = (byte) (_attachPointPackedData[index].b & ~flag);
            }

            _attachPointPackedDataDirty = true;
        }
    }

    #region ShaderGlobalFunctions

    /// <summary>
    /// Starts true so the first Update of any instance pushes the initial value.
    /// </summary>
    private static bool _attachPointGlobalsStorageDirty = true;

    // Below is the same convention for retrieving a shader ID as for setting material colours and parameters.
    private static readonly int _attachPointGlobals = Shader.PropertyToID("_AttachPointGlobals");

    // Copied above.
    private static bool GetGlobalFlag(int flag)
    {
        return (_attachPointGlobalsStorage & flag) == flag;
    }

    // Copied above.
    private static void SetGlobalFlag(int flag, bool value)
    {
        if (GetGlobalFlag(flag) != value)
        {
            if (value)
            {
                _attachPointGlobalsStorage |= flag;
            }
            else
            {
                _attachPointGlobalsStorage &= ~flag;
            }

            _attachPointGlobalsStorageDirty = true;
        }
    }

    /// <summary>
    /// Affects every attach point at once, since the flag lives in the shared shader global.
    /// </summary>
    public static void ShowValidation(bool value)
    {
        SetGlobalFlag(_ShowValidationFlag, value);
    }

    #endregion ShaderGlobalFunctions

    /// <summary>
    /// Starts the regeneration coroutine on this component and returns it so a caller can yield on
    /// it.
    /// </summary>
    public Coroutine __Test__ReGenWallNodesCoroutine()
    {
        return StartCoroutine(ReGenWallNodesCoroutine());
    }

    /// <summary>
    /// Regenerates, waits for the next fixed update, then marks the placeable's attach points
    /// visible.
    /// </summary>
    private IEnumerator ReGenWallNodesCoroutine()
    {
        GenerateWallNodes();
        yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForFixedUpdate;
        LevelEditor.LevelEditorWallAttachPoint.SetVisibleForPlaceable(_drawableData.Placeable, true);
    }

    public void GenerateWallNodes()
    {
        #region Retrieve/Validate/Initialize Required AttachPoint Data

        // Go through this only if this method hasn't been called on this instance/object before.
        if (_attachPointSurfaceHeightLocator.IsNull())
        {
            // Creates a locator child at the box collider's local y plus centre y plus size y, or
            // at the fallback height; it is stored, so later calls reuse it.
            GDbg.DebugLog("Attach Point not found");
            var attachPointSurfaceHeightLocatorParent = new GameObject("AttachPointSurfaceHeightLocator (generated)");
            attachPointSurfaceHeightLocatorParent.transform.SetParent(transform, false);


            if (_boxCollider.IsNotNull())
            {
                attachPointSurfaceHeightLocatorParent.transform.localPosition = Vector3.up * ( _boxCollider.transform.localPosition.y + _boxCollider.center.y + _boxCollider.size.y);
            }
            else
            {
                attachPointSurfaceHeightLocatorParent.transform.localPosition = Vector3.up * _AttachPointSurfaceHeightFallback;
            }

            _attachPointSurfaceHeightLocator = attachPointSurfaceHeightLocatorParent.transform;
            GDbg.DebugLogWarning($"{nameof(LevelEditorDrawableAttachPointsData)}.{nameof(GenerateWallNodes)} - attachPointSurfaceHeightLocator not specified, using a generated one ('{attachPointSurfaceHeightLocatorParent.name}') instead.", this);
        }

        #endregion Retrieve/Validate Required AttachPoint Data

        // Example: a scale of 5 by 3 on a default size of 2 by 2 gives a 10 by 6 surface, and
        // after the 0.85 margins the bounds are 8.3 by 4.3.
        _entireSurfaceArea = new Vector2(Mathf.Abs(_drawableData.ShaderScaleX), Mathf.Abs(_drawableData.ShaderScaleZ));
        _entireSurfaceArea = Vector2.Scale(_entireSurfaceArea, new Vector2(_drawableData.DefaultDrawableSize.x, _drawableData.DefaultDrawableSize.z));

        var bounds = _entireSurfaceArea - 2F * _border;

        // A surface too small for its margins drops all points; the step counts, spacing and
        // origin keep their previous values.
        if (bounds.x < 0 || bounds.y < 0)
        {
            if (_attachPointPositions.Length > 0)
            {
                Array.Resize(ref _attachPointPositions, 0);
                Array.Resize(ref _attachPointPackedData, 0);
                Array.Resize(ref _wallAttachPointData, 0);

                _wallAttachPointDataStructEnumerableArray = new StructEnumerableArray<LevelEditorWallAttachPointData>(_wallAttachPointData);
            }
        }
        else
        {
            bounds.x = Mathf.Max(bounds.x, 0F);
            bounds.y = Mathf.Max(bounds.y, 0F);

            // Compute the number of attach points.
            var spacingFromBounds = bounds / _attachPointSpacing;

            // Continuing the example, 8.3/4 and 4.3/4 floor to 2 and 1 steps.
            _attachPointRepeatX = Mathf.Min(_MaxGridSizeMetres, Mathf.FloorToInt(Mathf.Abs(spacingFromBounds.x)));
            _attachPointRepeatZ = Mathf.Min(_MaxGridSizeMetres, Mathf.FloorToInt(Mathf.Abs(spacingFromBounds.y)));

            // Spacing is stretched to fill the bounds, 8.3/2 = 4.15 and 4.3/1 = 4.3; Max avoids
            // dividing by zero on an axis with no steps, whose area below still comes out zero.
            _actualSpacing = new Vector2(bounds.x / Mathf.Max(1, _attachPointRepeatX), bounds.y / Mathf.Max(1, _attachPointRepeatZ));
            _attachPointArea = Vector2.Scale(_actualSpacing, new Vector2(_attachPointRepeatX, _attachPointRepeatZ));

            // In the example the origin is -4.15, -2.15, so points run from -4.15 to 4.15 along x
            // and from -2.15 to 2.15 along z.
            _attachPointOrigin = -0.5F * _attachPointArea;

            if (_attachPointSurfaceHeightLocator.IsNotNull())
            {
                float surfaceHeight = _attachPointSurfaceHeightLocator.localPosition.y;

                // The full grid has (steps x + 1) * (steps z + 1) points, or none when both step
                // counts are zero, so a surface under one spacing step in both directions gets no
                // points.
                int defaultAttachPointCount = _attachPointRepeatX > 0 || _attachPointRepeatZ > 0 ? ((_attachPointRepeatX + 1) * (_attachPointRepeatZ + 1)) : 0;
                bool generateCentreGridNodes = UGCSingletonScriptableObject<LevelEditor.LevelEditorWallControllerSettings>.Instance.GenerateCentreGridNodes;

                // Without centre nodes only the border ring remains: the (x-1)*(z-1) interior
                // points are removed, for example 16 - 4 = 12 with 3 by 3 steps, and a single row
                // or column keeps all its points.
                if (!generateCentreGridNodes)
                {
                    if (_attachPointRepeatX > 0)
                    {
                        if (_attachPointRepeatZ > 0)
                        {
                            defaultAttachPointCount -= (_attachPointRepeatX - 1) * (_attachPointRepeatZ - 1);
                        }
                        else
                        {
                            defaultAttachPointCount = _attachPointRepeatX + 1;
                        }
                    }
                    else if (_attachPointRepeatZ > 0)
                    {
                        defaultAttachPointCount = _attachPointRepeatZ + 1;
                    }
                }


                // Only a count change resizes; existing wrappers are kept, new slots get fresh
                // wrappers, and every wrapper has its index reassigned below.
                int oldAttachPointCount = _attachPointPositions.Length;

                if (oldAttachPointCount != defaultAttachPointCount)
                {
                    Array.Resize(ref _attachPointPositions, defaultAttachPointCount);
                    Array.Resize(ref _attachPointPackedData, defaultAttachPointCount);
                    Array.Resize(ref _wallAttachPointData, defaultAttachPointCount);

                    for (int i = oldAttachPointCount; i < defaultAttachPointCount; i++)
                    {
                        _wallAttachPointData[i] = new LevelEditorWallAttachPointData(this);
                    }

                    _wallAttachPointDataStructEnumerableArray = new StructEnumerableArray<LevelEditorWallAttachPointData>(_wallAttachPointData);
                }


                if (defaultAttachPointCount > 0)
                {
                    int currentAttachPointIndex = 0;

                    // Byte counters match the Color32 channels, and the 254 cap keeps x <= steps
                    // from wrapping; points are stored row by row, x outer and z inner, the order
                    // GetAttachPoint assumes.
                    for (byte x = 0; x <= _attachPointRepeatX; x++)
                    {
                        for (byte z = 0; z <= _attachPointRepeatZ; z++)
                        {
                            if ( generateCentreGridNodes || x==0 || x==_attachPointRepeatX || z==0 || z ==_attachPointRepeatZ)
                            {
                                _attachPointPositions[currentAttachPointIndex].Set(_attachPointOrigin.x + (x * _actualSpacing.x), surfaceHeight, _attachPointOrigin.y + (z * _actualSpacing.y));

                                // Red holds the row, green the column, and blue the flags, reset
                                // here to the defaults so earlier visibility and validity are
                                // cleared.
                                _attachPointPackedData[currentAttachPointIndex] = new Color32(x, z, _DefaultFlags, 0);
                                _wallAttachPointData[currentAttachPointIndex].SetIndex(currentAttachPointIndex);
                                currentAttachPointIndex++;
                            }
                        }
                    }
                }

                #region Deal with AttachPoint 'Object' and 'ObjectMesh'

                // Go through this only if this method hasn't been called on this instance/object before.
                if (_attachPointObject.IsNull())
                {
                    // Falls back to a child named AttachPoints when no object is assigned.
                    Transform attachPointTransform = transform.Find("AttachPoints");

                    if (attachPointTransform.IsNotNull())
                    {
                        _attachPointObject = attachPointTransform.gameObject;
                    }
                }

                if (_attachPointMesh.IsNull() && _attachPointMeshFilter.IsNotNull())
                {
                    // Reading MeshFilter.mesh gives this filter its own mesh instance, which later
                    // calls rewrite in place.
                    _attachPointMesh = _attachPointMeshFilter.mesh;
                }

                if (_attachPointMesh.IsNotNull())
                {
                    // Cleared before the new vertices are set so stale indices cannot outnumber
                    // them.
                    _attachPointMesh.Clear();
                    _attachPointMesh.SetVertices(_attachPointPositions);

                    int[] indices = new int[defaultAttachPointCount];
                    for (int i = 0; i < defaultAttachPointCount; i++)
                    {
                        indices[i] = i;
                    }

                    // Each point is one vertex drawn with point topology, with its flags carried
                    // by the vertex colours uploaded next.
                    _attachPointMesh.SetIndices(indices, MeshTopology.Points, 0);

                    UpdateAttachPointPackedData();

                    _attachPointMesh.RecalculateBounds();
                }

                if (_attachPointObject.IsNotNull() && _attachPointMeshFilter.IsNotNull())
                {
                    _attachPointMeshFilter.mesh = _attachPointMesh;

                    if (_attachPointRenderer.IsNotNull())
                    {
                        _attachPointRenderer.sharedMaterial = UGCSingletonScriptableObject<LevelEditor.LevelEditorWallControllerSettings>.Instance.AttachPointMaterial;
                        CopyColoursFromFloorMaterial();
                    }

                    // Left inactive after regeneration; Update turns it on once some point's
                    // visible flag is set.
                    _attachPointObject.SetActive(false);

                    if (UGCSingletonScriptableObject<LevelEditor.LevelEditorWallControllerSettings>.Instance.AttachPointMaterial.IsNotNull())
                    {
                        // These pass toggles act on the shared settings material, so they apply to
                        // every renderer using it.
                        UGCSingletonScriptableObject<LevelEditor.LevelEditorWallControllerSettings>.Instance.AttachPointMaterial.SetShaderPassEnabled("OUTLINE_INTERIOR_STENCIL", false);
                        UGCSingletonScriptableObject<LevelEditor.LevelEditorWallControllerSettings>.Instance.AttachPointMaterial.SetShaderPassEnabled("OUTLINE_SILHOUETTE_BUFFER_FILL", false);
                    }
                }
                #endregion Deal with AttachPoint 'Object' and 'ObjectMesh'
            }
        }
    }

    /// <summary>
    /// Copies the colours only when the floor material has all three, reading the renderer's
    /// existing block first so its other per-renderer values are kept.
    /// </summary>
    public void CopyColoursFromFloorMaterial()
    {
        if (_attachPointRenderer.IsNotNull() && DrawableData.IsNotNull() && DrawableData.Renderer.IsNotNull())
        {
            var floorMaterial = DrawableData.Renderer.sharedMaterial;

            if (floorMaterial.IsNotNull() &&
               floorMaterial.HasProperty(_validColour) &&
               floorMaterial.HasProperty(_invalidColour) &&
               floorMaterial.HasProperty(_nonValidationColour))
            {
                _attachPointRenderer.GetPropertyBlock(PropertyBlock);

                PropertyBlock.SetColor(_validColour,           floorMaterial.GetColor(_validColour));
                PropertyBlock.SetColor(_invalidColour,         floorMaterial.GetColor(_invalidColour));
                PropertyBlock.SetColor(_nonValidationColour,   floorMaterial.GetColor(_nonValidationColour));

                _attachPointRenderer.SetPropertyBlock(PropertyBlock);
            }
        }
    }

    /// <summary>
    /// Uploads the packed flags as vertex colours; the array length must match the mesh's vertex
    /// count, which GenerateWallNodes keeps equal.
    /// </summary>
    private void UpdateAttachPointPackedData()
    {
        if (_attachPointMesh.IsNotNull())
        {
            _attachPointMesh.SetColors(_attachPointPackedData);
        }
    }

    public Renderer GetAttachPointsRenderer()
    {
        return _attachPointRenderer;
    }

    /// <summary>
    /// The index is not used; any colour swap recopies the floor's current colours.
    /// </summary>
    public void SetColourSwapIndex(int a)
    {
        CopyColoursFromFloorMaterial();
    }

    /// <summary>
    /// Defines the boundary extents used by GetNearestPointOnSurface when finding the nearest point.
    /// </summary>
    public enum SurfaceCoverage
    {
        /// <summary>
        /// Boundary extents are defined by the Entire Surface Area
        /// </summary>
        EntireSurface = 0,

        /// <summary>
        /// Boundary extents are defined by the Attach Point Area
        /// </summary>
        AttachPointArea = 1,
    }

    /// <summary>
    /// Builds a unit quad at surface height, scales it to the chosen area, places it with the
    /// transform's world position and rotation but not its scale, then returns the point on that
    /// face nearest pos.
    /// </summary>
    public Vector3 GetNearestPointOnSurface(Vector3 pos, SurfaceCoverage surfaceCoverage)
    {
        float surfaceHeight = _attachPointSurfaceHeightLocator.IsNotNull() ? _attachPointSurfaceHeightLocator.localPosition.y : 0F;

        // The corners go into a static buffer shared by every instance and overwritten on each
        // call.
        _getNearestPointOnSurfaceVerts[0].Set(-0.5F, surfaceHeight,  0.5F);
        _getNearestPointOnSurfaceVerts[1].Set(-0.5F, surfaceHeight, -0.5F);
        _getNearestPointOnSurfaceVerts[2].Set( 0.5F, surfaceHeight, -0.5F);
        _getNearestPointOnSurfaceVerts[3].Set( 0.5F, surfaceHeight,  0.5F);

        Transform tx = transform;
        Vector3 surfaceCoverageScale = surfaceCoverage == SurfaceCoverage.AttachPointArea ? new Vector3(_attachPointArea.x, 1F, _attachPointArea.y) : new Vector3(_entireSurfaceArea.x, 1F, _entireSurfaceArea.y);
        Matrix4x4 m = Matrix4x4.TRS(tx.position, tx.rotation, surfaceCoverageScale);

        for (int i = 0; i < _getNearestPointOnSurfaceVerts.Length; i++)
        {
            _getNearestPointOnSurfaceVerts[i] = m.MultiplyPoint(_getNearestPointOnSurfaceVerts[i]);
        }

        return _getNearestPointOnSurfaceVerts.ClosestPointInFaceToPoint(pos);
    }

    private static readonly Vector3[] _getNearestPointOnSurfaceVerts = new Vector3[4];

    private enum DistributionMethod
    {
        SpacingExact,
        BorderExact
    }
}
