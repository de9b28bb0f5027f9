/*
 * Defines the wire values protobuf-net uses for a lobby member's status: each member is sent as
 * its integer and named in generated .proto schemas by its ProtoEnum name, under the contract name
 * given on the enum.
 */
namespace FallGuys.Lobby.Protocol.Client.Lobbies
{
    using global::ProtoBuf;

    [ProtoContract(Name = @"FallGuys_Lobby_LobbyMemberReadyStatus_V1")]
    public enum LobbyMemberStatus
    {
        /// <summary>
        /// Zero is the C# default for this enum, so a status that was never set reads as Unknown.
        /// </summary>
        [ProtoEnum(Name = @"unknown")]
        Unknown = 0,
        [ProtoEnum(Name = @"not_ready")]
        NotReady = 1,
        [ProtoEnum(Name = @"ready")]
        Ready = 2,
        [ProtoEnum(Name = @"matchmaking")]
        Matchmaking = 3,
        [ProtoEnum(Name = @"request_cancel_user_initiated")]
        RequestCancelUserInitiated = 4,
        [ProtoEnum(Name = @"request_cancel_error")]
        RequestCancelError = 5,
        [ProtoEnum(Name = @"returning_to_lobby")]
        ReturningToLobby = 6,
        [ProtoEnum(Name = @"playing")]
        Playing = 7,
        [ProtoEnum(Name = @"spectating_eliminated")]
        SpectatingEliminated = 8,
        [ProtoEnum(Name = @"spectating_qualified")]
        SpectatingQualified = 9,
    }
}
