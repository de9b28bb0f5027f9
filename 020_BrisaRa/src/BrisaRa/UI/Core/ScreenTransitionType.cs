/*
 * Screen transition kinds: none, fade in, fade out, or both.
 */
namespace BrisaRa.UI.Core
{
    public enum ScreenTransitionType
    {
        None,
        FadeIn,
        FadeOut,
        FadeInAndOut
    }
}
