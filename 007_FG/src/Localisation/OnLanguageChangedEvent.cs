using Events;

namespace Localisation
{
    /// <summary>
    /// Broadcast after the language and locale have been changed and saved.
    /// </summary>
    public struct OnLanguageChangedEvent : IEvent
    {
    }
}
