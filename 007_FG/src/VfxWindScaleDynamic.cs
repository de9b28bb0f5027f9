/*
 * Scales a wind particle effect along its length and width, and runs in edit mode. SetVfxActive
 * plays or stops the particle system.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VfxWindScaleDynamic : MonoBehaviour
{
    [SerializeField] private ParticleSystem _transparentSnake;
    [Range(1, 3)] [SerializeField] private float _scaleLength;
    [SerializeField] [Range(0, 3)] private float _scaleWidth;

    private float _scaleY = 10f;
    private float _scaleXZ = 7f;

    [SerializeField] private float _particleVelocityFactor = 0.2f;
    [SerializeField] private float _transparentSnakeRateWidthFactor = 15f;

    public void SetVfxActive(bool enabled)
    {
        if (enabled)
        {
            _transparentSnake.Play();
        }
        else
        {
            _transparentSnake.Stop();
        }
    }

    public void SetScale(float scaleLength, float scaleWidth)
    {
        _scaleLength = scaleLength;
        _scaleWidth = scaleWidth;
        var velocityMod = _transparentSnake.limitVelocityOverLifetime;
        // Dampening falls as the length grows: 0.2 / 2 gives 0.1. A length of 0 would divide by
        // zero.
        velocityMod.dampen = _particleVelocityFactor / _scaleLength;
        var shapeMod = _transparentSnake.shape;
        shapeMod.radius = _scaleWidth;
        var rateOverTime = _transparentSnake.emission;
        // The emission rate grows with the width: width 2 gives 30 per second, and width 0 stops
        // emission.
        rateOverTime.rateOverTimeMultiplier = _scaleWidth * _transparentSnakeRateWidthFactor;
    }
}
