/*
 * Defines one list entry that pairs a referenced MatchmakingBucket with an integer MaxTomRounds.
 * The attributes tie each property to its field key and set defaults of null and 0.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    public class BucketMaxTomRounds : CMSDataCollection
    {
        [CMSDefault(null)]
        [CMSField("matchmaking_bucket")]
        [CMSReference]
        public MatchmakingBucket MatchmakingBucket { get; private set; }

        [CMSField("max_tom_rounds")]
        [CMSDefault(0)]
        public int MaxTomRounds { get; private set; }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
