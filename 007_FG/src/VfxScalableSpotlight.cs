/*
 * Sizes a spotlight effect made of several particle systems and a tube renderer to a given radius.
 * SetRadius is the single entry point. It scales emitter shapes and emission rates linearly with
 * the radius, fades the projector beams in and the rings out as the radius grows, and writes
 * radius-scaled tiling and rim power into the renderer's property block. Awake removes the whole
 * object when no game client exists.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class VfxScalableSpotlight : FGBehaviour
{
    /// <summary>
    /// Radius at which the rings become fully transparent.
    /// </summary>
    private const float _ringsOpacityScaleThreshold = 25f;

    [Header("Art Adjustments")] [Range(0f, 60f)] [SerializeField] [Tooltip("Default of 12 is good, unless needs adjustment")]
    private float _lightBurstsAmount = 12f;

    [Range(0f, 200f)] [Tooltip("Default of 40 is good, unless needs adjustment")] [SerializeField]
    private float _sparklesSmallAmount = 40f;

    [Range(0f, 8f)] [Tooltip("Default of 1.6 is good, unless needs adjustment")] [SerializeField]
    private float _sparklesLargeAmount = 1.6f;

    [SerializeField] private float _VelocityRingsAmount = 0.4f;
    [SerializeField] private float _VelocityRingsAmountDivided = 0.25f;
    [SerializeField] private float _pulsePatternTileX = 0.4f;
    [SerializeField] private float _pulsePatternTileY = 0.4f;
    [SerializeField] private float _fresnelRimPowerOfTube = 1.4f;
    [SerializeField] private float _projectorBeamOpacityLerpOffset = 3f;
    [SerializeField] private float _projectorRayOpacityScaleThreshold = 2.5f;

    [SerializeField] private ParticleSystem _vfxProjectorBeam1;
    [SerializeField] private ParticleSystem _vfxProjectorBeam2;
    [SerializeField] private ParticleSystem _vfxProjectorBeam3;
    [SerializeField] private ParticleSystem _vfxCoreBeam;
    [SerializeField] private ParticleSystem _vfxLightBurstsBottom;
    [SerializeField] private ParticleSystem _vfxSparklesLarge;
    [SerializeField] private ParticleSystem _vfxSparklesSmall;
    [SerializeField] private ParticleSystem _vfxRings;

    [SerializeField] private Renderer _renderer;
    [SerializeField] private Transform _projectorMesh;

    private Color _opaqueWhite = new Color(1f, 1f, 1f, 1f);
    private Color _transparentWhite = new Color(1f, 1f, 1f, 0f);

    private MaterialPropertyBlock _propertyBlock;

    private void Awake()
    {
        _propertyBlock = new MaterialPropertyBlock();

        // Without a game client the whole GameObject is destroyed, not just this component.
        if (!GameState.HasGameClient)
            Destroy(gameObject);
    }

    public void SetRadius(float radius)
    {
        _vfxCoreBeam.transform.localScale = new Vector3(radius, _vfxCoreBeam.transform.localScale.y, radius);

        var shapeModBottom = _vfxLightBurstsBottom.shape;
        shapeModBottom.scale = new Vector3(radius, shapeModBottom.scale.y, radius);

        // This step sets the shape of _vfxSparklesLarge, and the next one sets the shape of
        // _vfxSparklesSmall.
        var shapeModSparkleSmall = _vfxSparklesLarge.shape;
        shapeModSparkleSmall.scale = new Vector3(radius, shapeModSparkleSmall.scale.y, radius);

        var shapeModSparkleLarge = _vfxSparklesSmall.shape;
        shapeModSparkleLarge.scale = new Vector3(radius, shapeModSparkleLarge.scale.y, radius);

        var rateOverTimeBottom = _vfxLightBurstsBottom.emission;
        // Emission grows linearly. For example, radius 2 with the default 12 gives 24 light bursts
        // per second.
        rateOverTimeBottom.rateOverTimeMultiplier = _lightBurstsAmount * radius;

        var rateOverTimeSparkleSmall = _vfxSparklesSmall.emission;
        rateOverTimeSparkleSmall.rateOverTimeMultiplier = _sparklesSmallAmount * radius;

        var rateOverTimeSparkleLarge = _vfxSparklesLarge.emission;
        rateOverTimeSparkleLarge.rateOverTimeMultiplier = _sparklesLargeAmount * radius;

        var projector1MainColor = _vfxProjectorBeam1.main;

        // Color.Lerp clamps t to 0 to 1. With the defaults, t = radius / 2.5 - 3, so the beams are
        // invisible up to radius 7.5 and fully opaque from radius 10 (radius 8.75 gives half
        // alpha).
        projector1MainColor.startColor = Color.Lerp(_transparentWhite, _opaqueWhite,
            radius / _projectorRayOpacityScaleThreshold - _projectorBeamOpacityLerpOffset);

        var projector2MainColor = _vfxProjectorBeam2.main;

        projector2MainColor.startColor = Color.Lerp(_transparentWhite, _opaqueWhite,
            radius / _projectorRayOpacityScaleThreshold - _projectorBeamOpacityLerpOffset);

        var projector3MainColor = _vfxProjectorBeam3.main;

        projector3MainColor.startColor = Color.Lerp(_transparentWhite, _opaqueWhite,
            radius / _projectorRayOpacityScaleThreshold - _projectorBeamOpacityLerpOffset);

        var ringsMainColor = _vfxRings.main;

        // Alpha falls as 1 - radius / 25. For example, radius 5 gives alpha 0.8, and radius 25 or
        // more is fully transparent.
        ringsMainColor.startColor = Color.Lerp(_opaqueWhite, _transparentWhite, radius / _ringsOpacityScaleThreshold);

        var ringsVelocityModule = _vfxRings.velocityOverLifetime;

        // The speed shrinks as the radius grows: with the defaults, radius 1 gives 0.25 / 0.4 =
        // 0.625. The radius must be non-zero, because at 0 the float division gives infinity.
        ringsVelocityModule.zMultiplier = _VelocityRingsAmountDivided / (radius * _VelocityRingsAmount);

        // Existing overrides are read back so only these three values change.
        _renderer.GetPropertyBlock(_propertyBlock);
        _propertyBlock.SetFloat("_PulsePatternTileX", radius * _pulsePatternTileX);
        _propertyBlock.SetFloat("_PulsePatternTileY", radius * _pulsePatternTileY);
        _propertyBlock.SetFloat("_RimPower", radius * _fresnelRimPowerOfTube);
        _renderer.SetPropertyBlock(_propertyBlock);
    }
}
