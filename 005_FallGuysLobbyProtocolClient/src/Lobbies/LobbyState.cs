/*
 * Lists the lobby states carried through protobuf-net; the integers are the wire values, so
 * renumbering a member would change how existing messages decode.
 */
namespace FallGuys.Lobby.Protocol.Client.Lobbies
{
    using global::ProtoBuf;

    [ProtoContract(Name = @"FallGuys_Lobby_LobbyState_V1")]
    public enum LobbyState
    {
        [ProtoEnum(Name = @"unknown")]
        Unknown = 0,
        [ProtoEnum(Name = @"populating")]
        Populating = 1,
        [ProtoEnum(Name = @"matchmaking")]
        Matchmaking = 2,
        [ProtoEnum(Name = @"episode_in_progress")]
        EpisodeInProgress = 3,
        [ProtoEnum(Name = @"closed")]
        Closed = 4,
    }
}
