/*
 * Request naming one lobby by id and marked for the User role. The Obsolete attribute makes any
 * reference to the class raise a compiler warning.
 */
using System;
using Catapult.Protocol;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.CloseLobby
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_CloseLobbyCommand_V1")]
    [Obsolete("Use 'LeaveLobbyCommand' as Host, instead.")]
    public class CloseLobbyCommand
    {
        [ProtoMember(1)]
        public string LobbyId { get; set; }
    }
}
