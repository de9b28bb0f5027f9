/*
 * An empty event type with no data, serving only as a signal.
 */
namespace BrisaRa.CatapultServices
{
	using Events;

	public class ContentUpdateAvailableEvent : IEvent
	{
	}
}
