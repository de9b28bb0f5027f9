/*
 * Scales a physics transform between its starting local scale and that scale times a multiplier,
 * driven by a proportion the caller supplies. It also plays a one-shot sound when expanding starts
 * and another when retracting starts. Awake captures both end scales and Start precomputes the
 * squared audio radius; callers then feed Expand or Retract each step. _previousProportion is
 * shared by both methods and holds the scale proportion last applied, which decides whether a
 * sound fires.
 */
using FG.Common;
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_Expander : FGBehaviour
    {
        [AudioEvent]
        [SerializeField]
        protected string _expandAudioEvent = null;

        [AudioEvent]
        [SerializeField]
        protected string _retractAudioEvent = null;

        [SerializeField]
        private float _maxDistanceToListenerToPlaySound = 60f;

        [SerializeField, Tooltip("If enabled, the expansion of the physicsTransform runs along the ExpansionCurve over normalized time. If disabled, linear expansion is used")]
        protected bool _useExpansionCurve = false;

        [SerializeField, Tooltip("If _useExpansionCurve is enabled, this curve expands the physicsTransform over normalized time")]
        protected AnimationCurve _expansionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        [SerializeField]
        protected float _expandedSizeMultiplier;

        [HideInNormalInspector, SerializeField]
        protected Transform _physicsTransform;

        private Vector3 _initialLocalScalePhysics;
        private Vector3 _expandedLocalScalePhysics;

        protected float _currentEvaluatedProportion = 0f;
        private float _previousProportion = 0f;

        private float _maxDistanceToListenerToPlaySoundSqr = 0f;

        protected virtual void Awake()
        {
            _initialLocalScalePhysics = _physicsTransform.localScale;
            // Both ends are captured once, so later changes to the transform's scale are not
            // picked up; a multiplier of 2 on (1,1,1) gives (2,2,2).
            _expandedLocalScalePhysics = _initialLocalScalePhysics * _expandedSizeMultiplier;
        }

        protected virtual void Start()
        {
            // Squared once so ShouldPlayAudio can compare against sqrMagnitude without a square
            // root; 60 becomes 3600.
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        public void Expand(float proportion)
        {
            SetScale(proportion);
            // play audio
            // if started expanding, play audio
            if (!string.IsNullOrEmpty(_expandAudioEvent) && (_previousProportion <= 0f) && (proportion > 0f) && ShouldPlayAudio())
            {
                AudioManager.PlayOneShot(_expandAudioEvent, CachedTransform.position);
            }
            _previousProportion = proportion;
        }

        public void Retract(float proportion)
        {
            // Retract runs the expansion backward, so 0 means fully expanded and 1 fully
            // retracted; 0.25 gives scale proportion 0.75.
            float invertedProportion = (1f - proportion);
            SetScale(invertedProportion);
            // Fires when the stored scale proportion is 1 or more and this retract input is below
            // 1; after Expand(1), a Retract(0.1) plays it.
            if (!string.IsNullOrEmpty(_retractAudioEvent) && (_previousProportion >= 1f) && (proportion < 1f) && ShouldPlayAudio())
            {
                AudioManager.PlayOneShot(_retractAudioEvent, CachedTransform.position);
            }
            // Stores the inverted value so that Expand and Retract both compare against the
            // applied scale proportion.
            _previousProportion = invertedProportion;
        }

        protected virtual void SetScale(float proportion)
        {
            // With the curve off, the input is clamped to 0..1. With it on, the curve output is
            // used unclamped, so a curve that leaves 0..1 scales past either end through
            // LerpUnclamped.
            float evaluatedProportion = _useExpansionCurve ? _expansionCurve.Evaluate(proportion) : Mathf.Clamp(proportion, 0f, 1f);
            _currentEvaluatedProportion = evaluatedProportion;
            _physicsTransform.transform.localScale = Vector3.LerpUnclamped(_initialLocalScalePhysics, _expandedLocalScalePhysics, evaluatedProportion);
        }

        protected bool ShouldPlayAudio()
        {
            // When the audio manager disallows level-element audio, this returns false without
            // checking distance.
            if (!AudioManager.CanLevelElementPlayAudio(true))
            {
                return false;
            }

            float squaredDistance = (AudioManager.Instance.Listener.transform.position - CachedTransform.position).sqrMagnitude;
            return squaredDistance <= _maxDistanceToListenerToPlaySoundSqr;
        }
    }
}
