/*
 * Declares an empty event type that serves purely as a signal.
 */
using Events;

namespace BrisaRa.CatapultServices
{
	public class GaveUpTryingToReconnectEvent : IEvent
	{
	}
}
