/*
 * Data group for levels_episode that ties together a director, a default round pool, per-bucket
 * override pools, a fallback round and debug flags. GetRoundPoolForMatchmakingBucket picks the
 * pool, preferring a matching bucket override and otherwise falling back to the default.
 * CreateInstanceForUGC stores a cloned episode in the loaded Episodes sheet together with a pool
 * from RoundPool.CreateInstanceForUGC. RemoveUGCInstance undoes both, so the two calls belong
 * together. GenerateDebugEpisodeFromRound builds a single-round episode from one Round without
 * adding it to the sheet.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("levels_episode", false)]
    public class Episode : CMSDataGroup
    {
        /// <summary>
        /// True if any of the three debug_ flags is set. IgnoreTeamSizesInRoundSelection plays no
        /// part in it.
        /// </summary>
        public bool IsDebug
        {
            get { return DebugForcePlayingSingleRoundOnly || DebugUsePlayerCountMultiplier || DebugIgnoreMinPlayersOnRoundSelection; }
        }

        [CMSField("director")]
        [CMSReference]
        public Director Director { get; private set; }

        [CMSDefault(false)]
        [CMSField("debug_force_playing_single_round_only")]
        public bool DebugForcePlayingSingleRoundOnly { get; private set; }

        [CMSField("debug_use_player_count_multiplier")]
        [CMSDefault(false)]
        public bool DebugUsePlayerCountMultiplier { get; private set; }

        [CMSField("debug_ignore_min_players_on_round_selection")]
        [CMSDefault(false)]
        public bool DebugIgnoreMinPlayersOnRoundSelection { get; private set; }

        [CMSDefault(false)]
        [CMSField("ignore_team_sizes_in_selection")]
        public bool IgnoreTeamSizesInRoundSelection { get; private set; }

        [CMSField("roundpool")]
        [CMSReference]
        public RoundPool DefaultRoundPool { get; private set; }

        [CMSField("bucket_override_roundpools")]
        [CMSDefault(null)]
        public BucketRoundpool[] BucketOverrideRoundPools { get; private set; }

        [CMSDefault(null)]
        [CMSReference]
        [CMSField("fallback_round")]
        public Round FallbackRound { get; private set; }

        /// <summary>
        /// Filled from the allow_toms field and true unless the data says otherwise.
        /// </summary>
        [CMSDefault(true)]
        [CMSField("allow_toms")]
        public bool AllowBots { get; private set; }

        /// <summary>
        /// The clone is shallow, so everything except Id and DefaultRoundPool, including the
        /// BucketOverrideRoundPools array, stays shared with the template. The episode is stored
        /// under its Id, replacing any earlier entry with that key.
        /// </summary>
        public static Episode CreateInstanceForUGC(LevelInfoDto levelInfoDto, Episode template)
        {
            var item = (Episode)template.MemberwiseClone();
            item.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);
            item.DefaultRoundPool = RoundPool.CreateInstanceForUGC(levelInfoDto, template.DefaultRoundPool);
            CMSLoader.Instance.CMSData.Episodes[item.Id] = item;
            return item;
        }

        /// <summary>
        /// DefaultRoundPool must be non-null, because it is dereferenced before the episode entry
        /// leaves the sheet.
        /// </summary>
        public void RemoveUGCInstance()
        {
            DefaultRoundPool.RemoveUGCInstance();
            CMSLoader.Instance.CMSData.Episodes.Remove(this.Id);
        }

        /// <summary>
        /// Setting DebugForcePlayingSingleRoundOnly makes IsDebug true. The same round also serves
        /// as FallbackRound, bots are off unless requested, and no Id is set.
        /// </summary>
        public static Episode GenerateDebugEpisodeFromRound(Round round, bool allowBots = false)
        {
            Episode toReturn = new Episode();
            toReturn.Director = Director.GenerateDebugDirector();
            toReturn.DefaultRoundPool = RoundPool.GenerateDebugRoundPoolFromRound(round);
            toReturn.DebugForcePlayingSingleRoundOnly = true;
            toReturn.FallbackRound = round;
            toReturn.AllowBots = allowBots;
            return toReturn;
        }

        /// <summary>
        /// Returns DefaultRoundPool when the bucket is null or there are no overrides. Otherwise
        /// the first override whose bucket Id matches and whose pool is non-null wins. For example,
        /// with overrides [A→null, A→P2] and bucket A, the first is skipped and P2 is returned.
        /// </summary>
        public RoundPool GetRoundPoolForMatchmakingBucket(MatchmakingBucket matchmakingBucket)
        {
            RoundPool toReturn = this.DefaultRoundPool;
            if (matchmakingBucket != null && BucketOverrideRoundPools != null && BucketOverrideRoundPools.Length > 0)
            {

                for (int i = 0; i < BucketOverrideRoundPools.Length; ++i)
                {
                    // Each override's MatchmakingBucket is read without a null check, so every
                    // entry needs one. An override with a null pool is passed over and the search
                    // continues.
                    if (this.BucketOverrideRoundPools[i].MatchmakingBucket.Id == matchmakingBucket.Id && this.BucketOverrideRoundPools[i].RoundPool != null)
                    {
                        toReturn = this.BucketOverrideRoundPools[i].RoundPool;
                        break;
                    }
                }
            }
            return toReturn;

        }
    }
    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
