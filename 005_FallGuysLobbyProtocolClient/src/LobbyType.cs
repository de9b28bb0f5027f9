/*
 * Lobby modes with the implicit values Unknown 0, Private 1, Party 2, Debug 3 and Preview 4.
 * Removing Party would shift Debug and Preview and change their serialized numbers.
 */
using System;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client
{
    [ProtoContract(Name = "FallGuys_Lobby_LobbyType_V1")]
    public enum LobbyType
    {
        [ProtoEnum(Name = "unknown")]
        Unknown,

        [ProtoEnum(Name = "private")]
        Private,

        [ProtoEnum(Name = "party")]
        [Obsolete("We don't support party lobbies anymore")] 
        Party,

        [ProtoEnum(Name = "debug")]
        Debug,
        
        [ProtoEnum(Name = "preview")]
        Preview
    }
}
