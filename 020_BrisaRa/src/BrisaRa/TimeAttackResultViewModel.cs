/*
 * Holds one time-attack leaderboard row for display, copying position text, formatted time, a
 * danger flag and a winner flag from the entry passed to SetData.
 */
using Rennelor.Tools.MVVM;
using Newtonsoft.Json.Linq;

namespace BrisaRa
{
    public class TimeAttackResultViewModel : ViewModel
    {
        public string PositionText { get; private set; }
        public string TimeText { get; private set; }
        public bool IsInDangerPosition { get; private set; }
        public bool IsWinner { get; private set; }

        public override void SetData(object data)
        {
            base.SetData(data);

            TimeAttackUI.TimeAttackEntryUI leaderboardEntryData = data as TimeAttackUI.TimeAttackEntryUI;

            // Null or any other type returns early, leaving earlier values in place.
            if (leaderboardEntryData == null)
            {
                return;
            }

            PositionText = leaderboardEntryData.positionString;
            TimeText = leaderboardEntryData.GetTimeText(80f);
            IsInDangerPosition = leaderboardEntryData.isInDangerPosition;
            // Position is zero-based here, so only position 0 counts as the winner.
            IsWinner = leaderboardEntryData.position == 0;
        }
    }
}
