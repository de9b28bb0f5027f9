/*
 * Request carrying a lobby id and a new member status, serialized with protobuf-net and limited by
 * the Authorize attribute to the User role.
 */
using Catapult.Protocol;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.ChangeMemberStatus
{
    [ProtoContract(Name = "FallGuys_Lobby_ChangeMemberReadyStatusCommand_V1")]
    [Authorize(Roles = new[] {RoleNames.User})]
    public class ChangeMemberStatusCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
        [ProtoMember(2)]
        public LobbyMemberStatus NewStatus { get; set; }
    }
}
