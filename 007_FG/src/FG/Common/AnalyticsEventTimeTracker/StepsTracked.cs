/*
 * Declares a read view of a tracked flow and the string identifiers used with it: step names,
 * error reasons and UI screen IDs. IAnalyticsEventTimeTrackerData gives the recorded steps as a
 * list, whether tracking is running, how the flow ended and an error reason string. The three
 * static classes hold only const strings. Each value is copied into the assemblies that use it at
 * build time, so changing a string means rebuilding those assemblies. Renaming a constant changes
 * only source code, but editing its text changes every value compared against or stored with it.
 */
using System.Collections.Generic;

namespace FG.Common.AnalyticsEventTimeTracker
{
	/// <summary>
	/// Every member except Steps is a get-only property of a value or string. Steps returns a
	/// List&lt;StepTrackedData&gt; rather than a read-only list, so its type allows edits.
	/// </summary>
	public interface IAnalyticsEventTimeTrackerData
	{
		List<StepTrackedData> Steps { get; }
		bool IsTracking { get; }
		/// <summary>
		/// FinalState's alias names, such as Failure and NETWORK_ERROR, share Error's value. A
		/// switch on this property can therefore only branch on Success, Cancelled and Error.
		/// </summary>
		FinalState FlowFinalState { get; }
		/// <summary>
		/// A plain string, not an enum, so any text is accepted here.
		/// </summary>
		string ErrorReason { get; }
	}
	
	/// <summary>
	/// The matchmaking steps use an mm_ prefix, but matchmaking_error and matchmaking_cancelled do
	/// not. A prefix filter on mm_ would miss MatchmakingError and MatchmakingCancelled.
	/// </summary>
	public static class StepsTracked
	{
		public const string MatchmakingStart = "mm_start";
		public const string MatchmakingAuthTokenReceived = "mm_auth_token_received";
		public const string MatchmakingConnected = "mm_connected";
		public const string MatchmakingQueueEntered = "mm_queue_entered";
		public const string MatchmakingMatchMade = "mm_match_made";
		public const string MatchActorConnected = "match_actor_connected";
		public const string MatchmakingError = "matchmaking_error";
		public const string MatchActorError = "match_actor_error";
		public const string MatchmakingCancelled = "matchmaking_cancelled";
		public const string UnhandledMatchmakingError = "unhandled_matchmaking_error";
		public const string PrivateLobbyJoined = "private_lobby_joined";
		public const string PrivateLobbyHostStarted = "private_lobby_host_started";
		public const string PrivateLobbyError = "private_lobby_error";
		public const string GameServerIpReceived = "game_server_ip_received";
		public const string GameServerConnected = "game_server_connected";
		public const string AllPlayersConnected = "all_players_connected";
		public const string GetReadyMessageReceived = "get_ready_message_received";
		public const string GameServerConnectionError = "game_server_connection_error";
		public const string CriticalError = "critical_error_restart_required";
		public const string LevelLoadingError = "level_loading_error";
		public const string FirstLevelLoaded = "first_level_loaded";
		public const string IntroCamsStarted = "intro_cams_started";
		public const string IntroCamsFinished = "intro_cams_finished";
		public const string RoundCountdownFinished = "round_countdown_finished";
		
		public const string FlowError = "flow_error";
		public const string CatapultError = "catapult_error";
	}
	
	/// <summary>
	/// Several identifiers differ from their text. For example, JoinMatchmakingFailed is
	/// fnmms_connection_failed and QOSError is no_qos_or_region. Search by the text when tracing a
	/// recorded reason back to code.
	/// </summary>
	public static class TrackingStepsErrorReasons
	{
		public const string AuthError = "auth_token_request_failed";
		public const string JoinMatchmakingFailed = "fnmms_connection_failed";
		public const string MatchmakingDisabled = "matchmaking_disabled";
		public const string AccountIsBanned = "account_banned";
		public const string ThrottlingError = "throttling";
		public const string FNPartyTimeout = "fnmms_error_party_connect_timeout";
		public const string FNNoSessionAvailableError = "fnmms_error_session_unavailable";
		public const string QOSError = "no_qos_or_region";
		public const string InvalidShow = "invalid_show";
		public const string MatchStatusRequestFailed = "match_status_request_failed";
		public const string UnspecifiedMatchmakingError = "unspecified_matchmaking_error";
		
		public const string UgcMetadataError = "ugc_metadata_request_error";

		/// <summary>
		/// From here to ErrorUnknown, every text starts with connection_error_ except
		/// GameServerUnexpectedDisconnection, which is unexpected_server_disconnection.
		/// </summary>
		public const string GameServerConnectionTimeout = "connection_error_server_timeout";
		public const string GameServerUnexpectedDisconnection = "unexpected_server_disconnection";
		public const string ErrorServerNotReady = "connection_error_server_not_ready";
		public const string ErrorGameAlreadyStarted = "connection_error_game_in_progress";
		public const string ErrorRefusedAccessToEpisode = "connection_error_episode_in_progress";
		public const string ErrorUpdateClient = "connection_error_update_client";
		public const string ErrorPlayerAlreadyConnected = "connection_error_player_already_connected";
		public const string ErrorBadRequest = "connection_error_bad_request";
		public const string ErrorTicketCheckFailed = "connection_error_ticket_check_failed";
		public const string ErrorUnknown = "connection_error_something_went_wrong";
		
		public const string NoGameManagerDuringLoading = "no_game_manager_during_loading";
		public const string UGCJsonRequestError = "ugc_json_request_error";
		public const string FraggleLevelLoaderError = "fraggle_level_loading_error";
		public const string MainMenuEntered = "main_menu_entered";
		public const string GameReloaded = "game_reloaded";

		public const string DisconnectedFromCatapult = "disconnected_from_catapult";
		public const string CatapultSessionClosed = "catapult_session_closed";
	}

	/// <summary>
	/// The falling screens share a falling_ prefix and the three in-game screens share in_game_.
	/// LobbyScreen and LoadingScreen have neither prefix.
	/// </summary>
	public static class UIScreenIDs
	{
		public const string LobbyScreen = "lobby_screen";
		public const string FallingConnectingToMatchmaker = "falling_connecting_to_mm";
		public const string FallingMatchFound = "falling_match_found";
		public const string FallingWaitingForServer = "falling_waiting_for_a_server";
		public const string FallingConnectingToServer = "falling_connecting_to_server";
		public const string FallingWaitingForPlayers = "falling_waiting_for_players";
		public const string LoadingScreen = "loading_screen";
		public const string IntroCameras = "in_game_intro_cameras";
		public const string IngameCountdown = "in_game_countdown";
		public const string IngamePlayable = "in_game_playable";
	}
}
