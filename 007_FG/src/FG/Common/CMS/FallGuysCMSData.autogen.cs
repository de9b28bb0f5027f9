using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

// These are the actual data blob holders
namespace FG.Common.CMS
{
    // achievements

    public class AchievementsData : Dictionary<string, Achievement>
    {
    }
    
    /// <summary>
    /// Each group class maps one named CMS table. Its rows are keyed by id in the matching Data
    /// dictionary.
    /// </summary>
    [CMSGroup("achievements")]
    public class Achievement : CMSDataGroup
    {
        /// <summary>
        /// A missing steam_id becomes an empty string rather than null.
        /// </summary>
        [CMSDefault("")]
        [CMSField("steam_id")]
        public string SteamID { get; private set; }

        /// <summary>
        /// When the field is absent, the achievement counts in custom games.
        /// </summary>
        [CMSField("enabled_in_custom_games")]
        [CMSDefault(true)]
        public bool EnabledInCustomGames { get; private set; }
    }

    // afk_utility

    public class AFKUtilityData : Dictionary<string, AFKUtilitySchema>
    {
    }
    
    [CMSGroup("afk_utility")]
    public class AFKUtilitySchema : CMSDataGroup
    {
        /// <summary>
        /// These defaults apply only when the field is absent from the downloaded row. Example: a
        /// row without afk_timeout_seconds gives 10 seconds.
        /// </summary>
        [CMSDefault(10)]
        [CMSField("afk_timeout_seconds")]
        public float AFKTimeoutSeconds { get; private set; }

        /// <summary>
        /// In game the warning popup defaults to 20 seconds, while outside a game it defaults to
        /// 60.
        /// </summary>
        [CMSDefault(20)]
        [CMSField("show_warning_popup_timeout_seconds_ingame")]
        public float ShowWarningPopupTimeoutSecondsInGame { get; private set; }

        [CMSDefault(60)]
        [CMSField("show_warning_popup_timeout_seconds")]
        public float ShowWarningPopupTimeoutSeconds { get; private set; }
    }

    // asymmetric_team_game_rules

    public class AsymmetricTeamGameRulesData : Dictionary<string, AsymmetricTeamGameRulesSchema>
    {
    }
    
    /// <summary>
    /// The second argument to CMSGroup is true here, while the audio pairs group passes false. The
    /// backing fields carry SerializeField so Unity can serialise the values as well as the CMS
    /// parser.
    /// </summary>
    [System.Serializable]
    [CMSGroup("asymmetric_team_game_rules", true)]
    public class AsymmetricTeamGameRulesSchema : CMSDataGroup
    {
        // Use Team Distribution Ratios indicates if the system should use custom ratios
        // for specific player counts, otherwise it defaults to an even split
        [SerializeField]
        bool _useTeamDistributionRatios;

        /// <summary>
        /// When this is false, TeamDistributionRatios is not used and teams are split evenly.
        /// </summary>
        [CMSDefault(false)]
        [CMSField("use_team_distribution_ratios")]
        public bool UseTeamDistributionRatios { get { return _useTeamDistributionRatios; } private set { _useTeamDistributionRatios = value; } }

        // Team Distribution Ratios is the CMS representation of the custom ratio splitting
        [SerializeField]
        TeamDistributionRatioBracket[] _teamDistributionRatios;

        /// <summary>
        /// The default is null, not an empty array, so code that reads this field has to handle
        /// null.
        /// </summary>
        [CMSDefault(null)]
        [CMSField("team_distribution_ratios")]
        public TeamDistributionRatioBracket[] TeamDistributionRatios { get { return _teamDistributionRatios; } private set { _teamDistributionRatios = value; } }

        // Team Distribution Backfilling is the way the system should backfill teams
        // when a player leaves the match
        [SerializeField]
        TeamDistributionBackfilling _teamDistributionBackfilling;

        [CMSDefault(TeamDistributionBackfilling.Ascending)]
        [CMSField("team_distribution_backfilling")]
        public TeamDistributionBackfilling TeamDistributionBackfilling { get { return _teamDistributionBackfilling; } private set { _teamDistributionBackfilling = value; } }

        // Team Start Game Messages is an array of start-of-the-game messages used at
        // the start of the round
        [SerializeField]
        GameMessage[] _teamStartGameMessages;

        [CMSDefault(null)]
        [CMSField("team_start_game_messages")]
        public GameMessage[] TeamStartGameMessages { get { return _teamStartGameMessages; } private set { _teamStartGameMessages = value; } }

        // Team Name Singular is a set of singular version of team name indicators used
        // throughout the game
        [SerializeField]
        LocalisedString[] _teamNameSingular;

        /// <summary>
        /// CMSReference marks the entries as ids into the localised strings table, and they are
        /// replaced with records during cross-referencing. Each of these arrays defaults to null
        /// when the field is absent.
        /// </summary>
        [CMSDefault(null)]
        [CMSField("team_name_singular")]
        [CMSReference]
        public LocalisedString[] TeamNameSingular { get { return _teamNameSingular; } private set { _teamNameSingular = value; } }

        // Team Name Plural is a set of plural version of team name indicators used
        // throughout the game
        [SerializeField]
        LocalisedString[] _teamNamePlural;

        [CMSDefault(null)]
        [CMSField("team_name_plural")]
        [CMSReference]
        public LocalisedString[] TeamNamePlural { get { return _teamNamePlural; } private set { _teamNamePlural = value; } }

        // Team Round Infos is a set of description of the round that will be
        // used on intro screens
        [SerializeField]
        LocalisedString[] _teamRoundInfos;

        [CMSDefault(null)]
        [CMSField("team_round_infos")]
        [CMSReference]
        public LocalisedString[] TeamRoundInfos { get { return _teamRoundInfos; } private set { _teamRoundInfos = value; } }

        // Team Objective Texts and a set of the main gameplay objective of the
        // teams used throughout the ui of the game
        [SerializeField]
        LocalisedString[] _teamObjectiveTexts;

        [CMSDefault(null)]
        [CMSField("team_objective_texts")]
        [CMSReference]
        public LocalisedString[] TeamObjectiveTexts { get { return _teamObjectiveTexts; } private set { _teamObjectiveTexts = value; } }

        // Team Objective Hint Texts is a set of UI hint texts that are used with
        // objective texts in the UI
        [SerializeField]
        LocalisedString[] _teamObjectiveHintTexts;

        [CMSDefault(null)]
        [CMSField("team_objective_hint_texts")]
        [CMSReference]
        public LocalisedString[] TeamObjectiveHintTexts { get { return _teamObjectiveHintTexts; } private set { _teamObjectiveHintTexts = value; } }

        // Team Score Context Texts is a set of texts that appead after team score
        // on the UI
        [SerializeField]
        LocalisedString[] _teamScoreContextTexts;

        [CMSDefault(null)]
        [CMSField("team_score_context_texts")]
        [CMSReference]
        public LocalisedString[] TeamScoreContextTexts { get { return _teamScoreContextTexts; } private set { _teamScoreContextTexts = value; } }

        // Team Qualified Banner Texts is a set of banner texts used to declare
        // a team as qualified
        [SerializeField]
        LocalisedString[] _teamQualifiedBannerTexts;

        [CMSDefault(null)]
        [CMSField("team_qualified_banner_texts")]
        [CMSReference]
        public LocalisedString[] TeamQualifiedBannerTexts { get { return _teamQualifiedBannerTexts; } private set { _teamQualifiedBannerTexts = value; } }

        // Team Eliminated Banner Texts is a set of banner texts used to declare
        // a team as eliminated
        [SerializeField]
        LocalisedString[] _teamEliminatedBannerTexts;

        [CMSDefault(null)]
        [CMSField("team_eliminated_banner_texts")]
        [CMSReference]
        public LocalisedString[] TeamEliminatedBannerTexts { get { return _teamEliminatedBannerTexts; } private set { _teamEliminatedBannerTexts = value; } }

        // Team Score Warning Messages is a set of warning messages used if a
        // team got close to win or close to lose
        [SerializeField]
        LocalisedString[] _teamScoreWarningMessages;

        /// <summary>
        /// The property name is plural, but the CMS field name is the singular
        /// "team_score_warning_message".
        /// </summary>
        [CMSDefault(null)]
        [CMSField("team_score_warning_message")]
        [CMSReference]
        public LocalisedString[] TeamScoreWarningMessages { get { return _teamScoreWarningMessages; } private set { _teamScoreWarningMessages = value; } }

        // Use Team Dynamic Score Target Multipliers indicates if the system should use multipliers
        // for specific player counts for defining team score target, this system works with
        // danger messages too. If this is false, the round score target that is defined in the
        // code will be used. Otherwise, the result of the round score target defined in code will be
        // multiplied by a chosen multiplier determined by the following logic:
        //   1- If the current alive player count in the game falls into one of the brackets defined in
        //      "Team Dynamic Score Target Danger Thresholds", the multiplier will be choose according
        //      to the criteria
        //   2- If to criteria of "Team Dynamic Score Target Danger Thresholds" is met, the Default
        //      multiplier (first multiplier in the "Team Dynamic Score Target Multipliers" array) will
        //      be used
        [SerializeField]
        bool _useTeamDynamicScoreTargetMultipliers;

        /// <summary>
        /// When this is false, the score target defined in code is used without any multiplier.
        /// </summary>
        [CMSDefault(false)]
        [CMSField("use_team_dynamic_score_target_multipliers")]
        public bool UseTeamDynamicScoreTargetMultipliers { get { return _useTeamDynamicScoreTargetMultipliers; } private set { _useTeamDynamicScoreTargetMultipliers = value; } }

        // Team Dynamic Score Target Multipliers is a set of multipliers (in seconds) that will be
        // used with round length.  The first multiplier will be the default multiplier. Other
        // muliplier are effective along with "Team Dynamic Score Target Danger Thresholds"
        [SerializeField]
        float[] _teamDynamicScoreTargetMultipliers;

        /// <summary>
        /// Index 0 is the default multiplier, and each threshold bracket uses the multiplier one
        /// index later. Example: [2.0, 3.0] with a single (1, 20) bracket gives 3.0 for 10 members
        /// and 2.0 for 30.
        /// </summary>
        [CMSDefault(null)]
        [CMSField("team_dynamic_score_target_multipliers")]
        public float[] TeamDynamicScoreTargetMultipliers { get { return _teamDynamicScoreTargetMultipliers; } private set { _teamDynamicScoreTargetMultipliers = value; } }

        // Team Dynamic Score Target Danger Thresholds is a set of danger thresholds (in number of team members)
        // that is used to determine the multiplier for round score target. If the current alive team member
        // count of the game falls into one of the brackets param1 and param2 defined here,
        // it will use the multiplier found in the same relative order.
        //    EXAMPLE:
        //       Score Target Multipliers: [2.0, 3.0, 4.0, 1.0]
        //       Team Dynamic Score Target Danger Thresholds: [(1, 20), (21, 40), (41, 60)]
        //    From this setup:
        //       when number of alive team members between 1 and 20, multiplier (2.0) will be used
        //       when number of alive team members between 21 and 40, multiplier (3.0) will be used
        //       when number of alive team members between 41 and 60, multiplier (4.0) will be used
        //       any other player count etc. 1.0 multiplier will be used.
        [SerializeField]
        int[] _teamDynamicScoreTargetDangerThresholds;

        /// <summary>
        /// The values are a flat int array read as pairs, so its length should be even, with a
        /// bracket count of length / 2.
        /// </summary>
        [CMSDefault(null)]
        [CMSField("team_dynamic_score_target_danger_thresholds")]
        public int[] TeamDynamicScoreTargetDangerThresholds { get { return _teamDynamicScoreTargetDangerThresholds; } private set { _teamDynamicScoreTargetDangerThresholds = value; } }

        // Use Team Idx Wins On Time Elapsed indicates that if this game mode should
        // declare the team with idx as winner when the match time runs out
        [SerializeField]
        bool _useTeamIdxWinsOnTimeElapsed;

        [CMSDefault(false)]
        [CMSField("use_team_idx_wins_on_time_elapsed")]
        public bool UseTeamIdxWinsOnTimeElapsed { get { return _useTeamIdxWinsOnTimeElapsed; } private set { _useTeamIdxWinsOnTimeElapsed = value; } }

        // Team Idx wins on time elapsed is the index of the team that
        // should win if the match time runs out
        [SerializeField]
        int _teamIdxWinsOnTimeElapsed;

        /// <summary>
        /// This index is read only when UseTeamIdxWinsOnTimeElapsed is true. The default of 0 picks
        /// the first team.
        /// </summary>
        [CMSDefault(0)]
        [CMSField("team_idx_wins_on_time_elapsed")]
        public int TeamIdxWinsOnTimeElapsed { get { return _teamIdxWinsOnTimeElapsed; } private set { _teamIdxWinsOnTimeElapsed = value; } }

        // Team Time Left Red Alert Thresholds are a wave of values (in seconds)
        // that when the match time is under certain value (thresholds), red alerts
        // played to remind the player that they should score to beat the time limit
        // if they want to win if the match time runs out
        //    EXAMPLE:
        //       Elapsed time for red alert: [30, 60, 120]
        //    From this setup
        //       when elapsed time for 30 seconds
        //       when elapsed time for 60 second
        //       when elapsed time for 120 second
        // 	     red alert sounds will be played if a player from the team is closer
        // 	     to the winning condition from any other team in the match
        [SerializeField]
        float[] _teamTimeLeftRedAlertThresholds;

        [CMSDefault(null)]
        [CMSField("team_time_left_red_alert_thresholds")]
        public float[] TeamTimeLeftRedAlertThresholds { get { return _teamTimeLeftRedAlertThresholds; } private set { _teamTimeLeftRedAlertThresholds = value; } }

        // Metadata is pairs of key value that extends the functionality of the game mode,
        // may be commonly used with beta features that is not part of a symphony flow
        // yet, but may later be developed such as score balancing etc.
        [SerializeField]
        CMSLocalisedStringPairs[] _metadata;

        [CMSDefault(null)]
        [CMSField("metadata")]
        public CMSLocalisedStringPairs[] Metadata { get { return _metadata; } private set { _metadata = value; } }

        // Use Team Specific Intro UI, indicates whether the intro UI uses a
        // separate specific background image per team
        // Otherwise all teams use the same background image
        [SerializeField]
        bool _useTeamSpecificIntroUI;

        [CMSDefault(false)]
        [CMSField("use_team_specific_intro_ui")]
        public bool UseTeamSpecificIntroUI { get { return _useTeamSpecificIntroUI; } private set { _useTeamSpecificIntroUI = value; } }
    }
    
    /// <summary>
    /// A bracket is picked by the live player count falling between MinPlayerCount and
    /// MaxPlayerCount. Both are floats and both default to 0, so a bracket left unset matches only
    /// a count of zero.
    /// </summary>
    [System.Serializable]
    public class TeamDistributionRatioBracket : CMSDataCollection
    {
        [SerializeField]
        float _minPlayerCount;

        [CMSDefault(0)]
        [CMSField("min_player_count")]
        public float MinPlayerCount { get { return _minPlayerCount; } private set { _minPlayerCount = value; } }

        // The maximum player count this ratio bracket applies to
        [SerializeField]
        float _maxPlayerCount;

        [CMSDefault(0)]
        [CMSField("max_player_count")]
        public float MaxPlayerCount { get { return _maxPlayerCount; } private set { _maxPlayerCount = value; } }

        // Ratios is the ratio of which to split teams between, so an
        // 8 player match split between: [5.0, 3.0] would result in a 5v3 ratio, in the order
        // in which they are provided - unpopulated teams are ignored
        [SerializeField]
        float[] _ratios;

        /// <summary>
        /// The ratios are relative weights rather than fixed counts. Example: [5.0, 3.0] with 16
        /// players would give 10 against 6.
        /// </summary>
        [CMSDefault(null)]
        [CMSField("ratios")]
        public float[] Ratios { get { return _ratios; } private set { _ratios = value; } }
    }

    // audio_event_and_bank_pairs

    public class AudioEventAndBankPairsData : Dictionary<string, AudioEventAndBankPairs>
    {
    }
    
    /// <summary>
    /// Both fields have no CMSDefault, unlike most fields in this file.
    /// </summary>
    [CMSGroup("audio_event_and_bank_pairs", false)]
    public class AudioEventAndBankPairs : CMSDataGroup
    {
        [CMSField("event_name")]
        public string EventName { get; private set; }

        [CMSField("bank_name")]
        public string BankName { get; private set; }
    }

    // levels_audio_stingers

    public class LevelsAudioStingersData : Dictionary<string, LevelsAudioStingers>
    {
    }
    
    [CMSGroup("levels_audio_stingers")]
    public class LevelsAudioStingers : CMSDataGroup
    {
        /// <summary>
        /// This holds an id into audio_event_and_bank_pairs that is swapped for the record during
        /// cross-referencing. It has no default, unlike the optional references on LevelsThemes.
        /// </summary>
        [CMSField("audio")]
        [CMSReference]
        public AudioEventAndBankPairs AudioData { get; private set; }
    }

    // levels_audio_ambiences

    public class LevelsAudioAmbiencesData : Dictionary<string, LevelsAudioAmbiences>
    {
    }
    
    [CMSGroup("levels_audio_ambiences")]
    public class LevelsAudioAmbiences : CMSDataGroup
    {
        [CMSReference]
        [CMSField("audio")]
        public AudioEventAndBankPairs AudioData { get; private set; }
    }

    // levels_themes

    public class LevelsThemesData : Dictionary<string, LevelsThemes>
    {
    }
    
    [CMSGroup("levels_themes")]
    public class LevelsThemes : CMSDataGroup
    {
        [CMSField("scriptable_object_id")]
        public string ScriptableObjectID { get; private set; }

        /// <summary>
        /// Ambience, stinger and default soundtrack are all optional and stay null when they are
        /// absent.
        /// </summary>
        [CMSReference]
        [CMSField("ambience")]
        [CMSDefault(null)]
        public LevelsAudioAmbiences Ambience { get; private set; }

        [CMSReference]
        [CMSDefault(null)]
        [CMSField("stinger")]
        public LevelsAudioStingers Stinger { get; private set; }

        [CMSReference]
        [CMSDefault(null)]
        [CMSField("default_soundtrack")]
        public LevelsSoundtracks DefaultMusic { get; private set; }
    }

    // levels_soundtracks

    public class LevelsSoundtracksData : Dictionary<string, LevelsSoundtracks>
    {
    }
    
    [CMSGroup("levels_soundtracks")]
    public class LevelsSoundtracks : CMSDataGroup
    {
        [CMSField("label")]
        [CMSReference]
        public LocalisedString Label { get; private set; }

        [CMSField("audio")]
        [CMSReference]
        public AudioEventAndBankPairs AudioData { get; private set; }
    }

    // challenges

    public class ChallengesData : Dictionary<string, Challenge>
    {
    }
    
    public class ChallengeRarityData : Dictionary<string, ChallengeRarity>
    {
    }

    public class ChallengeBackgroundSchedulesData : Dictionary<string, ChallengeBackgroundSchedule>
    {
    }

    [CMSGroup("challenges")]
    public class Challenge : CMSDataGroup
    {
        /// <summary>
        /// Goal, reward and rarity all default to null, so a challenge can exist with none of them
        /// linked, and code that reads them has to check for null.
        /// </summary>
        [CMSDefault(null)]
        [CMSField("goal_id")]
        [CMSReference]
        public Goal GoalId { get; private set; }

        [CMSField("reward_id")]
        [CMSReference]
        [CMSDefault(null)]
        public Reward Reward { get; private set; }

        [CMSField("rarity_id")]
        [CMSReference]
        [CMSDefault(null)]
        public ChallengeRarity ChallengeRarity { get; private set; }

        /// <summary>
        /// Priority defaults to 0 when the field is absent.
        /// </summary>
        [CMSDefault(0)]
        [CMSField("priority")]
        public int Priority { get; private set; }
    }
}
