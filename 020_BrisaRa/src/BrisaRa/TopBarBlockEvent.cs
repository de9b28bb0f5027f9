/*
 * Broadcast event that sets SwitchableViewRewiredNavigation's canvas group interactability.
 */
using Events;

namespace BrisaRa
{
	public class TopBarBlockEvent : IEvent
	{
		public bool IsInteractable { get; private set; }

		public TopBarBlockEvent(bool isInteractable)
		{
			IsInteractable = isInteractable;
		}
	}
}
