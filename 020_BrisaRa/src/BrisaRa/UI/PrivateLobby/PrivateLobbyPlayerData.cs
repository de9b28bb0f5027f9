/*
 * Per-player data for a private lobby: member id, host flag, player list view model and player
 * key.
 */
namespace BrisaRa.UI.PrivateLobby
{
#region Data

    public struct PrivateLobbyPlayerData
    {
        public CrossPlatformMemberID MemberId;
        public bool IsHost;
        public PrivateLobbyPlayerListViewModel PrivateLobbyPlayerListVM;
        public string PlayerKey;
    }

#endregion
}
