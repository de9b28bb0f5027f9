/*
 * Reports an onboarding step to TutorialManager the first time a character enters the trigger. It
 * then disables the assigned collider, so the step is tracked once.
 */
using UnityEngine;

namespace BrisaRa.Tutorial
{
    public class TutorialAnalyticTrigger : MonoBehaviour
    {
        [SerializeField] private Collider _collider;
        [SerializeField, Tooltip("analytic step id")] private string _onboardingStepId;

        private void OnTriggerEnter(Collider other)
        {
            if(other)
            {
                // GetComponentInParent lets a collider on any child of the character count as the
                // character.
                FallGuysCharacterController c = other.gameObject.GetComponentInParent<FallGuysCharacterController>();

                if(c)
                {
                    TutorialManager.Instance.TrackAnalyticStep(_onboardingStepId);
                    // Remove collider so we don't trigger multiple times
                    _collider.enabled = false;
                }
            }
        }
    }
}
