/*
 * Swings a rigidbody about its own right axis as a sine of the shared simulation time, starting
 * after a seeded random delay. It can optionally ramp up the amplitude and plays two positional
 * sound events at fixed points of each swing. The angle is amplitude times scaler times
 * sin(2π·frequency·t) and is applied on top of the rotation captured in Awake. It depends only on
 * simulation time and the delay, not on accumulated state, so pendulums with equal settings stay
 * in step.
 */
using System;
using FG.Common;
using FG.Common.Utils;
using UnityEngine;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_NewPendulum : SeededRandomisable
    {
        [SerializeField] private float _amplitude = 60.0f;
        [SerializeField] private float _frequency = 1.0f;
        [SerializeField] private float _delayMin;
        [SerializeField] private float _delayMax;

        [SerializeField] private bool _increaseAmplitudeOverTime;

        [ShowIf("_increaseAmplitudeOverTime")] [SerializeField]
        private float _timeToMaxAmplitude;

        [SerializeField] private Transform _transformOverride = null;
        
        [SerializeField] [AudioEvent] private string _mechaAudioEvent = null;
        [SerializeField] [AudioEvent] private string _whooshAudioEvent = null;
        [SerializeField] private float _maxDistanceToListenerToPlaySound = 60f;

        /// <summary>
        /// Holds the sine of the current phase, between -1 and 1; ProcessAudio receives the same
        /// value.
        /// </summary>
        public float CurrentSwingPhase
        {
            get;
            private set;
        }

        private AmplitudeScaler _amplitudeScaler;

        private const float Tau = 6.28318548f;

        /// <summary>
        /// Band edge for the extreme of a swing: a value of 0.95 or more on either side counts as
        /// near the end of an arc.
        /// </summary>
        private const float _proportionLimitThreshold = 0.95f;
        private float _lastProportion;
        
        private float _maxDistanceToListenerToPlaySoundSqr;

        private Rigidbody _pendulumRB;
        private float _delay;
        private Quaternion _initialRotation;

        private void Awake()
        {
            _pendulumRB = GetComponent<Rigidbody>();
            // Captured once; every step builds the rotation from it, so errors do not accumulate
            // between steps.
            _initialRotation = _pendulumRB.rotation;

            if (_increaseAmplitudeOverTime)
            {
                // When not ramping, the base scaler returns 1, leaving the amplitude fixed.
                _amplitudeScaler = new LogarithmicAmplitudeScaler(_timeToMaxAmplitude);
            }
            else
            {
                _amplitudeScaler = new AmplitudeScaler();
            }
        }

        private void Start()
        {
            _lastProportion = 0f;
            
            if (_transformOverride == null)
            {
                _transformOverride =  CachedTransform;
            }

            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
        }

        private void FixedUpdate()
        {
            if (GameState == null)
            {
                return; //This is a temp fix for pendulums that don't have anything initiating them.
            }

            if (!GameState.IsGamePlaying)
                return;

            // Time since this pendulum's seeded delay, taken from the shared simulation clock
            // rather than counted locally.
            float elapsedTime = GameState.SimulationFixedTime - _delay;
            
            // Before the pendulum is supposed to start, we spit out of the script.
            if (elapsedTime <= 0)
                return;
            
            float amplitudeToApply = _amplitude * _amplitudeScaler.Evaluate(elapsedTime);          
            // Example: frequency 0.5 at t = 0.5 gives phase π/2, a sine of 1 and the full 60
            // degree amplitude; at t = 1 the sine is 0 and the pendulum is at rest position.
            float phase = elapsedTime * _frequency * Tau;
            CurrentSwingPhase = Mathf.Sin(phase);
            float angle = amplitudeToApply * CurrentSwingPhase;
            // The axis is the rigidbody's current right vector.
            Quaternion deltaRotation = Quaternion.AngleAxis(angle, _pendulumRB.transform.right);
            _pendulumRB.MoveRotation(deltaRotation * _initialRotation);

            ProcessAudio(CurrentSwingPhase);
        }

        // Conditional so the logic isn't even executed for projects not using FMODUnity
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void ProcessAudio(float proportion)
        {
            if (!AudioManager.CanLevelElementPlayAudio(true))
            {
                return;
            }

            // Squared distances avoid a square root, so the default 60 becomes a limit of 3600.
            float distanceToListenerSqr = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude;
            
            // Fires on the step the value drops back inside the ±0.95 band, just after the
            // pendulum passes an extreme.
            if (_lastProportion >= _proportionLimitThreshold && proportion < _proportionLimitThreshold || _lastProportion <= -_proportionLimitThreshold && proportion > -_proportionLimitThreshold)
            {
                if (!string.IsNullOrEmpty(_mechaAudioEvent) && distanceToListenerSqr <= _maxDistanceToListenerToPlaySoundSqr)
                {
                    AudioManager.PlayOneShotAttached(_mechaAudioEvent, _transformOverride.gameObject);
                }
            }

            // Fires when the sign changes, that is, when the pendulum passes its rest angle. With
            // _lastProportion starting at 0, a first negative sample also counts.
            if (proportion >= 0 && _lastProportion < 0f || proportion < 0f && _lastProportion >= 0)
            {
                if (!string.IsNullOrEmpty(_whooshAudioEvent) && distanceToListenerSqr <= _maxDistanceToListenerToPlaySoundSqr)
                {
                    AudioManager.PlayOneShotAttached(_whooshAudioEvent, _transformOverride.gameObject);
                }
            }
            
            // Only reached when audio is allowed. After an early return, the next comparison uses
            // the last sample taken while audio was allowed.
            _lastProportion = proportion;
        }
        
        public override string HandleRandomisation(FGRandom rand)
        {
            _delay = rand.Range(_delayMin, _delayMax);
            
            return $"{nameof(COMMON_NewPendulum)} {name} has delay {_delay}.";
        }
        
        private class AmplitudeScaler
        {
            public virtual float Evaluate(float time)
            {
                return 1f;
            }
        }
        
        private class LogarithmicAmplitudeScaler : AmplitudeScaler
        {
            private float _duration;

            private const float C1 = 400;
            private const float C2 = 0.17f;

            public LogarithmicAmplitudeScaler(float duration)
            {
                // Clamped to at least Epsilon so the division in Evaluate never divides by zero.
                _duration = Mathf.Max(duration, Mathf.Epsilon);
            }

            public override float Evaluate(float time)
            {
                if (time >= _duration)
                    return 1;

                float amp = Mathf.Clamp01(time / _duration);                
                // Example: at 1% of the duration, log2(0.01·400 + 1) = log2(5) ≈ 2.32, times 0.17
                // ≈ 0.39. The result reaches 1 at about 14.5% of the duration and is clamped from
                // then on.
                amp = Mathf.Log(amp * C1 + 1f, 2f) * C2;                

                return Mathf.Clamp01(amp);
            }
        }
    }
}
