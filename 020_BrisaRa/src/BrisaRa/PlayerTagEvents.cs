using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when all player name tags are to be removed from the HUD.
    /// </summary>
    public struct ClearNameTags : IEvent
    {
    }

    /// <summary>
    /// Raised when a player's character is set up, so the HUD can spawn its name tag; localMember marks
    /// the local player.
    /// </summary>
    public struct SpawnPlayerTagEvent : IEvent
    {
        public readonly string playerKey;
        public readonly string platformId;
        public readonly FallGuysCharacterController playerObject;
        public readonly bool localMember;
        public readonly string partyId;
        public readonly uint squadId;

        public SpawnPlayerTagEvent(string playerKey, string platformId, FallGuysCharacterController playerObject, bool localMember, string partyId, uint squadId)
        {
            this.playerKey = playerKey;
            this.platformId = platformId;
            this.playerObject = playerObject;
            this.localMember = localMember;
            this.partyId = partyId;
            this.squadId = squadId;
        }
    }
}
