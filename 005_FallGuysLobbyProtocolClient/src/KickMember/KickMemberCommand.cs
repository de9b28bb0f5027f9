/*
 * Request naming a lobby and one member in it by their ids, serialized with protobuf-net and
 * marked for the User role.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.KickMember
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_KickMemberCommand_V1")]
    public class KickMemberCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }

        [ProtoMember(2)]
        public string MemberId { get; set; }
    }
}
