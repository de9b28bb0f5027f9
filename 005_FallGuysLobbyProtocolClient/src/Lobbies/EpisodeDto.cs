/*
 * Connection details for a started episode: when it started, the server address and port, and an
 * entry token.
 */
using System;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Lobbies
{
    [ProtoContract(Name = "FallGuys_Lobby_EpisodeDto_V1")]
    public class EpisodeDto
    {
        [ProtoMember(1)]
        public DateTime StartedAt { get; set; }

        [ProtoMember(2)]
        public string ServerIp { get; set; }

        /// <summary>
        /// The port is carried as a string, so parse it before using it as a number.
        /// </summary>
        [ProtoMember(3)]
        public string ServerPort { get; set; }

        [ProtoMember(4)]
        public string ServerEntryToken { get; set; }
    }
}
