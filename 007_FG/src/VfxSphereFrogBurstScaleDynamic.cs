/*
 * Scales a burst effect's emitter radii and edge-ring size by a factor applied on top of their
 * authored values. Awake replaces the serialized default fields with the values read from the
 * particle systems. SetScale then multiplies those values by _scaleFactorMultiply times the
 * requested factor.
 */
using FG.Common;
using UnityEngine;

public class VfxSphereFrogBurstScaleDynamic : FGBehaviour
{

    [SerializeField] private ParticleSystem _sphereBits;
    [SerializeField] private ParticleSystem _edgeRing;
    [SerializeField] private ParticleSystem _vfxBubblesLarge;
    [SerializeField] private ParticleSystem _vfxBubblesSmall;

    [SerializeField] private float _scaleFactorMultiply = 1f;
    /// <summary>
    /// The last applied factor. It starts at 1, matching the authored sizes, so a first call whose
    /// product is 1 changes nothing.
    /// </summary>
    private float _scaleFactor = 1f;

    [SerializeField] private float _sphereBitsDefaultShapeScale = 3.97f;
    [SerializeField] private float _edgeRingDefaultScale = 1.15f;
    [SerializeField] private float _vfxBubblesLargeDefaultShapeScale = 3.53f;
    [SerializeField] private float _vfxBubblesSmallDefaultShapeScale = 3.53f;

    private void Awake()
    {
        _sphereBitsDefaultShapeScale = _sphereBits.shape.radius;
        _edgeRingDefaultScale = _edgeRing.startSize;
        _vfxBubblesLargeDefaultShapeScale = _vfxBubblesLarge.shape.radius;
        _vfxBubblesSmallDefaultShapeScale = _vfxBubblesSmall.shape.radius;
    }

    public void SetScale(float scaleFactor)
    {
        var scale = _scaleFactorMultiply * scaleFactor;
        
        // Skips the module writes when the product equals the last applied value.
        if (_scaleFactor.Equals(scale))
        {
            return;
        }
        
        _scaleFactor = scale;

        ParticleSystem.ShapeModule shapeSphereBits = _sphereBits.shape;
        // For example, a multiplier of 1 with a scaleFactor of 2 doubles the radius captured in
        // Awake.
        shapeSphereBits.radius = _scaleFactor * _sphereBitsDefaultShapeScale;

        ParticleSystem.MainModule mainEdgeRing = _edgeRing.main;
        mainEdgeRing.startSize = _scaleFactor * _edgeRingDefaultScale;

        ParticleSystem.ShapeModule shapeBubblesLarge = _vfxBubblesLarge.shape;
        shapeBubblesLarge.radius = _scaleFactor * _vfxBubblesLargeDefaultShapeScale;

        ParticleSystem.ShapeModule shapeBubblesSmall = _vfxBubblesSmall.shape;
        shapeBubblesSmall.radius = _scaleFactor * _vfxBubblesSmallDefaultShapeScale;
    }
}
