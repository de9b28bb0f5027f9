using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI image drawn with stencil comparison NotEqual, so it shows only where the mask stencil is
/// not written.
/// </summary>
public class VfxUIMask : Image
{
    public override Material materialForRendering
    {
        get
        {
            // A new material is created on every access of this property.
            Material _uiMaterial = new Material(base.materialForRendering);
            _uiMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            return _uiMaterial;
        }
    }
}
