/*
 * Tracks the player's crown rank progress as a singleton that other screens query. When CMS data
 * is parsed it rebuilds one reward entry per level collection in the "singleton" player-levels
 * schema, numbered from 1, and reads the shards-to-crown conversion. On login or a player level
 * update it recomputes the current rank level and the next reward from the earned crowns and level
 * thresholds held by the player level service. The next-reward lookup finds nothing until the CMS
 * parse has filled the reward list. Level updates are ignored until the CMS loader is Ready. The
 * first-time tutorial flag is kept in player prefs and defaults to true on a first run.
 */
using System.Collections.Generic;
using Events;
using FallGuys.Player.Protocol.Client.PlayerLevel;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class CrownRankManager : Singleton<CrownRankManager>
    {
        /// <summary>
        /// Cleared and refilled in place on every CMS parse, so any holder of this same list
        /// instance sees the new entries.
        /// </summary>
        public List<CrownRankRewardData> CrownRankRewards { get; private set; } = new List<CrownRankRewardData>();
        public int PlayerCrownRankLevel { get; private set; }
        public bool IsInLastLevelWithMaxCrowns { get; private set; }
        public int ShardsToCrownConversion { get; private set; }
        /// <summary>
        /// Stays null until UpdateNextPlayerReward runs with a non-empty reward list.
        /// </summary>
        public CrownRankRewardData NextCrownReward { get; private set; }
        public bool ShouldShowFtue
        {
            get { return _shouldShowFtue; }
            private set
            {
                _shouldShowFtue = value;
            }
        }

        private bool _shouldShowFtue;
        private const string ShardsToCrownConversionKey = "shards_to_crown";
        private const string ShouldShowFtueKey = "ShowCrownRanksFtue";

        private EventSystem.Handle? _cmsDataParsedEventHandle;
        private EventSystem.Handle? _playerLevelUpdateHandle;
        private EventSystem.Handle? _loginSuccessfulEventHandle;

        private void Awake()
        {
            _cmsDataParsedEventHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsedEventHandle);
            _playerLevelUpdateHandle = Broadcaster.Instance.Register<PlayerLevelUpdateEvent>(evt => OnPlayerLevelUpdate(evt.PlayerLevel));
            _loginSuccessfulEventHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(LoginSuccessfulEvent);

            // On a first run the key is missing, so true is written at once; later launches read
            // the stored value instead.
            if(PlayerPrefsWrapper.HasKey(ShouldShowFtueKey))
            {
                ShouldShowFtue = PlayerPrefsWrapper.GetBool(ShouldShowFtueKey, false);
            }
            else
            {
                PlayerPrefsWrapper.SetBool(ShouldShowFtueKey, true);
                ShouldShowFtue = true;
            }
        }

        /// <summary>
        /// Updates the flag and saves prefs immediately; the completion event is raised only when
        /// the tutorial is being turned off.
        /// </summary>
        public void SetShouldShowFtue(bool show)
        {
            ShouldShowFtue = show;
            
            PlayerPrefsWrapper.SetBool(ShouldShowFtueKey, show);
            PlayerPrefsWrapper.Save();

            if(!show)
            {
                Broadcaster.Instance.RaiseEvent<CrownRankFtueCompleteEvent>();
            }
        }

        /// <summary>
        /// Uses &gt;=, so a reward counts as unlocked once earned crowns reach UnlocksAt exactly;
        /// UpdateNextPlayerReward uses the strict opposite, so the two never both claim the same
        /// entry.
        /// </summary>
        public bool IsUnlocked(CrownRankRewardData crownData)
        {
            return GetEarnedCrowns() >= crownData.LevelCollection.UnlocksAt;
        }

        /// <summary>
        /// Compares references, because CrownRankRewardData has no equality override; entries from
        /// an earlier CMS parse never match after the list is rebuilt.
        /// </summary>
        public bool IsNextCrownReward(CrownRankRewardData crownData)
        {
            return NextCrownReward == crownData;
        }

        /// <summary>
        /// Level is 1-based. Out-of-range input logs an error and falls back to the last level's
        /// requirement. For example, with 3 levels, level 5 or level 0 both return
        /// levels[2].CrownsRequired.
        /// </summary>
        public int GetRequiredCrownsInLevel(int level)
        {
            List<PlayerLevelStateDto> levels = CatapultServices.CatapultServices.Instance.PlayerLevelService.PlayerLevel.Levels;

            if(levels == null)
            {
                GDbg.DebugLogError("[CrownRankManager] GetRequiredCrownsInLevel failed as PlayerLevelsDto.Levels is null. Returning 0.");
                return 0;
            }

            if(level < 1 || level > levels.Count)
            {
                Debug.LogError($"[CrownRankManager] GetRequiredCrownsInLevel level:{level} not valid, using default");
                return levels[levels.Count - 1].CrownsRequired;
            }

            return levels[level - 1].CrownsRequired;
        }

        public int GetEarnedCrowns()
        {
            return CatapultServices.CatapultServices.Instance.PlayerLevelService.PlayerLevel.EarnedCrowns;
        }

        public int GetCurrentShards()
        {

            var service = CatapultServices.CatapultServices.Instance.PlayerWalletService;
            return service.Wallet.CrownShards;
        }

        /// <summary>
        /// Dedicated servers skip this, so their rewards list and conversion value stay as they
        /// were.
        /// </summary>
        private void OnCMSDataParsedEventHandle(CMSDataParsedEvent evt)
        {
            if(GameStateView.Instance.IsStandaloneServer)
            {
                return;
            }

            // Clearing first keeps repeated parses from adding duplicate entries.
            CrownRankRewards.Clear();

            PlayerLevelsSchema playerLevelsSchema;
            if(CMSLoader.Instance.CMSData.PlayerLevels.TryGetValue("singleton", out playerLevelsSchema))
            {
                // The first collection gets level 1, the second gets 2, and so on, in schema
                // order.
                int crownRankLevelRequired = 1;
                foreach(PlayerLevelCollection levelCollection in playerLevelsSchema.PlayerLevels)
                {
                    CrownRankRewards.Add(new CrownRankRewardData(crownRankLevelRequired, levelCollection));
                    ++crownRankLevelRequired;
                }
            }
            else
            {
                Debug.LogError("[CrownRankManager] OnCMSLoaded cant find default PlayerLevelsSchema");
            }

            // Runs even when the schema lookup failed, so the conversion value is always refreshed
            // on a client parse.
            UpdateShardsInfo(CMSLoader.Instance.CMSData);
        }

        private void LoginSuccessfulEvent(LoginSuccessfulEvent evt)
        {
            UpdatePlayerCrownRank();
            UpdateNextPlayerReward();
        }

        /// <summary>
        /// Reads crowns from the player level service rather than from the passed DTO.
        /// </summary>
        private void OnPlayerLevelUpdate(PlayerLevelDto playerLevel)
        {
            if(CMSLoader.Instance.State != CMSLoaderState.Ready)
            {
                return;
            }

            UpdatePlayerCrownRank();
            UpdateNextPlayerReward();
        }

        /// <summary>
        /// The rank is the 1-based index of the first level whose requirement exceeds the earned
        /// crowns. With requirements [10, 25, 50] and 30 crowns, index 2 is the first above 30,
        /// giving rank 3. With 60 crowns no level qualifies, so rank becomes Count + 1 = 4. If the
        /// levels are null, the rank stays at 1.
        /// </summary>
        private void UpdatePlayerCrownRank()
        {
            PlayerCrownRankLevel = 1;

            List<PlayerLevelStateDto> levels = CatapultServices.CatapultServices.Instance.PlayerLevelService.PlayerLevel?.Levels;
            if(levels == null)
            {
                return;
            }

            int currentCrowns = CatapultServices.CatapultServices.Instance.PlayerLevelService.PlayerLevel.EarnedCrowns;
            bool bFoundCrownRank = true;

            for(int i = 0; i < levels.Count; ++i)
            {
                if(levels[i].CrownsRequired > currentCrowns)
                {
                    PlayerCrownRankLevel = i + 1;
                    bFoundCrownRank = false;
                    break;
                }
            }

            // if currentCrowns is greater than required crowns for the last level, 
            // we are currently on the level beyond our current max crown counter
            // and we should show it to the users
            if(bFoundCrownRank)
            {
                if(currentCrowns >= levels[levels.Count - 1].CrownsRequired)
                {
                    PlayerCrownRankLevel = levels.Count + 1;
                }
            }
        }

        /// <summary>
        /// Picks the first entry whose UnlocksAt is above the earned crowns. With UnlocksAt [5, 15,
        /// 30] and 15 crowns, 15 &gt; 15 fails, so the entry at 30 is chosen. With 40 crowns
        /// nothing qualifies, so the last entry is used and IsInLastLevelWithMaxCrowns is set.
        /// </summary>
        private void UpdateNextPlayerReward()
        {
            if(CrownRankRewards.Count == 0)
            {
                return;
            }

            foreach(CrownRankRewardData crownRankRewardData in CrownRankRewards)
            {
                if(crownRankRewardData.LevelCollection.UnlocksAt > GetEarnedCrowns())
                {
                    NextCrownReward = crownRankRewardData;
                    IsInLastLevelWithMaxCrowns = false;
                    return;
                }
            }

            NextCrownReward = CrownRankRewards[CrownRankRewards.Count - 1];
            IsInLastLevelWithMaxCrowns = true;
        }

        private void UpdateShardsInfo(FallGuysCMSData cmsData)
        {
            SettingsEconomy conversion;
            if(cmsData.SettingsEconomy.TryGetValue(ShardsToCrownConversionKey, out conversion))
            {
                ShardsToCrownConversion = (int)conversion.Value;
            }
            else
            {
                // If the key is absent, a large fixed fallback is used and an error is logged.
                ShardsToCrownConversion = 99999;
                Debug.LogError($"[CrownRankManager] cant get cmsData for {ShardsToCrownConversionKey} using default:{ShardsToCrownConversion}");
            }
        }

        private void OnDestroy()
        {
            base.OnDestroy();

            // Each handle registered in Awake is released here, so a destroyed instance stops
            // receiving events.
            Broadcaster.Instance.Deregister(_cmsDataParsedEventHandle);
            Broadcaster.Instance.Deregister(_playerLevelUpdateHandle);
            Broadcaster.Instance.Deregister(_loginSuccessfulEventHandle);
        }
    }
}
