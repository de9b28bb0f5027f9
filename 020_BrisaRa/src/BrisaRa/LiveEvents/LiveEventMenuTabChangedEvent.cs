using Events;

namespace BrisaRa.LiveEvents
{
  /// <summary>
  /// Sent when the live events menu tab has to be shown differently (an event started or ended),
  /// so the top bar can rebuild its tabs.
  /// </summary>
  public struct LiveEventMenuTabChangedEvent : IEvent
  {
  }
}
