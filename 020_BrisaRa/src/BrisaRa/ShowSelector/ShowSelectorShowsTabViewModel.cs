using FG.Common.UI;

namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// The shows tab of the show selector. Opening the tab plays the tab sound unless SkipSFX is set.
    /// </summary>
    public class ShowSelectorShowsTabViewModel : FocusableViewModel
    {
        /// <summary>
        /// Set by the menu around a switch whose own sound already plays.
        /// </summary>
        public static bool SkipSFX;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!SkipSFX)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);
            }
        }
    }
}
