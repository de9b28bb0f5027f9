/*
 * Event carrying the reason a private lobby changed and an affected member ID string.
 */
using Events;

namespace FG.Common
{
	public enum LobbyUpdatedReason
	{
		None,
		MemberJoined,
		MemberLeft,
		MemberKicked,
		ShowSelectionChanged,
		EpisodeStarted,
		HostStartedMatchmaking,
		HostCancelledMatchmaking,
		HostUnlockedLobby,
		JoinedLobby,
		LobbyStillConnected,
		LobbyCleared,
		ServerUpdateRequest,
		/// <summary>
		/// Joined and LobbyMembersUpdated both equal MemberJoined, so handlers cannot tell them
		/// apart.
		/// </summary>
		Joined = MemberJoined,
		LobbyMembersUpdated = MemberJoined,
		Left = MemberLeft,
		Kicked = MemberKicked,
		ShowsSelected = ShowSelectionChanged,
		EpisodeStarting = EpisodeStarted,
		MatchmakingStarted = HostStartedMatchmaking,
		LobbyUnlocked = HostUnlockedLobby,
		LocalUserJoined = JoinedLobby
	}
	
    public struct PrivateLobbyUpdatedEvent : IEvent
    {
        public LobbyUpdatedReason UpdateReason;
        public string AffectedMemberId;
    }
}
