/*
 * Event payload whose Enable flag says whether the play button should be enabled.
 */
namespace BrisaRa.ShowSelector
{
    public struct TogglePlayButtonEnabledEvent : Events.IEvent
    {
        public bool Enable;
    }
}
