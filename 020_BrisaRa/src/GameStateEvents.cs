/*
 * MonoBehaviour used as a container for event types sent through the Events system.
 * GameStartedEvent carries a GamePermission; the others carry no data, and their type alone is the
 * signal.
 */
using FG.Common;
using UnityEngine;

public class GameStateEvents : MonoBehaviour
{
	public class GameStartedEvent : Events.IEvent
	{
        public GamePermission Permission;
        public GameStartedEvent(GamePermission permission)
        {
            Permission = permission;
        }
    }
	public class IntroCameraSequenceStartedEvent : Events.IEvent
    {
		public IntroCameraSequenceStartedEvent() { }
	};

    public class IntroCameraSequenceEndedEvent : Events.IEvent
    {
        public IntroCameraSequenceEndedEvent() { }
    };

    public class CountdownSequenceEndedEvent : Events.IEvent
    {
        public CountdownSequenceEndedEvent() { }
    };
}
