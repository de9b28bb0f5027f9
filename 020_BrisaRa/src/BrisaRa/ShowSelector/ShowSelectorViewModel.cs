using Events;
using FG.Common.UI;

namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// The show selector screen of the main menu, instantiated from the platform's screens config
    /// into the show selector slot of the menu's switchable view.
    /// </summary>
    public class ShowSelectorViewModel : FocusableViewModel
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            Broadcaster.Instance.Register<ShowConfirmedEvent>(OnShowConfirmed);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Broadcaster.Instance.Deregister<ShowConfirmedEvent>(OnShowConfirmed);
        }

        /// <summary>
        /// The cancel action: back to the main menu and its top bar.
        /// </summary>
        public void HideShowSelector()
        {
            FG.Common.ServiceLocator.Service<MainMenuManager>.Get().HideShowSelector();
        }

        /// <summary>
        /// The confirmed show becomes the selected one, and the selector leaves.
        /// </summary>
        private void OnShowConfirmed(ShowConfirmedEvent e)
        {
            ShowsManager.Instance.TrySelectShowId(e.confirmedShow.ShowSelectorShow.Id);
            HideShowSelector();
        }
    }
}
