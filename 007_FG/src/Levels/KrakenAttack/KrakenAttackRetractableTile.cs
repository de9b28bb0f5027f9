/*
 * Models a retractable tile that counts damage up through a list of health-state objects, shown
 * one at a time, and goes down once the count reaches the list length. Damage comes from a player
 * landing on the top face, gated by a cooldown on the server, or from the raft's pivot. Both paths
 * run through the TakeDamageRMI remote method on every peer. When the last level is lost, a
 * coroutine shakes the platform visuals, lowers the tile along the retraction curve, then marks it
 * retracted and raises OnRetractFinished. The tile also shows or hides the tentacle beneath it and
 * plays status, shake and retraction audio while ShouldPlayAudio is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.AI;
using FG.Common.Audio;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.KrakenAttack
{
    /// <summary>
    /// A tile that loses health when players land on it, then shakes and retracts once it has none left.
    /// </summary>
    public class KrakenAttackRetractableTile : KrakenAttackTile, ISingleAttachedAudio, IAttachedAudio
    {
        #region SERIALIZED_PROPERTIES
        [SerializeField] private List<GameObject> _healthStates;

        [Tooltip("The time, in seconds, after a tile has lost health before it can lose health again. Any additional jumps during this cooldown are ignored.")]
        [SerializeField] private float _damageCooldown;

        [Tooltip("How long does the shake last.")]
        [SerializeField] private float _shakeDuration;

        [Tooltip("How fast does the tile shake. E.g. setting this to 1 will shake the tile once per second.")]
        [SerializeField] private float _shakeFrequency;

        [Tooltip("How far does the tile go while shaking.")]
        [SerializeField] private float _shakeAmplitude;

        [Tooltip("Curve that controls how the tile retracts over time. Horizontal axis is time, vertical axis is posiion offset.")]
        [SerializeField] private AnimationCurve _retractionCurve;

        [Tooltip("The bottom bit of the piston that supports the tile moves at a different rate than the rest, controlled by this parameter. For example setting it to 0.5 will make it move at half the speed of the rest.")]
        [SerializeField] private float _pistonBottomRetractionCurveMultiplier = 0.5f;

        [Tooltip("The GameObject that contains the visuals for the platform.")]
        [SerializeField] private Transform _platformVisuals;

        [Tooltip("The GameObject that contains the visuals for the bottom bit of the piston that supports the tile.")]
        [SerializeField] private Transform _pistonBottomVisuals;

        [Tooltip("The Kraken tentacle under this tile.")]
        [SerializeField] private KrakenTentacleController _tentacle;

        [Header("Audio")]
        [AudioEvent, SerializeField] private string _audioOnStatusChange;
        [AudioParam, SerializeField] private string _audioStatusParameter;
        [AudioEvent, SerializeField] private string _audioOnShake;
        [AudioEvent, SerializeField] private string _audioOnRetraction;
        #endregion

        #region PRIVATE_PROPERTIES
        /// <summary>
        /// An angle in radians; Mathf.Cos turns it into the dot-product threshold that
        /// IsCollisionWithTopFace uses.
        /// </summary>
        private const float NormalAngleThreshold = 0.08726646f;
        private static readonly float NormalDotThreshold = Mathf.Cos(NormalAngleThreshold);

        private int _takeDamageRMI;
        private int _showTentacleRMI;
        /// <summary>
        /// Damage taken so far, not health left: 0 means undamaged, and _healthStates.Count means
        /// the tile is no longer alive.
        /// </summary>
        private int _health = 0;
        /// <summary>
        /// Simulation time of the last damage the server accepted, used for the cooldown in
        /// OnTouchedByPlayer.
        /// </summary>
        private float _lastDamageTime = 0f;
        #endregion

        #region EVENTS
        public Action<KrakenAttackRetractableTile> OnRetractFinished;
        #endregion

        #region PROPERTIES
        public KrakenAttackRaft OwningRaft { get; set; }

        public KrakenTentacleController Tentacle => _tentacle;

        /// <summary>
        /// Example: with three health states the tile is alive at health 0, 1 and 2 and dead at 3.
        /// </summary>
        public bool IsAlive => _health < _healthStates.Count;

        /// <summary>
        /// Uses the tentacle object's own active flag, which ShowTentacleRMI sets.
        /// </summary>
        public bool IsTentacleVisible => _tentacle.gameObject.activeSelf;

        public Transform TransformOverride => _platformVisuals;

        public Rigidbody ObjectRigidbody => null;

        public FMOD.Studio.EventInstance EventInstance { get; set; }

        public bool ShouldPlayAudio { get; set; }

        /// <summary>
        /// Set only after both the shake and the retraction have finished.
        /// </summary>
        public bool IsRetracted { get; private set; } = false;
        #endregion

        #region UNITY_CALLBACKS
        public void OnDisable()
        {
            // Stops attached audio when disabled, guarded because the audio manager may no longer
            // exist.
            if (Singleton<AudioManager>.HasInstance)
            {
                this.StopAttachedAudio(false);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            foreach (GameObject healthState in _healthStates)
            {
                // All states start hidden, and ChangeHealth(0) then shows the first one.
                healthState.SetActive(false);
            }

            ChangeHealth(0);
        }
        #endregion

        #region PUBLIC_METHODS
        protected override void RegisterRemoteMethods()
        {
            base.RegisterRemoteMethods();
            _takeDamageRMI = RegisterRemoteMethod(nameof(TakeDamageRMI), typeof(Action));
            _showTentacleRMI = RegisterRemoteMethod(nameof(ShowTentacleRMI), typeof(Action));
        }

        public void ChangeHealth(int newHealth)
        {
            _healthStates[_health].SetActive(false);
            // Health can reach Count while the shown index stops at Count - 1. Example: three
            // states and newHealth 3 give _health 3 but show index 2, so the last visual stays on.
            _health = Mathf.Clamp(newHealth, 0, _healthStates.Count);
            int stateIndex = Mathf.Clamp(newHealth, 0, _healthStates.Count - 1);

            if (ShouldPlayAudio)
            {
                FMOD.Studio.EventInstance? statusEvent = AudioManager.CreateAudioEvent(_audioOnStatusChange, _platformVisuals);
                if (statusEvent.HasValue)
                {
                    // The status parameter gets the shown index minus one, so state 0 sends -1.
                    statusEvent.Value.setParameterByName(_audioStatusParameter, stateIndex - 1, false);
                    statusEvent.Value.start();
                    // Released right after starting, so the event plays once and no handle is
                    // kept.
                    statusEvent.Value.release();
                }
            }

            _healthStates[stateIndex].SetActive(true);
        }

        public void InvokeTakeDamageRMI()
        {
            // Callers decide where this runs: the raft calls it only on the server, and
            // OnTouchedByPlayer calls it only on the server after the cooldown.
            InvokeMethodEverywhere(_takeDamageRMI, Array.Empty<object>());
        }

        public void InvokeShowTentacleRMI()
        {
            InvokeMethodEverywhere(_showTentacleRMI, Array.Empty<object>());
        }

        /// <summary>
        /// Only asks the tentacle controller to exit; nothing is deactivated here.
        /// </summary>
        public void HideTentacle()
        {
            _tentacle.RequestExit();
        }
        #endregion

        #region PRIVATE_METHODS
        private void TakeDamageRMI()
        {
            bool wasAlive = IsAlive;
            ChangeHealth(_health + 1);

            // The shake and retraction start only on the step from alive to dead, so more damage
            // to a dead tile starts no second sequence.
            if (wasAlive && !IsAlive)
            {
                StartCoroutine(ShakeAndRetractRoutine());
            }
        }

        private IEnumerator ShakeAndRetractRoutine()
        {
            // Each step is awaited in turn, so retraction starts only after the shake has ended.
            yield return StartCoroutine(ShakeRoutine());
            yield return StartCoroutine(RetractRoutine());
            IsRetracted = true;
            OnRetractFinished?.Invoke(this);
        }

        private IEnumerator ShakeRoutine()
        {
            // Captured once so that the stop at the end matches whether audio was started, even if
            // the raft changes ShouldPlayAudio in the meantime.
            bool shouldPlayAudio = ShouldPlayAudio;
            if (shouldPlayAudio)
            {
                ((ISingleAttachedAudio)this).PlayAttachedAudio(_audioOnShake);
            }

            Vector3 platformVisualsPosition = _platformVisuals.transform.localPosition;
            // The shake centre sits one amplitude below rest, and the sine adds plus or minus one
            // amplitude. Example: amplitude 0.1 moves the visuals between 0.2 below rest and rest.
            Vector3 platformVisualsShakePosition = platformVisualsPosition - new Vector3(0f, _shakeAmplitude, 0f);

            float timer = 0f;
            while (timer <= _shakeDuration)
            {
                float offset = Mathf.Sin(_shakeFrequency * 2f * Mathf.PI * timer) * _shakeAmplitude;
                _platformVisuals.transform.localPosition = new Vector3(platformVisualsShakePosition.x, platformVisualsShakePosition.y + offset, platformVisualsShakePosition.z);
                yield return null;
                // Time advances by the simulation delta after each frame yield, so the loop runs
                // until the summed time passes _shakeDuration.
                timer += GameState.SimulationDeltaTime;
            }

            if (shouldPlayAudio)
            {
                this.StopAttachedAudio(false);
            }

            // Puts the visuals back at their exact rest position after the last shake frame.
            _platformVisuals.transform.localPosition = platformVisualsPosition;
        }

        private IEnumerator RetractRoutine()
        {
            if (ShouldPlayAudio)
            {
                AudioManager.PlayOneShot(_audioOnRetraction, _platformVisuals.transform.position);
            }

            // The retraction lasts until the time of the curve's last key, so the curve needs at
            // least one key.
            float duration = _retractionCurve.keys[_retractionCurve.length - 1].time;
            Vector3 rootLocalPosition = transform.localPosition;
            Vector3 pistonBottomLocalPosition = _pistonBottomVisuals.localPosition;

            float timer = 0f;
            while (timer <= duration)
            {
                float offset = _retractionCurve.Evaluate(timer);
                // The whole tile root drops by the curve value, measured from its local position
                // when the retraction began.
                transform.localPosition = new Vector3(rootLocalPosition.x, rootLocalPosition.y - offset, rootLocalPosition.z);
                // The piston bottom rises in its own local space by (1 - multiplier) times the
                // offset. Example: offset 2 and multiplier 0.5 lower the root by 2 and raise the
                // piston bottom locally by 1.
                _pistonBottomVisuals.localPosition = new Vector3(pistonBottomLocalPosition.x, pistonBottomLocalPosition.y + (1f - _pistonBottomRetractionCurveMultiplier) * offset, pistonBottomLocalPosition.z);
                yield return null;
                timer += GameState.SimulationDeltaTime;
            }
        }

        private void ShowTentacleRMI()
        {
            // Resets the tentacle's local rotation before showing it.
            _tentacle.transform.localRotation = Quaternion.identity;
            _tentacle.gameObject.SetActive(true);
        }

        private bool IsCollisionWithTopFace(Collision collision)
        {
            Vector3 up = transform.TransformDirection(Vector3.up);
            int contactCount = collision.contactCount;
            for (int i = 0; i < contactCount; i++)
            {
                // A contact counts as the top face when its flipped normal lies within the
                // threshold angle of the tile's up direction; one such contact is enough.
                if (Vector3.Dot(-collision.GetContact(i).normal, up) >= NormalDotThreshold)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnTouchedByPlayer(FallGuysCharacterController fgcc, Collision collision)
        {
            if (IsAlive && IsCollisionWithTopFace(collision))
            {
                if (GameState.IsGameServer)
                {
                    // Example: with a cooldown of 0.5 and the last damage at 10.0, a landing at
                    // 10.3 is ignored and one at 10.6 deals damage.
                    if (GameState.SimulationTime - _lastDamageTime >= _damageCooldown)
                    {
                        InvokeTakeDamageRMI();
                        _lastDamageTime = GameState.SimulationTime;
                    }
                }
                else if (fgcc.IsLocalPlayer)
                {
                    // On a client, only the local player's controller is notified, and no damage
                    // is applied there.
                    fgcc.OnNetColliderTriggered();
                }
            }
        }
        #endregion
    }
}
