/*
 * Request to start matchmaking for a lobby with a list of show ids, marked for the User role.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Matchmaking
{
    [ProtoContract(Name = "FallGuys_Lobby_StartMatchmakingCommand_V1")]
    [Authorize(Roles = new[] { RoleNames.User })]
    public class StartMatchmakingCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }

        // This has no initializer, so it may be null.
        [ProtoMember(2)]
        public System.Collections.Generic.List<string> ShowIds { get; set; }
    }
}
