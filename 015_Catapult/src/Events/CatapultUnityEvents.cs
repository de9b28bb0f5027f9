/*
 * Hub events built from Unity's focus and pause booleans. True focus maps to FocusGained and false
 * to FocusLost, and true pause maps to Paused and false to Resumed.
 */
namespace Catapult.Events
{
    public struct OnApplicationFocusChangedEvent : CatapultEvents.IEvent
    {
        public FocusStatus Status;

        public OnApplicationFocusChangedEvent(bool focus)
        {
            Status = focus ? FocusStatus.FocusGained : FocusStatus.FocusLost;
        }

        /// <summary>
        /// A default-constructed event has Status FocusGained, the first value, not FocusLost.
        /// </summary>
        public enum FocusStatus
        {
            FocusGained,
            FocusLost
        }
    }

    public struct OnApplicationPauseChangedEvent : CatapultEvents.IEvent
    {
        public PauseStatus Status;

        public OnApplicationPauseChangedEvent(bool pause)
        {
            Status = pause ? PauseStatus.Paused : PauseStatus.Resumed;
        }

        public enum PauseStatus
        {
            Paused,
            Resumed
        }
    }
}
