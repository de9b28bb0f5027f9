/*
 * On a press, invokes the callback of each EventTrigger entry whose eventID matches
 * _triggerEventType, PointerClick by default. Each gets a new BaseEventData for the current
 * EventSystem.
 */
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class OnInputKeyDownClickEventTrigger : OnInputKeyDownClickGeneric<EventTrigger>
    {
        [SerializeField]
        private EventTriggerType _triggerEventType = EventTriggerType.PointerClick;

        protected override void InvokeComponentImpl()
        {
            GDbg.DebugLog($"Rewired {_rewiredAction} pressed - invoking trigger {_triggerEventType}");
            foreach (EventTrigger.Entry entry in _uiComponent.triggers)
            {
                if (entry.eventID == _triggerEventType)
                {
                    entry.callback.Invoke(new BaseEventData(EventSystem.current));
                }
            }
        }
    }
}
