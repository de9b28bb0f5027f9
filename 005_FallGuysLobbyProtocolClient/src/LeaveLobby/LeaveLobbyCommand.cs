/*
 * Request naming one lobby by id, serialized with protobuf-net and marked for the User role.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.LeaveLobby
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_LeaveLobbyCommand_V1")]
    public class LeaveLobbyCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
    }
}
