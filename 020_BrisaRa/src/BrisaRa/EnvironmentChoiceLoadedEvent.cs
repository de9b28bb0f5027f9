/*
 * Marker event with no data, broadcast once ServerSettings finishes loading.
 */
using Events;

namespace BrisaRa
{
	public class EnvironmentChoiceLoadedEvent : IEvent
	{
	}
}
