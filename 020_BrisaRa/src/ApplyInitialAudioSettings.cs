/*
 * Marker event type with no fields; only its type carries meaning.
 */
using Events;

public class ApplyInitialAudioSettings : IEvent
{
}
