/*
 * Switches two named colour properties on one renderer between an off pair and an on pair of
 * colours through a property block. Awake applies the off pair, and SetColorOff and SetColorOn can
 * be called later to swap pairs. Every entry point first checks that the renderer and both
 * property names are set, and otherwise only logs a warning and changes nothing.
 */
using MIVAREX.Utility;
using UnityEngine;

public class VFXMaterialColorControl : MonoBehaviour
{
    [SerializeField] Renderer _objectWithMaterial;

    /// <summary>
    /// ColorUsage(true, true) shows alpha and allows HDR values, so intensities above 1 can be
    /// entered.
    /// </summary>
    [SerializeField, ColorUsage(true, true)] Color _ColorOff;
    [SerializeField, ColorUsage(true, true)] Color _ColorOn;
    /// <summary>
    /// Shader property that receives _ColorOff or _ColorOn; the second name receives _Color2Off or
    /// _Color2On.
    /// </summary>
    [SerializeField] string _shaderParameterName;
    [SerializeField, ColorUsage(true, true)] Color _Color2Off;
    [SerializeField, ColorUsage(true, true)] Color _Color2On;
    [SerializeField] string _shaderParameterName2;
    /// <summary>
    /// Created in Awake and reused by both setters, so it keeps whatever values it read from the
    /// renderer at that point.
    /// </summary>
    private MaterialPropertyBlock _mpb;
    private void Awake()
    {
        _mpb = new MaterialPropertyBlock();
        if (_objectWithMaterial == null)
        {
            GDbg.DebugLogWarning("[VFXButtonColorControl] Renderer reference on " + this.gameObject.name + " is null");
        }
        else if (string.IsNullOrEmpty(_shaderParameterName) || string.IsNullOrEmpty(_shaderParameterName2))
        {
            GDbg.DebugLogWarning("[VFXButtonColorControl] one or multiple shader parameter names are not assigned.");
        }
        else
        {
            _objectWithMaterial.GetPropertyBlock(_mpb);
            _mpb.SetColor(_shaderParameterName, _ColorOff);
            _mpb.SetColor(_shaderParameterName2, _Color2Off);
            _objectWithMaterial.SetPropertyBlock(_mpb);
        }
    }

    public void SetColorOff()
    {
        if (_objectWithMaterial == null)
        {
            GDbg.DebugLogWarning("[VFXButtonColorControl] Renderer reference on " + this.gameObject.name + " is null");
        }
        else if (string.IsNullOrEmpty(_shaderParameterName) || string.IsNullOrEmpty(_shaderParameterName2))
        {
            GDbg.DebugLogWarning("[VFXButtonColorControl] one or multiple shader parameter names are not assigned.");
        }
        else
        {
            // The renderer's block is not re-read here, so the values held in _mpb since Awake,
            // plus these two colours, replace the renderer's current block.
            _mpb.SetColor(_shaderParameterName, _ColorOff);
            _mpb.SetColor(_shaderParameterName2, _Color2Off);
            _objectWithMaterial.SetPropertyBlock(_mpb);
        }
    }

    public void SetColorOn()
    {
        if (_objectWithMaterial == null)
        {
            GDbg.DebugLogWarning("[VFXButtonColorControl] Renderer reference on " + this.gameObject.name + " is null");
        }
        else if (string.IsNullOrEmpty(_shaderParameterName) || string.IsNullOrEmpty(_shaderParameterName2))
        {
            GDbg.DebugLogWarning("[VFXButtonColorControl] one or multiple shader parameter names are not assigned.");
        }
        else
        {
            _mpb.SetColor(_shaderParameterName, _ColorOn);
            _mpb.SetColor(_shaderParameterName2, _Color2On);
            _objectWithMaterial.SetPropertyBlock(_mpb);
        }
    }
}
