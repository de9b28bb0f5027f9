/*
 * Request naming one lobby by id, serialized with protobuf-net and marked by the Authorize
 * attribute for the User role.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.ClearLobby
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_ClearLobbyCommand_V1")]
    public class ClearLobbyCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
    }
}
