/*
 * Request to join a lobby by entry code with a cross-play flag, marked for the User role.
 */
using System;
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.JoinLobby
{
    [Authorize(Roles = new[] {RoleNames.User})]
    [ProtoContract(Name = "FallGuys_Lobby_JoinLobbyCommand_V1")]
    public class JoinLobbyCommand
    {
        // Obsolete only warns at compile time; the member keeps tag 1 and is still serialized.
        [ProtoMember(1)]
        [Obsolete("Use 'EntryCode' instead")]
        public string LobbyId { get; set; }

        [ProtoMember(2)]
        public string EntryCode { get; set; }

        [ProtoMember(3)]
        public bool CrossPlayEnabled { get; set; }
    }
}
