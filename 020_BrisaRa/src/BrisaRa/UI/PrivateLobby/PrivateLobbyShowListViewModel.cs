using BrisaRa.UI.Core;

namespace BrisaRa.UI.PrivateLobby
{
    /// <summary>
    /// Screen listing the shows a private lobby host can pick from; opened from the private lobby
    /// screen's show selector.
    /// </summary>
    public class PrivateLobbyShowListViewModel : ScreenViewModel
    {
    }
}
