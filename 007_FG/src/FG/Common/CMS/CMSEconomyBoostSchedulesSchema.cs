/*
 * Declares the settings_economy_boost_schedules group: a window from starts_at to ends_at plus
 * integer boosts for kudos, fame, crowns and crown shards. EconomyBoostSchedulesData matches a
 * date against StartsAt and EndsAt, inclusive at both ends.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    [CMSGroup("settings_economy_boost_schedules", false)]
    public class CMSEconomyBoostSchedulesSchema : CMSDataGroup
    {
        [CMSField("starts_at")]
        public DateTime StartsAt { get; private set; }

        [CMSField("ends_at")]
        public DateTime EndsAt { get; private set; }

        [CMSField("kudos_boost")]
        public int KudosBoost { get; private set; }

        [CMSField("fame_boost")]
        public int FameBoost { get; private set; }

        [CMSField("crowns_boost")]
        public int CrownsBoost { get; private set; }

        /// <summary>
        /// Only the crown shards boost carries a default (1); the other three boosts have none.
        /// </summary>
        [CMSField("crowns_shards_boost")]
        [CMSDefault(1)]
        public int CrownShardsBoost { get; private set; }
    }
}
