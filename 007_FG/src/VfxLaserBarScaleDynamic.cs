using UnityEngine;

/// <summary>
/// VFX scaling and reference control for LaserBar. All references need to be set for the scaling to work properly
/// </summary>
[ExecuteInEditMode]
public class VfxLaserBarScaleDynamic : MonoBehaviour
{
    // VFX scaling factor
    [SerializeField, Range(1, 3)] private float _scaleLength;
    /// <summary>
    /// X and Z never change from 1; only Y follows the requested length.
    /// </summary>
    private float _scaleY = 1f;
    private float _scaleXZ = 1f;

    // References to all particle systems
    [SerializeField] private ParticleSystem _Squiggle1;
    [SerializeField] private ParticleSystem _Squiggle2;
    [SerializeField] private ParticleSystem _Squiggle3;
    [SerializeField] private ParticleSystem _Squiggle4;
    [SerializeField] private ParticleSystem _BitsExplode;
    [SerializeField] private ParticleSystem _BarGlowBright;

    // VFX activation on clientside
    public void SetVfxActive(bool enabled)
    {
        if (enabled)
        {
            _Squiggle1.Play();
            _Squiggle2.Play();
            _Squiggle3.Play();
            _Squiggle4.Play();
            _BitsExplode.Play();
            _BarGlowBright.Play();
        }
        else
        {
            _Squiggle1.Stop();
            _Squiggle2.Stop();
            _Squiggle3.Stop();
            _Squiggle4.Stop();
            _BitsExplode.Stop();
            _BarGlowBright.Stop();
        }
    }

    // Upscaling requested vfx
    /// <param name="scaleLength">Takes already converted floats for an easy application</param>
    public void SetScale(float scaleLength)
    {
        // Values outside the inspector's 1..3 range are accepted here.
        _scaleLength = scaleLength;
        _scaleY = _scaleLength;
        _Squiggle1.transform.localScale = new Vector3(_scaleXZ, _scaleY, _scaleXZ);
        _Squiggle2.transform.localScale = new Vector3(_scaleXZ, _scaleY, _scaleXZ);
        _Squiggle3.transform.localScale = new Vector3(_scaleXZ, _scaleY, _scaleXZ);
        _Squiggle4.transform.localScale = new Vector3(_scaleXZ, _scaleY, _scaleXZ);
        _BitsExplode.transform.localScale = new Vector3(_scaleXZ, _scaleY, _scaleXZ);
        _BarGlowBright.transform.localScale = new Vector3(_scaleXZ, _scaleY, _scaleXZ);

    }
}
