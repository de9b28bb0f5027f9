/*
 * Drives the look of a gravity zone: material properties on one renderer, four projector holders
 * at its corners, and upward or downward ambient particles. MaterialLerpsStart applies a start
 * state's values directly. MaterialLerpsUpdate blends toward a given state by a 0–1 proportion.
 * The last state seen is kept so the particles swap only when the state changes. Without a game
 * client the visuals are torn down at wake, and only the projectors' colliders are kept.
 */
using FG.Common;
using Levels.Obstacles;
using System.Collections.Generic;
using UnityEngine;

public class GravityZoneVisuals : FGBehaviour
{
    [SerializeField] private Renderer _renderer;
    [Header("Art Adjustments (Changes per zone on game start)")]
    [Range(0f, 1f)]
    [SerializeField][Tooltip("Default of .028 is good, unless needs adjustment. Updates on game start")] private float _faceArrowsTileAmount;
    [Range(0f, 1f)][Tooltip("Default of .5 is good, unless needs adjustment. Updates on game start")]
    [SerializeField] private float _faceArrowsOffsetAmountX;
    [Tooltip("Default of .17 is good, unless needs adjustment. Updates on game start")] 
    [Range(0f, 1f)]
    [SerializeField] private float _faceArrowsOffsetAmountY;
    [Tooltip("Default of 1.7 is good, unless needs adjustment. Updates on game start")] 
    [SerializeField] private float _SpeedEnergy = -.15f;
    [SerializeField] private Color _ColorEnergyLow;
    [SerializeField] private Color _ColorEnergyHigh;
    [SerializeField] private Color _ColorIntersectionLow;
    [SerializeField] private Color _ColorIntersectionHigh;
    [SerializeField] private Color _colorCornerOutsideLow;
    [SerializeField] private Color _colorCornerOutsideHigh;
    [SerializeField] private GameObject[] _projectorHolders;
    /// <summary>
    /// Blend endpoints for the arrow toggles: 1 means shown and 0 means hidden.
    /// </summary>
    private float _On = 1f;
    private float _Off = 0f;
    /// <summary>
    /// Reference sizes: at a zone local scale of 20, the projector holders sit at scale 0.05, and
    /// offsets are rescaled from these values.
    /// </summary>
    private const float DefaultGravityZoneScale = 20f;
    private const float DefaultProjectorHolderScale = 0.05f;
    private const float UnscaledProjectorOffset = 0.5f;
    private const float ScaledProjectorOffset = 0.0565f;

    [SerializeField] private ParticleSystem _ambientParticlesUp;
    [SerializeField] private ParticleSystem _ambientParticlesDown;
    [SerializeField] private GameObject _loopingVFXHolder;
    [SerializeField] private VfxGravityZoneScaleDynamic AmbientUpEffectsDynamicScaleScript;
    [SerializeField] private VfxGravityZoneScaleDynamic AmbientDownEffectsDynamicScaleScript;
    [SerializeField] COMMON_GravityModifierVolume _gravityModifierVolume;

    /// <summary>
    /// The last state applied. MaterialLerpsUpdate compares against it to decide whether the
    /// particles must be swapped.
    /// </summary>
    COMMON_GravityModifierVolume.State _state;

    private float _prop;

    private MaterialPropertyBlock _propertyBlock;

    /// <summary>
    /// The property block is created once here and reused by the other methods instead of being
    /// allocated on every call.
    /// </summary>
    private void Awake()
    {
        _propertyBlock = new MaterialPropertyBlock();
        
        if(!GameState.HasGameClient)
        {
            DestroyVisuals();
        }
    }
    
    /// <summary>
    /// Keeps the projector holders the same size in the world however the zone is scaled, by
    /// dividing by the zone's scale relative to 20. For example, a local scale of 40 gives a
    /// relative scale of 2, a holder scale of 0.05 / 2 = 0.025, and a corner offset of 0.5 + 0.0565
    /// / 2 = 0.52825.
    /// </summary>
    private void CleanVisualsToScale()
    {
        Vector3 transformScale = transform.localScale;
        Vector3 relativeScale = transformScale / DefaultGravityZoneScale;

        float scaledProjectorX = DefaultProjectorHolderScale / relativeScale.x;
        float scaledProjectorY = DefaultProjectorHolderScale / relativeScale.y;
        float scaledProjectorZ = DefaultProjectorHolderScale / relativeScale.z;
        foreach (var projector in _projectorHolders)
        {
            projector.transform.localScale = new Vector3(scaledProjectorX, scaledProjectorY, scaledProjectorZ);
        }

        float scaledProjectorOffsetX = UnscaledProjectorOffset + ScaledProjectorOffset / relativeScale.x;
        float scaledProjectorOffsetY = UnscaledProjectorOffset + ScaledProjectorOffset / relativeScale.y;
        float scaledProjectorOffsetZ = UnscaledProjectorOffset + ScaledProjectorOffset / relativeScale.z;

        // Needs at least four holders. They go to the four top corners in the order (−X,−Z),
        // (+X,−Z), (+X,+Z), (−X,+Z).
        _projectorHolders[0].transform.localPosition = new Vector3(-scaledProjectorOffsetX, scaledProjectorOffsetY, -scaledProjectorOffsetZ);
        _projectorHolders[1].transform.localPosition = new Vector3( scaledProjectorOffsetX, scaledProjectorOffsetY, -scaledProjectorOffsetZ);
        _projectorHolders[2].transform.localPosition = new Vector3( scaledProjectorOffsetX, scaledProjectorOffsetY,  scaledProjectorOffsetZ);
        _projectorHolders[3].transform.localPosition = new Vector3(-scaledProjectorOffsetX, scaledProjectorOffsetY,  scaledProjectorOffsetZ);

        // Y and Z are passed swapped compared with the transform's order.
        AmbientUpEffectsDynamicScaleScript.SetScale(transform.localScale.x, transform.localScale.z, transform.localScale.y);
        AmbientDownEffectsDynamicScaleScript.SetScale(transform.localScale.x, transform.localScale.z, transform.localScale.y);
    }

    
    /// <summary>
    /// Collider children are moved out before the projectors are destroyed, so collision remains
    /// after the visuals are gone. Destroy(this) removes only this component.
    /// </summary>
    private void DestroyVisuals()
    {
        // Move each projector's child colliders to an empty for collisions
        List<Collider> colliderHolder = new List<Collider>();
        foreach (var projector in _projectorHolders)
        {
            colliderHolder.Clear();
            projector.GetComponentsInChildren<Collider>(true, colliderHolder);
            if (colliderHolder != null)
            {
                // A new sibling object named after the projector holds its colliders. SetParent
                // with true keeps their world position, rotation and scale.
                GameObject colliders = new GameObject(projector.name + "_Colliders");
                colliders.transform.parent = projector.transform.parent;
                foreach (Collider c in colliderHolder)
                {
                    c.transform.SetParent(colliders.transform, true);
                }
            }
        }

        // Destroy visuals
        foreach (var projector in _projectorHolders)
        {
            Destroy(projector);
        }
        Destroy(_loopingVFXHolder);

        Destroy(this);
    }
    
    /// <summary>
    /// Applies the start state's material values and particles directly, then records it as the
    /// current state.
    /// </summary>
    public void MaterialLerpsStart(COMMON_GravityModifierVolume.State gravityZoneStateStart)
    {
        SetMaterialValues(gravityZoneStateStart);
        SwapDecalsOut(gravityZoneStateStart);
        _state = gravityZoneStateStart;
    }

    /// <summary>
    /// At proportion 0 each blended property shows the opposite state's value, and at 1 it shows
    /// the given state's value, which matches what SetMaterialValues sets. For example, state High
    /// at 0.25 gives _UpArrowOn = Lerp(1, 0, 0.25) = 0.75. The parameter hides the _prop field.
    /// </summary>
    public void MaterialLerpsUpdate(COMMON_GravityModifierVolume.State gravityZoneStateUpdate, float _prop)
    {

        _renderer.GetPropertyBlock(_propertyBlock);

        float upArrowOn = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _Off : _On;
        float upArrowOff = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _On : _Off;
        _propertyBlock.SetFloat("_UpArrowOn", Mathf.Lerp(upArrowOn, upArrowOff, _prop));

        float downArrowOn = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _On : _Off;
        float downArrowOff = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _Off : _On;
        _propertyBlock.SetFloat("_DownArrowOn", Mathf.Lerp(downArrowOn, downArrowOff, _prop));

        // The blend weight here is 0, so the scroll speed takes the given state's value at once:
        // _SpeedEnergy for Low, and its negation otherwise.
        float scrollSpeedLow = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _SpeedEnergy : (-1 * _SpeedEnergy);
        float scrollSpeedHigh = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? (-1 * _SpeedEnergy) : _SpeedEnergy;
        _propertyBlock.SetFloat("_NoiseScrollSpeedY1", Mathf.Lerp(scrollSpeedLow, scrollSpeedHigh, 0));

        Color energyColorLow = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _ColorEnergyHigh : _ColorEnergyLow;
        Color energyColorHigh = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _ColorEnergyLow : _ColorEnergyHigh;
        _propertyBlock.SetColor("_CornerColorInside", Color.Lerp(energyColorLow, energyColorHigh, _prop));

        Color cornerColorOutsideHigh = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _colorCornerOutsideHigh : _colorCornerOutsideLow;
        Color cornerColorOutsideLow = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _colorCornerOutsideLow : _colorCornerOutsideHigh;
        _propertyBlock.SetColor("_CornerColorOutside", Color.Lerp(cornerColorOutsideHigh, cornerColorOutsideLow, _prop));

        Color intersectionColorLow = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _ColorIntersectionHigh : _ColorIntersectionLow;
        Color intersectionColorHigh = (gravityZoneStateUpdate == COMMON_GravityModifierVolume.State.Low) ? _ColorIntersectionLow : _ColorIntersectionHigh;
        _propertyBlock.SetColor("_ColorIntersection", Color.Lerp(intersectionColorLow, intersectionColorHigh, _prop));

        // The face uses the same blended colour as the intersection.
        _propertyBlock.SetColor("_FaceColor", Color.Lerp(intersectionColorLow, intersectionColorHigh, _prop));

        _renderer.SetPropertyBlock(_propertyBlock);

        // Particles swap only on a state change, so calling this every frame does not keep
        // restarting them.
        if (_state != gravityZoneStateUpdate)
        {
            SwapDecalsOut(gravityZoneStateUpdate);
        }

        _state = gravityZoneStateUpdate;
    }

    /// <summary>
    /// High plays the downward particles and stops the upward ones; any other state does the
    /// reverse. The true argument applies the call to child systems too.
    /// </summary>
    private void SwapDecalsOut(COMMON_GravityModifierVolume.State gravityZoneStateForParticles)
    {
        if (gravityZoneStateForParticles == COMMON_GravityModifierVolume.State.High)
        {
            _ambientParticlesDown.Play(true);
            _ambientParticlesUp.Stop(true);
        }
        else
        {
            _ambientParticlesDown.Stop(true);
            _ambientParticlesUp.Play(true);
        }
    }

    /// <summary>
    /// Any state other than Low gets the high-side values. The arrow tiling and offsets set in the
    /// inspector are written only here.
    /// </summary>
    private void SetMaterialValues(COMMON_GravityModifierVolume.State gravityZoneStateStart = COMMON_GravityModifierVolume.State.Low)
    {
        _renderer.GetPropertyBlock(_propertyBlock);

        _propertyBlock.SetFloat("_FaceArrowsTileAmount", _faceArrowsTileAmount);
        _propertyBlock.SetFloat("_FaceArrowsOffsetAmountY", _faceArrowsOffsetAmountY);
        _propertyBlock.SetFloat("_FaceArrowsOffsetAmountX", _faceArrowsOffsetAmountX);

        float upArrowOn = (gravityZoneStateStart == COMMON_GravityModifierVolume.State.Low) ? _On : _Off;
        _propertyBlock.SetFloat("_UpArrowOn", upArrowOn);

        float downArrowOn = (gravityZoneStateStart == COMMON_GravityModifierVolume.State.Low) ? _Off : _On;
        _propertyBlock.SetFloat("_DownArrowOn", downArrowOn);

        float noiseScrollSpeedY1 = (gravityZoneStateStart == COMMON_GravityModifierVolume.State.Low) ? (_SpeedEnergy) : -1 * _SpeedEnergy;
        _propertyBlock.SetFloat("_NoiseScrollSpeedY1", noiseScrollSpeedY1);


        Color cornerColorInside = (gravityZoneStateStart == COMMON_GravityModifierVolume.State.Low) ? _ColorEnergyLow : _ColorEnergyHigh;
        _propertyBlock.SetColor("_CornerColorInside", cornerColorInside);

        Color cornerColorOutside = (gravityZoneStateStart == COMMON_GravityModifierVolume.State.Low) ? _colorCornerOutsideLow : _colorCornerOutsideHigh;
        _propertyBlock.SetColor("_CornerColorOutside", cornerColorOutside);

        Color intersectionColor = (gravityZoneStateStart == COMMON_GravityModifierVolume.State.Low) ? _ColorIntersectionLow : _ColorIntersectionHigh;
        _propertyBlock.SetColor("_ColorIntersection", intersectionColor);

        _propertyBlock.SetColor("_FaceColor", intersectionColor);


        _renderer.SetPropertyBlock(_propertyBlock);
    }
}
