using System.Collections.Generic;
using FG.Common.UI;

namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// The shows tab of the show selector. Opening the tab plays the tab sound unless SkipSFX is set,
    /// and lists the sections of the show selector's page, a row of shows each.
    /// </summary>
    public class ShowSelectorShowsTabViewModel : FocusableViewModel
    {
        /// <summary>
        /// Set by the menu around a switch whose own sound already plays.
        /// </summary>
        public static bool SkipSFX;

        private List<ShowSelectorSection> _sections = default;
        public List<ShowSelectorSection> Sections
        {
            get { return _sections; }
            private set
            {
                _sections = value;
                RaisePropertyChanged(nameof(Sections), value);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!SkipSFX)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);
            }
            Sections = ShowsManager.Instance.GetShowSelectorPageData().Sections;
        }
    }
}
