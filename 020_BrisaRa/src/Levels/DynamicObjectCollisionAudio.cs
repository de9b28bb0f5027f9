/*
 * Plays a one-shot audio event at the contact point when this object hits a collider on layer 12,
 * limited by a cooldown and by distance to the audio listener.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace Levels {
    public class DynamicObjectCollisionAudio : MonoBehaviour {
        [SerializeField]
        [AudioEvent]
        private string _collisionAudioEvent = null;

        [SerializeField]
        private float _maxDistanceToListenerToPlaySound = 60f;

        [SerializeField]
        private float _audioCooldown = 1f;

        private float _maxDistanceToListenerToPlaySoundSqr = 0f;
        private float _audioCooldownRemaining = 0f;

        /// <summary>
        /// Squares the range once so ShouldPlayAudio compares squared distances without a square
        /// root; e.g. 60 becomes 3600. Later changes to the range are not picked up.
        /// </summary>
        private void Start() {
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound *
                                                   _maxDistanceToListenerToPlaySound;
        }

        private void Update() {
            _audioCooldownRemaining = Mathf.Max(_audioCooldownRemaining - Time.deltaTime, 0.0f);
        }

        private void OnCollisionEnter(Collision collision) {
            if (collision.collider.gameObject.layer == 12) {
                if (ShouldPlayAudio()) {
                    AudioManager.PlayOneShot(_collisionAudioEvent, collision.contacts[0].point);
                    // The cooldown restarts only when a sound plays; with 1 second, a hit 0.3
                    // seconds later stays silent.
                    _audioCooldownRemaining = _audioCooldown;
                }
            }
        }

        public bool ShouldPlayAudio() {
            if (!AudioManager.CanLevelElementPlayAudio()
                || string.IsNullOrEmpty(_collisionAudioEvent)
                || _audioCooldownRemaining > 0) {
                return false;
            }

            float distanceToListenerSqr =
                (Singleton<AudioManager>.Instance.Listener.transform.position - transform.position).sqrMagnitude;
            return distanceToListenerSqr <= _maxDistanceToListenerToPlaySoundSqr;
        }
    }
}
