/*
 * Request naming one lobby by id, serialized with protobuf-net and marked for the User role.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.UnlockLobby
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_UnlockLobbyCommand_V1")]
    public class UnlockLobbyCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
    }
}
