using BrisaRa.UI.Core;
using FG.Common.UI;

namespace BrisaRa
{
    /// <summary>
    /// The season screen's button for buying the season pass: it opens the upsell popup.
    /// </summary>
    public class SeasonPassUpgradeButtonViewModel : FocusableViewModel
    {
        public void OpenSeasonPassPopup(ScreenTransitionType transition)
        {
            UIManager.Instance.ShowScreen<SeasonPassUpsellPopupViewModel>(new ScreenMetaData
            {
                Transition = transition,
            });
        }
    }
}
