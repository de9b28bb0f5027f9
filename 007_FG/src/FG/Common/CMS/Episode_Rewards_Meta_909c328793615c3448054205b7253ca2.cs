/*
 * Declares settings_episode_rewards entries, each with a winner collection of crown and shard
 * counts, both declared with 0 as default. The CrownShards property is tagged with the key shards.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class SettingsEpisodeRewardsData : Dictionary<string, SettingsEpisodeRewards>{}

    
    [CMSGroup("settings_episode_rewards")]
    public class SettingsEpisodeRewards : CMSDataGroup
    {
        [CMSField("winner")]
        public RewardsWinnerDataCollection Winner { get; private set; }
    }

    public class RewardsWinnerDataCollection : CMSDataCollection
    {
        [CMSDefault(0)]
        [CMSField("crowns")]
        public int Crowns { get; private set; }
        
        [CMSDefault(0)]
        [CMSField("shards")]
        public int CrownShards { get; private set; }
    }
}
