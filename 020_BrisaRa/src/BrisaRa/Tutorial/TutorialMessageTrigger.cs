/*
 * Turns a trigger volume into a one-shot tutorial prompt: when a collider under a
 * FallGuysCharacterController enters, it broadcasts the configured message and sprite, then
 * switches its collider off.
 */
using Events;
using UnityEngine;

namespace BrisaRa.Tutorial
{
    public class TutorialMessageTrigger : MonoBehaviour
    {
        [SerializeField]
        private string _message;
        [SerializeField]
        private Sprite _sprite;
        [SerializeField]
        private Collider _collider;

        [SerializeField]
        private TutorialStepId _stepId;
        /// <summary>
        /// Null when no step id is assigned in the inspector.
        /// </summary>
        public string Id => _stepId?.Id;

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other)
            {
                // Searches the hit object and its ancestors, so colliders on a character's child
                // objects also count.
                FallGuysCharacterController controller = other.gameObject.GetComponentInParent<FallGuysCharacterController>();
                if (controller)
                {
                    Broadcaster.Instance.Broadcast(new PlayerReachMessageTrigger(Message, _sprite));
                    // Stops later entries from broadcasting the prompt again while this collider
                    // stays disabled.
                    _collider.enabled = false;
                }
            }
        }
    }
}
