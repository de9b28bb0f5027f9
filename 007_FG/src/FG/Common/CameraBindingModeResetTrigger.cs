/*
 * When the local player's collider enters this trigger on a game client, raises events that reset
 * the close camera's binding mode and distance. Other code can raise the same two events by
 * calling ResetCloseCamera directly.
 */
using FG.Common.Character;
using UnityEngine;

namespace FG.Common
{
    public class CameraBindingModeResetTrigger : FGBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (GameState.HasGameClient && GameState.IsPlayerCollider(other, out FallGuysCharacterController player) && player.IsLocalPlayer)
            {
                ResetCloseCamera();
            }
        }

        public static void ResetCloseCamera()
        {
            Events.Broadcaster.Instance.RaiseEvent(ResetCloseCameraBindingModeEvent.Instance);
            Events.Broadcaster.Instance.RaiseEvent(ResetCloseCameraDistanceEvent.Instance);
        }
    }
}
