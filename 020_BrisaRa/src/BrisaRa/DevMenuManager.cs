/*
 * Owns the developer menu's visibility. Setting ShowDeveloperMenu to a new value either opens the
 * menu prefab with freshly built data or broadcasts a close event; setting the same value does
 * nothing. The menu data joins every episode and round definition with the matchmaking bucket ids
 * and the callbacks given at construction. This class only hands those callbacks over and invokes
 * none of them itself.
 */
using FG.Common.CMS;
using FG.Common.Definition;
using BrisaRa.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrisaRa
{
    public class DevMenuManager
    {
        private readonly EpisodesSO _episodesSO;
        private readonly RoundsSO _roundsSO;
        private readonly MatchmakingBucketsSO _matchmakingBucketsSO;
        private readonly EpisodeRequester _episodeRequester;
        private readonly GeneratedEpisodeRequester _generatedEpisodeRequester;
        private readonly Action _forceGameStarter;
        /// <summary>
        /// Passed to the menu unchanged; the meaning of its five arguments is up to whoever
        /// supplied it.
        /// </summary>
        private readonly Action<bool, bool, byte, byte, bool> _applyMirrorClientSettings;
        private readonly Action<bool> _requestServerProfiler;
        private readonly Action<bool> _requestToggleBotPadding;
        private readonly Action<bool> _requestBlockInstantQualifications;

        private bool _showDeveloperMenu = false;
        public bool ShowDeveloperMenu
        {
            get
            {
                return _showDeveloperMenu;
            }
            set
            {
                // The early return keeps a repeated assignment from reopening the menu or
                // broadcasting the close event again.
                if (value == _showDeveloperMenu)
                    return;
                _showDeveloperMenu = value;
                UpdateDevMenu();
            }
        }

        internal DevMenuManager(
            EpisodesSO episodesSO,
            RoundsSO roundsSO,
            MatchmakingBucketsSO matchmakingBucketsSO,
            EpisodeRequester episodeRequester,
            GeneratedEpisodeRequester generatedEpisodeRequester,
            Action forceGameStarter,
            Action<bool, bool, byte, byte, bool> applyMirrorClientSettings,
            Action<bool> requestProfiler,
            Action<bool> requestToggleBotPadding,
            Action<bool> requestBlockInstantQualifications)
        {
            _episodesSO = episodesSO;
            _roundsSO = roundsSO;
            _matchmakingBucketsSO = matchmakingBucketsSO;
            _episodeRequester = episodeRequester;
            _generatedEpisodeRequester = generatedEpisodeRequester;
            _applyMirrorClientSettings = applyMirrorClientSettings;
            _forceGameStarter = forceGameStarter;
            _requestServerProfiler = requestProfiler;
            _requestToggleBotPadding = requestToggleBotPadding;
            _requestBlockInstantQualifications = requestBlockInstantQualifications;
        }

        void UpdateDevMenu()
        {
            if (_showDeveloperMenu)
            {
                ShowDevEpisodeMenu();
            }
            else
            {
                Events.Broadcaster.Instance.Broadcast(new Prefab_UI_DevMenuCloseEvent());
            }
        }

        void ShowDevEpisodeMenu()
        {
            // The data is rebuilt on every open, so changes to the episode, round or bucket
            // definitions show up the next time the menu is shown.
            UI.Prefab_UI_DevMenu.Show(new Prefab_UI_DevMenuData
            {
                EpisodeList = GetEpisodeList(),
                ForceGameStarter = _forceGameStarter,
                ApplyMirrorClientSettings = _applyMirrorClientSettings,
                RequestServerProfiler = _requestServerProfiler,
                RequestToggleBotPadding = _requestToggleBotPadding,
                MatchmakingBucketIdList = _matchmakingBucketsSO.MatchmakingBuckets.Keys.ToList(),
                RequestSetBlockInstantQualifications = _requestBlockInstantQualifications,
            });
        }

        /// <summary>
        /// Lists all episodes first, then all rounds, and an id present in both appears twice.
        /// Example: episodes A and B plus round R give A and B with IsRoundEpisode false, then R
        /// with true. Every entry carries both requesters.
        /// </summary>
        List<EpisodeListRawItemData> GetEpisodeList()
        {
            List<EpisodeListRawItemData> episodeList = new List<EpisodeListRawItemData>();

            foreach (var episodeId in _episodesSO.Episodes.Keys)
            {
                // Only EpisodeData is set here, so Round stays null for episode entries.
                episodeList.Add(new EpisodeListRawItemData { EpisodeId = episodeId, IsRoundEpisode = false, EpisodeData = _episodesSO.Episodes[episodeId], EpisodeRequester = _episodeRequester, GeneratedEpisodeRequester = _generatedEpisodeRequester });
            }

            foreach (var round in _roundsSO.Rounds)
            {
                // Round entries leave EpisodeData null.
                episodeList.Add(new EpisodeListRawItemData { EpisodeId = round.Key, IsRoundEpisode = true, Round = round.Value, EpisodeRequester = _episodeRequester, GeneratedEpisodeRequester = _generatedEpisodeRequester});
            }
            return episodeList;
        }
    }
}
