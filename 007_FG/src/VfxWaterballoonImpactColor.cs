/*
 * Tints a renderer's _TintColor through a fresh property block on each call. Existing overrides
 * are read first, so they survive.
 */
using UnityEngine;

public class VfxWaterballoonImpactColor : MonoBehaviour
{
    [SerializeField] Color _balloonColor;
    [SerializeField] Renderer _balloonMaterial;

    MaterialPropertyBlock _block;

    public void SetTintColor(Color tint)
    {
        _balloonColor = tint;
        _block = new MaterialPropertyBlock();
        _balloonMaterial.GetPropertyBlock(_block);
        _block.SetColor("_TintColor", _balloonColor);
        _balloonMaterial.SetPropertyBlock(_block);
    }
}
