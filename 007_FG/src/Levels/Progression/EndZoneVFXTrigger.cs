/*
 * Plays finish-zone effects when a player's collider enters the trigger. A VFX copy is spawned at
 * the entering collider on every player entry. The confetti cannon animators are fired only on the
 * first one.
 */
using UnityEngine;

namespace Levels.Progression
{
    [RequireComponent(typeof(Collider))]
    public class EndZoneVFXTrigger : MonoBehaviour
    {
        [SerializeField] private GameObject _endZoneVFX;
        [SerializeField] private GameObject[] _confettiCannons;

        private bool _wasTriggered = false;
        private void OnTriggerEnter(Collider other)
        {
            // Searches the collider's object and its parents, so a player's child colliders also
            // count.
            var playerHitTrigger = other.GetComponentInParent<FallGuysCharacterController>() != null;
            if (playerHitTrigger)
            {
                PlayVFX(other);
                // This flag is never reset, so the cannons fire once per component lifetime.
                if (!_wasTriggered)
                {
                    foreach (GameObject confettiCannon in _confettiCannons)
                    {
                        Animator cannonAnimator = confettiCannon.GetComponent<Animator>();
                        cannonAnimator.SetTrigger("FIRE");
                    }
                    _wasTriggered = true;
                }
            }
        }

        private void PlayVFX(Collider other)
        {
            if (_endZoneVFX != null)
            {
                Vector3 vfxPosition = other.transform.position;
                Instantiate(_endZoneVFX, vfxPosition, Quaternion.identity);
            }
        }
    }
}
