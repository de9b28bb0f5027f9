/*
 * Holds the data for time attack result rows: each entry's remote id, position and position text,
 * two status flags, and an optional time.
 */
namespace BrisaRa
{
    public class TimeAttackUI
    {
        public const int MaxNumberOfTimeAttackTimes = 5;

        public class TimeAttackEntryUI
        {
            public uint remoteId;
            public string positionString;

            public int position;
            public float? time;
            public bool isInDangerPosition;
            public bool isInTieEliminatedPosition;

            /// <summary>
            /// When a time is set, it is formatted through UIUtils with the given scale; otherwise
            /// a fixed placeholder is returned.
            /// </summary>
            public string GetTimeText(float scale = 80)
            {
                if (time.HasValue)
                {
                    return Rennelor.Tools.Utils.UIUtils.CreateTimeText(time.Value, true, true, scale);
                }

                return "--:--:--";
            }
        }
    }
}
