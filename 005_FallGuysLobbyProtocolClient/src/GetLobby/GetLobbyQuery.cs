/*
 * Query for one lobby by id, serialized with protobuf-net and marked for the User role.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.GetLobby
{
    [Authorize(Roles = new[] {RoleNames.User})]
    [ProtoContract(Name = "FallGuys_Lobby_GetLobbyQuery_V1")]
    public class GetLobbyQuery
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
    }
}
