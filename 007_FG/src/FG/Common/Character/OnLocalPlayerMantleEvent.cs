/*
 * Event struct carrying the GrabTarget of a local mantle.
 */
namespace FG.Common.Character
{
	public struct OnLocalPlayerMantleEvent : Events.IEvent
	{
		public GrabTarget Target;
	}
}
