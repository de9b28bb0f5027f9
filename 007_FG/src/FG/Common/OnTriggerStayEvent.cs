using UnityEngine;

// After a lot of searching unity has no physics message events for onCollison / OnTrigger, so here is what
// seems to be the issue:
// "Physics callbacks are only called when a change in physical state means that the objects either are touching,
// or they no longer touch. It is not sending a continuous stream while they still interpenetrate. Typically, a
// collider has a shape and located, and therefore defines an area of free space, but OnTriggerStay is not called
// if another collider is simply moved into this space without any interpenetration."

// This seems to work! Works on server and client, doesn't seem to incur a perf hit (remove this
// component if you are having troubles!)
// Other alternatives would be to poll the position of colliders every frame, or to duplicate and rework the number of onTriggerEnter calls to fake the event.
namespace FG.Common
{
    public class OnTriggerStayEvent : MonoBehaviour
    {
        /// <summary>
        /// Lets other components receive OnTriggerStay on this object without adding their own
        /// MonoBehaviour.
        /// </summary>
        public System.Action<Collider> OnTriggerStayAction;

        void OnTriggerStay(Collider other)
        {
            OnTriggerStayAction?.Invoke(other);
        }
    }
}
