/*
 * Per-player customisation, team, key, platform, locality, party and squad, which AddPlayer copies
 * from the player data; party and squad default to null and 0 when they are not given.
 */
using FG.Common;

namespace BrisaRa
{
    public class PlayerMetadata
    {
        public PlayerMetadata(CustomisationSelections selections, int teamId, string playerKey, string platformId, bool isLocalPlayer, string partyId = null, uint squadId = 0)
        {
            Selections = selections;
            TeamId = teamId;
            PlayerKey = playerKey;
            PlatformId = platformId;
            IsLocalPlayer = isLocalPlayer;
            PartyId = partyId;
            SquadId = squadId;
        }

        public CustomisationSelections Selections;
        public int TeamId;
        public string PlayerKey;
        public string PlatformId;
        public bool IsLocalPlayer;
        public string PartyId;
        public uint SquadId;
    }
}
