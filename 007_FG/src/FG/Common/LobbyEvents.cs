/*
 * Event payloads for the private lobby flow: an episode start carrying the game server's address,
 * port and entry token; a failed matchmaking start tagged with its source; and a request to leave
 * a lobby silently with an area label and reason.
 */
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FG.Common;
using System;

namespace FG.Common
{
    public struct LobbyEpisodeStartingEvent : Events.IEvent
    {
        public DateTime StartedAt;
        public string ServerIp;
        public int? ServerPort;
        public string ServerEntryToken;

        /// <summary>
        /// The port comes from the caller, not from episodeDto; the other fields are copied from
        /// the DTO.
        /// </summary>
        public LobbyEpisodeStartingEvent(EpisodeDto episodeDto, int? serverPort)
        {
            StartedAt = episodeDto.StartedAt;
            ServerIp = episodeDto.ServerIp;
            ServerPort = serverPort;
            ServerEntryToken = episodeDto.ServerEntryToken;
        }
    }

    /// <summary>
    /// Built through the two factory methods below. RequestError is set only for the FailedRequest
    /// source and is null for server notifications.
    /// </summary>
    public struct StartMatchmakingFailedPrivateLobbyEvent : Events.IEvent
    {
        public enum Sources
        {
            FailedRequest,
            ServerNotification,
        }

        public Sources Source;
        public Exception RequestError;

        public static StartMatchmakingFailedPrivateLobbyEvent CreateFromFailedRequest(Exception error)
        {
            return new StartMatchmakingFailedPrivateLobbyEvent
            {
                Source = Sources.FailedRequest,
                RequestError = error
            };
        }

        public static StartMatchmakingFailedPrivateLobbyEvent CreateFromServerNotification()
        {
            return new StartMatchmakingFailedPrivateLobbyEvent
            {
                Source = Sources.ServerNotification,
                RequestError = null
            };
        }
    }

    public struct LeaveLobbySilentlyIfNecessaryEvent : Events.IEvent
    {
        public string Area;
        public LeaveLobbyReason Reason;

        /// <summary>
        /// Area is a free-form string label, and Reason is the typed leave reason.
        /// </summary>
        public LeaveLobbySilentlyIfNecessaryEvent(string area, LeaveLobbyReason reason)
        {
            Area = area;
            Reason = reason;
        }
    }
}
