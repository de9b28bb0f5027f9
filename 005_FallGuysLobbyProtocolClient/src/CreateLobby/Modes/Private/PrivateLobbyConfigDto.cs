/*
 * Creation-side private lobby settings: ShowType names the show kind (Cms or Playlist), alongside
 * one nested config object for each kind that carries a show content id or a playlist token.
 */
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private
{
    [ProtoContract(Name = "FallGuys_Lobby_Client_Create_PrivateLobbyConfigDto_V1")]
    public class PrivateLobbyConfigDto
    {
        [ProtoMember(1)]
        public LobbyShowType ShowType { get; set; }
        
        [ProtoMember(2)]
        public Show.CmsShow.CmsShowConfigDto CmsShowConfig { get; set; }
        
        [ProtoMember(3)]
        public Show.Playlist.PlaylistShowConfigDto PlaylistShowConfig { get; set; }
    }
}
