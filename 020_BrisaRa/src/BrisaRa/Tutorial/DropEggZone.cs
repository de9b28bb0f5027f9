/*
 * Trigger zone that broadcasts EggDropZoneUpdate with true when the assigned egg collider enters
 * and false when it leaves. Every other collider is ignored.
 */
using Events;
using UnityEngine;

namespace BrisaRa.Tutorial
{
    [RequireComponent(typeof(Collider))]
    public class DropEggZone : MonoBehaviour
    {
        [SerializeField]
        private Collider _egg;

        private void OnTriggerEnter(Collider other)
        {
            if (other == _egg)
            {
                Broadcaster.Instance.Broadcast(new EggDropZoneUpdate(true));
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other == _egg)
            {
                Broadcaster.Instance.Broadcast(new EggDropZoneUpdate(false));
            }
        }
    }
}
