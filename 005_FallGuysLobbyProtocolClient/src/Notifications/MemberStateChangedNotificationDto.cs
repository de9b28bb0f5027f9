/*
 * Notification of a member's state change, carrying the member's full LobbyMemberDto together with
 * the lobby id and a NotificationId.
 */
using FallGuys.Lobby.Protocol.Client.Lobbies;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Notifications
{
    [ProtoContract(Name = "FallGuys_Lobby_MemberStateChangedNotificationDto_V1")]
    public class MemberStateChangedNotificationDto
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
        [ProtoMember(2)]
        public LobbyMemberDto Member { get; set; }
        [ProtoMember(3)]
        public int NotificationId { get; set; }
    }
}
