/*
 * Broadcast event whose Active flag toggles TabbedNavigation's input-blocking image.
 */
using Events;

namespace BrisaRa
{
	public class ActiveTopBarInputBlocker : IEvent
	{
		public bool Active { get; private set; }

		public ActiveTopBarInputBlocker(bool active)
		{
			Active = active;
		}
	}
}
