using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI image drawn with stencil comparison NotEqual, so it shows only where the mask stencil is
/// not written.
/// </summary>
public class VfxUIMask : Image
{
    private Material _uiMaterial;

    public override Material materialForRendering
    {
        get
        {
            // The material is created on the first access of this property and kept.
            if (_uiMaterial == null)
            {
                _uiMaterial = new Material(base.materialForRendering);
                _uiMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            }
            return _uiMaterial;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Destroy(_uiMaterial);
    }
}
