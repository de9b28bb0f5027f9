/*
 * Holds the string keys for gameplay metrics in two nested static classes. Dimensions names the
 * attributes attached to a metric, and Name names the metrics themselves. Every member is a const
 * string, so each text is copied into the assemblies that use it, and changing one means
 * rebuilding them. Where a trailing comment gives a value format, booleans are written as the
 * strings "true" or "false" and counts as plain numbers. Member order carries no meaning, because
 * each constant stands alone.
 */
namespace FG.Common
{
	public static class MetricConstants
	{
		/// <summary>
		/// IsPrivateLobby and PrivateLobby are two different keys with the same "true" or "false"
		/// format. Values set under one are separate from values under the other, so use the key
		/// that the readers of these metrics look for.
		/// </summary>
		public static class Dimensions
		{
			public const string LevelArchetype = "level_archetype";
			public const string LevelId = "level_id";
			public const string RoundIndex = "round_index";
			public const string RoundQualified = "round_qualified";
			public const string IsFinalRound = "is_final_round";
			public const string ShowId = "show_id";
			public const string IsPrivateLobby = "is_private_lobby"; // "true" or "false"
			public const string IsInParty = "is_in_party"; // "true" or "false"
			public const string PartySize = "party_size"; // "1", "2", "3", "4"
			public const string PositionPlaced = "position_placed"; // 1st, 2nd, 3rd...
			public const string TeamScore = "team_score"; // Number
			public const string QualifiedPlayerCount = "qualified_player_count"; // Number
			public const string Overtime = "overtime"; // "true" or "false"
			public const string PrivateLobby = "private_lobby"; // "true" or "false"
			public const string TeamId = "team_id";
			public const string CollectableType = "collectable_type";
			public const string CollisionType = "collision_type";
			public const string CarryType = "carry_type";
			public const string ExplosionType = "explosion_type";
			public const string CostumeFaceplate = "costume_faceplate";
			public const string CostumeUpper = "costume_upper";
			public const string CostumeLower = "costume_lower";
			public const string CostumeColourSchema = "costume_colour_schema";
			public const string CostumePattern = "costume_pattern";
			public const string IsInSquad = "is_in_squad"; // "true" or "false"
			public const string PlayerActionState = "player_action_state";
			public const string FellInSlime = "fell_in_slime"; // "true" or "false"
			public const string PlayerRespawnCount = "player_respawn_count";
			public const string QualifyTime = "qualify_time";
			public const string TeamGoalsScored = "team_goals_scored";
			public const string HoopsDivedThrough = "hoops_dived_through";
			public const string TimeSurvived = "time_survived";
			public const string LevelTags = "level_tags";
			public const string TimeAttackTime = "time_attack_time";
			public const string TimeAttackItems = "time_attack_items";
			public const string PlayerManualRestarts = "player_manual_restarts";
			public const string ButtonType = "button_type";
			public const string PositionPlacedIndividual = "position_placed_individual";
		}

		/// <summary>
		/// Several identifiers differ from their text: BigAir is player_air_time, PlayerMoveTime is
		/// player_run_time and PlayerFallDistance is distance_fallen. Search by the text when
		/// tracing a recorded metric back to code.
		/// </summary>
		public static class Name
		{
			public const string PlayerFell = "player_fell";
			public const string BigAir = "player_air_time";
			public const string PlayerBumped = "player_bumped";
			public const string PlayerEmoted = "player_emoted";
			public const string PlayerDived = "player_dived";
			public const string PlayerJumped = "player_jumped";
			public const string PlayerCarried = "player_carried";
			public const string PlayerGrabbed = "player_grabbed";
			public const string PlayerHugged = "player_hugged";
			public const string PlayerHit = "player_hit";
			public const string PlayerCollected = "player_collected";
			public const string PlayerQualifiedCarrying = "player_qualified_carrying";
			public const string PlayerMoveTime = "player_run_time";
			public const string PlayerDiveTime = "player_dive_time";
			/// <summary>
			/// All five distance metrics, including distance_slid further down, begin with
			/// distance_. Most time metrics instead end with _time, such as player_dive_time.
			/// </summary>
			public const string PlayerFallDistance = "distance_fallen";
			public const string PlayerMoveDistance = "distance_run";
			public const string PlayerDiveDistance = "distance_dived";
			public const string PlayerCarryDistance = "distance_carried_object";
			public const string PlayerButtonPressed = "button_pressed";
			public const string PlayerThrowCarryObject = "throw_carry_object";
			public const string PlayerHitByExplosion = "hit_by_explosion";
			public const string PlayerTailsStolen = "tails_stolen";
			public const string PlayersInfected = "players_infected";
			public const string PlayerTimeInvisible = "time_invisible";
			public const string PlayerGrabbedOtherTeam = "player_grabbed_other_team";
			public const string PlayerReachTerminalVelocity = "player_reach_terminal_velocity";
			public const string PlayerRoundSoloScore = "player_round_solo_score";
			public const string PlayerRoundTeamScore = "player_round_team_score";
			public const string PlayerEntersWormhole = "player_enters_wormhole";
			public const string TimeAttackCollected = "time_attack_collected";
			public const string PlayerDistanceSlid = "distance_slid";
			public const string PlayerSlideTime = "player_slide_time";
		}
	}
}
