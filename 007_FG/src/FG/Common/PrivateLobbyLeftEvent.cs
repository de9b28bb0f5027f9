using Events;

namespace FG.Common
{
	/// <summary>
	/// Why the player left a private lobby, used for handling and analytics.
	/// </summary>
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
		UserDisconnect = DisconnectedFromCatapult,
		Authentication = LoggingInToCatapult
	}
	
	/// <summary>
	/// LeavePrivateLobbyEvent asks for the player to leave; PrivateLobbyLeftEvent reports that they
	/// have.
	/// </summary>
	public struct LeavePrivateLobbyEvent : IEvent
	{
		public LeaveLobbyReason Reason;
	}

	public struct PrivateLobbyLeftEvent : IEvent
	{
		public LeaveLobbyReason Reason;
	}
}
