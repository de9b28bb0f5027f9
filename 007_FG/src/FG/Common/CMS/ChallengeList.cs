/*
 * Holds one "challenge_lists" entry: a ChallengeListUI reference, an Interval value and a renew
 * flag tagged CMSDefault(false).
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("challenge_lists")]
    public class ChallengeList : CMSDataGroup
    {
        /// <summary>
        /// Only Daily has an explicit value, 0. Weekly, Monthly and Seasonal take 1, 2 and 3 by
        /// declaration order, so inserting a member shifts every later value.
        /// </summary>
        public enum Interval
        {
            Daily = 0,
            Weekly,
            Monthly,
            Seasonal
        }

        [CMSField("challenge_list_ui_id"),CMSReference, CMSDefault(null)]
        public ChallengeListUI ChallengeListUI { get; private set; }

        [CMSField("interval_type"), CMSDefault] public Interval IntervalType { get; private set; }

        [CMSField("should_renew"), CMSDefault(false)]
        public bool ShouldRenew { get; private set; }
    }
}
