using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when a player joins the round, so its name tag can be spawned; the local player's
    /// tag also carries the party id the game server put it in.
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
