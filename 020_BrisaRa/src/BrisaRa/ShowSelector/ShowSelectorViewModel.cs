using FG.Common.UI;

namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// The show selector screen of the main menu, instantiated from the platform's screens config
    /// into the show selector slot of the menu's switchable view.
    /// </summary>
    public class ShowSelectorViewModel : FocusableViewModel
    {
    }
}
