/*
 * Posts feed entries for notable score increases, for solo players by net id and for teams by team
 * id. EnableFallFeedIfNeeded takes the first special-score hook (fallball or hoop), stores it in
 * _hook and subscribes to both score events. Each handler keeps the last score it saw. The first
 * value only seeds the cache, drops and repeats update it silently, and under the hoop hook a rise
 * smaller than kGoldenHoopScore is also ignored. GetScoreIcon picks the icon from _hook, with a
 * team-coloured variant for fallball.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;

namespace BrisaRa.FallFeed
{
    public class FallFeedScoreHandler : FallFeedHandlerBase
    {
        #region Constants

        // For multiteams we want to display a special sprite for team score update
        private const string kFallBallYellowTeamSuffix = "-yellow";
        private const string kFallBallBlueTeamSuffix = "-blue";
        /// <summary>
        /// The minimum rise announced under the hoop hook. For example, 10 to 15 is announced,
        /// while 10 to 13 is not.
        /// </summary>
        private const int kGoldenHoopScore = 5;
        
        #endregion

        #region Private properties

        /// <summary>
        /// The hook that enabled this handler. It selects both the rise filter and the icon.
        /// </summary>
        private FallFeedHook.Hook _hook;
        
        /// <summary>
        /// The last score seen per team id, used as the baseline for the next update. Cleanup
        /// clears it.
        /// </summary>
        private readonly Dictionary<int, int> _teamsScore = new Dictionary<int, int>();
        /// <summary>
        /// The last score seen per player net id. It works the same way as the team cache.
        /// </summary>
        private readonly Dictionary<MIVAREXNetID, int> _soloScore = new Dictionary<MIVAREXNetID, int>();

        #endregion

        #region Inherited methods
        
        public override void EnableFallFeedIfNeeded(FG.Common.CMS.FallFeed fallFeedData)
        {
            foreach (FallFeedHook fallFeedHook in fallFeedData.Hooks)
            {
                if (fallFeedHook.HookType == FallFeedHook.Hook.special_score_fallball || fallFeedHook.HookType == FallFeedHook.Hook.special_score_hoop)
                {
                    _isFallFeedEnabled = true;
                    _hook = fallFeedHook.HookType;
                    SubscribeToEvents();
                    break;
                }
            }
        }
        
        protected override void Cleanup()
        {
            _teamsScore.Clear();
            _soloScore.Clear();
        }

        protected override void SubscribeToEvents()
        {
            CGMDespatcher.OnSoloScoreUpdated += OnSoloScoreHook;
            CGMDespatcher.OnTeamScoreUpdated += OnTeamScoreHook;
        }

        protected override void UnsubscribeFromEvents()
        {
            CGMDespatcher.OnSoloScoreUpdated -= OnSoloScoreHook;
            CGMDespatcher.OnTeamScoreUpdated -= OnTeamScoreHook;
        }

        #endregion

        #region Private methods

        private void OnSoloScoreHook(MIVAREXNetID netId, int score)
        {
            int previousScore;
            // The first update for a net id has no baseline, so it only records the score and
            // posts nothing, even when the score is nonzero.
            if (!_soloScore.TryGetValue(netId, out previousScore))
            {
                _soloScore[netId] = score;
                return;
            }
			
            int difference = score - previousScore;
            // Decreases and unchanged scores refresh the baseline without a message.
            if (difference <= 0)
            {
                _soloScore[netId] = score;
                return;
            }

            // Check if we're in multiteams and if we should notify a golden hoop since we don't have its score packet
            if (_hook == FallFeedHook.Hook.special_score_hoop && difference < kGoldenHoopScore)
            {
                _soloScore[netId] = score;
                return;
            }
            
            // The baseline is stored before the key lookup, so a player without a key still gets
            // an up-to-date score.
            _soloScore[netId] = score;
            string playerKey = GetPlayerKeyFromNetId(netId);
            if (!string.IsNullOrEmpty(playerKey))
            {
                // Placeholder 0 matches the single key in PlayerKeys.
                string playerFormat = GetFormatForPlayerNameFromNetId(netId, 0);
                string iconSprite = GetFormattedEventIcon(GetScoreIcon());
                string finalMessage = playerFormat + " " + iconSprite;

                FallFeedManager.FallFeedMessageData data = new FallFeedManager.FallFeedMessageData()
                {
                    PlayerKeys = new[] {playerKey},
                    Message = finalMessage,
                };
                
                Events.Broadcaster.Instance.Broadcast(new FallFeedManager.FallFeedMessageEvent(data, FallFeedManager.FallFeedAudio.None));
            }
        }

        private void OnTeamScoreHook(int teamId, int score)
        {
            int previousScore;
            // Same baseline logic as the solo handler, keyed by team id.
            if (!_teamsScore.TryGetValue(teamId, out previousScore))
            {
                _teamsScore[teamId] = score;
                return;
            }
			
            int difference = score - previousScore;
            if (difference <= 0)
            {
                _teamsScore[teamId] = score;
                return;
            }
            
            // Check if we're in multiteams and if we should notify a golden hoop since we don't have its score packet
            if (_hook == FallFeedHook.Hook.special_score_hoop && difference < kGoldenHoopScore)
            {
                _teamsScore[teamId] = score;
                return;
            }
            
            _teamsScore[teamId] = score;
            string teamFormat = GetFormattedTeamName(teamId);
            // A team id without a localised name or colour posts nothing, but its score was
            // already stored.
            if (!string.IsNullOrEmpty(teamFormat))
            {
                string iconSprite = GetFormattedEventIcon(GetScoreIcon(teamId));
                string finalMessage = teamFormat + " " + iconSprite;

                FallFeedManager.FallFeedMessageData data = new FallFeedManager.FallFeedMessageData()
                {
                    PlayerKeys = null,
                    Message = finalMessage,
                };
                
                Events.Broadcaster.Instance.Broadcast(new FallFeedManager.FallFeedMessageEvent(data, FallFeedManager.FallFeedAudio.None));
            }
        }

        /// <summary>
        /// Fallball icons get a suffix: team 1 uses -blue, and every other id, including the
        /// default -1 for solo scores, uses -yellow. For example, icon "x" with team 1 gives
        /// "x-blue". Hoop scores use the single hoop icon.
        /// </summary>
        private string GetScoreIcon(int team = -1)
        {
            if (_hook == FallFeedHook.Hook.special_score_fallball)
            {
                return _fallFeedData.fallballScoredIcon + (team == 1 ? kFallBallBlueTeamSuffix : kFallBallYellowTeamSuffix);
            }

            return _fallFeedData.hoopScoredIcon;
        }
        #endregion
    }
}
