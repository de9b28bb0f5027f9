/*
 * Switches a forcefield barrier on and off by scaling its local Z through animation curves, either
 * instantly or over a duration with a coroutine, and keeps a bridge object alongside it.
 * IsActivated raises AINavigationAllowed only when its value actually changes, reporting
 * navigation as allowed while the field is off. ResetState restores the configured start state,
 * and separate sizing methods lay out the generators, bridge and field for a given length and
 * depth. While editor mode is on, Extend and Retract do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using ParticleSystem = UnityEngine.ParticleSystem;

namespace Levels.Obstacles
{
    public class COMMON_Forcefield : FG.Common.FGBehaviour, IButtonActivatable, IPropertyChangedCallback, IAINavigationObstacle
    {
        private enum Direction
        {
            Extending = 0,
            Retracting = 1,
        }

        [SerializeField]
        private Transform _startGenerator;

        [SerializeField]
        private Transform _endGenerator;

        [OnValueChanged]
        [SerializeField]
        private float _length = 10;

        [SerializeField]
        private Transform _bridge;

        [SerializeField]
        private GameObject _forcefield;

        [OnValueChanged]
        [SerializeField]
        private bool _isActiveOnStart = true;

        private bool _isActivated = false;

        /// <summary>
        /// Captured from the field's scale in Awake and refreshed by UpdateForcefieldDepth; Extend
        /// and Retract overwrite only its Z, so X and Y stay as they were set.
        /// </summary>
        private Vector3 _scale;

        private Coroutine _lerpCoroutine;

        /// <summary>
        /// Both curves map progress from 0 to 1 onto the field's Z scale, so their end values
        /// decide the closed and open sizes.
        /// </summary>
        [SerializeField]
        AnimationCurve _retractionCurve;
        [SerializeField]
        AnimationCurve _extentionCurve;

        public event Action<bool> AINavigationAllowed;

        public bool IsActivated
        {
            get => _isActivated;
            private set
            {
                // The event fires only on a real change and passes the negated state.
                if (_isActivated != value)
                {
                    _isActivated = value;
                    AINavigationAllowed?.Invoke(AllowsAINavigation);
                }
            }
        }


        public void SetActiveOnStart(bool isActiveOnStart)
        {
            _isActiveOnStart = isActiveOnStart;
            ResetState();
        }

        public bool AlwaysPulseCableOnButtonPress => false;

        public bool AllowsAINavigation => !IsActivated;

        private void Awake()
        {
            _bridge.gameObject.SetActive(true);

            // Read before ResetState, because Extend and Retract write this value back to the
            // field.
            _scale = _forcefield.transform.localScale;

            if (_startGeneratorScaleable != null)
            {
                _startingGenScale = _startGeneratorScaleable.localScale.z;
            }

            ResetState();
        }

        public void ExtendOverDuration(float duration)
        {
            // Only one interpolation runs at a time; a new call stops the old one and restarts
            // from progress 0, not from the current scale.
            if (_lerpCoroutine != null)
            {
                StopCoroutine(_lerpCoroutine);
            }

            _lerpCoroutine = StartCoroutine(InterpolateSizeOverDuration(duration, Direction.Extending));
        }

        public void RetractOverDuration(float duration)
        {
            if (_lerpCoroutine != null)
            {
                StopCoroutine(_lerpCoroutine);
            }

            _lerpCoroutine = StartCoroutine(InterpolateSizeOverDuration(duration, Direction.Retracting));
        }

        private IEnumerator InterpolateSizeOverDuration(float duration, Direction direction)
        {
            float t = 0.0f;
            // t starts at 0 and grows by Time.deltaTime after each yielded frame, so the first
            // frame draws progress 0. A duration of 0 or less skips the loop and goes straight to
            // the final value.
            while (t < duration)
            {
                float interpolation = Mathf.Clamp01(t / duration);

                if (direction == Direction.Extending)
                {
                    Extend(interpolation);
                }
                else
                {
                    Retract(interpolation);
                }

                yield return null;
                t += Time.deltaTime;
            }

            // Finishing with exactly 1 guarantees the curve's end value and, when retracting, the
            // field's deactivation.
            if (direction == Direction.Extending)
            {
                Extend(1);
            }
            else
            {
                Retract(1);
            }

            _lerpCoroutine = null;
        }

        public void Retract(float interpolation = 1)
        {
            // Editor mode blocks this call, including the one from ResetState, although ResetState
            // still sets IsActivated beforehand.
            if (_isEditorEnabled)
            {
                return;
            }
            // The field counts as off from the first frame of a retraction, while its object is
            // disabled only once progress reaches 1.
            IsActivated = false;

            _scale.z = _retractionCurve.Evaluate(interpolation);
            _forcefield.transform.localScale = _scale;

            if (interpolation >= 1.0f)
            {
                _forcefield.SetActive(false);
            }
        }

        public void Extend(float interpolation = 1)
        {
            if (_isEditorEnabled)
            {
                return;
            }
            // Re-enables the field and the bridge if either is inactive, including when a parent
            // has disabled them.
            if (_forcefield.activeSelf == false ||
                _forcefield.activeInHierarchy == false ||
                _bridge.gameObject.activeInHierarchy == false)
            {
                _forcefield.SetActive(true);
                _bridge.gameObject.SetActive(true);
            }

            IsActivated = true;

            _scale.z = _extentionCurve.Evaluate(interpolation);
            _forcefield.transform.localScale = _scale;
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed at compile time
        /// unless FMOD_ENABLED is defined.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void PlayStateChangeAudio(bool extend)
        {
            AudioManager.PlayOneShotAttached(extend ? AudioManager.EventMasterData.ForcefieldActivate : AudioManager.EventMasterData.ForcefieldDeactivate, _forcefield.gameObject);
        }

        private bool ValidGenerators()
        {
            if (_startGenerator != null && _endGenerator != null && _forcefield != null)
            {
                return true;
            }

            return false;
        }

        public void OnPropertyChanged()
        {
            if (ValidGenerators() && _bridge != null)
            {
                // Places the end generator so the span covers _length from the start generator's
                // Z. The bridge is then stretched to _length and centred at half of it.
                _endGenerator.ModifyLocalPosition(z: _length - _startGenerator.localPosition.z);

                _bridge.localScale = _bridge.localScale.ReplaceComponents(z: _length);
                _bridge.ModifyLocalPosition(z: _length / 2);

                _bridge.gameObject.SetActive(_isActiveOnStart);
            }
        }

        public void ResetState()
        {
            // Setting IsActivated first fires the event before Extend or Retract runs, and they
            // then set the same value without firing it again.
            IsActivated = _isActiveOnStart;

            if (_isActiveOnStart)
            {
                Extend();
            }
            else
            {
                Retract();
            }
        }

        private bool _isEditorEnabled = false;

        /// <summary>
        /// Starts at 1, below the minimum of 2, so the first length update runs unless the
        /// requested length is exactly 3.
        /// </summary>
        private float _creativeLength = 1f;
        private float _minCreativeLength = 2f;
        private float _creativeDepth = 1f;

        [SerializeField]
        private Transform _startGeneratorScaleable;
        [SerializeField]
        private Collider _startGeneratorCollider;

        [SerializeField]
        private Transform _endGeneratorScaleable;
        [SerializeField]
        private Collider _endGeneratorCollider;

        private const float GeneratorScaleFactor = 1.8f;
        private const float ForcefieldDrawableZSize = 4f;
        private const float ForcefieldScaleFactor = 1.74f;

        private float _startingGenScale;

        public void UpdateForcefieldLength(float newLength)
        {
            if (ValidGenerators() && _startGeneratorCollider != null
                                  && _bridge != null
                                  && !_creativeLength.Equals(newLength - 2f))
            {
                // Two units of the requested length are left for the generators: 10 gives a span
                // of 8, and any request below 4 is raised to the minimum span of 2.
                _creativeLength = Mathf.Max(_minCreativeLength, newLength - 2f);
                // The start generator sits half a span plus half its collider width left of
                // centre, the end generator mirrors it on the right, and the field starts at the
                // start generator's inner edge.
                _startGenerator.ModifyLocalPosition(-(_creativeLength / 2) - _startGeneratorCollider.bounds.size.x / 2);
                _endGenerator.ModifyLocalPosition(Mathf.Abs(_startGenerator.transform.localPosition.x));

                _forcefield.transform.ModifyLocalPosition(_startGenerator.localPosition.x + _startGeneratorCollider.bounds.size.x / 2);

                _bridge.localScale = _bridge.localScale.ReplaceComponents(z: _creativeLength);
                _bridge.ModifyLocalPosition(z: _creativeLength / 2);

                _bridge.gameObject.SetActive(_isActiveOnStart);
            }
        }

        public void UpdateForcefieldDepth(float newDepth)
        {
            if (ValidGenerators() && _startGeneratorScaleable != null && _endGeneratorScaleable != null && _creativeDepth.Equals(newDepth) == false)
            {
                // Depth is measured in units of the 4-unit drawable size, relative to the starting
                // generator Z scale. For example, newDepth 8 with a start scale of 1 gives a
                // change of 1, generators at 1 + 1.8 = 2.8 and a field first component of 1 + 1.74
                // = 2.74. A change of 0 or less keeps the generators at 1.
                float genScaleChange = newDepth / ForcefieldDrawableZSize - _startingGenScale;

                _creativeDepth = genScaleChange > 0 ? 1 + genScaleChange * GeneratorScaleFactor : 1;

                _startGeneratorScaleable.localScale = _startGeneratorScaleable.localScale.ReplaceComponents(z: _creativeDepth);
                _endGeneratorScaleable.localScale = _endGeneratorScaleable.localScale.ReplaceComponents(z: _creativeDepth);

                _forcefield.transform.localScale = _forcefield.transform.localScale.ReplaceComponents(1 + genScaleChange * ForcefieldScaleFactor);
                _forcefield.transform.gameObject.SetActive(_isActiveOnStart);

                // Refreshing _scale stops later Extend and Retract calls from undoing the new
                // size.
                _scale = _forcefield.transform.localScale;
            }
        }

        public void SetEditorMode(bool enabled)
        {
            _isEditorEnabled = enabled;
        }
    }
}
