/*
 * Declares the reasons for leaving a private lobby and two event structs that carry one. Both
 * structs have the same single Reason field. Being separate types, they are not interchangeable.
 */
using Events;

namespace FG.Common
{
	public enum LeaveLobbyReason
	{
		ReturningToMainMenuFromStatePrivateLobby,
		QuitFromLobby,
		QuitFromGameServerLobby,
		LobbyClosed,
		RemovedFromLobby,
		KickedFromLobby,
		LobbyMembersCleared,
		ErrorParsingGameServerPort,
		RepeatedErrorsPollingForUpdates,
		RepeatedErrorsUnlockingLobby,
		LoggingInToCatapult,
		DisconnectedFromCatapult,
		QuitFromGame,
		DisconnectedFromGame,
		MainMenuNotEnteringLobby,
		EnteredParty,
		ErrorGettingUGCLevelData,
		EmailChange,
		/// <summary>
		/// UserDisconnect and Authentication reuse existing values, so a switch cannot list them
		/// beside their targets.
		/// </summary>
		UserDisconnect = DisconnectedFromCatapult,
		Authentication = LoggingInToCatapult,

		// Reasons the main menu, lobby states and party code leave a lobby for that have no name above.
		CannotConnectToServer,
		ClientStateChanged,
		ClientSwitchedPlatform,
		DisconnectFromMatch,
		EnterMatchSuccess,
		HostOffline,
		HostOfflineMigrating,
		KickedFromParty,
		LocalPartyChanged,
		MatchmakingCancelled,
		/// <summary>
		/// Marked Obsolete, so each use raises a build warning. Deleting it would renumber every
		/// implicitly numbered member after it.
		/// </summary>
		[System.Obsolete]
		OldLobbyClosedWhilstInIt,
		PlayerAbandonedRound,
		SynchronisedLeaveLobby,
		UnknownError,
		Unspecified,
		UserInitiated,

		// The names those callers use for the reasons above.
		HostIsClosing = LobbyClosed,
		LobbyDeleted = LobbyClosed,
		IN_GAME_QUIT = QuitFromGame,
		IN_GAME_EXIT_FAILURE = DisconnectedFromGame,
		JoinPartyRequested = EnteredParty,
		RepeatedPollFailures = RepeatedErrorsPollingForUpdates,
	}
	
	public struct LeavePrivateLobbyEvent : IEvent
	{
		public LeaveLobbyReason Reason;
	}

	public struct PrivateLobbyLeftEvent : IEvent
	{
		public LeaveLobbyReason Reason;
	}
}
