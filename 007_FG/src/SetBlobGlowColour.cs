/*
 * At start, tints this object's mesh renderer by setting _Color in a property block, leaving the
 * shared material unchanged.
 */
using UnityEngine;

public class SetBlobGlowColour : MonoBehaviour
{
    private MaterialPropertyBlock _propertyBlock;
    private Renderer _renderer;

    public Color color;
    void Start()
 
    {
        _renderer = GetComponent<MeshRenderer>();

        if (_propertyBlock == null)
        {
            _propertyBlock = new MaterialPropertyBlock();
        }

        // Applied once in Start, so later changes to color have no effect.
        _propertyBlock.SetColor("_Color", color);

        _renderer.SetPropertyBlock(_propertyBlock);
    }
}
