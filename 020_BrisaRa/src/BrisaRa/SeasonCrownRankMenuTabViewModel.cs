/*
 * Shows the tab's pip while the crown rank FTUE is pending and hides it once that FTUE completes.
 */
using MIVAREX.Utility;

namespace BrisaRa
{
	public class SeasonCrownRankMenuTabViewModel : MenuTabViewModel
	{
		public void Awake()
		{
			if (CrownRankManager.Instance.ShouldShowFtue)
			{
				ShowPip = true;
			}

			Events.Broadcaster.Instance.Register<CrownRankFtueCompleteEvent>(HidePip);
		}

		void HidePip(CrownRankFtueCompleteEvent evt)
		{
			ShowPip = false;
		}
	}
}
