/*
 * Chooses which localisation ID formats the remaining-time text, then hands off to the base
 * RefreshText. Once HasRevealed is set it uses the generic days or hours IDs. Before that it uses
 * the season IDs, with an approximate variant when ShowTimerApproxPrefix is set. The timer shows
 * only when the base class allows it and both seasons and the season pass are enabled.
 */
using UnityEngine;

namespace BrisaRa
{
    public class SeasonPassPanelTimeViewModel : RemainingTimeViewModel
    {
        [Header("Formats")]
        [SerializeField]
        private string _timeFormatMoreThanDay = "season_remaining_time_more_than_a_day";

        [SerializeField]
        private string _timeFormatMoreThanDayApprox = "season_remaining_time_more_than_a_day_v2";

        [SerializeField]
        private string _timeFormatMoreLessDay = "season_remaining_time_less_than_a_day";

        [SerializeField]
        private string _timeFormatRevealMoreThanDay = "remaining_time_days";

        [SerializeField]
        private string _timeFormatRevealMoreLessDay = "remaining_time_hours";

        public override bool ShouldShowTimer => base.ShouldShowTimer && PlayerTargetSettings.SeasonsEnabled && PlayerTargetSettings.SeasonPassEnabled;

        public bool ShowTimerApproxPrefix { get; set; }

        protected override void RefreshText()
        {
            if (HasRevealed)
            {
                // One day or more picks the days ID. For example, 1 day 2 hours is 1.08 days,
                // while 23 hours is 0.96 and picks the hours ID.
                if (RemainingTime.TotalDays >= 1)
                {
                    SetTextFormatFromLocalisedId(_timeFormatRevealMoreThanDay, IsFirstTime);
                }
                else
                {
                    SetTextFormatFromLocalisedId(_timeFormatRevealMoreLessDay, IsFirstTime);
                }
            }
            else
            {
                if (RemainingTime.TotalDays >= 1)
                {
                    if (ShowTimerApproxPrefix)
                    {
                        SetTextFormatFromLocalisedId(_timeFormatMoreThanDayApprox, IsFirstTime);
                    }
                    else
                    {
                        SetTextFormatFromLocalisedId(_timeFormatMoreThanDay, IsFirstTime);
                    }
                }
                else
                {
                    SetTextFormatFromLocalisedId(_timeFormatMoreLessDay, IsFirstTime);
                }
            }

            // Runs after the format is chosen so the base rendering uses it.
            base.RefreshText();
        }
    }
}
