/*
 * On wake, sets _EmissionColor on the referenced renderer to the serialized button colour through
 * a property block, or logs an error when no renderer is set.
 */
using UnityEngine;

public class VFXButtonColorControl : MonoBehaviour
{
    [SerializeField] Renderer _objectWithMaterial;
    [SerializeField] Color _buttonColor;

    private MaterialPropertyBlock _mpb;
    private void Awake()
    {
        _mpb = new MaterialPropertyBlock();
        if (_objectWithMaterial != null)
        {
            // Reading the current block first keeps any other per-renderer overrides when the
            // block is written back.
            _objectWithMaterial.GetPropertyBlock(_mpb);
            _mpb.SetColor("_EmissionColor", _buttonColor);
            _objectWithMaterial.SetPropertyBlock(_mpb);
        }
        else
        {
            Debug.LogError("[VFXButtonColorControl] Renderer reference on " + this.gameObject.name + " is null");
        }
    }
}
