/*
 * Request carrying what is needed to create a lobby: its type, show, region choices, cross-play
 * flag and one optional configuration object for each mode. It also carries QosResultDto entries,
 * each reporting one region's measured packet loss and latency in milliseconds. The mode configs
 * are the creation-side classes from the CreateLobby Modes namespaces, which are separate from the
 * read-side classes that LobbyDto returns.
 */
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.CreateLobby
{
    [ProtoContract(Name = "FallGuys_Lobby_CreateLobbyCommand_V1")]
    [Authorize(Roles = new[] {RoleNames.User})]
    public class CreateLobbyCommand
    {
        [ProtoMember(1)]
        public LobbyType LobbyType { get; set; }

        [ProtoMember(2)]
        public string ShowId { get; set; }

        // This has no initializer, so it stays null unless the sender sets it; check it for null
        // before iterating.
        [ProtoMember(3)]
        public List<QosResultDto> QosResults { get; set; }

        [ProtoMember(4)]
        public string RegionIdOverride { get; set; }
        
        [ProtoMember(5)]
        public bool CrossPlayEnabled { get; set; }
        
        [ProtoMember(6)]
        public string ProfileId { get; set; }
        
        [ProtoMember(7)]
        public DebugLobbyConfigDto DebugLobbyConfig { get; set; }
        
        [ProtoMember(8)]
        public PreviewLobbyConfigDto PreviewLobbyConfig { get; set; }
        
        [ProtoMember(9)]
        public PrivateLobbyConfigDto PrivateLobbyConfig { get; set; }
        
        [ProtoMember(10)]
        public bool UseGuid { get; set; }
    }

    [ProtoContract(Name = "FallGuys_Lobby_Matchmaking_QosResultDto_V1")]
    public class QosResultDto
    {
        [ProtoMember(1)]
        public string RegionId { get; set; }

        [ProtoMember(2)]
        public float PacketLoss { get; set; }

        [ProtoMember(3)]
        public uint MillisecondLatency { get; set; }
    }
}
