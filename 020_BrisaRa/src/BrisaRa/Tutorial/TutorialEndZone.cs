/*
 * Broadcasts ExitTutorial with qualified set to true whenever a collider that belongs to a
 * FallGuysCharacterController enters this trigger.
 */
using Events;
using UnityEngine;

namespace BrisaRa.Tutorial
{
    [RequireComponent(typeof(Collider))]
    public class TutorialEndZone : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if(other)
            {
                FallGuysCharacterController c = other.gameObject.GetComponentInParent<FallGuysCharacterController>();

                if(c)
                {
                    Broadcaster.Instance.Broadcast(new ExitTutorial(true));
                }
            }
        }
    }
}
