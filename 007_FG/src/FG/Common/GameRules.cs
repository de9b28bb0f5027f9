using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;
using FG.Common.Rules;
using UnityEngine.Serialization;
namespace FG.Common
{
    public class GameRules
    {
        private readonly IEnumerable<NetworkPlayerDataCommon> _allPlayersCommonData;

        private Dictionary<uint, NetworkPlayerDataCommon> _playersAchievingObjective = new Dictionary<uint, NetworkPlayerDataCommon>();
        private Dictionary<uint, NetworkPlayerDataCommon> _playersEliminated = new Dictionary<uint, NetworkPlayerDataCommon>();
        private HashSet<int> _successfulTeams = new HashSet<int>();
        private HashSet<int> _eliminatedTeams = new HashSet<int>();
        private HashSet<int> _successfulEntities = new HashSet<int>();
        private HashSet<int> _eliminatedEntities = new HashSet<int>();
        private Dictionary<int, StartingPositionAllocator> _playerStartingPositions = null;
        private int _overtimeCount = 0;
        private const int MaxiumAllowedOvertimes = 15;

        /// --[RoundEndLeniency]--
        /// Used to know when the round end leniency has been requested
        private bool _roundEndLeniencyTriggered = false;
        /// to handle the duration of the leniency period
        private DateTime _leniencyEndTime;
        private bool _usingEntitySpawnPositions;

        #region Basic Game Rules

        public GameRules(NetworkGameOptions gameOptions)
        {
            TeamMode = gameOptions.TeamMode;
            TeamCount = gameOptions.TeamCount;
            UseTeamDistributionRatios = gameOptions.UseTeamDistributionRatios;
            TeamDistributionRatios = gameOptions.TeamDistributionRatios;
            TeamDistributionBackfilling = gameOptions.TeamDistributionBackfilling;
            RequiredTeamEliminations = gameOptions.RequiredTeamEliminations;

            IsScoringGame = gameOptions.IsScoringGame;
            CheckSoloScoresAtSessionEnd = gameOptions.CheckSoloScoresAtSessionEnd;

            ScoreTarget = gameOptions.ScoreTarget;

            IsScoreTargetDynamic = gameOptions.IsScoreTargetDynamic;
            ScoreTargetSquad2Players = gameOptions.ScoreTargetSquad2Players;
            ScoreTargetSquad3Players = gameOptions.ScoreTargetSquad3Players;
            ScoreTargetSquad4Players = gameOptions.ScoreTargetSquad4Players;

            GameManagerSpawnType = gameOptions.GameManagerSpawnType;

            OvertimeMode = gameOptions.OvertimeMode;
            OvertimeAmount = gameOptions.OvertimeAmount;

            RoundEndCondition = gameOptions.RoundEndCondition;

            RoundEndLeniencyMs = gameOptions.RoundEndLeniencyMs;

            UseTeamIdxWinsOnTimeElapsed = gameOptions.UseTeamIdxWinsOnTimeElapsed;
            TeamIdxWinsOnTimeElapsed = gameOptions.TeamIdxWinsOnTimeElapsed;

            QualificationPercentage = gameOptions.QualificationPercentage;
            SquadsQualificationPercentage = gameOptions.SquadsQualificationPercentage;

            EndRoundIfEnoughTeamsQuit = gameOptions.EndRoundIfEnoughTeamsQuit;

            IsFinalRound = gameOptions.IsFinalRound;

            RoundIndex = gameOptions.RoundIndex;

            UseShouldHideOpposingTeamNameTags = gameOptions.UseShouldHideOpposingTeamNameTags;
            ShouldHideOpposingTeamNameTags = gameOptions.ShouldHideOpposingTeamNameTags;

            ShowSoloLeaderboard = gameOptions.ShowSoloLeaderboard;
            ShowSoloScoringIcon = gameOptions.ShowSoloScoringIcon;

            CanBlockInstantQualifications = gameOptions._debugBlockInstantQualifications;
        }

        public void SetClientOnlyData(CMS.GameRulesSchema rules)
        {
            StartGameMessageWaitTime = rules.StartGameMessageWaitTime;
            StartGameMessage = rules.StartGameMessage;
            StartGameMessageTrigger = rules.StartGameMessageTrigger;
            StartGameMessageFormat = rules.StartGameMessageFormat;

            // Missing localised strings become empty ids rather than null.
            ObjectiveText = rules.ObjectiveText != null ? rules.ObjectiveText.Id : string.Empty;
            ObjectiveHintText = rules.ObjectiveHintText != null ? rules.ObjectiveHintText.Id : string.Empty;
            ScoreContextText = rules.ScoreContextText != null ? rules.ScoreContextText.Id : string.Empty;
            OvertimeText = rules.OvertimeText != null ? rules.OvertimeText.Id : string.Empty;

            ShowQualificationProgressUI = rules.ShowQualificationProgressUI;
            // This reads IsVsScoringGameMode, which comes from the constructor's TeamMode and
            // IsScoringGame, so it assumes those values are already set.
            ShowPointsScoredMessageForSoloPlayer = rules.ShowPointsScoredMessageForSoloPlayer || IsVsScoringGameMode;

            ScoreDisplayMode = rules.ScoreDisplayMode;

            TimeLeftRedAlertThreshold = rules.TimeLeftRedAlertThreshold;

            // Any asymmetric rules block marks the mode as asymmetric. Empty or missing per-team
            // text lists are stored as null rather than as empty arrays.
            if (rules.AsymmetricTeamGameRules != null)
            {
                IsAsymmetricTeamGameMode = true;

                TeamStartGameMessages = rules.AsymmetricTeamGameRules.TeamStartGameMessages;
                TeamNamesSingular = rules.AsymmetricTeamGameRules.TeamNameSingular.IsNullOrEmpty()
                                    ? null
                                    : rules.AsymmetricTeamGameRules.TeamNameSingular.Select(ls => ls.Id).ToArray();
                TeamNamesPlural = rules.AsymmetricTeamGameRules.TeamNamePlural.IsNullOrEmpty()
                                      ? null
                                      : rules.AsymmetricTeamGameRules.TeamNamePlural.Select(ls => ls.Id).ToArray();
                TeamObjectiveTexts = rules.AsymmetricTeamGameRules.TeamObjectiveTexts.IsNullOrEmpty()
                                         ? null
                                         : rules.AsymmetricTeamGameRules.TeamObjectiveTexts.Select(ls => ls.Id).ToArray();
                TeamObjectiveHintTexts = rules.AsymmetricTeamGameRules.TeamObjectiveHintTexts.IsNullOrEmpty()
                                             ? null
                                             : rules.AsymmetricTeamGameRules.TeamObjectiveHintTexts.Select(ls => ls.Id).ToArray();
                TeamScoreContextTexts = rules.AsymmetricTeamGameRules.TeamScoreContextTexts.IsNullOrEmpty()
                                            ? null
                                            : rules.AsymmetricTeamGameRules.TeamScoreContextTexts.Select(ls => ls.Id).ToArray();
                TeamDynamicScoreTargetDangerThresholds = rules.AsymmetricTeamGameRules.TeamDynamicScoreTargetDangerThresholds;

                TeamTimeLeftRedAlertThresholds = rules.AsymmetricTeamGameRules.TeamTimeLeftRedAlertThresholds;

                TeamQualifiedBannerTexts = rules.AsymmetricTeamGameRules.TeamQualifiedBannerTexts.IsNullOrEmpty()
                                               ? null
                                               : rules.AsymmetricTeamGameRules.TeamQualifiedBannerTexts.Select(ls => ls.Id).ToArray();
                TeamEliminatedBannerTexts = rules.AsymmetricTeamGameRules.TeamEliminatedBannerTexts.IsNullOrEmpty()
                                                ? null
                                                : rules.AsymmetricTeamGameRules.TeamEliminatedBannerTexts.Select(ls => ls.Id).ToArray();

                TeamScoreWarningMessages = rules.AsymmetricTeamGameRules.TeamScoreWarningMessages.IsNullOrEmpty()
                                               ? null
                                               : rules.AsymmetricTeamGameRules.TeamScoreWarningMessages.Select(ls => ls.Id).ToArray();

                Metadata = rules.AsymmetricTeamGameRules.Metadata;
            }


        }
        public int ParticipantsThatStartedTheRound { get; set; } = 0; //this value needs to be updated in the GameManagerServer

        public int RoundIndex { get; private set; }
        public bool IsFinalRound { get; private set; }
        public GameManagerSpawnTypes GameManagerSpawnType { get; private set; }
        public int QualificationPercentage { get; private set; }
        public int SquadsQualificationPercentage { get; private set; }
        public RoundEndCondition RoundEndCondition { get; private set; }
        /// <summary>
        /// Amount of time in ms further testing will be done on end condition tests.
        /// This is to help ensure everyone that falls after a quota isn't met will reach
        /// their end objective before the round is concluded.
        /// </summary>
        public int RoundEndLeniencyMs { get; private set; } = 0;
        /// <summary>
        /// Defines if this round uses a specific team idx win quota on time elapsed
        /// </summary>
        public bool UseTeamIdxWinsOnTimeElapsed { get; private set; }
        /// <summary>
        /// Defines the TeamIdx which will win the game when the round ends due to a time elapsed.
        /// </summary>
        public int TeamIdxWinsOnTimeElapsed { get; private set; }
        public TeamModes TeamMode { get; private set; }
        public bool IsAsymmetricTeamGameMode { get; private set; }
        public int TeamCount { get; private set; }
        /// <summary>
        /// Flag to determine if the round overrides the match settings team ratios with the round's own team ratios (for round-specific team ratio overriding)
        /// </summary>
        public bool UseTeamDistributionRatios { get; private set; }
        /// <summary>
        /// An array of ratios defining the team distribution. These ratios are normalized and then proportionally scaled to fit the match config.
        /// </summary>
        public float[] TeamDistributionRatios { get; private set; }

        /// <summary>
        /// Determines if backfilling of teams should occur after round 1 - via flow config.
        /// </summary>
        public TeamDistributionBackfilling TeamDistributionBackfilling { get; private set; }

        /// <summary>
        /// Determines the amount of teams required to get a team qualification or elimination. In a team game mode, you only qualify of your team gets the required amount of team qualifications.
        /// Solo: Will also factor into a player's qualification requirements.
        /// </summary>
        public int RequiredTeamEliminations { get; private set; }

        /// <summary>
        /// Determines if the round end conditions should be checked when a team quits a session.
        /// </summary>
        public bool EndRoundIfEnoughTeamsQuit { get; private set; }

        public int NumPerVsGroup => 2;
        public int NumQualifiersWantedPerVsGroup => 1;

        public ScoreDisplayModes ScoreDisplayMode { get; private set; }
        public bool HasLapDisplay => ScoreDisplayMode == ScoreDisplayModes.Lap;
        /// <summary>
        /// The final lap is the one that reaches the target, so it is not announced as a completed
        /// lap.
        /// </summary>
        public bool ShouldShowLapComplete(int score) => HasLapDisplay && score != ScoreTarget;

        public bool IsScoreTargetDynamic { get; private set; } = false;
        public int[] TeamDynamicScoreTargets { get; private set; } = null;
        public int[] TeamDynamicScoreTargetDangerThresholds { get; private set; }

        /// <summary>
        /// Returns the squad-size specific score target for squads of 2, 3 or 4 players,
        /// otherwise the regular <see cref="ScoreTarget"/>.
        /// </summary>
        public int GetScoreTarget(uint squadSize = 0)
        {
            int result = ScoreTarget;

            // Squad sizes 0, 1 or above 4 fall through to the regular ScoreTarget.
            switch (squadSize)
            {
                case 2:
                    result = ScoreTargetSquad2Players;
                    break;
                case 3:
                    result = ScoreTargetSquad3Players;
                    break;
                case 4:
                    result = ScoreTargetSquad4Players;
                    break;
            }

            return result;
        }
        private int ScoreTarget { get; set; }

        private int ScoreTargetSquad2Players { get; set; }
        private int ScoreTargetSquad3Players { get; set; }
        private int ScoreTargetSquad4Players { get; set; }
        public bool IsScoringGame { get; private set; }
        public OvertimeModes OvertimeMode { get; private set; }
        public float OvertimeAmount { get; private set; }
        public float StartGameMessageWaitTime { get; private set; }    // seconds before end of 3,2,1 or on round starting if no 3,2.1
        public CMS.GameMessage StartGameMessage { get; private set; } // global start game message if no team specified
        public CMS.GameMessage[] TeamStartGameMessages { get; private set; } // array of team specific start game messages
        public StartGameMessageTrigger StartGameMessageTrigger { get; private set; }
        public UIOverlayMessageFormat StartGameMessageFormat { get; private set; }
        public string ObjectiveText { get; private set; }
        public string[] TeamNamesSingular { get; private set; }
        public string[] TeamNamesPlural { get; private set; }
        public string[] TeamObjectiveTexts { get; private set; }
        public string ObjectiveHintText { get; private set; }
        public string[] TeamObjectiveHintTexts { get; private set; }
        public string ScoreContextText { get; private set; }
        public string[] TeamScoreContextTexts { get; private set; }
        public bool HasScoreTarget => ScoreTarget > 0;
        public string OvertimeText { get; private set; }
        public string[] TeamQualifiedBannerTexts { get; private set; }
        public string[] TeamEliminatedBannerTexts { get; private set; }
        public string[] TeamScoreWarningMessages { get; private set; }
        public CMS.CMSLocalisedStringPairs[] Metadata { get; private set; }
        public float TimeLeftRedAlertThreshold { get; private set; }
        public float[] TeamTimeLeftRedAlertThresholds { get; private set; }
        public bool ShowQualificationProgressUI { get; private set; }
        public bool ShowPointsScoredMessageForSoloPlayer { get; private set; }
        public bool UseShouldHideOpposingTeamNameTags { get; private set; }
        public int[] ShouldHideOpposingTeamNameTags { get; private set; }
        public bool ShowSoloLeaderboard { get; private set; }
        public bool ShowSoloScoringIcon { get; private set; }

        /// <summary>
        /// A final, or any success-quota round, must produce at least one qualifier. Other rounds
        /// may end with none.
        /// </summary>
        public int MinRequiredQualifiers => IsFinalRound || RoundEndCondition == global::RoundEndCondition.SuccessQuota ? 1 : 0;
        public bool AllowOvertime => OvertimeMode != OvertimeModes.None;
        public bool SuddenDeathOvertime => OvertimeMode == OvertimeModes.OvertimeWithSuddenDeath;

        private bool CanShowQualifiedCount => RoundEndCondition == global::RoundEndCondition.SuccessQuota
                                              && TeamMode == TeamModes.Solo;
        private bool CanShowEliminatedCount => RoundEndCondition == global::RoundEndCondition.EliminatedQuota
                                              && TeamMode == TeamModes.Solo;

        private bool ShowQualifiedCountUI => CanShowQualifiedCount && ShowQualificationProgressUI;
        public bool ShowEliminatedCountUI => CanShowEliminatedCount && ShowQualificationProgressUI;
        public bool IsSoloGameMode => TeamMode == TeamModes.Solo;
        public bool IsSoloScoringGameMode => IsSoloGameMode && IsScoringGame;
        public bool IsTeamGameMode => TeamMode == TeamModes.Teams;
        public bool IsTeamScoringGameMode => IsTeamGameMode && IsScoringGame;
        public bool CanTeamRulesChangePlayerResults => IsTeamGameMode;
        public bool IsRaceRound => TeamMode == TeamModes.Solo && RoundEndCondition == global::RoundEndCondition.SuccessQuota;
        public bool IsSurvivalRound => TeamMode == TeamModes.Solo && RoundEndCondition == global::RoundEndCondition.EliminatedQuota;
        public bool IsVsGameMode => TeamMode == TeamModes.Vs;
        public bool IsVsScoringGameMode => IsVsGameMode && IsScoringGame;
        public bool IsSoloOrVsGameMode => IsSoloGameMode || IsVsGameMode;
        public bool IsSoloOrVsScoringGameMode => IsSoloOrVsGameMode && IsScoringGame;
        public bool IsTimeAttackGameMode => GameManagerSpawnType == GameManagerSpawnTypes.TimeAttack;
        public bool IsBubbleRound => GameManagerSpawnType == GameManagerSpawnTypes.Bubble;
        public bool IsInLeniencyPeriod => _roundEndLeniencyTriggered;
        /// <summary>
        /// Any end game state definition should be tested against this to determine if that end game state should block. 
        /// Currently, it will only block the Final Round (by <see cref="FlowManagerServer.CreateCheckRoundEndOnPlayerQuit"/>), but it can be used in other areas.
        ///
        /// Intended to be used in situations when it's inappropriate for a round to end very quicky due to speedy eliminations.
        /// For example, in LG we wait until the other players in the round have been eliminated before ending the Final.
        ///  
        /// Can be overridden via `FlowContextProvider.debugOverrideBlockInstantQualifications`'
        /// </summary>
        public bool CanBlockInstantQualifications { get; private set; }
        public bool CheckSoloScoresAtSessionEnd { get; private set; }

        public void MarkTeamAsSuccessful(int teamId) { _successfulTeams.Add(teamId); }
        public void MarkTeamAsEliminated(int teamId) { _eliminatedTeams.Add(teamId); }
        public bool IsTeamSuccessful(int teamId) { return _successfulTeams.Contains(teamId); }
        public bool IsTeamEliminated(int teamId) { return _eliminatedTeams.Contains(teamId); }
        public void MarkEntityAsSuccessful(int entityId) { _successfulEntities.Add(entityId); }
        public void MarkEntityAsEliminated(int entityId) { _eliminatedEntities.Add(entityId); }
        public bool IsEntitySuccessful(int entityId) { return _successfulEntities.Contains(entityId); }

        public string GetGameModeTypeStr()
        {
            // Survival and race take precedence over final, so a survival final reports
            // "Survival". The result is null when none of the three applies.
            string gameModeType = IsSurvivalRound ? "Survival"
                                : IsRaceRound ? "Race"
                                : IsFinalRound ? "Final"
                                : null;

            return gameModeType;
        }

        public IEnumerable<uint> PlayersAchievingObjective => _playersAchievingObjective.Keys;
        public int NumPlayersHavingSatisfiedObjective => _playersAchievingObjective.Count;
        public int NumPlayersEliminated => _playersEliminated.Count;

        /// <summary>
        /// Set the score targets for a "specific score target team game".
        /// Basically, the map has a board (nut balls in Skeldrop), and teams have their own score targets.
        /// </summary>
        /// <param name="dynamicScoreTargets"></param>
        public void SetTeamDynamicScoreTargets(int[] dynamicScoreTargets)
        {
            TeamDynamicScoreTargets = dynamicScoreTargets;
        }
        /// <summary>
        /// Set the dynamic score target danger thresholds by calculating the ceiling from the percentage of the dynamic score targets based on the numbers provided in the CMS.
        /// These danger thresholds are supposed to be defined per team in the CMS.
        /// The reason it's high up is because the CMS schema files are not generic enough. Once we fix that, we should move this to the CMS.
        /// </summary>
        public void SetTeamDynamicScoreTargetDangerThresholds()
        {
            // Converts the per-team percentages, as loaded, into absolute score thresholds in
            // place. TeamDynamicScoreTargets must be set first, and the thresholds array must be
            // at least as long. Calling this a second time would treat the already converted
            // values as percentages again. For example, a target of 10 with 25 gives ceil(2.5) =
            // 3.
            for (int i = 0; i < TeamDynamicScoreTargets.Length; i++)
            {
                float percentage = TeamDynamicScoreTargetDangerThresholds[i] / 100f;
                TeamDynamicScoreTargetDangerThresholds[i] = Mathf.CeilToInt(TeamDynamicScoreTargets[i] * percentage);
            }
        }
        public int GetTeamDynamicScoreTargetForIdx(int idx)
        {
            // Returns 0 when no targets are set. A non-empty array is indexed directly, so idx
            // must be within its bounds.
            if (TeamDynamicScoreTargets == null || TeamDynamicScoreTargets.Length == 0)
                return 0;

            return TeamDynamicScoreTargets[idx];
        }
        public int GetTeamDynamicScoreTargetDangerThresholdForIdx(int idx)
        {
            if (TeamDynamicScoreTargetDangerThresholds == null || TeamDynamicScoreTargetDangerThresholds.Length == 0)
                return 0;

            return TeamDynamicScoreTargetDangerThresholds[idx];
        }
        public bool ShouldShowTimeLeftRedAlert(float timeLeft, int teamIdx)
        {
            // A per-team threshold is used only in team mode, for a valid team index that the
            // array covers. Otherwise the global threshold applies.
            if (IsTeamGameMode && teamIdx != -1
                && TeamTimeLeftRedAlertThresholds != null && TeamTimeLeftRedAlertThresholds.Length > teamIdx)
            {
                return timeLeft <= TeamTimeLeftRedAlertThresholds[teamIdx];
            }

            return timeLeft <= TimeLeftRedAlertThreshold;
        }

        public bool RequestOvertime()
        {
            // Overtime can be granted at most MaxiumAllowedOvertimes (15) times per GameRules
            // instance. Further requests return false and do not change the count.
            if (_overtimeCount >= MaxiumAllowedOvertimes)
            {
                return false;
            }

            _overtimeCount++;
            return true;
        }

        public int GetNumQualifiersNeededToCompleteGame(int initialPlayerCount, int currentPlayerCount)
        {
            // sanity check for if the initial player count is some how larger
            // than the current player count
            if (initialPlayerCount < currentPlayerCount)
                initialPlayerCount = currentPlayerCount;
            // Rounds up, so any fraction of a player counts as a whole qualifier: 60% of 21
            // players is 12.6, which becomes 13. The minimum then raises 0 to 1 where one
            // qualifier is required. The final clamp keeps the quota from exceeding the players
            // still present, so a round whose players left can still finish.
            int qualificationCount = Mathf.CeilToInt(QualificationPercentage * initialPlayerCount / 100.0f);
            int qualCountUsingMinimumCheck = Mathf.Max(MinRequiredQualifiers, qualificationCount);
            int finalQualificationCount = Mathf.Min(currentPlayerCount, qualCountUsingMinimumCheck);

            return finalQualificationCount;
        }

        public int GetNumQualifyingTeams(int totalTeamCount)
        {
            // How many teams needed to be eliminated to end the round
            int numTeamsToQualify = totalTeamCount - RequiredTeamEliminations;

            // The result is forced to at least 1, so callers always get a positive number of
            // qualifying teams.
            if (numTeamsToQualify <= 0)
            {
                // this should not be possible - game cannot start until level supports a (solo or team)team mode
                Debug.LogError("[GameRules][GetNumQualifyingTeams] numTeamsToQualify <=0 " + $"RequiredTeamEliminations={RequiredTeamEliminations} teamCount={totalTeamCount}, override to 1");
                numTeamsToQualify = 1;
            }

            return numTeamsToQualify;
        }
        public bool IsTeamInQualifyingPosition(int teamRanking, int totalTeamCount)
        {
            // Rankings are compared 1-based against the count, so with 3 qualifying teams, ranks 1
            // to 3 qualify.
            return teamRanking <= GetNumQualifyingTeams(totalTeamCount);
        }

        public int GetNumParticipantsThatShouldAppearToQualify(int originalTotalQualifiers)
        {
            // In team games every qualifier is shown. In other modes the displayed count is only
            // the minimum (0 or 1).
            if (TeamMode == TeamModes.Teams)
            {
                // In a team game all qualifiers are shown (as long as they have reached the required number of team qualifications)
                return originalTotalQualifiers;
            }

            return MinRequiredQualifiers;
        }
        public int NumTeamsWanted()
        {
            switch (TeamMode)
            {
                case TeamModes.Solo:
                case TeamModes.Vs:
                    return 0;

                case TeamModes.Teams:
                    return TeamCount;

                default:
                    GDbg.assert(false, $"[GameRules] Unhandled TeamMode {TeamMode}");
                    return 0;
            }
        }

        public int NumVsGroupsWanted(int count)
        {
            switch (TeamMode)
            {
                case TeamModes.Solo:
                case TeamModes.Teams:
                    return 0;

                case TeamModes.Vs:
                    // Rounds up, so an odd player count gets one extra, partially filled group.
                    // For example, 5 players with 2 per group gives 3 groups.
                    return Mathf.CeilToInt((float)count / NumPerVsGroup);
            }

            GDbg.assert(false, $"[GameRules] Unhandled TeamMode {TeamMode}");
            return 0;
        }

        public bool CheckConditions(int currentPlayerCount, int initialPlayerCount, int totalTeamCount, int totalVsGroupCount, bool bypassLeniency = false)
        {
            if (initialPlayerCount < currentPlayerCount)
                initialPlayerCount = currentPlayerCount;

            bool result;
            switch (TeamMode)
            {
                case TeamModes.Vs:
                    result = CheckVsGameEndCondition(totalVsGroupCount, initialPlayerCount);
                    break;

                case TeamModes.Solo:
                    result = CheckSoloGameEndCondition(currentPlayerCount, initialPlayerCount);
                    break;

                case TeamModes.Teams:
                    result = CheckTeamGameEndCondition(totalTeamCount, initialPlayerCount);
                    break;

                default:
                    result = DefaultRoundEndLogic(initialPlayerCount);
                    break;
            }

            if (!bypassLeniency)
            {
                // Leniency runs before the instant-qualification block. Once leniency is
                // triggered, the result depends only on the clock, and the block can still veto it
                // afterwards.
                result = RoundEndLeniency(result);
            }

            if (result && IsBlockingInstantQualification())
            {
                result = false;
            }

            return result;
        }

        public bool CheckSquadScoringConditions(int initialPlayerCount, int numOfQualifyingSquads, int numOfQualifiedSquads, bool bypassLeniency = false)
        {
            bool result = CheckSquadSoloGameEndConditions(numOfQualifyingSquads, numOfQualifiedSquads, initialPlayerCount);
            if (!bypassLeniency)
            {
                result = RoundEndLeniency(result);
            }

            return result;
        }

        private bool RoundEndLeniency(bool result)
        {
            // Leniency starts only on the first positive result, and only when a positive duration
            // is configured. With RoundEndLeniencyMs at 0 the result passes through unchanged.
            if (// We had a successful condition result to start this leniency with
                 result &&
                // We have a leniency defined
                 RoundEndLeniencyMs > 0 &&
                // We haven't triggered leniency yet
                 !_roundEndLeniencyTriggered)
            {
                // Lets trigger it, so that we have our round stall logic working
                _roundEndLeniencyTriggered = true;
                // UTC is used so the deadline is unaffected by local clock or timezone changes
                // during the round.
                _leniencyEndTime = DateTime.UtcNow.AddMilliseconds(RoundEndLeniencyMs);
                GDbg.DebugLog($"[GameRules] RoundEndLeniency started with {RoundEndLeniencyMs}ms");
            }

            // Do the stall check
            if (_roundEndLeniencyTriggered)
            {
                // Always return a false until our leniency duration of time is over by
                // setting result to make current time be greater than expected end time
                result = DateTime.UtcNow > _leniencyEndTime;
            }

            return result;
        }

        private bool IsBlockingInstantQualification()
        {
            // If this is an eliminateion quota, but nobody has been eliminated yet
            //  then we're blocking qualification as no one has been eliminated
            return CanBlockInstantQualifications &&
                   RoundEndCondition == global::RoundEndCondition.EliminatedQuota &&
                   NumPlayersEliminated == 0 &&
                   _eliminatedTeams.Count == 0;
        }

        private bool CheckSquadSoloGameEndConditions(int numOfQualifyingSquads, int numOfQualifiedSquads, int initialPlayerCount)
        {
            if (// squads qualification condition
                 numOfQualifiedSquads >= numOfQualifyingSquads)
            {
                if (!_roundEndLeniencyTriggered)
                {
                    GDbg.DebugLog($"[GameRules] Squad Scoring Game condition met to end game");
                }

                return true;
            }

            return DefaultRoundEndLogic(initialPlayerCount);
        }

        private bool CheckVsGameEndCondition(int totalVsGroupCount, int initialPlayerCount)
        {
            switch (RoundEndCondition)
            {
                case global::RoundEndCondition.SuccessQuota:
                    // Vs rounds end when every group has produced a successful entity, or every
                    // group has an eliminated entity, as recorded by MarkEntityAs….
                    if (_successfulEntities.Count >= totalVsGroupCount)
                    {
                        if (!_roundEndLeniencyTriggered)
                        {
                            GDbg.DebugLog("[GameRules] PlayerSuccessQuota condition met to end game");
                        }
                        return true;
                    }
                    break;

                case global::RoundEndCondition.EliminatedQuota:
                    if (_eliminatedEntities.Count >= totalVsGroupCount)
                    {
                        if (!_roundEndLeniencyTriggered)
                        {
                            GDbg.DebugLog("[GameRules] PlayerEliminatedQuota condition met to end game");
                        }

                        return true;
                    }
                    break;
            }

            return DefaultRoundEndLogic(initialPlayerCount);
        }

        private bool CheckSoloGameEndCondition(int currentPlayerCount, int initialPlayerCount)
        {
            switch (RoundEndCondition)
            {
                case global::RoundEndCondition.SuccessQuota:
                    if (// player qualification condition
                         NumPlayersHavingSatisfiedObjective >= GetNumQualifiersNeededToCompleteGame(initialPlayerCount, currentPlayerCount))
                    {
                        if (!_roundEndLeniencyTriggered)
                        {
                            GDbg.DebugLog("[GameRules] PlayerSuccessQuota condition met to end game");
                        }
                        return true;
                    }
                    break;

                case global::RoundEndCondition.EliminatedQuota:
                    // calculate the remaining number of players that are not eliminated
                    int numberOfRemainingPlayers = initialPlayerCount - NumPlayersEliminated;
                    // IMPORTANT: even if player condition is not met yet,
                    //  if the number of players remainig so far is the necessary amonut to qualify, we terminate the round
                    if (numberOfRemainingPlayers <= GetNumQualifiersNeededToCompleteGame(initialPlayerCount, currentPlayerCount))
                    {
                        if (!_roundEndLeniencyTriggered)
                        {
                            GDbg.DebugLog("[GameRules] PlayerEliminatedQuota condition met to end game");
                        }
                        return true;
                    }
                    break;
            }

            return DefaultRoundEndLogic(initialPlayerCount);
        }

        public bool CheckTeamGameEndCondition(int totalTeamCount, int initialPlayerCount)
        {
            int numTeamsToQualify = GetNumQualifyingTeams(totalTeamCount);
            switch (RoundEndCondition)
            {
                case global::RoundEndCondition.SuccessQuota:
                    int successfulTeamsCount = _successfulTeams.Count;

                    if (successfulTeamsCount >= numTeamsToQualify)
                    {
                        if (!_roundEndLeniencyTriggered)
                        {
                            GDbg.DebugLog("[GameRules] TeamQuota condition met to end game");
                        }
                        return true;
                    }

                    GDbg.DebugLog($"[GameRules] Only {successfulTeamsCount} of the {numTeamsToQualify} needed to end the round.");
                    break;

                case global::RoundEndCondition.EliminatedQuota:
                    // Teams counted as eliminated come only from MarkTeamAsEliminated.
                    int nonEliminatedTeamsCount = totalTeamCount - _eliminatedTeams.Count;

                    // Compares teams not yet eliminated against the number of qualifying places,
                    // using GetNumQualifyingTeams.
                    if (nonEliminatedTeamsCount <= numTeamsToQualify)
                    {
                        if (!_roundEndLeniencyTriggered)
                        {
                            GDbg.DebugLog("[GameRules] TeamQuota condition met to end game");
                        }
                        return true;
                    }

                    GDbg.DebugLog($"[GameRules] {nonEliminatedTeamsCount} teams still remain, {numTeamsToQualify} needed to end the round.");
                    break;
            }

            return DefaultRoundEndLogic(initialPlayerCount);
        }

        // the default logic is way around original design since it cannot end a round if there are still
        //  not eliminated or not successful entities and the round conditions have been met
        // but player didn't satisfied their objective, and they were not eliminated either.
        //
        // updated default logic to make sure a round will alwas end regardless
        private bool DefaultRoundEndLogic(int initialPlayerCount)
        {
            // Fallback end condition used by every mode: the round ends when every starting player
            // has either succeeded or been eliminated. The comparison is an equality, so it holds
            // only when the two counts add up exactly to the initial count.
            return NumPlayersHavingSatisfiedObjective + NumPlayersEliminated == initialPlayerCount;
        }

        public bool HaveEnoughTeamsDroppedOutToQualifyRemaining(int totalTeamCount, int activeConnectedTeamCount)
        {
            int numTeamsToQualify = GetNumQualifyingTeams(totalTeamCount);
            // True once the connected teams fit within the qualifying places, so every team still
            // present would qualify anyway.
            return activeConnectedTeamCount <= numTeamsToQualify;
        }
        public void RecordSuccessfulPlayer(NetworkPlayerDataCommon successfulPlayerCommon, SquadManager squadManager, float successTime = 0f, bool isSquadShow = false)
        {
            if (successfulPlayerCommon == null)
            {
                GDbg.assert(false, "[GameRules] Player to be recorded as successful not valid");
                return;
            }

            GDbg.DebugLog($"[GameRules] marking player with playerId {successfulPlayerCommon.remotePlayerID} as successful");

            // Squad scores are updated only in squad shows, and not in solo scoring race rounds or
            // Vs modes.
            if (ShallUpdateSquadScore(isSquadShow))
            {
                int playerPoints = GetSquadPlayerPointsBySuccess(successTime, true);
                PlayerScore playerScore = new PlayerScore(successfulPlayerCommon, playerPoints, true);
                squadManager.UpdateSquadScores(playerScore, successTime);
            }

            AddPlayerToSuccessfulList(successfulPlayerCommon);
        }
        public void RecordEliminatedPlayer(NetworkPlayerDataCommon unsuccessfulPlayerCommon, SquadManager squadManager, float successTime = 0f, bool isSquadShow = false)
        {
            if (unsuccessfulPlayerCommon == null)
            {
                GDbg.assert(false, "[GameRules] Player to be recorded as unsuccessfulPlayerCommon not valid");
                return;
            }

            GDbg.DebugLog($"[GameRules] marking player with playertId {unsuccessfulPlayerCommon.remotePlayerID} as unsuccessful");

            if (ShallUpdateSquadScore(isSquadShow))
            {
                int playerPoints = GetSquadPlayerPointsBySuccess(successTime, false);
                PlayerScore playerScore = new PlayerScore(unsuccessfulPlayerCommon, playerPoints, true);
                squadManager.UpdateSquadScores(playerScore, successTime);
            }

            AddPlayerToUnsuccessfulList(unsuccessfulPlayerCommon);
            // The squad eliminated state is refreshed after the player has been added to the
            // eliminated list, so the squad check sees this elimination.
            if (isSquadShow)
            {
                squadManager.UpdateSquadsEliminatedState(unsuccessfulPlayerCommon.SquadID);
            }

            // Just to ensure that a player isn't added to both the failed and successful list
            if (RemovePlayerFromSuccessfulList(unsuccessfulPlayerCommon.remotePlayerID))
            {
                GDbg.DebugLog($"[GameRules] AddPlayerToUnsuccessfulList PlayerId:{unsuccessfulPlayerCommon.remotePlayerID} but this player was in the _playersAchievingObjective list too"
                                          + " we deleted from the _playersAchievingObjective");
            }
        }

        private bool ShallUpdateSquadScore(bool isSquadShow)
        {
            bool isRaceRoundAndSoloGame = IsRaceRound && IsSoloScoringGameMode;
            return isSquadShow && !isRaceRoundAndSoloGame && !IsVsGameMode;
        }

        public bool IsPlayerSucceeded(uint remotePlayerID)
        {
            return _playersAchievingObjective.ContainsKey(remotePlayerID);
        }

        public bool IsPlayerEliminated(uint remotePlayerID)
        {
            return _playersEliminated.ContainsKey(remotePlayerID);
        }

        private int GetSquadPlayerPointsBySuccess(float playingTime, bool succeeded)
        {
            int playerPoints;
            if (IsRaceRound)
            {
                if (succeeded)
                {
                    // Players are added to the successful list only after their points are
                    // computed, so the count here excludes the current player. With 20 starters,
                    // the first finisher gets 20 points, the second 19, and so on.
                    playerPoints = ParticipantsThatStartedTheRound - _playersAchievingObjective.Count;
                }
                else
                {
                    playerPoints = 0;
                }
            }
            else if (IsSurvivalRound && !IsFinalRound)
            {
                // Outside the final, survival points are whole seconds survived.
                playerPoints = RoundPlayingTime(playingTime);
            }
            else if (IsSurvivalRound && IsFinalRound)
            {
                // In a survival final, a player who did not succeed still scores 1 when everyone
                // else has been eliminated and nobody has qualified, which makes that player the
                // last one standing.
                playerPoints = (succeeded || (NumPlayersEliminated == ParticipantsThatStartedTheRound - 1 && NumPlayersHavingSatisfiedObjective == 0)) ? 1 : 0;
            }
            else
            {
                playerPoints = succeeded ? 1 : 0;
            }

            return playerPoints;
        }

        private void AddPlayerToSuccessfulList(NetworkPlayerDataCommon player)
        {
            // Dictionary.Add throws if the player is already present. Unlike the eliminated list,
            // recording the same success twice is not ignored.
            _playersAchievingObjective.Add(player.remotePlayerID, player);
        }

        /// <summary>
        /// Removes the specified player from the leaderboard list of
        /// players that have had a successful result in the round.
        ///
        /// This is usally used either when the player is considered
        /// no longer a successful qualifier, but has a winning state we
        /// do not want to update player data on because we want to keep
        /// their existing winning state.
        ///
        /// OR
        /// When the player is eliminated after successfully qualifying this round
        /// (only happens when the game mode is an elimination mode, as other modes
        /// do not have an eliminated state.)
        /// </summary>
        /// <param name="remotePlayerID"> The playerId of the player to remove. </param>
        /// <returns>
        /// Returns true if the player was found in the most recent successful qualification list.
        /// If they arn't, will return false.
        /// </returns>
        public bool RemovePlayerFromSuccessfulList(uint remotePlayerID)
        {
            if (_playersAchievingObjective.ContainsKey(remotePlayerID))
            {
                GDbg.DebugLog($"[GameRules] player with playerId {remotePlayerID} removed from successful list");
                // Removing does not touch the eliminated list. The player simply stops counting
                // towards NumPlayersHavingSatisfiedObjective.
                return _playersAchievingObjective.Remove(remotePlayerID);
            }

            return false;
        }
        private void AddPlayerToUnsuccessfulList(NetworkPlayerDataCommon player)
        {
            // Duplicate eliminations are ignored, so NumPlayersEliminated counts each player once.
            if (!_playersEliminated.ContainsKey(player.remotePlayerID))
            {
                _playersEliminated.Add(player.remotePlayerID, player);
            }
        }

        public void ClearPlayerStartingPositions()
        {
            _playerStartingPositions = null;
        }
        public void PreparePlayerStartingPositions(int entityCount)
        {
            // Positions must be cleared with ClearPlayerStartingPositions before preparing again.
            GDbg.assert(_playerStartingPositions == null);
            _playerStartingPositions = new Dictionary<int, StartingPositionAllocator>(entityCount);

            // By default, we use EntitySpawnPositions to allocate the starting positions
            // However, it is possible that no entity spawn ppositions exist -- so
            // fall back to the MultiplayerStartingPositions grouped by team
            if (!TryAllocatingEntitySpawnPositions(_playerStartingPositions, entityCount, 1))
            {
                var startingPositions = UnityEngine.Object.FindObjectsOfType<MultiplayerStartingPosition>();
                foreach (var startingPosition in startingPositions)
                {
                    if (!_playerStartingPositions.ContainsKey(startingPosition.TeamId))
                    {
                        _playerStartingPositions[startingPosition.TeamId] = new StartingPositionAllocator();
                    }
                    _playerStartingPositions[startingPosition.TeamId].Add(startingPosition);
                }
            }

            GDbg.assert(_playerStartingPositions != null);
            GDbg.assert(_playerStartingPositions.Count > 0);

            // Positions are ordered by ranking, then shuffled only among equal rankings, so rank
            // order is kept while ties are randomised.
            foreach (var allocSet in _playerStartingPositions)
            {
                var allocatorSet = allocSet.Value;
                allocatorSet.SortByRanking();
                allocatorSet.ShuffleWithinRankings();
            }
        }

        public void PreparePlayerStartingPositionsForSquads(List<int> sortedSquadIds, int squadCount, uint squadSize)
        {
            GDbg.assert(_playerStartingPositions == null);
            _playerStartingPositions = new Dictionary<int, StartingPositionAllocator>(squadCount);

            // In the fallback, positions are taken in hierarchy sibling order and handed one per
            // squad, following sortedSquadIds order. Any extra positions are ignored. Squads
            // beyond the available positions get no entry and later fall back to the first group.
            if (!TryAllocatingEntitySpawnPositions(_playerStartingPositions, squadCount, squadSize))
            {
                MultiplayerStartingPosition[] startingPositions = UnityEngine.Object.FindObjectsOfType<MultiplayerStartingPosition>().OrderBy(m => m.transform.GetSiblingIndex()).ToArray();
                int currentSquadIndex = 0;
                foreach (var startingPosition in startingPositions)
                {
                    int currentSquadId = sortedSquadIds[currentSquadIndex];
                    if (!_playerStartingPositions.ContainsKey(currentSquadId))
                    {
                        _playerStartingPositions[currentSquadId] = new StartingPositionAllocator();
                    }

                    _playerStartingPositions[currentSquadId].Add(startingPosition);

                    currentSquadIndex++;
                    if (currentSquadIndex == sortedSquadIds.Count)
                    {
                       break;
                    }
                }
            }

            GDbg.assert(_playerStartingPositions != null);
            GDbg.assert(_playerStartingPositions.Count > 0);
        }

        public MultiplayerStartingPosition PickStartingPosition(int entityId, uint squadId, int teamId, int vsGroupId, bool isSquadShow)
        {
            GDbg.assert(_playerStartingPositions != null);
            int groupingId = GetGroupingId(entityId, squadId, teamId, vsGroupId, isSquadShow);
            StartingPositionAllocator startingPositionCandidates = GetStartingPositionsCandidates(groupingId);
            // The start pick consumes the next allocated position, while a respawn picks a random
            // position from the same group without consuming it.
            return startingPositionCandidates.AllocateNextPosition();
        }

        public MultiplayerStartingPosition PickRespawnPosition(int entityId, uint squadId, int teamId, int vsGroupId, bool isSquadShow)
        {
            int groupingId = GetGroupingId(entityId, squadId, teamId, vsGroupId, isSquadShow);
            StartingPositionAllocator startingPositionCandidates = GetStartingPositionsCandidates(groupingId);
            return startingPositionCandidates.GetRandomPosition();
        }

        private bool TryAllocatingEntitySpawnPositions(Dictionary<int, StartingPositionAllocator> playerStartingPositions, int entityCount, uint entitySize)
        {
            var entities = UnityEngine.Object.FindObjectsOfType<EntitySpawnPositions>();
            if (entities == null || entities.Count() == 0)
            {
                return false;
            }

            // Sorting is by EntityId. Each id from 0 to entityCount - 1 is expected to have an
            // EntitySpawnPositions component. A missing id only raises an assertion and leaves
            // that id without an entry.
            entities = entities.OrderBy((EntitySpawnPositions e) => e.EntityId).ToArray();

            for (int entityId = 0; entityId < entityCount; ++entityId)
            {
                EntitySpawnPositions entity = entities.FirstOrDefault(e => e.EntityId == entityId);
                if (entity != null)
                {
                    StartingPositionAllocator allocationsForEntity = playerStartingPositions[entityId] = new StartingPositionAllocator();
                    entity.AddPositionsForEntitySize(entitySize, allocationsForEntity);
                }
                else
                {
                    GDbg.assert(false, $"no EntitySpawnPositions found for entity id {entityId}");
                }
            }

            // Once set, this flag makes GetGroupingId look positions up by entity id in every
            // mode.
            _usingEntitySpawnPositions = true;
            return true;
        }

        private int GetGroupingId(int entityId, uint squadId, int teamId, int vsGroupId, bool isSquadShow)
        {
            int groupingId;
            // Priority order: entity spawn positions, then squad id for solo squad shows, then Vs
            // group, then team.
            if (_usingEntitySpawnPositions)
            {
                groupingId = entityId;
            }
            else if (isSquadShow && IsSoloGameMode)
            {
                groupingId = (int)squadId;
            }
            else if (IsVsGameMode)
            {
                groupingId = vsGroupId;
            }
            else
            {
                groupingId = teamId;
            }

            return groupingId;
        }

        private StartingPositionAllocator GetStartingPositionsCandidates(int groupingId)
        {
            StartingPositionAllocator startingPositionCandidates = null;
            if (_playerStartingPositions.ContainsKey(groupingId))
            {
                startingPositionCandidates = _playerStartingPositions[groupingId];
            }
            else
            {
                GDbg.DebugLogWarning($"[GameRules] No starting positions found for groupingId {groupingId}!");
                // An unknown grouping falls back to the first group so a player still gets a
                // position. This throws if nothing was prepared.
                startingPositionCandidates = _playerStartingPositions.First().Value;
            }

            return startingPositionCandidates;
        }

        public int RoundPlayingTime(float _timeSincePlayerStartPlaying)
        {
            // Truncates, so 59.9 seconds counts as 59.
            return Mathf.FloorToInt(_timeSincePlayerStartPlaying);
        }

        public bool HasToShowSquadLeaderboardUI(bool isSquadShow, bool isUserSquadLeaderboardEnabled)
        {
            // Bubble rounds always show the squad leaderboard when it is enabled, even in modes
            // that would otherwise hide it.
            return isSquadShow && isUserSquadLeaderboardEnabled && (!(IsTeamGameMode || IsFinalRound || IsScoringGame || IsVsGameMode) || IsBubbleRound);
        }

        public bool HasToShowSquadStatusPipUI(bool isSquadShow)
        {
            return isSquadShow && (!(IsTeamGameMode || IsScoringGame || IsVsGameMode) || IsBubbleRound);
        }

        public bool HasToShowPositionAndSquadScoreUI(bool isSquadShow)
        {
            return isSquadShow && (!(IsTeamGameMode || IsFinalRound || IsVsGameMode) || IsBubbleRound);
        }

        public bool HasToShowQualifiedCountUIForRoundType(bool isUgc)
        {
            // Outside user-generated rounds, the qualified count is hidden in finals.
            return ShowQualifiedCountUI && (isUgc || !IsFinalRound);
        }
        #endregion
    }
}
