using FG.Common;
using UnityEngine;

/// <summary>
/// Fits the ambient particles of a gravity zone to the size of the box, scaling shape, lifetime and
/// spawn rate.
/// </summary>
public class VfxGravityZoneScaleDynamic : FGBehaviour
{
    // VFX scaling factor
    [SerializeField] private float _scaleLength = 1f;
    [SerializeField] private float _scaleWidth = 1f;
    [SerializeField] private float _scaleHegiht = 1f;
    [SerializeField] private float _vfxAmbientParticlesScaleFactor = 1f;
    private float _scaleZ = 1f;
    private float _scaleX = 1f;
    private float _scaleY = 1f;

    // Particles
    [SerializeField] private ParticleSystem _vfxAmbientParticles;
    [SerializeField] private float _lifetimeParticleScalarStart;
    [SerializeField] private float _spawnRateParticlesStart;

    void Awake()
    {
        // References        
        _vfxAmbientParticles = GetComponent<ParticleSystem>();

        // Set up initial lifetime and spawn amount for the particles
        _lifetimeParticleScalarStart = _vfxAmbientParticles.main.startLifetimeMultiplier;
        // Base values are captured once in Awake, so repeated SetScale calls scale from the
        // originals rather than compounding.
        _spawnRateParticlesStart = _vfxAmbientParticles.emission.rateOverTimeMultiplier;
        
        // Destroy the behaviour and game object if there is no game client (a server build...)
        if (!GameState.HasGameClient)
        {
            // Destroy is deferred, so the reads above still run on a server build and need the
            // ParticleSystem.
            Destroy(gameObject);
        }
    }

    public void SetVfxActive(bool enabled)
    {
        if (enabled) {
            _vfxAmbientParticles.Play();
        }
        else
        {
            _vfxAmbientParticles.Stop();
        }
    }

    // Set the scale of each particle with the scale data received from C2S event
    public void SetScale(float scaleLength, float scaleWidth, float scaleHeight)
    {
        _scaleLength = scaleLength;
        _scaleWidth = scaleWidth;
        _scaleHegiht = scaleHeight;
        // Length maps to the shape's X, width to Y and height to Z; the shape rotation decides
        // which of these is the world axis.
        _scaleX = _scaleLength * _vfxAmbientParticlesScaleFactor;
        _scaleY = _scaleWidth * _vfxAmbientParticlesScaleFactor;
        _scaleZ = scaleHeight * _vfxAmbientParticlesScaleFactor;

        // Update the particle shapes
        var shape = _vfxAmbientParticles.shape;
        // Only 80% of the height is filled with emitters.
        shape.scale = new Vector3(_scaleX, _scaleY, _scaleZ * 0.8f);

        // Test to make particle lifetime dependent on box height
        float tallestBoxHeight = 26.74f; // FG_035_NoDecalsLayout 6_10_8
        // Lifetime scales linearly with height: a 13.37 tall box gets half the base lifetime.
        float particleLifetimeFactor = scaleHeight / tallestBoxHeight;
        var timeParticles = _vfxAmbientParticles.main;
        timeParticles.startLifetime = particleLifetimeFactor * _lifetimeParticleScalarStart;

        // Test to make rates of particle spawns dependent on box dimensions
        float xyAverage = (scaleLength + scaleWidth) / 2;
        var emission = _vfxAmbientParticles.emission;
        float smallestBoxSize = 13.35f; // FG_035_NoDecalsLayout 4_6_4
        // Spawn rate scales with the mean footprint; a box of 13.35 by 13.35 keeps the base rate,
        // and one of 26.7 by 26.7 doubles it.
        float spawnMultiplierFactor = xyAverage / smallestBoxSize;
        emission.rateOverTimeMultiplier = _spawnRateParticlesStart * spawnMultiplierFactor;
    }
}
