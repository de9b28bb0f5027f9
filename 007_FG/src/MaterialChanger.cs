/*
 * Swaps the material on a serialized MeshRenderer and can restore the one it had at Awake.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour
{
    [SerializeField] private MeshRenderer _renderer;

    private Material _originalMaterial;

    public void Awake()
    {
        if (_renderer != null)
        {
            // Reading renderer.material gives this renderer its own material instance, and
            // SetOriginalMaterial later puts that instance back.
            _originalMaterial = _renderer.material;
        }
    }

    public void ChangeMaterial(Material newMaterial)
    {
        if (newMaterial == null)
        {
            Debug.LogError("Trying to change to a null material. Check that a material is assigned in inspector.");
            return;
        }

        _renderer.material = newMaterial;
    }

    public void SetOriginalMaterial()
    {
        _renderer.material = _originalMaterial;
    }
}
