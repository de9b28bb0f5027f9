/*
 * Keeps a conveyor's visual floor, collider and belt material tiling in step with the drawable's
 * size, and forwards speed and scroll settings to the conveyor belt component.
 * ScaleSecondaryColliders does the work: it resizes the visual object and collider, then
 * ApplyScaleToConveyor rewrites per-material tiling and offset and sets the belt's visual scale,
 * after which the scroll scalar is recomputed from the new depth. The other surface callbacks have
 * empty bodies.
 */
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorDrawableData))]
public class LevelEditorDrawableConveyorSurface : MonoBehaviour, ILevelEditorDrawableSurface, ILevelEditorOnlyComponent
{
    #region LevelEditorOnly

    [LevelEditorHelpBoxMessage("This component relies on there being a LevelEditorDrawableData present at the same point in the hierarchy", LevelEditorMessageBoxType.Info)]

    [SerializeField]
    private GameObject _conveyorVisualFloorObject;

    [SerializeField]
    private LevelEditorCommonConveyorBelt _conveyorComponent;

    [SerializeField]
    private MeshRenderer _conveyorRenderer;

    [SerializeField]
    private BoxCollider _conveyorCollider;

    [SerializeField]
    private float _topMagnetismOffset = 0.055f;

    /// <summary>
    /// Taken off the visual floor's x and z scale toward zero, so 4 becomes 3.95 and -4 becomes
    /// -3.95.
    /// </summary>
    private const float _sizeReduction = 0.05f;
    /// <summary>
    /// Scale before the latest resize, compared with the new one to detect a flip of the z
    /// direction.
    /// </summary>
    private Vector3 _prevScale = Vector3.one;

    /// <summary>
    /// True only when all four references are assigned.
    /// </summary>
    public bool ComponentsValid()
    {
        return _conveyorVisualFloorObject.IsNotNull() && 
            _conveyorCollider.IsNotNull() &&
            _conveyorComponent.IsNotNull() &&
            _conveyorRenderer.IsNotNull();
    }
    #endregion LevelEditorOnly

    public void Initialize(LevelEditorPlaceableObject obj)
    {
       
    }
    public void UpdateSharedMeshbounds(Vector3 newSize)
    {
        
    }

    public void OnObjectTilted(LevelEditorPlaceableObject lepo, Vector3 shaderScale)
    {
        
    }

    public void ScaleSecondaryColliders(Vector3 newSize, Vector3 shaderScale)
    {
        if (_conveyorVisualFloorObject.IsNotNull() && _conveyorRenderer.IsNotNull() && _conveyorCollider.IsNotNull())
        {
            // Must be read before the assignment below, or the flip check in ApplyScaleToConveyor
            // would compare the new scale with itself.
            _prevScale = _conveyorVisualFloorObject.transform.localScale;
            _conveyorVisualFloorObject.transform.localScale = new Vector3(shaderScale.x - Mathf.Sign(shaderScale.x) * _sizeReduction, _conveyorVisualFloorObject.transform.localScale.y, shaderScale.z - Mathf.Sign(shaderScale.z) * _sizeReduction);
            // The collider takes the unreduced size on x and z and keeps its own height.
            _conveyorCollider.size = new Vector3(newSize.x, _conveyorCollider.size.y, newSize.z);

            ApplyScaleToConveyor();

            if (_conveyorComponent.IsNotNull())
            {
                // Inverse to the visual depth: a z scale of 2 gives 0.088 / 2 * 1.73595, about
                // 0.076.
                float scrollScalarValue = 0.088f / _conveyorVisualFloorObject.transform.localScale.z * 1.73595f;
                _conveyorComponent.SetVisualScrollScalar(scrollScalarValue);
            }
        }
    }

    private void ApplyScaleToConveyor()
    {
        Vector3 scale = _conveyorVisualFloorObject.transform.localScale;
        int matCount = _conveyorRenderer.sharedMaterials.Length;
        MaterialPropertyBlock block = new MaterialPropertyBlock();

        if (matCount > 0) //if multiple materials, the ones that are not belts do not have the corresponding properties..
        {
            for(int i = 0; i < matCount; i++)
            {
                // Material slots without the albedo tiling property are skipped.
                if (_conveyorRenderer.sharedMaterials[i].HasProperty(LevelEditorDrawableData.AlbedoU))
                {
                    // Reads the existing block for this slot so values not written here are kept.
                    _conveyorRenderer.GetPropertyBlock(block, i);

                    block.SetFloat(LevelEditorDrawableData.AlbedoU, 1f * Mathf.Abs(scale.x));
                    float alpha = block.GetFloat(LevelEditorDrawableData.AlbedoV);
                    // A negative product means the z scale changed sign since the previous resize;
                    // the V tiling then flips sign, otherwise it keeps the sign it had.
                    bool orientationChanged = _prevScale.z * scale.z < 0f;
                    float newAlpha = 0.6f * Mathf.Abs(scale.z) * Mathf.Sign(alpha) * (orientationChanged ? -1 : 1);
                    block.SetFloat(LevelEditorDrawableData.AlbedoV, newAlpha);
                    block.SetFloat(LevelEditorDrawableData.MetallicRoughness2U, Mathf.Abs(scale.x));
                    block.SetFloat(LevelEditorDrawableData.MetallicRoughness2V, Mathf.Abs(scale.z));
                    block.SetFloat(LevelEditorDrawableData.BumpMapU, Mathf.Abs(scale.x));
                    block.SetFloat(LevelEditorDrawableData.BumpMapV, Mathf.Abs(scale.z));
                    block.SetFloat(LevelEditorDrawableData.BumpMap2U, Mathf.Abs(scale.x));
                    block.SetFloat(LevelEditorDrawableData.BumpMap2V, Mathf.Abs(scale.z));
                    // Example: an x scale of 2 gives (0.5 - 0.25) / 2 - 0.375 = -0.25.
                    float offsetV = (0.5f - 0.125f * Mathf.Abs(scale.x)) / (1f * Mathf.Abs(scale.x)) - 0.375f;

                    block.SetFloat(LevelEditorDrawableData.OffsetV, offsetV); 

                    _conveyorRenderer.SetPropertyBlock(block, i);
                }
            }
        }
        // Negative and inverse to the depth: a z scale of 2 gives -1 / 1.2, about -0.83.
        SetConveyorVisualScale((1f / (0.6f * Mathf.Abs(scale.z) * -1f)));
    }

    public void SetVisualScrollScalar(float scalar)
    {
        if (_conveyorComponent.IsNotNull())
        {
            _conveyorComponent.SetVisualScrollScalar(scalar);
        }
    }

    public void SetConveyorSpeed(float newSpeed)
    {
        if (_conveyorComponent.IsNotNull())
        {
            _conveyorComponent.SetConveyorSpeed(newSpeed);
        }
    }

    public void SetConveyorVisualScale(float newScale)
    {
        if (_conveyorComponent.IsNotNull())
        {
            _conveyorComponent.SetConveyorVisualScale(newScale);
        }
    }

    public float GetTopMagnetismOffset()
    {
        return _topMagnetismOffset;
    }

    public void SetUnseparatedSize(Vector3 unseparatedSize)
    {
    }
}
