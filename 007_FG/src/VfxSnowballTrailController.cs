/*
 * Scales a snow trail's particle systems to a given size and switches its smoke on and off. Awake
 * caches the module handles, and writing through them changes the live systems. So
 * SetTrailVfxProperties and IsEmitting only work after Awake has run.
 */
using UnityEngine;

public class VfxSnowballTrailController : MonoBehaviour
{
    [SerializeField] private float _snowBitsRadiusScaleFactor = 1f;
    [SerializeField] private float _snowBitsRateScaleFactor = 2f;
    [SerializeField] private float _snowBitsRateMax = 6f;
    
    [SerializeField] private float _snowBitsGroundStartSizeScaleFactor = 4f;
    [SerializeField] private float _smokeParentStartSizeScaleFactor = 16f;
    
    [SerializeField] private ParticleSystem _snowBitsGround;
    [SerializeField] private ParticleSystem _snowBits;
    [SerializeField] private ParticleSystem _smokeParent;

    private ParticleSystem.ShapeModule _snowBitsShape;
    private ParticleSystem.EmissionModule _snowBitsEmission;
    
    private ParticleSystem.MainModule _snowBitsGroundMain;
    private ParticleSystem.MainModule _smokeParentMain;
    
    private bool _isEmitting = true;

    private void Awake()
    {
        _snowBitsShape = _snowBits.shape;
        _snowBitsEmission = _snowBits.emission;
        _snowBitsGroundMain = _snowBitsGround.main;
        _smokeParentMain = _smokeParent.main;
    }

    public void SetTrailVfxProperties(float scale)
    {
        _snowBitsShape.radius = scale * _snowBitsRadiusScaleFactor;
        // The rate is clamped to 0 to 6. For example, scale 2 gives 4 per unit distance, and scale
        // 5 would give 10 but is capped at 6.
        _snowBitsEmission.rateOverDistanceMultiplier =
            Mathf.Clamp(scale * _snowBitsRateScaleFactor, 0f, _snowBitsRateMax);
        _snowBitsGroundMain.startSizeMultiplier = _snowBitsGroundStartSizeScaleFactor * scale;
        _smokeParentMain.startSizeMultiplier = _smokeParentStartSizeScaleFactor * scale;
    }

    public bool IsEmitting
    {
        get => _isEmitting;
        set
        {
            // Repeated writes of the same value do nothing, so calling this every frame does not
            // restart the smoke.
            if (_isEmitting == value)
                return;

            _isEmitting = value;
            
            if (_isEmitting)
                _smokeParent.Play();
            else
                _smokeParent.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
