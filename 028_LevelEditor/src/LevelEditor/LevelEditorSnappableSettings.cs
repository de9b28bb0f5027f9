using System;
using JetBrains.Annotations;
using UnityEngine;
using Albenia.Framework;

namespace LevelEditor
{
    /// <summary>
    /// Set of options which control behavior of LevelEditorSnappables.  It should only be necessary to have one custom version of these settings per project.
    /// </summary>
    [CreateAssetMenu(fileName = "SnappableSettings", menuName = "Albenia/Scriptable Objects/SnappableSettings", order = 0)]
    public partial class LevelEditorSnappableSettings : UGCSingletonScriptableObject<LevelEditorSnappableSettings>
    {
        private const string _TooltipGoodEnoughAfterN = "When trying to find best snap target, how many possibilities should we consider before we stop at the next one that is \"good enough\"";
        private const string _TooltipAbandonAfterM = "When trying to find best snap target, how many possibilities should we consider before we abandon the search altogether.";

        /// <summary>
        /// Should validation be considered as part of snapping the map together
        /// </summary>
        public bool ValidateNoCollisions => _validateNoCollisions;

        [SerializeField] private bool _validateNoCollisions;

        /// <summary>
        /// Should validation be considered as part of snapping the map together
        /// </summary>
        public bool ValidateWithinMapBounds => _validateWithinMapBounds;

        [SerializeField] private bool _validateWithinMapBounds;

        /// <summary>
        /// Define LevelEditorSnappables in the tileable floor shape using LevelEditorSnappableBar instead of the default of LevelEditorSnappablePlane
        /// </summary>
        public bool UseBarsOnTileableFloors => _useBarsOnTileableFloors;

        [SerializeField] private bool _useBarsOnTileableFloors;

        /// <summary>
        /// For threshold to ignore - see LevelEditorSnappableBase.DisposerTriggerEnter/StayExit
        /// </summary>
        public float AcceptableIntersectionThreshold => _acceptableIntersectionThreshold;

        [SerializeField] private float _acceptableIntersectionThreshold = 0.1f;

        /// <summary>
        /// For threshold at which we consider the intersection to be deliberate - see LevelEditorSnappableBase.DisposerTriggerEnter/StayExit
        /// </summary>
        public float UnacceptableIntersectionThreshold => _unacceptableIntersectionThreshold;

        [SerializeField] private float _unacceptableIntersectionThreshold = 0.5f;

        /// <summary>
        /// When snapping objects together we need to leave a small gap between colliders.
        /// <br/><br/>
        /// Even if the colliders are only touching (not penetrating) we still receive OnTriggerXXX events
        /// </summary>
        public float SnapSeparation => _snapSeparation;
        /// <summary>
        /// The default is 0.025 units of gap left between colliders after a snap.
        /// </summary>
        public const float DefaultSnapSeparation = 0.025f;
        [Tooltip("When snapping objects together we need to leave a small gap between colliders.\n\nEven if the colliders are only touching (not penetrating) we still receive OnTriggerXXX events")]
        [SerializeField] private float _snapSeparation = DefaultSnapSeparation;

        /// <summary>
        /// Which gizmos/visualisations will be drawn by the LevelEditorSnappables.
        /// </summary>
        public Visualisation CurrentVisualisation { get; set; } = Visualisation.Off;

        public enum Visualisation
        {
            Off,
            Artist,
            Designer,
            Fillets
        }

        /// <summary>
        /// Should the debug shapes take into account the magnetism scaling applied to their size.
        /// </summary>
        public bool ApplyMagnetismScaleToVisuals => _applyMagnetismScaleToVisuals;

        [SerializeField] private bool _applyMagnetismScaleToVisuals;

        /// <summary>
        /// When accumulated movement (since previous snap occurred) becomes greater than threshold amount we trigger snapping to be re-evaluated.
        /// <br/><br/>
        /// Nb. Range ScalingCurve will be applied to this value (i.e. so threshold is smaller/larger when zoomed in/out).
        /// </summary>
        public float SnappingMovementThreshold => ScaleRange(_snappingMovementThreshold);
        public const float DefaultSnappingMovementThreshold = 0.1f;
        [Tooltip("When accumulated movement (since previous snap occurred) becomes greater than threshold amount we trigger snapping to be re-evaluated.\n\nNb. Range ScalingCurve will be applied to this value (i.e. so threshold is smaller/larger when zoomed in/out).")]
        [SerializeField] private float _snappingMovementThreshold = DefaultSnappingMovementThreshold;

        /// <summary>
        /// The amount of time that movement input must be recorded for before snapping is blocked
        /// </summary>
        public float BlockSnappingInputHeldTimeThreshold => _inputHeldTimeBlockSnappingThreshold;
        public const float DefaultBlockSnappingInputHeldTimeThreshold = 1.0f;
        [SerializeField] private float _inputHeldTimeBlockSnappingThreshold = DefaultBlockSnappingInputHeldTimeThreshold;

        public float BlockSnappingMinimumInputNeeded => _inputHeldMinimumNeeded;
        public const float DefaultBlockSnappingMinimumInputNeeded = 0.6f;

        [SerializeField] private float _inputHeldMinimumNeeded = DefaultBlockSnappingMinimumInputNeeded;

        /// <summary>
        /// If true, the level editor will allow magnetism to override collision on other shapes that would otherwise block snapping. Defaults to false
        /// </summary>
        public bool MagnetismTrumpsCollisions => _magnetismTrumpsCollisions;
        public const bool DefaultMagnetismTrumpsCollisions = false;

        [SerializeField] private bool _magnetismTrumpsCollisions = DefaultMagnetismTrumpsCollisions;

        /// <summary>
        /// The default range curve goes linearly from 1x to 2.5x as the camera distance goes from 0
        /// to 1.
        /// </summary>
        [Header("Magnetism Scaling")]
        [SerializeField]
        private AnimationCurve _rangeScalingCurve = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 2.5f);

        /// <summary>
        /// The default stickiness curve eases from 0.5x to 3x over the same 0 to 1 distance.
        /// </summary>
        [SerializeField]
        private AnimationCurve _stickynessScalingCurve = AnimationCurve.EaseInOut(0.0f, 0.5f, 1.0f, 3.0f);
        /// <summary>
        /// Both scaling values stay at 1 until UpdateCameraCurveValues is first called, so ranges
        /// are unscaled by default.
        /// </summary>
        private float _rangeScalingValue = 1.0f;
        private float _stickynessScalingValue = 1.0f;

        [Header("Magnetism Best Effort")]

        [SerializeField] [Tooltip(_TooltipGoodEnoughAfterN)]
        private int _goodEnoughAfterN = 50;

        [SerializeField]  [Tooltip(_TooltipAbandonAfterM)]
        private int _abandonAfterM = 100;

        /// <summary>
        /// Only the first override whose flags include the current platform is used, so the order
        /// of this array matters when flags overlap.
        /// </summary>
        [SerializeField] private PlatformOverride[] _platformOverrides = Array.Empty<PlatformOverride>();

        /// <summary>
        /// Container for all the magnetism values that are allowed to be overridden for a
        /// target platform
        /// </summary>
        [Serializable]
        private partial class PlatformOverride
        {
            public OverridePlatform Platform => _platform;

            [SerializeField] private OverridePlatform _platform;

            /// <summary>
            /// Platform agnostic representation of RuntimePlatform, as flags so that one
            /// override can target several platforms
            /// </summary>
            [Flags]
            public enum OverridePlatform
            {
                /// <summary>
                /// Each platform is a separate bit, so one override can target several platforms,
                /// such as PS4 | PS5.
                /// </summary>
                PC = 1 << 0,
                PS4 = 1 << 1,
                PS5 = 1 << 2,
                Switch = 1 << 3,
                XB1 = 1 << 4,
                XSX = 1 << 5
            }

            public enum OverrideValue
            {
                GoodEnoughAfterN,
                AbandonAfterM
            }

            [SerializeField] [Tooltip(_TooltipGoodEnoughAfterN)]
            private int _goodEnoughAfterN;

            [SerializeField] [Tooltip(_TooltipAbandonAfterM)]
            private int _abandonAfterM;

            public T Reference<T>(OverrideValue overriding, T defaultValue) where T : class
            {
                switch (overriding)
                {
                    default:
                        throw new ArgumentOutOfRangeException(nameof(overriding), overriding, null);
                    case OverrideValue.GoodEnoughAfterN:
                        return _goodEnoughAfterN as T ?? defaultValue;
                    case OverrideValue.AbandonAfterM:
                        return _abandonAfterM as T ?? defaultValue;
                }
            }

            public T Value<T>(OverrideValue overriding, T defaultValue) where T : struct
            {
                switch (overriding)
                {
                    default:
                        throw new ArgumentOutOfRangeException(nameof(overriding), overriding, null);
                    case OverrideValue.GoodEnoughAfterN:
                        return _goodEnoughAfterN is T goodEnough ? goodEnough : defaultValue;
                    case OverrideValue.AbandonAfterM:
                        return _abandonAfterM is T abandon ? abandon : defaultValue;
                }
            }
        }
        
        /// <summary>
        /// Only the platforms listed here are supported. Any other RuntimePlatform, such as macOS
        /// or Linux, throws. This makes GoodEnoughAfterN and AbandonAfterM throw on those
        /// platforms.
        /// </summary>
        private LevelEditorSnappableSettings.PlatformOverride.OverridePlatform GetTargetPlatform(RuntimePlatform runtimePlatform)
        {
            switch (runtimePlatform) 
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return LevelEditorSnappableSettings.PlatformOverride.OverridePlatform.PC;
                case RuntimePlatform.PS4:
                    return LevelEditorSnappableSettings.PlatformOverride.OverridePlatform.PS4;
                case RuntimePlatform.PS5:
                    return LevelEditorSnappableSettings.PlatformOverride.OverridePlatform.PS5;
                case RuntimePlatform.Switch:
                    return LevelEditorSnappableSettings.PlatformOverride.OverridePlatform.Switch;
                case RuntimePlatform.XboxOne:
                case RuntimePlatform.GameCoreXboxOne:
                    return LevelEditorSnappableSettings.PlatformOverride.OverridePlatform.XB1;
                case RuntimePlatform.GameCoreXboxSeries:
                    return LevelEditorSnappableSettings.PlatformOverride.OverridePlatform.XSX;
                default:
                    throw new ArgumentOutOfRangeException(nameof(runtimePlatform), runtimePlatform, null);
            }
        }

        private T GetPlatformOverrideValueType<T>(PlatformOverride.OverrideValue overriding, T defaultValue) where T : struct
        {
            var overridePlatform = GetTargetPlatform(Application.platform);
            foreach (var platformOverride in _platformOverrides)
            {
                // The check requires the current platform's bit to be set in the override's flags;
                // other bits in the override do not matter.
                if ((platformOverride.Platform & overridePlatform) == overridePlatform)
                {
                    return platformOverride.Value<T>(overriding, defaultValue);
                }    
            }

            // With no matching override, the serialized default applies.
            return defaultValue;
        }

        [UsedImplicitly]
        private T GetPlatformOverrideReferenceType<T>(PlatformOverride.OverrideValue overriding, T defaultValue) where T : class
        {
            var overridePlatform = GetTargetPlatform(Application.platform);
            foreach (var platformOverride in _platformOverrides)
            {
                if ((platformOverride.Platform & overridePlatform) == overridePlatform)
                {
                    return platformOverride.Reference<T>(overriding, defaultValue);
                }    
            }

            return defaultValue;
        }
        
        /// <summary>
        /// Each scenario is tested against this amount, and will stop looking at additional options once all are tested
        /// or when it has found N number of working scenario and can stop here. There may be a balance of performance/search depth.
        /// </summary>
        public int GoodEnoughAfterN => GetPlatformOverrideValueType(PlatformOverride.OverrideValue.GoodEnoughAfterN, _goodEnoughAfterN);

        public int AbandonAfterM => GetPlatformOverrideValueType(PlatformOverride.OverrideValue.AbandonAfterM, _abandonAfterM);

        /// <summary>
        /// A temporary instance is created so the component's Range and StickyRange can be read. It
        /// is destroyed straight away.
        /// </summary>
        private static void RetrieveRangeValuesFromSnappablePrefab(GameObject prefab, out float? range, out float? sticky)
        {
            // A null prefab, or one with no snappable component, yields 0 rather than null. As a
            // result, the cached values always end up with a value after the first read.
            var outRange = 0.0f;
            var outSticky = 0.0f;

            if (prefab.IsNotNull())
            {
                var temp = Instantiate(prefab);
                if (temp.IsNotNull())
                {
                    if (temp.TryGetComponent(out LevelEditorSnappableBase plane))
                    {
                        outRange = plane.Range;
                        outSticky = plane.StickyRange;
                    }
                    temp.SafeDestroy();
                }
            }

            // Both outputs are always assigned together, so loading either one also caches the
            // other.
            range = outRange;
            sticky = outSticky;
        }


        private float? _planeRange;
        private float? _planeSticky;

        /// <summary>
        /// Range of the prefab needed for the tileable floor required when making a new map
        /// </summary>
        public float TileableFloorPlaneRange
        {
            get
            {
                // This is loaded lazily on first read and then cached for the lifetime of this
                // settings object. Changes to the prefab afterwards are not picked up.
                if (!_planeRange.HasValue)
                    RetrieveRangeValuesFromSnappablePrefab(_tileableFloorPlanePrefab, out _planeRange, out _planeSticky);
                return _planeRange!.Value;
            }
        }

        /// <summary>
        /// StickyRange of the prefab needed for the tileable floor required when making a new map
        /// </summary>
        public float TileableFloorPlaneStickyRange
        {
            get
            {
                if (!_planeSticky.HasValue)
                    RetrieveRangeValuesFromSnappablePrefab(_tileableFloorPlanePrefab, out _planeRange, out _planeSticky);
                return _planeSticky!.Value;
            }
        }

        private float? _barRange;
        private float? _barSticky;
        
        public float TileableFloorBarRange
        {
            get
            {
                if (!_barRange.HasValue)
                    RetrieveRangeValuesFromSnappablePrefab(_tileableFloorBarPrefab, out _barRange, out _barSticky);
                return _barRange!.Value;
            }
        }
        
        public float TileableFloorBarStickyRange
        {
            get
            {
                if (!_barSticky.HasValue)
                    RetrieveRangeValuesFromSnappablePrefab(_tileableFloorBarPrefab, out _barRange, out _barSticky);
                return _barSticky!.Value;
            } 
        }

        /// <summary>
        /// All LevelEditorSnappablePoint and LevelEditorSnappableDirectionalPoints will be attachable to any edge/face on any other shape.
        /// </summary>
        public bool PointsAreOmnidirectional => _pointsAreOmnidirectional;
        [SerializeField] private bool _pointsAreOmnidirectional;

        /// <summary>
        /// All joining LevelEditorSnappableBars are collinear
        /// </summary>
        public bool BarsAreCollinear => _barsAreCollinear;
        [SerializeField] private bool _barsAreCollinear;

        /// <summary>
        /// Prefab containing prefab containing LevelEditorSnappablePlane when using our standard tileable floor (i.e. the style in the playground).
        /// </summary>
        [SerializeField] private GameObject _tileableFloorPlanePrefab;

        /// <summary>
        /// Prefab containing prefab containing LevelEditorSnappableBar when using our standard tileable floor (i.e. the style in the playground).
        /// </summary>
        [SerializeField] private GameObject _tileableFloorBarPrefab;

        /// <summary>
        /// Should we ensure that the gap in directions parallel to the connection must be as small as possible.
        /// </summary>
        public bool VerifyParallelSeparation => _verifyParallelSeparation;
        [SerializeField] private bool _verifyParallelSeparation;

        /// <summary>
        /// Make sure we're not pushing things through eachother even though we haven't flagged as being unacceptably interested
        /// </summary>
        public bool VerifyUnacceptableIntersection => _verifyUnacceptableIntersection;
        [SerializeField] private bool _verifyUnacceptableIntersection;

        /// <summary>
        /// Given actual distance, what is the equivalent distance once the scaling curve is taken into account
        /// </summary>
        public float ScaleRange(float value)
        {
            // This uses whatever scaling value was set last, not the curve evaluated now.
            return _rangeScalingValue * value;
        }

        /// <summary>
        /// Given actual distance, what is the equivalent distance once the scaling curve is taken into account
        /// </summary>
        public float ScaleStickyRange(float value)
        {
            return _stickynessScalingValue * value;
        }

        /// <summary>
        /// Given time 0-1, on the magnetism range curve, calculate the magnetism range
        /// </summary>
        public void UpdateCameraCurveValues(float distance01)
        {
            // A null curve falls back to a factor of 1, leaving distances unscaled.
            _rangeScalingValue = _rangeScalingCurve?.Evaluate(distance01) ?? 1.0f;
            _stickynessScalingValue = _stickynessScalingCurve?.Evaluate(distance01) ?? 1.0f;
        }
    }
}
