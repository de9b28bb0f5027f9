/*
 * Event carrying whether the open-party prompt should be shown.
 */
using Events;

namespace BrisaRa
{
    public readonly struct OnOpenPartyPromptVisibilityChanged : IEvent
    {
        public bool ShowPrompt { get; }

        public OnOpenPartyPromptVisibilityChanged(bool showPrompt)
        {
            ShowPrompt = showPrompt;
        }
    }
}
