using Events;

namespace Localisation
{
    /// <summary>
    /// Raised once the language and locale overrides have been stored.
    /// </summary>
    public struct OnLanguageChangedEvent : IEvent { }
}
