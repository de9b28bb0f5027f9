/*
 * Gives a participant's role as protobuf-net enum values, with Player at zero and therefore the
 * default.
 */
namespace FallGuys.Lobby.Protocol.Client.Lobbies
{
    using global::ProtoBuf;

    [ProtoContract(Name = @"FallGuys_Lobby_LobbyParticipantRole_V1")]
    public enum ShowRole
    {
        [ProtoEnum(Name = @"Player")]
        Player = 0,
        [ProtoEnum(Name = @"Spectator")]
        Spectator = 1,
    }
}
