/*
 * Copies a scale object's local X and Z scale into the renderer's _ScaleX and _ScaleY once in
 * Awake, so later scale changes are not picked up.
 */
using UnityEngine;

public class VFXUVScaleDynamic : MonoBehaviour
{
    [SerializeField] private Renderer _objectWithMaterial;
    [SerializeField] private GameObject _objectWithScale;

    private MaterialPropertyBlock _mpb;

    private void Awake()
    {
        _mpb = new MaterialPropertyBlock();
        _objectWithMaterial.GetPropertyBlock(_mpb);
        _mpb.SetFloat("_ScaleX", _objectWithScale.transform.localScale.x);
        _mpb.SetFloat("_ScaleY", _objectWithScale.transform.localScale.z);
        _objectWithMaterial.SetPropertyBlock(_mpb);
    }
}
