/*
 * Keeps a goop surface's collider, slime visual and two drain meshes in step with the drawable's
 * size and tilt, writing shader values through one shared MaterialPropertyBlock. Initialize must
 * run first, because it creates _pb, which OnObjectTilted, ScaleSecondaryColliders and
 * SetGoopScrollSpeed all use to read and write each renderer's properties. OnObjectTilted turns
 * each drain on or off from the placed object's x and z Euler angles. ScaleSecondaryColliders
 * later reads the X drain's active state to decide whether to shift the Z drain's scale by half a
 * unit. The scroll speed comes from this object's up vector.
 */
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

[RequireComponent(typeof(LevelEditorDrawableData))]
public class LevelEditorDrawableGoopSurface : MonoBehaviour, ILevelEditorDrawableSurface, ILevelEditorOnlyComponent
{
    /// <summary>
    /// Amount by which the collider's x and z size are reduced in magnitude relative to the new
    /// drawable size.
    /// </summary>
    [SerializeField]
    private float _colliderSizePadding = 0.15f;

    [SerializeField] [LevelEditorHelpBoxMessageAttribute("This component relies on there being a LevelEditorDrawableData present at the same point in the hierarchy",
             LevelEditorMessageBoxType.Info)]
    private GameObject _goopSlimeVisualObject;
    [SerializeField] private GameObject _goopDrainObjectX;
    [SerializeField] private GameObject _goopDrainObjectZ;

    [SerializeField] private BoxCollider _goopCollider;
    [SerializeField] private MeshRenderer _goopVisualRenderer;
    [SerializeField] private MeshRenderer _goopDrainRendererX;
    [SerializeField] private MeshRenderer _goopDrainRendererZ;
    [SerializeField] private MeshFilter _goopXMeshFilter;
    [SerializeField] private MeshFilter _goopZMeshFilter;

    /// <summary>
    /// When false, the drain renderers and mesh filters are not needed for ComponentsValid to pass;
    /// the collider is always needed.
    /// </summary>
    [SerializeField] private bool _requireVisualComponents = true;
    [SerializeField] private bool _changeGoopScrollSpeed = true;

    [SerializeField] private float _maxGoopSpeed = 0.25f;

    /// <summary>
    /// A single block reused for three renderers, so each use reads the target renderer's current
    /// values into it first.
    /// </summary>
    private MaterialPropertyBlock _pb;

    public bool ComponentsValid()
    {
        return ((_goopDrainRendererX.IsNotNull() && _goopXMeshFilter.IsNotNull() &&
            _goopDrainRendererZ.IsNotNull() && _goopZMeshFilter.IsNotNull()) || !_requireVisualComponents) && _goopCollider.IsNotNull();
    }

    public void Initialize(LevelEditorPlaceableObject lepo)
    {
        _pb = new MaterialPropertyBlock();
        SetGoopScrollSpeed();
    }

    /// <summary>
    /// Updates the shared mesh bounds
    /// </summary>
    public void UpdateSharedMeshbounds(Vector3 newSize)
    {
        // Update local mesh bounds to see if they exceed the initial drawable mesh on the main x & z axes
        if (_goopXMeshFilter.IsNotNull())
        {
            // Only x and z can grow, because Max keeps the larger of the new and existing sizes; y
            // and the centre stay the same. The change is made on the shared mesh asset, so it
            // affects every renderer that uses that mesh.
            Bounds bounds = _goopXMeshFilter.sharedMesh.bounds;
            _goopXMeshFilter.sharedMesh.bounds = new Bounds(bounds.center,
                                new Vector3(Mathf.Max(newSize.x, bounds.size.x),
                                bounds.size.y,
                                Mathf.Max(newSize.z, bounds.size.z)));
        }

        if (_goopZMeshFilter.IsNotNull())
        {
            Bounds bounds = _goopZMeshFilter.sharedMesh.bounds;
            _goopZMeshFilter.sharedMesh.bounds = new Bounds(bounds.center,
                                new Vector3(Mathf.Max(newSize.x, bounds.size.x),
                                bounds.size.y,
                                Mathf.Max(newSize.z, bounds.size.z)));
        }
    }

    public void OnObjectTilted(LevelEditorPlaceableObject lepo, Vector3 shaderScale)
    {
        if (lepo.IsNotNull() && _goopDrainObjectX.IsNotNull() && _goopDrainObjectZ.IsNotNull())
        {
            Vector3 rotation = lepo.transform.localEulerAngles;

            // Uses the local Euler angle, which Unity reports from 0 to 360, so a small negative
            // tilt such as -0.5 reads as 359.5 and counts as tilted.
            bool isTiltedXAxis = Mathf.Abs(rotation.x % 360) > 1f;
            _goopDrainObjectX.SetActive(isTiltedXAxis);

            if (Mathf.Abs(rotation.z % 360) > 1f)
            {
                _goopDrainRendererZ.GetPropertyBlock(_pb);
                if (isTiltedXAxis) 
                    shaderScale.z += shaderScale.z < 0 ? .5f : -0.5f;
                _pb.SetFloat(LevelEditorDrawableData.AlbedoU, shaderScale.z);
                // The Z drain gets x and z swapped in WorldScale compared with the X drain.
                _pb.SetVector(LevelEditorDrawableData.WorldScale, new Vector3(shaderScale.z, 1f, shaderScale.x));
                _goopDrainRendererZ.SetPropertyBlock(_pb);

                _goopDrainObjectZ.SetActive(true);
            }
            else
            {
                _goopDrainObjectZ.SetActive(false);
            }

            // Re-run here because tilting changes transform.up, which sets the speed.
            SetGoopScrollSpeed();
        }
    }

    /// <summary>
    /// Scales the goop colliders to be slightly larger, and push onto drain object
    /// </summary>
    public void ScaleSecondaryColliders(Vector3 newSize, Vector3 shaderScale)
    {
        if (_goopCollider.IsNotNull())
        {
            // Takes the padding off the magnitude and keeps the sign, for example 10 becomes 9.85
            // and -10 becomes -9.85.
            _goopCollider.size = new Vector3(newSize.x - (newSize.x < 0f ? -_colliderSizePadding : _colliderSizePadding), _goopCollider.size.y,
                                                                                newSize.z - (newSize.z < 0f ? -_colliderSizePadding : _colliderSizePadding));
        }

        if (_goopSlimeVisualObject.IsNotNull())
        {
            // The slime visual's x and z scale is one tenth of the new size, for example 20 gives
            // 2, and its y scale is kept.
            _goopSlimeVisualObject.transform.localScale = new Vector3(newSize.x * 0.1f, _goopSlimeVisualObject.transform.localScale.y, newSize.z * 0.1f);
        }

        if (_goopDrainRendererX.IsNotNull())
        {
            _goopDrainRendererX.GetPropertyBlock(_pb);
            _pb.SetVector(LevelEditorDrawableData.WorldScale, new Vector3(shaderScale.x, 1f, shaderScale.z));
            _pb.SetFloat(LevelEditorDrawableData.AlbedoU, shaderScale.x);
            _goopDrainRendererX.SetPropertyBlock(_pb);
        }

        if (_goopDrainRendererZ.IsNotNull())
        {
            _goopDrainRendererZ.GetPropertyBlock(_pb);
            // Depends on the X drain state set by OnObjectTilted, so calling OnObjectTilted first
            // keeps this half-unit shift consistent with the current tilt.
            if (_goopDrainObjectX.activeSelf) 
                shaderScale.z = (shaderScale.z < 0f) ? (shaderScale.z + .5f) : (shaderScale.z - 0.5f);
            _pb.SetVector(LevelEditorDrawableData.WorldScale, new Vector3(shaderScale.z, 1f, shaderScale.x));
            _pb.SetFloat(LevelEditorDrawableData.AlbedoU, shaderScale.z);
            _goopDrainRendererZ.SetPropertyBlock(_pb);
        }
    }

    /// <summary>
    /// Uses the Forward Vector of the goop object to set the speeds of the goop and the material bubbling speed values
    /// </summary>
    private void SetGoopScrollSpeed()
    {
        if (_changeGoopScrollSpeed && _goopVisualRenderer.IsNotNull())
        {
            _goopVisualRenderer.GetPropertyBlock(_pb);

            // Converts each horizontal component of the up vector, from -1 to 1, into a speed
            // between -_maxGoopSpeed and _maxGoopSpeed.
            float xSpeed = transform.up.x.Remap(-1f, 1f, -_maxGoopSpeed, _maxGoopSpeed);
            float zSpeed = transform.up.z.Remap(-1f, 1f, -_maxGoopSpeed, _maxGoopSpeed);

            // Only x and y carry speeds; the last two components are fixed at 0.5.
            _pb.SetVector(LevelEditorDrawableData.GoopSpeed, new Vector4(xSpeed, zSpeed, 0.5f, 0.5f));

            _goopVisualRenderer.SetPropertyBlock(_pb);
        }
    }

    public float GetTopMagnetismOffset()
    {
        // The goop surface adds no top offset for magnetism.
        return 0f;
    }

    /// <summary>
    /// The goop surface ignores the unseparated size.
    /// </summary>
    public void SetUnseparatedSize(Vector3 unseparatedSize)
    {
        
    }
}
