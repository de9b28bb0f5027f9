/*
 * Holds the process-wide game options in two static fields. SetGameOptionsFromRoundData copies a
 * round's game rules into currentGameOptions_ and then hands the asymmetric team rules to
 * SetTeamGameRules. SetTeamGameRules picks a team distribution bracket using a participant count
 * that must already be stored in the options before the call. ClearCurrentGameOptions moves
 * initialised options into previousGameOptions_ and replaces the current ones with fresh defaults,
 * so the next round starts from a known baseline.
 */
namespace FG.Common
{
    using FG.Common.CMS;
    using MIVAREX.Utility;
    using UnityEngine;

    /// <summary>
    /// Helpers to manage network-related game-states.
    /// </summary>
    public static class NetworkGameData
    {
        /// <summary>
        /// Previously set game options, for debug payload generation in case of crash.
        /// </summary>
        public static NetworkGameOptions previousGameOptions_ = NetworkGameOptions.CreateDefault();

        /// <summary>
        /// Current game options in use.
        /// </summary>
        public static NetworkGameOptions currentGameOptions_ = NetworkGameOptions.CreateDefault();

        /// <summary>
        /// Default start countdown duration.
        /// </summary>
        public const float DEFAULT_GAME_START_COUNTDOWN_TIME = 5.0f;
        #region Set Game Options

        /// <summary>
        /// Sets CurrentGameOptions from Round and MatchmakingBucket config.
        /// This is only called when transitioning from a client/server connected state
        /// to one of hosting/local states. Clients receive current game options via
        /// rpc from server.
        /// </summary>
        /// <param name="round">The round that was instantiated</param>
        /// <param name="matchmakingBucket">The generator material used to create this round.</param>
        /// <remarks>
        /// Transitions in which SetGameOptionsFromRoundData method is called:
        /// ClientConnected → Host
        /// LobbyClientConnected → LobbyHost
        ///
        /// Transitions from the above should also clear CurrentGameOptions.
        /// </remarks>
        public static void SetGameOptionsFromRoundData(Round round, MatchmakingBucket matchmakingBucket)
        {
            // round is dereferenced straight away and must not be null. matchmakingBucket may be
            // null.
            GameRulesSchema gameRules = round.GameRules;

            // A round without a timer stores positive infinity instead of the configured duration.
            // For example, HasTimer false with Duration 120 stores +∞, not 120.
            currentGameOptions_._gameDuration._initialGameDuration = (gameRules.HasTimer == true) ?
                 gameRules.Duration : float.PositiveInfinity;
            currentGameOptions_._gameDuration._gameTimerVisibility = gameRules.TimerVisibilityThreshold;
            currentGameOptions_._roundID = round.Id;
            // A null bucket or a null Id both become an empty string, so this field is never left
            // null.
            currentGameOptions_._matchmakingBucketId = matchmakingBucket?.Id ?? "";
            // A missing loading screen name is stored as an empty string rather than null, the
            // same as the bucket id.
            currentGameOptions_._loadingScreenAssetName = (round.LoadingScreenName != null) ? round.LoadingScreenName : "";
            currentGameOptions_._playerNameMaxDistance = round.PlayerNameMaxDistance;
            
            currentGameOptions_.TeamMode = gameRules.TeamMode;
            currentGameOptions_.TeamCount = gameRules.TeamCount;
            currentGameOptions_.RequiredTeamEliminations = gameRules.RequiredTeamEliminations;
            currentGameOptions_.IsScoringGame = gameRules.IsScoringGame;
            currentGameOptions_.CheckSoloScoresAtSessionEnd = gameRules.CheckSoloScoresAtSessionEnd;
            currentGameOptions_.ScoreTarget = gameRules.ScoreTarget;
            currentGameOptions_.IsScoreTargetDynamic = gameRules.IsScoreTargetDynamic;
            currentGameOptions_.ScoreTargetSquad2Players = gameRules.ScoreTargetSquad2Players;
            currentGameOptions_.ScoreTargetSquad3Players = gameRules.ScoreTargetSquad3Players;
            currentGameOptions_.ScoreTargetSquad4Players = gameRules.ScoreTargetSquad4Players;
            currentGameOptions_.GameManagerSpawnType = gameRules.GameManagerSpawnType;
            currentGameOptions_.OvertimeMode = gameRules.OvertimeMode;
            currentGameOptions_.OvertimeAmount = gameRules.OvertimeAmount;
            currentGameOptions_.RoundEndCondition = gameRules.RoundEndCondition;
            currentGameOptions_.RoundEndLeniencyMs = gameRules.RoundEndLeniencyMs;
            currentGameOptions_.QualificationPercentage = gameRules.QualificationPercentage;
            currentGameOptions_.SquadsQualificationPercentage = gameRules.SquadsQualificationPercentage;
            currentGameOptions_.EndRoundIfEnoughTeamsQuit = gameRules.EndRoundIfEnoughTeamsQuit;
            currentGameOptions_.IsFinalRound = gameRules.IsFinalRound;
            currentGameOptions_.UseShouldHideOpposingTeamNameTags = gameRules.UseShouldHideOpposingTeamNameTags;
            currentGameOptions_.ShouldHideOpposingTeamNameTags = gameRules.ShouldHideOpposingTeamNameTags;
            currentGameOptions_.ShowSoloLeaderboard = gameRules.ShowSoloLeaderboard;
            currentGameOptions_.ShowSoloScoringIcon = gameRules.ShowSoloScoringIcon;
            // This call must stay after the TeamCount assignment above, because SetTeamGameRules
            // reads TeamCount to decide whether to search the distribution brackets.
            SetTeamGameRules(gameRules.AsymmetricTeamGameRules);
        }

        /// <summary>
        /// The round data path never sets this value, so it stays at whatever was last set or at
        /// the default after a clear.
        /// </summary>
        public static void SetInitialRoundPlayerCount(uint playerCount)
        {
            currentGameOptions_.InitialRoundPlayerCount = playerCount;
        }

        /// <summary>
        /// With null rules no team field is touched, so the values from the last clear or the last
        /// assignment remain.
        /// </summary>
        private static void SetTeamGameRules(AsymmetricTeamGameRulesSchema rules)
        {
            if (null != rules)
            {
                currentGameOptions_.UseTeamDistributionRatios = rules.UseTeamDistributionRatios;
                // With zero teams the bracket search is skipped entirely. Backfilling, multipliers
                // and the time-elapsed winner are still copied below.
                if (currentGameOptions_.TeamCount > 0)
                {
                    // The first bracket whose inclusive range contains _currentParticipantCount
                    // wins. For example, a count of 12 with brackets [1–10] and [11–20] selects
                    // the second bracket's ratios. The count is read here but not assigned in this
                    // file.
                    foreach (TeamDistributionRatioBracket bracket in rules.TeamDistributionRatios)
                    {
                        if (currentGameOptions_._currentParticipantCount >= bracket.MinPlayerCount &&
                            currentGameOptions_._currentParticipantCount <= bracket.MaxPlayerCount)
                        {
                            currentGameOptions_.TeamDistributionRatios = bracket.Ratios;
                            break;
                        }
                    }

                    // If no bracket matched, the code asserts and then falls back to the first
                    // bracket. An empty bracket array leaves the ratios unassigned.
                    if (currentGameOptions_.TeamDistributionRatios == null)
                    {
                        GDbg.assert(false, $"No TeamDistributionRatios bracket found for _currentParticipantCount={currentGameOptions_._currentParticipantCount}! Please check the CMS entry.");
                        if (rules.TeamDistributionRatios.Length > 0)
                        {
                            currentGameOptions_.TeamDistributionRatios = rules.TeamDistributionRatios[0].Ratios;
                        }
                    }
                }
                // These fields are copied whatever the TeamCount is.
                currentGameOptions_.TeamDistributionBackfilling = rules.TeamDistributionBackfilling;

                currentGameOptions_.UseTeamDynamicScoreTargetMultipliers = rules.UseTeamDynamicScoreTargetMultipliers;
                currentGameOptions_.TeamDynamicScoreTargetMultipliers = rules.TeamDynamicScoreTargetMultipliers;

                currentGameOptions_.UseTeamIdxWinsOnTimeElapsed = rules.UseTeamIdxWinsOnTimeElapsed;
                currentGameOptions_.TeamIdxWinsOnTimeElapsed = rules.TeamIdxWinsOnTimeElapsed;
            }
        }
        #endregion

        #region Clear Game Options
        /// <summary>
        /// Sets gameOptions to clear state.
        /// </summary>
        public static void ClearCurrentGameOptions()
        {
            // If current game options are initialized, we need to
            // store them in the crash payload before clearing
            if(currentGameOptions_.IsInitialised)
            {
                // Only initialised options are preserved. Clearing twice in a row therefore keeps
                // the last real options for crash payloads instead of overwriting them with
                // defaults.
                previousGameOptions_ = currentGameOptions_;
            }
            // A fresh default replaces the current options, so every subsequent
            // SetGameOptionsFromRoundData starts from default team fields.
            currentGameOptions_ = NetworkGameOptions.CreateDefault();
        }
        #endregion
    }
}
