/*
 * Draws the selected placeable objects' silhouettes into a render texture from a top-down
 * orthographic camera whenever the build camera is about to render, and keeps a Projector beside
 * it with the same size, aspect and clip planes. Selection callbacks fill a ShadowRenderers
 * collection from the objects' outline renderers. For a multi-selection, CalculateProjectorOBB
 * fits a box around the objects in the XZ plane along the principal axes of their positions.
 * Update then places the projector above the pivot object each frame. Nothing is drawn while the
 * pivot's collider extent is still zero, and every size or clip change is written to both the
 * projector and the camera.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Albenia.Framework;

/// <summary>
/// This projector uses the standard Unity Projector component and its existing rendering strategy in order to render shadows
/// as close to the rest of the game objects as possible. Renderers whose materials expose a world scale property are drawn
/// in a separate pass which applies the renderer's world scale so the silhouette matches the scaled object.
/// </summary>
public class LevelEditorShadowProjector : MonoBehaviour
{
    /// <summary>
    /// Pass indices of the silhouette material: pass 0 draws meshes as they are, and pass 1 draws
    /// meshes whose material has a world scale property after _WorldScale is set on the material
    /// for each draw.
    /// </summary>
    private const int _ShaderPassStandard = 0;
    private const int _ShaderPassManualWorldScale = 1;

    /// <summary>
    /// Target for the silhouettes; OnPreRenderCallback clears it to white before each draw. Awake
    /// only logs an error when this or the material is unset, and rendering is then skipped.
    /// </summary>
    public RenderTexture _renderTexture;
    public Material _silhouetteMaterial;
    private Projector _projector;
    private Camera _camera;

    /// <summary>
    /// True while the pivot's extent length is zero or less. Update keeps calling
    /// TryEnableProjector until it turns false, and OnPreRenderCallback draws nothing meanwhile.
    /// </summary>
    private bool _waitingForBoundsSetup;
    private LevelEditorPlaceableObject _pivotObject;
    /// <summary>
    /// Radius from GetColliderExtentLength for the pivot. Besides sizing the single-object view, it
    /// sets how far UpdatePosition lifts the projector above the pivot's collider center.
    /// </summary>
    private float _selectedObjectExtentLength;
    /// <summary>
    /// Largest vertical distance from the pivot to any selected object's center plus that object's
    /// radius, added to the projector's height. CalculateProjectorOBB only raises it; only
    /// TryEnableProjector sets it back to zero.
    /// </summary>
    private float _heightDiffFromPivot;

    /// <summary>
    /// Orthographic size and width-to-height aspect computed by CalculateProjectorOBB and applied
    /// by UpdateProjectorSize.
    /// </summary>
    private float _finalProjectorSize;
    private float _projectorAR;

    /// <summary>
    /// Objects from the last SetSelectedObjects call; CalculateProjectorOBB and UpdateProjectorSize
    /// do nothing while it is empty.
    /// </summary>
    private readonly List<LevelEditorPlaceableObject> _projectorObjects = new List<LevelEditorPlaceableObject>();
    /// <summary>
    /// Major axis of the selection in the XZ plane, with x mapping to world X and y to world Z;
    /// UpdatePosition turns the projector's up direction along it.
    /// </summary>
    private Vector2 _eigVec1 = Vector2.zero;
    /// <summary>
    /// World-space offset from the pivot's collider center to the fitted box's center; zero for a
    /// single object.
    /// </summary>
    private Vector3 _projectorOffSetFromPivot = new Vector3(0,0,0);

    /// <summary>
    /// Each entry packs an object's X and Z position with its radius as the third component.
    /// Because this is a set, two objects with equal values share one entry.
    /// </summary>
    private readonly HashSet<Vector3> _objectPoints = new HashSet<Vector3>();
    /// <summary>
    /// Only this camera's pre-render triggers the silhouette pass.
    /// </summary>
    private Camera _buildCam;
    private ShadowRenderers _renderers;

    // A simple container for various renderer collections in order to avoid complex method signatures
    private class ShadowRenderers
    {
        /// <summary>
        /// One draw: the mesh, the renderer that supplies its transform and property block, and the
        /// sub mesh index to draw.
        /// </summary>
        private struct MeshDrawData
        {
            public Renderer renderer;
            public Mesh mesh;
            public int subMeshIndex;
        }

        /// <summary>
        /// Cached property ID for _WorldScale, read from each renderer's property block and written
        /// to the silhouette material.
        /// </summary>
        private static readonly int _worldScale = Shader.PropertyToID("_WorldScale");

        private readonly List<MeshDrawData> _standardPass = new List<MeshDrawData>();
        private readonly List<MeshDrawData> _worldScalePass = new List<MeshDrawData>();

        /// <summary>
        /// Static, so the first instance creates one block and every instance shares it as scratch
        /// storage.
        /// </summary>
        private static MaterialPropertyBlock _materialPropertyBlock;

        public ShadowRenderers()
        {
            if (_materialPropertyBlock.IsNull())
            {
                _materialPropertyBlock = new MaterialPropertyBlock();
            }
        }

        public void Clear()
        {
            _standardPass.Clear();
            _worldScalePass.Clear();
        }

        /// <summary>
        /// A SkinnedMeshRenderer gives its shared mesh, and a MeshRenderer gives the shared mesh of
        /// a MeshFilter on the same object. Other renderer types, or a missing filter, give null,
        /// which Add ignores.
        /// </summary>
        private static Mesh MeshFromRenderer(Renderer renderer)
        {
            if (renderer.IsNotNull())
            {
                switch (renderer)
                {
                    case SkinnedMeshRenderer skinnedMeshRenderer:
                        return skinnedMeshRenderer.sharedMesh;
                    case MeshRenderer meshRenderer:
                    {
                        if (meshRenderer.TryGetComponent(out MeshFilter meshFilter))
                        {
                            return meshFilter.sharedMesh;
                        }

                        break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sorts each sub mesh of the renderer into one of the two passes, depending on whether its
        /// material has the world scale property. Sub mesh i uses material i clamped to the last
        /// material, and that clamped index is what gets stored, so 3 sub meshes with 2 materials
        /// give entries with indices 0, 1 and 1. A renderer in a static batch adds one entry.
        /// </summary>
        public void Add(Renderer renderer)
        {
            if (renderer.IsNotNull())
            {
                Mesh mesh = MeshFromRenderer(renderer);
                if (mesh.IsNotNull())
                {
                    // Each sub mesh individually for cases where material differs
                    int subMeshCount = renderer.isPartOfStaticBatch ? 1 : mesh.subMeshCount;
                    int materialCount = renderer.sharedMaterials.Length;
                    
                    for (int i = 0; i < subMeshCount; i++)
                    {
                        _materialPropertyBlock.Clear();
                        int currentMaterialIndex = Mathf.Clamp(i, 0, materialCount - 1);
                        Material material = renderer.sharedMaterials[currentMaterialIndex];
                        if (material.HasProperty(LevelEditorDrawableData.WorldScale))
                        {
                            _worldScalePass.Add(new MeshDrawData
                                                {
                                                    renderer = renderer,
                                                    mesh = mesh,
                                                    subMeshIndex = currentMaterialIndex,
                                                });
                        }
                        else
                        {
                            _standardPass.Add(new MeshDrawData
                                              {
                                                  renderer = renderer,
                                                  mesh = mesh,
                                                  subMeshIndex = currentMaterialIndex,
                                              });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnPreRenderCallback skips drawing when both passes are empty.
        /// </summary>
        public bool IsEmpty()
        {
            return _standardPass.IsNullOrEmpty() && _worldScalePass.IsNullOrEmpty();
        }

        /// <summary>
        /// Draws one pass with the given material under whatever matrices the caller has loaded.
        /// The standard pass sets the material pass once and draws every entry, skipping entries
        /// whose mesh or renderer is gone. The world scale pass sets the pass again for every
        /// entry, because it first writes that renderer's _WorldScale into the shared material, or
        /// one when the renderer's property block is empty.
        /// </summary>
        public void DrawMeshesNow(int shaderPass, Material material)
        {
            if (shaderPass == _ShaderPassStandard && _standardPass.Count > 0)
            {
                if (material.SetPass(shaderPass))
                {
                    foreach (MeshDrawData drawData in _standardPass)
                    {
                        if (drawData.mesh.IsNotNull() && drawData.renderer.IsNotNull())
                        {
                            Graphics.DrawMeshNow(drawData.mesh, drawData.renderer.transform.localToWorldMatrix, drawData.subMeshIndex);
                        }
                    }
                }
            }
            else if (shaderPass == _ShaderPassManualWorldScale && _worldScalePass.Count > 0)
            {
                foreach (MeshDrawData drawData in _worldScalePass)
                {
                    if (drawData.mesh.IsNotNull())
                    {
                        drawData.renderer.GetPropertyBlock(_materialPropertyBlock, drawData.subMeshIndex);
                        material.SetVector(_worldScale, _materialPropertyBlock.isEmpty ? Vector4.one : _materialPropertyBlock.GetVector(_worldScale));
                        if (material.SetPass(shaderPass))
                        {
                            Graphics.DrawMeshNow(drawData.mesh, drawData.renderer.transform.localToWorldMatrix, drawData.subMeshIndex);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The projector and the camera both start as disabled, unit-size orthographic squares. The
    /// camera is never enabled here, because OnPreRenderCallback only borrows its view and
    /// projection matrices. Its clip planes are copied from the projector so the two frustums
    /// match.
    /// </summary>
    private void Awake()
    {
        if (TryGetComponent(out _projector))
        {
            _projector.aspectRatio = 1;
            _projector.orthographic = true;
            _projector.orthographicSize = 1;
            _projector.enabled = false;
        }
        else
        {
            GDbg.DebugLogError("LevelEditorShadowProjector: Projector component is missing, this is required for functioning.", this);
        }

        _renderers = new ShadowRenderers();

        if (TryGetComponent(out _camera))
        {
            _camera.aspect = 1;
            _camera.orthographic = true;
            _camera.orthographicSize = 1;
            _camera.enabled = false;

            if (_projector.IsNotNull())
            {
                _camera.farClipPlane = _projector.farClipPlane;
                _camera.nearClipPlane = _projector.nearClipPlane;
            }
        }
        else
        {
            GDbg.DebugLogError("LevelEditorShadowProjector: Camera component is missing, this is required for functioning.", this);
        }

        if (_renderTexture.IsNull())
        {
            GDbg.DebugLogError("LevelEditorShadowProjector: Render Texture not set, this is required for functioning.", this);
        }

        if (_silhouetteMaterial.IsNull())
        {
            GDbg.DebugLogError("LevelEditorShadowProjector: Silhouette Material not set, this is required for functioning.", this);
        }

        // Pitching 90 degrees about X turns the forward axis straight down.
        transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
    }

    /// <summary>
    /// The build camera is looked up once; OnPreRenderCallback compares each rendering camera
    /// against it.
    /// </summary>
    private void Start()
    {
        _buildCam = LevelEditorManager.Instance.Camera.Controller._camera;
    }

    /// <summary>
    /// Camera.onPreRender is static, so the handler is added on enable and removed on disable.
    /// Setting enabled in OnSelectedPlaceableObjectChanged therefore switches the silhouette pass
    /// on and off.
    /// </summary>
    private void OnEnable()
    {
        Camera.onPreRender += OnPreRenderCallback;
    }

    private void OnDisable()
    {
        Camera.onPreRender -= OnPreRenderCallback;

        // Disabling the component also switches the projector off.
        if (_projector.IsNotNull())
        {
            _projector.enabled = false;
        }
    }

    /// <summary>
    /// Runs only while enabled. With no pivot nothing moves, including after ClearPivotObject.
    /// </summary>
    private void Update()
    {
        if (_pivotObject.IsNotNull())
        {
            if (_waitingForBoundsSetup)
            {
                TryEnableProjector();
            }

            UpdatePosition();
        }
    }

    /// <summary>
    /// Called upon the active object being resized by SVC so the projector can handle any changes to its size which
    /// will impact the way the shadow is projected
    /// </summary>
    public void OnSelectedResized()
    {
        // Ignored while disabled, for example for wall pieces. The size taken from the pivot alone
        // replaces any multi-selection size.
        if (_pivotObject.IsNotNull() && enabled)
        {
            _selectedObjectExtentLength = GetColliderExtentLength(_pivotObject);

            if (_projector.IsNotNull())
            {
                _projector.orthographicSize = _selectedObjectExtentLength;
            }

            if (_camera.IsNotNull())
            {
                _camera.orthographicSize = _selectedObjectExtentLength;
            }
        }
    }

    /// <summary>
    /// Callback from the LevelEditorOutliner when a new selection is made
    /// </summary>
    public void OnSelectedPlaceableObjectChanged(LevelEditorPlaceableObject obj)
    {
        _pivotObject = obj;
        // A null selection, a wall pillar or a wall segment disables the component, which through
        // OnDisable unsubscribes the pre-render handler and switches the projector off.
        enabled = _pivotObject.IsNotNull() && _pivotObject.ObjectSemantic != LevelEditorPlaceableObject.Semantic.Wall_Pillar && _pivotObject.ObjectSemantic != LevelEditorPlaceableObject.Semantic.Wall_Segment;

        // Renderers are rebuilt from the pivot alone; a later SetSelectedObjects call replaces
        // them with the renderers of all selected objects.
        _renderers.Clear();

        if (enabled && _pivotObject.DrawableData.IsNotNull())
        {
            enabled = true;
        }

        if (enabled)
        {
            foreach (Renderer renderer in _pivotObject.OutlineRenderers)
            {
                _renderers.Add(renderer);
            }

            // Resizes to the pivot alone and places the projector at once, without waiting for the
            // next Update.
            TryEnableProjector();
            UpdatePosition();
        }
    }
   

    /// <summary>
    /// Stops Update from moving the projector and empties the draw list, so OnPreRenderCallback
    /// draws nothing. The enabled flag and the projector's state are left as they are.
    /// </summary>
    public void ClearPivotObject()
    {
        _pivotObject = null;
        _renderers.Clear();
    }
    
    /// <summary>
    /// Called by the outliner to inform what the list of all selected objects to ensure all selected objects are displaying shadows
    /// </summary>
    public void SetSelectedObjects(IEnumerable<LevelEditorPlaceableObject> selectedObjects)
    {
        // Both lists are emptied first so deselected objects drop out. Each object's outline
        // renderers are then added before the box is refit. With no pivot the refit returns early,
        // but the renderers are still filled.
        _projectorObjects.Clear();
        _renderers.Clear();

        foreach (LevelEditorPlaceableObject obj in selectedObjects)
        {
            AddObjectToExistingProjection(obj);
            _projectorObjects.Add(obj);
        }

        CalculateProjectorOBB();
    }

    private void AddObjectToExistingProjection(LevelEditorPlaceableObject obj)
    {
        foreach (Renderer outlineRenderer in obj.OutlineRenderers)
        {
            _renderers.Add(outlineRenderer);
        }
    }

    /// <summary>
    /// Fits an oriented rectangle around all selected objects in the XZ plane. Each object's
    /// collider center, rotated into world space, is a point. The covariance of the points gives
    /// the major axis. Each point is projected onto that axis and its perpendicular and widened by
    /// its radius, and the resulting ranges give the box center and half sizes. For points at X -2
    /// and 2 with radius 1: variances 4 and 0, axis (1, 0), width range -3 to 3, height range -1 to
    /// 1, so size 3 and aspect 1/3.
    /// </summary>
    public void CalculateProjectorOBB()
    {
        if (_pivotObject.IsNull() || _projectorObjects.Count == 0) return;
        _objectPoints.Clear();

        // Running sums of X, Z, their squares and their product, each divided by the count below.
        Vector2 sum = new Vector2(0, 0);
        Vector2 powerSum = new Vector2(0, 0);
        float xySum = 0;
        Vector3 meanPos = new Vector3(0, 0, 0);

        for (int objEnumerable = 0; objEnumerable < _projectorObjects.Count; objEnumerable++)
        {
            LevelEditorPlaceableObject selectedObj = _projectorObjects.ElementAt(objEnumerable);
            Transform objTransform = selectedObj.transform;
            var objPos = objTransform.position + objTransform.rotation * selectedObj.ColliderBounds.center;
            meanPos += objPos;

            float xzRadius = GetColliderExtentLength(selectedObj);
            _heightDiffFromPivot = Mathf.Max(Mathf.Abs(_pivotObject.transform.position.y - objPos.y) + xzRadius, _heightDiffFromPivot);
            
            _objectPoints.Add(new Vector3(objPos.x, objPos.z, xzRadius));

            sum.x += objPos.x;
            sum.y += objPos.z;

            powerSum.x += objPos.x * objPos.x;
            powerSum.y += objPos.z * objPos.z;

            xySum += objPos.x * objPos.z;
        }

        meanPos /= _projectorObjects.Count;

        sum /= _projectorObjects.Count;
        // Variance is the mean of the squares minus the square of the mean: X at -2 and 2 gives
        // 8/2 - 0 = 4. The product sum becomes the covariance in the same way.
        powerSum.x = (powerSum.x / _projectorObjects.Count) - (sum.x * sum.x);
        powerSum.y = (powerSum.y / _projectorObjects.Count) - (sum.y * sum.y);
        xySum = (xySum / _projectorObjects.Count) - (sum.x * sum.y);
        
        float[,] matrix = new float[2, 2];
        matrix[0, 0] = powerSum.x;
        matrix[1, 1] = powerSum.y;
        matrix[1, 0] = matrix[0, 1] = xySum;

        float meanVal = (powerSum.x + powerSum.y) / 2;
        // The larger eigenvalue of the symmetric 2x2 covariance: mean of the diagonal plus
        // sqrt(mean² - determinant). For variances 4 and 1 with covariance 0 this gives 4.
        float eigVal1 = meanVal + Mathf.Sqrt(meanVal * meanVal - ((powerSum.x * powerSum.y) - (xySum * xySum)));

        _eigVec1 = CalculateEigenVector(eigVal1, matrix).normalized;
        // The second axis is square to the first, also when both eigenvalues are equal.
        Vector2 eigVec2 = new Vector2(-_eigVec1.y, _eigVec1.x);

        float maxWidth = 0;
        float maxHeight = 0;

        // Lowest and highest projection along each axis. Both start at zero, so each range always
        // contains the mean.
        Vector2 maxMinWidth = new Vector2(0,0);
        Vector2 maxMinHeight = new Vector2(0, 0);

        for (int vectors = 0; vectors < _objectPoints.Count; vectors++)
        {
            Vector3 vec = _objectPoints.ElementAt(vectors);
            Vector2 offsetFromMean = new Vector2(vec.x, vec.y) - new Vector2(meanPos.x, meanPos.z);

            float dotEig1 = Vector2.Dot(offsetFromMean, _eigVec1);
            float dotEig2 = Vector2.Dot(offsetFromMean, eigVec2);

            maxMinWidth.x = Mathf.Min((dotEig1 - vec.z), maxMinWidth.x);
            maxMinWidth.y = Mathf.Max(dotEig1 + vec.z, maxMinWidth.y);

            maxMinHeight.x = Mathf.Min(dotEig2 - vec.z, maxMinHeight.x);
            maxMinHeight.y = Mathf.Max(dotEig2 + vec.z, maxMinHeight.y);

            // These absolute distances feed maxWidth and maxHeight, the farthest reach from the
            // mean along each axis.
            dotEig1 = Mathf.Abs(dotEig1) + vec.z;
            dotEig2 = Mathf.Abs(dotEig2) + vec.z;

            maxWidth = Mathf.Max(dotEig1, maxWidth);
            maxHeight = Mathf.Max(dotEig2, maxHeight);
        }

        // Middle of each range along its axis; zero when the selection is symmetric around the
        // mean.
        float midWidthPoint = (maxMinWidth.x + maxMinWidth.y) / 2;
        float midHeightPoint = (maxMinHeight.x + maxMinHeight.y) / 2;

        // The box center is the mean shifted by the midpoints along both axes. It is then made
        // relative to the pivot's world collider center so UpdatePosition can follow the pivot as
        // it moves.
        _projectorOffSetFromPivot = (meanPos);
        _projectorOffSetFromPivot += new Vector3(_eigVec1.x, 0, _eigVec1.y) * midWidthPoint;
        _projectorOffSetFromPivot += new Vector3(eigVec2.x, 0, eigVec2.y) * midHeightPoint;
        Transform pivotTransform = _pivotObject.transform;
        _projectorOffSetFromPivot -= pivotTransform.position + pivotTransform.rotation * _pivotObject.ColliderBounds.center;

        // The farthest reach minus the midpoint's distance is half the range along the major axis.
        // Since the projector's up direction faces that axis, this becomes the orthographic size,
        // and the ratio of the perpendicular half range to it becomes the aspect.
        _finalProjectorSize = maxWidth - Mathf.Abs(midWidthPoint);
        _projectorAR = (maxHeight - Mathf.Abs(midHeightPoint)) / (maxWidth - Mathf.Abs(midWidthPoint));

        UpdateProjectorSize();
    }


    // Used to find the eigen vector associated with the given eigen value of the 2x2 covariance matrix
    private Vector2 CalculateEigenVector(float eigVal, float[,] matrix)
    {
        float yVal = 0;

        // When the eigenvalue equals the top-left entry, the vector falls back to (1, 0). With zero
        // covariance and any other eigenvalue, the vector lies along Z as (0, 1).
        if (!Mathf.Approximately(eigVal, matrix[0, 0]) && Mathf.Approximately(0, matrix[0, 1]))
        {
            return new Vector2(0, 1);
        }

        // Otherwise it solves the first row of (M - λI)v = 0 with x fixed at 1, so y = (λ - a) /
        // b; for [[2, 1], [1, 2]] and λ = 3 this gives (1, 1). A non-finite y falls back to 0,
        // giving (1, 0).
        if (!Mathf.Approximately(eigVal, matrix[0, 0]) && !Mathf.Approximately(0, matrix[0, 1]))
        {
            yVal = (eigVal - matrix[0, 0]) / matrix[0, 1];

            if (float.IsNaN(yVal) || float.IsInfinity(yVal))
            {
                yVal = 0;
            }
        }

        return new Vector2(1, yVal);
    }

    /// <summary>
    /// Sizes the projector and camera to a square around the pivot alone, dropping any box offset
    /// and height lift. While the pivot's extent is still zero, the flag stays set so Update calls
    /// this again each frame, and the projector is not enabled until the extent becomes positive.
    /// </summary>
    private void TryEnableProjector()
    {
        if (_pivotObject.IsNotNull())
        {
            _projectorOffSetFromPivot = Vector3.zero;
            _heightDiffFromPivot = 0;
            
            //Use the pivot for size
            _selectedObjectExtentLength = GetColliderExtentLength(_pivotObject);
            _waitingForBoundsSetup = _selectedObjectExtentLength <= 0f;

            if (!_waitingForBoundsSetup)
            {
                if (_projector.IsNotNull())
                {
                    _projector.enabled = true;
                    _projector.aspectRatio = 1.0f;
                    _projector.orthographicSize = _selectedObjectExtentLength;
                }

                if (_camera.IsNotNull())
                {
                    _camera.aspect = 1;
                    _camera.orthographicSize = _selectedObjectExtentLength;
                }
            }
        }
    }

    /// <summary>
    /// Applies the box size and aspect from CalculateProjectorOBB to both the projector and the
    /// camera, so the rendered texture and the projection cover the same area.
    /// </summary>
    private void UpdateProjectorSize()
    {
        if (_projectorObjects.Count > 0)
        {
            if (_projector.IsNotNull())
            {
                _projector.aspectRatio = _projectorAR;
                _projector.orthographicSize = _finalProjectorSize;
            }

            if (_camera.IsNotNull())
            {
                _camera.aspect = _projectorAR;
                _camera.orthographicSize = _finalProjectorSize;
            }
        }
    }

    private void UpdatePosition()
    {
        // A NaN offset would turn the position into NaN, so the previous placement is kept.
        if (_projectorOffSetFromPivot.IsNaN())
        {
            return;
        }
        
        Transform pivotTransform = _pivotObject.transform;
        Transform projectorTransform = transform;
        // The height above the pivot's collider center is its radius plus the height lift, so the
        // top of the frustum clears every selected object; the offset shifts it over the box
        // center.
        projectorTransform.position = pivotTransform.position + _projectorOffSetFromPivot + new Vector3(0, _heightDiffFromPivot, 0) + (pivotTransform.rotation *
                                       _pivotObject.ColliderBounds.center + Vector3.up * _selectedObjectExtentLength);

        // Pointing up along the major axis and then forcing the pitch back to 90 degrees keeps the
        // view straight down while turning its yaw to match the box.
        projectorTransform.up = new Vector3(_eigVec1.x, 0, _eigVec1.y);
        Quaternion currentRotation = projectorTransform.rotation;
        transform.rotation = Quaternion.Euler(90f, currentRotation.eulerAngles.y, currentRotation.eulerAngles.z);

        // Adjust the clip plane so we do not miss anything and cause z-fighting which under extreme conditions can have some fun visual effects
        if (LevelEditorManager.Instance.IsNotNull())
        {
            // The far plane reaches from the projector down to the map's lowest point: a projector
            // at Y 5 with a map minimum at Y -10 gives 15.
            float farClipPlane = Mathf.Abs(LevelEditorManager.Instance.CurrentMapBounds.min.y) + transform.position.y;

            if (_projector.IsNotNull())
            {
                _projector.farClipPlane = farClipPlane;
            }

            if (_camera.IsNotNull())
            {
                _camera.farClipPlane = farClipPlane;
            }
        }
    }

    /// <summary>
    /// A collider's longest half extent length which in turn is the radius: https://docs.unity3d.com/ScriptReference/Bounds-extents.html
    /// </summary>
    private float GetColliderExtentLength(LevelEditorPlaceableObject obj)
    {
        // Extents are scaled by the object's regular scale before taking the length: extents (1,
        // 1, 1) with scale (2, 1, 1) give about 2.45. A null object gives 0, which
        // TryEnableProjector treats as bounds not ready.
        if (obj.IsNotNull())
        {
            Vector3 objExtents = obj.ColliderBounds.extents; //extents is half the size of a bounding box. So extents.magnitude doesn't give you the diagonal of a box but the radius of a box around the object.
            objExtents.Scale(obj.GetRegularScale());

            return objExtents.magnitude;
        }

        return 0;
    }

    /// <summary>
    /// Runs before every camera's render but acts only for the build camera. It swaps the build
    /// camera's view matrix for the shadow camera's, loads the shadow camera's projection, clears
    /// the texture to white, and draws the standard pass and then the world scale pass. It then
    /// restores the GL matrix, the build camera's view matrix and the active render target, so the
    /// build camera's own render that follows uses its own view and target.
    /// </summary>
    private void OnPreRenderCallback(Camera cam)
    {
        if (cam != _buildCam)
        {
            return;
        }
        
        if (!_waitingForBoundsSetup && !_renderers.IsEmpty() && _renderTexture.IsNotNull() && _silhouetteMaterial.IsNotNull())
        {
            RenderTexture oldRenderTexture = RenderTexture.active;
            
            cam.worldToCameraMatrix = _camera.worldToCameraMatrix;
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.LoadProjectionMatrix(_camera.projectionMatrix);

            Graphics.SetRenderTarget(_renderTexture);
            GL.Clear(true, true, new Color(1.0f, 1.0f, 1.0f, 1.0f));

            _renderers.DrawMeshesNow(_ShaderPassStandard, _silhouetteMaterial);
            _renderers.DrawMeshesNow(_ShaderPassManualWorldScale, _silhouetteMaterial);
            
            GL.PopMatrix();
            cam.ResetWorldToCameraMatrix();
            RenderTexture.active = oldRenderTexture;
        }
    }
}
