/*
 * Matchmaking messages: a request to cancel matchmaking for a lobby, and three notifications
 * (episode starting, host cancelled and matchmaking failed), each naming the lobby and carrying a
 * NotificationId. Only the command has the Authorize attribute. The starting notification also
 * carries an EpisodeDto with server details.
 */
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Matchmaking
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_CancelMatchmakingCommand_V1")]
    public class CancelMatchmakingCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
    }

    [ProtoContract(Name = "FallGuys_Lobby_EpisodeStartingNotificationDto_V1")]
    public class EpisodeStartingNotificationDto
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
        [ProtoMember(2)]
        public Lobbies.EpisodeDto Episode { get; set; }
        /// <summary>
        /// Tags are counted within each class, so NotificationId is tag 3 here because tag 2 holds
        /// the episode, but it is tag 2 in the other two notifications.
        /// </summary>
        [ProtoMember(3)]
        public int NotificationId { get; set; }
    }

    [ProtoContract(Name = "FallGuys_Lobby_HostCancelledMatchmakingNotificationDto_V1")]
    public class HostCancelledMatchmakingNotificationDto
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
        [ProtoMember(2)]
        public int NotificationId { get; set; }
    }

    [ProtoContract(Name = "FallGuys_Lobby_MatchmakingFailedNotificationDto_V1")]
    public class MatchmakingFailedNotificationDto
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
        [ProtoMember(2)]
        public int NotificationId { get; set; }
    }
}
