/*
 * Listens, on game clients only, for carry-status changes and switches the x-ray markers under the
 * carried object on or off through XRayUtils. The handler is registered in Awake and deregistered
 * in OnDestroy. On a build without a game client, the component destroys itself straight away.
 */
using UnityEngine;

using FG.Common;
using Events;

namespace BrisaRa.Rendering.XRay
{
    public class GameObjectXRayController : MonoBehaviour
    {
        private EventSystem.Handle _carryObjectStatusChangedHandle;

        private void HandleCarryStatusChangedEvent(CarryObject.CarryStatusChangedEvent evt)
        {
            // When the local player is the carrier, x-ray follows IsBeingCarried. Otherwise x-ray
            // is forced off, except for PickUp objects, whose markers are left as they are.
            if (evt.CarryObject.IsCarriedByLocalPlayer)
                XRayUtils.EnableXRayMeshRenderer(evt.CarryObject, evt.CarryObject.IsBeingCarried);
            else if (evt.CarryObject.CarryType != LiveOps.Challenges.CarryType.PickUp)
                XRayUtils.EnableXRayMeshRenderer(evt.CarryObject, false);
        }

        private void Awake()
        {
            if (GameStateView.Instance.HasGameClient)
            {
                _carryObjectStatusChangedHandle = Broadcaster.Instance.Register<CarryObject.CarryStatusChangedEvent>(HandleCarryStatusChangedEvent);
            }
            else 
            {
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            if (GameStateView.Instance.HasGameClient)
            {
                Broadcaster.Instance.Deregister(_carryObjectStatusChangedHandle);
            }
        }
    }
}
