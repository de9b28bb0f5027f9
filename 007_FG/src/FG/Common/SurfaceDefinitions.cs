/*
 * Defines the surface tuning data. A SurfaceDefinitions asset, created from the editor's Create
 * menu, holds a fallback SurfaceModifier and a list of others. Each SurfaceModifier groups a
 * physics material, visual animation scalers, VFX pool references, movement and slide multipliers,
 * nested rolling-ball settings and an audio material type. The classes only hold serialized
 * values; the Range attributes bound the inspector sliders but not values assigned from code.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    [CreateAssetMenu(fileName = "SurfaceDefinitions", menuName = "Fall Guys/SurfaceDefinitions", order = 2)]
    public class SurfaceDefinitions : ScriptableObject
    {
        [Tooltip("Default used when a unique entry is not found.")]
        public SurfaceModifier DefaultSurfaceModifier;
        public List<SurfaceModifier> SurfaceModifiers;
    }

    [System.Serializable]
    public class SurfaceModifierRollingBallData
    {
        /// <summary>
        /// Starts at 1, matching the default of the movement multipliers in SurfaceModifier.
        /// </summary>
        public float RollingBallSpeedModifier = 1;
        public bool ShouldBounce = true;

        public bool PlayRollingVFX = false;
        public Vector3 VFXPositionOffset = Vector3.zero;
        public Vector3 VFXRotationOffset = new Vector3(0, 0.4f, 0.2f);
    }

    [System.Serializable]
    public class SurfaceModifier
    {
        /// <summary>
        /// The visual curve modifiers below have no initialiser and so start at 0, unlike the
        /// movement multipliers, which start at 1.
        /// </summary>
        public PhysicMaterial PhysicMaterial;
        
        [Header("These Values are purely for the visual animation behaviour.")]
        [Range(0f, 1f)]
        public float VisualVelocityCurveModifier;
        [Range(0f, 1f)]
        public float VisualAccelerationCurveModifier;
        [Range(0f, 1f)]
        [Tooltip("The amount of gravity applied when stood on slopes")]
        [Space]
        public float SlopeGravityProportion;

        [Header("VFX pool references")]
        public VfxPoolData FootstepVFXPoolData;
        public VfxPoolData CollisionVFXPoolData;
        public VfxPoolData ContinuousVFXPoolData;

        [Header("These Values modify movement behaviour - both set to 1 being default.")]
        [Range(0f, 1f)]
        public float VelocityCurveModifier = 1f;
        [Range(0f, 1f)]
        public float AccelerationCurveModifier = 1f;
        /// <summary>
        /// Dive force may be set up to twice its default of 1.
        /// </summary>
        [Range(0f, 2f)]
        public float DiveForceModifier = 1f;
        /// <summary>
        /// The range starts at 1, so in the inspector this value can only keep or raise the
        /// default. It is paired with a max-angle field that is editable from 1 to 60 and defaults
        /// to 45.
        /// </summary>
        [Range(1f, 4f)]
        public float DownhillSpeedModifier = 1f;
        [Range(1f, 60f)]
        public float DownhillSpeedModifierMaxAngle = 45f;
        /// <summary>
        /// Limited to 0..1, so in the inspector it can only keep or lower its default of 1.
        /// </summary>
        [Range(0f, 1f)]
        public float MaxSpeedModifier = 1f;
        [Tooltip("Min slope angle for the fall guy to be able to slide on it")]
        [Range(0f, 90f)]
        public float MinSlideSlopeIncline = 15;
        [Tooltip("Should this surface override the angle check via minSlideSlopeIncline?")]
        public bool ShouldOverrideSlideAngleCheck = false;

        [Space]
        [Header("These values modify movement behaviour when Dive Sliding")]
        [Tooltip("Does this surface support sliding on it?")]
        public bool SupportSliding;
        [Space]
        [Tooltip("Wether we play VFX for this specific material when sliding")]
        public bool PlaySlidingVFX;
        [Tooltip("Continuous vfx when sliding")]
        public VfxPoolData SplashSlideVFXPoolData;
        [Tooltip("Continuous vfx when sliding")]
        public VfxPoolData ContinuousSlideVFXPoolData;
        [Tooltip("Multiply the character velocity during sliding")]
        [Range(0f, 4f)]
        public float SlideVelocityModifier = 1f;
        [Range(0f, 4f)]
        [Tooltip("Multiply the character turning velocity during sliding")]
        public float SlideTurningVelocityModifier = 1f;
        [Tooltip("Offset from the character position to place the sliding particles for this surface")]
        public Vector3 SlidingVfxPositionOffset = new Vector3(0, 1, -1.3f);
        [Tooltip("Offset from the character position to place the sliding particles for this surface")]
        public Vector3 SlidingVfxRotationOffset = new Vector3(-90, 0, 0);

        [Space]
        [Header("Frictionless Movement Animation")]
        [Tooltip("When enabled the players movement animation runs independently from the characters velocity. I.e. Enabled when on less than perfect friction surfaces.")]
        public bool AllowFrictionlessMovementAnimation;

        [Space]
        [Header("These values modify movement behaviour when Rolling Ball")]
        public SurfaceModifierRollingBallData RollingBallData = new SurfaceModifierRollingBallData();

        [Tooltip("When enabled, the particle effect from the ContinuousVFXPool will play until the player looses contact with the surface")]
        public bool PlayContinuousVFX;

        public bool AlignCollisionVFXWithSurfaceNormal = false;
        [Space]
        public AudioConsts.AudioMaterialType DefaultAudioMaterial = AudioConsts.AudioMaterialType.Soft;
    }
}
