/*
 * Contract for an analytics event; it exposes only a string naming the event's type.
 */
namespace Catapult.Analytics
{
    public interface IAnalyticsEvent
    {
        string EventType { get; }
    }
}
