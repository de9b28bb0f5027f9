/*
 * Plays a distortion ripple on a renderer. PlayRipple stores the impact point and starts a fade.
 * Update then lowers "_Intensity" each frame from a maximum toward a minimum until it falls to a
 * cut-off, where it snaps to the minimum and stops.
 */
using FG.Common;
using Levels.Obstacles;
using UnityEngine;

public class GravityZoneEnterRipple : FGBehaviour
{
    private const string IntensityPropertyName = "_Intensity";
    private const string ImpactPointPropertyName = "_GravityZoneImpactPoint";

    [SerializeField] private float _maxDistortIntensity = 1.6f;
    private float _minDistortIntensity = 0f;
    [SerializeField] private float _fadeFactorAmount = .5f;
    private float _currentFadeAmount = 0f;
    float _startIntensity = 0;
    private float _disableDistortThreshold = .5f;
    private bool _isLerp = false;

    [SerializeField] private Renderer _renderer;
    private MaterialPropertyBlock _materialPropertyBlock;

    /// <summary>
    /// Intensity starts at zero so nothing shows before the first ripple. The object is destroyed
    /// when there is no game client.
    /// </summary>
    void Awake()
    {
        _materialPropertyBlock = new MaterialPropertyBlock();


        _renderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetFloat(IntensityPropertyName, _startIntensity);
        _renderer.SetPropertyBlock(_materialPropertyBlock);


        if (!GameState.HasGameClient)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_isLerp)
        {
            IntensityChanging();
        }
    }

    /// <summary>
    /// Calling this during a fade restarts it from full intensity at the new point.
    /// </summary>
    public void PlayRipple(Vector3 position)
    {
        _isLerp = true;
        _currentFadeAmount = 0f;

        
        _renderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetVector(ImpactPointPropertyName, position);
        _renderer.SetPropertyBlock(_materialPropertyBlock);
    }

    private void IntensityChanging()
    {
        // With the defaults (1.6 to 0 at 0.5 per second), one second in gives 1.6 × (1 − 0.5) =
        // 0.8. The 0.5 cut-off is reached at a fade of 0.6875, about 1.4 seconds in.
        float lerp = Mathf.Lerp(_maxDistortIntensity, _minDistortIntensity, _currentFadeAmount);


        _renderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetFloat(IntensityPropertyName, lerp);
        _renderer.SetPropertyBlock(_materialPropertyBlock);

        // Because the fade advances after the write, the first frame always shows the full
        // maximum.
        _currentFadeAmount += _fadeFactorAmount * Time.deltaTime;

        // The fade stops at the threshold and clears the intensity to the minimum on the
        // renderer.
        if (lerp <= _disableDistortThreshold)
        {
            _isLerp = false;
            _currentFadeAmount = _minDistortIntensity;
            _materialPropertyBlock.SetFloat(IntensityPropertyName, _minDistortIntensity);
            _renderer.SetPropertyBlock(_materialPropertyBlock);
        }
    }
}
