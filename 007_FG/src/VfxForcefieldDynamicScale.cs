using UnityEngine;

/// <summary>
/// OLD code. Do not use.
/// </summary>
public class VfxForcefieldDynamicScale : MonoBehaviour
{
    // Material
    private Material _forcefieldMaterial; // material instance in the game
    /// <summary>
    /// Only the property block is used; _forcefieldMaterial is never assigned, so OnDestroy has
    /// nothing to release.
    /// </summary>
    private MaterialPropertyBlock _block;
    private Renderer _renderer;

    // Reference to the forcefield transform
    private Transform _colliderParent;

    void Start()
    {
        // Cache forcefield transform
        _colliderParent = transform.parent.gameObject.transform;

        // Create material property block
        _block = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();

        // Scale the object to scale over the forcefield's width and height
        _renderer.GetPropertyBlock(_block);
        // The scale is read once at start, so a later resize of the parent is not reflected.
        _block.SetFloat("_ScaleObject_X", _colliderParent.localScale.x);
        _block.SetFloat("_ScaleObject_Z", _colliderParent.localScale.z);
        _renderer.SetPropertyBlock(_block);
    }

    private void OnDestroy()
    {
        if (_forcefieldMaterial != null)
        {
            Destroy(_forcefieldMaterial);
            _forcefieldMaterial = null;
        }
    }
}
