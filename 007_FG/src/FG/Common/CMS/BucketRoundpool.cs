/*
 * Defines a list entry that pairs a referenced MatchmakingBucket with a referenced RoundPool.
 * Episode.GetRoundPoolForMatchmakingBucket scans an array of these, matching on the bucket's Id,
 * to pick an override pool.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    public class BucketRoundpool : CMSDataCollection
    {
        [CMSField("matchmaking_bucket")]
        [CMSReference]
        public MatchmakingBucket MatchmakingBucket { get; private set; }

        [CMSReference]
        [CMSField("roundpool")]
        public RoundPool RoundPool { get; private set; }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
