/*
 * Defines the schema for the CMS "game_rules" group. Each CMS field name is bound to a property
 * with a private setter, so values come in through the CMS parsing layer rather than through
 * callers. CreateInstanceForUGC builds a rules entry for a user level from an existing template,
 * overrides a few properties from the level's info, and registers it in the loaded CMS data under
 * an ID derived from that level. RemoveUGCInstance later removes the entry under the same Id.
 * Apart from that path, SetGameModeValues is the only public way to change properties after
 * loading, and it changes the instance in place.
 */
using FG.Common.CMS;
using Rennelor.Tools.ParsingUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.CMS
{
    [CMSGroup("game_rules")]
    public class GameRulesSchema : CMSDataGroup
    {
        #region Game Rules

        [CMSField("is_final_round"), CMSDefault(false)]
        public bool IsFinalRound { get; private set; }

        [CMSField("asymmetric_team_game_rules"), CMSDefault(null), CMSReference]
        public AsymmetricTeamGameRulesSchema AsymmetricTeamGameRules { get; private set; }

        // Teams
        [CMSField("team_mode")]
        public TeamModes TeamMode { get; private set; }
        [CMSField("team_count")]
        public int TeamCount { get; private set; }
        [CMSField("required_team_eliminations")]
        public int RequiredTeamEliminations { get; private set; }
        [CMSField("end_round_if_enough_teams_quit")]
        public bool EndRoundIfEnoughTeamsQuit { get; private set; }

        // Qualifying
        [CMSField("qualification_percentage")]
        public int QualificationPercentage { get; private set; }
        [CMSField("squads_qualification_percentage")]
        public int SquadsQualificationPercentage { get; private set; }

        // Scoring, Rankings
        [CMSField("is_scoring_game")]
        public bool IsScoringGame { get; private set; }
        [CMSField("check_solo_scores_at_session_end"), CMSDefault(false)]
        public bool CheckSoloScoresAtSessionEnd { get; private set; }

        // Lives
        [CMSField("lives_system"), CMSDefault(null), CMSReference]
        public LivesSystemSchema LivesSystem { get; private set; }

        // Start Game Message
        [CMSField("start_game_message"), CMSDefault(null)]
        public GameMessage StartGameMessage { get; private set; }
        [CMSField("start_game_message_trigger"), CMSDefault(StartGameMessageTrigger.Start)]
        public StartGameMessageTrigger StartGameMessageTrigger { get; private set; }
        [CMSField("start_game_message_format"), CMSDefault(UIOverlayMessageFormat.Info)]
        public UIOverlayMessageFormat StartGameMessageFormat { get; private set; }
        [CMSField("start_game_message_wait_time"), CMSDefault(0f)]
        public float StartGameMessageWaitTime { get; private set; }

        // Round UI
        [CMSField("round_description"), CMSReference]
        public LocalisedString RoundDescription { get; private set; }
        [CMSField("round_info"), CMSDefault(null), CMSReference]
        public LocalisedString RoundInfo { get; private set; }
        [CMSField("objective_text"), CMSDefault(null), CMSReference]
        public LocalisedString ObjectiveText { get; private set; }
        [CMSField("objective_hint_text"), CMSDefault(null), CMSReference]
        public LocalisedString ObjectiveHintText { get; private set; }
        [CMSField("score_context_text"), CMSDefault(null), CMSReference]
        public LocalisedString ScoreContextText { get; private set; }
        [CMSField("overtime_text"), CMSDefault(null), CMSReference]
        public LocalisedString OvertimeText { get; private set; }

        // Qualification Progress UI
        [CMSField("show_qualification_progress_ui")]
        public bool ShowQualificationProgressUI { get; private set; }

        // Score
        [CMSField("game_manager_spawn_type")]
        public GameManagerSpawnTypes GameManagerSpawnType { get; private set; }
        [CMSField("score_display_mode")]
        public ScoreDisplayModes ScoreDisplayMode { get; private set; }
        [CMSField("score_target"), CMSDefault(0)]
        public int ScoreTarget { get; private set; }
        [CMSField("is_score_target_dynamic"), CMSDefault(false)]
        public bool IsScoreTargetDynamic { get; private set; }
        [CMSField("show_points_scored_message_for_solo_player"), CMSDefault(false)]
        public bool ShowPointsScoredMessageForSoloPlayer { get; private set; }
        [CMSField("score_target_squad_2players"), CMSDefault(0)]
        public int ScoreTargetSquad2Players { get; private set; }
        [CMSField("score_target_squad_3players"), CMSDefault(0)]
        public int ScoreTargetSquad3Players { get; private set; }
        [CMSField("score_target_squad_4players"), CMSDefault(0)]
        public int ScoreTargetSquad4Players { get; private set; }

        // Overtime
        [CMSField("overtime_mode")]
        public OvertimeModes OvertimeMode { get; private set; }
        [CMSField("overtime_amount")]
        public float OvertimeAmount { get; private set; }

        // Round End
        [CMSField("round_end_condition")]
        public RoundEndCondition RoundEndCondition { get; private set; }
        [CMSField("round_end_leniency_ms"), CMSDefault(0)]
        public int RoundEndLeniencyMs { get; private set; }

        // Configuration
        [CMSField("max_participants")]
        public int MaxParticipants { get; private set; }

        // Timer
        [CMSField("duration"), CMSDefault(0)]
        public float Duration { get; private set; }
        [CMSField("has_timer")]
        public bool HasTimer { get; private set; }
        [CMSField("timer_visibility_threshold")]
        public float TimerVisibilityThreshold { get; private set; }
        [CMSField("time_left_red_alert_threshold"), CMSDefault(10f)]
        public float TimeLeftRedAlertThreshold { get; private set; }

        // Nametag colour modifiers
        [CMSField("use_should_hide_opposing_team_name_tags"), CMSDefault(false)]
        public bool UseShouldHideOpposingTeamNameTags { get; private set; }
        [CMSField("should_hide_opposing_team_name_tags"), CMSDefault(null)]
        public int[] ShouldHideOpposingTeamNameTags { get; private set; }

        // Solo leaderboard
        [CMSField("show_solo_leaderboard"), CMSDefault(false)]
        public bool ShowSoloLeaderboard { get; private set; }
        [CMSField("show_solo_scoring_icon"), CMSDefault(false)]
        public bool ShowSoloScoringIcon { get; private set; }

        #endregion

        /// <summary>
        /// Builds a per-level copy of the template. MemberwiseClone is shallow, so reference-typed
        /// properties such as LivesSystem, StartGameMessage and ShouldHideOpposingTeamNameTags stay
        /// shared with the template. Only the properties assigned below are replaced, and assigning
        /// them on the clone leaves the template's values unchanged.
        /// </summary>
        public static GameRulesSchema CreateInstanceForUGC(LevelInfoDto levelInfoDto, GameRulesSchema template)
        {
            GameRulesSchema instance = (GameRulesSchema)template.MemberwiseClone();
            // Id has to be set before registration below because it is the key used there. If two
            // calls produce the same Id, the keyed assignment at the end replaces the earlier
            // instance.
            instance.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);

            instance.MaxParticipants = levelInfoDto.MaxPlayers;

            // RoundDescription becomes a new LocalisedString built from the level's own
            // description text instead of the template's referenced string.
            instance.RoundDescription = LocalisedString.CreateInstanceForUGC(levelInfoDto.Description);

            // Set the correct duration
            if (levelInfoDto.Config != null)
            {
                object outValue = null;
                // outValue is untyped. Convert.ToInt32 accepts 120 or "120" and yields 120, but
                // throws FormatException for a non-numeric string. A fractional double is rounded
                // to the nearest integer, with ties going to even, so 90.5 gives 90.
                if (levelInfoDto.Config.TryGetValue("time_limit_seconds", out outValue))
                {
                    // The integer is widened back to float for Duration, so any fraction in the
                    // config value is lost.
                    instance.Duration = Convert.ToInt32(outValue);
                }
               
                // outValue is reused; TryGetValue overwrites it, so no value carries over from the
                // time limit lookup.
                if(levelInfoDto.Config.TryGetValue("qualification_percentage", out outValue))
                {
                    instance.QualificationPercentage = Convert.ToInt32(outValue);
                }
            }

            // Registering under instance.Id lets later lookups by that ID find this clone instead
            // of the template; RemoveUGCInstance undoes this.
            CMSLoader.Instance.CMSData.GameRules[instance.Id] = instance;

            return instance;
        }

        /// <summary>
        /// Only Id is used, so calling this on a template instead of a UGC clone removes the
        /// template's own entry from the shared rules collection.
        /// </summary>
        public void RemoveUGCInstance()
        {
            CMSLoader.Instance.CMSData.GameRules.Remove(Id);
        }

        /// <summary>
        /// Changes both properties on this object. Every holder of this same instance sees the
        /// change, but a UGC clone made earlier keeps its own copied values.
        /// </summary>
        public void SetGameModeValues(RoundEndCondition roundEndCondition, int qualificationPercentage)
        {
            RoundEndCondition = roundEndCondition;
            QualificationPercentage = qualificationPercentage;
        }
    }

    /// <summary>
    /// Nested message block with referenced localised title and body; StartGameMessage holds one of
    /// these or null.
    /// </summary>
    public class GameMessage : CMSDataCollection
    {
        [CMSField("title"), CMSDefault(null), CMSReference]
        public LocalisedString Title { get; private set; }

        [CMSField("body"), CMSReference, CMSDefault(null)]
        public LocalisedString Body { get; private set; }
    }
}
