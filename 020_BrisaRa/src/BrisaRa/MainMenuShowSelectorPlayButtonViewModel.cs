using FG.Common.UI;

namespace BrisaRa
{
    /// <summary>
    /// The play button beside the show selector on the main menu; pressing it connects through the
    /// main menu it was given, as the main menu's own play button does.
    /// </summary>
    public class MainMenuShowSelectorPlayButtonViewModel : FocusableViewModel
    {
        private MainMenuViewModel _mainMenu;

        public override void SetData(object data)
        {
            _mainMenu = data as MainMenuViewModel;
        }

        public void OnPlayButtonPressed()
        {
            _mainMenu?.OnConnectButtonPressed();
        }
    }
}
