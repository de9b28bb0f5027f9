/*
 * Forwards Unity's focus and pause callbacks onto the CatapultEvents hub as typed events;
 * AnalyticsService listens for the focus event so it can flush its batch when focus is lost.
 */
using UnityEngine;

namespace Catapult.Events.Behaviours
{
    public class UnityEventsHookBehaviour : MonoBehaviour
    {
        private void OnApplicationFocus(bool focus)
        {
            // Broadcast Event
            var args = new OnApplicationFocusChangedEvent(focus);
            CatapultEvents.Instance.RaiseEvent(args);
        }

        private void OnApplicationPause(bool pause)
        {
            // Broadcast Event
            var args = new OnApplicationPauseChangedEvent(pause);
            CatapultEvents.Instance.RaiseEvent(args);
        }
    }
}
