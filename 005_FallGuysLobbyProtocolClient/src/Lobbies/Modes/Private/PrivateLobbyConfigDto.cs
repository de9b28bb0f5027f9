/*
 * Read-side private lobby settings: a ShowType plus one config for each show kind. The CMS config
 * reuses the creation-side class, while the playlist config is the read-side one that carries raw
 * JSON.
 */
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private
{
    [ProtoContract(Name = "FallGuys_Lobby_Client_Read_PrivateLobbyConfigDto_V1")]
    public class PrivateLobbyConfigDto
    {
        [ProtoMember(1)]
        public LobbyShowType ShowType { get; set; }
        
        [ProtoMember(2)]
        public CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto CmsShowConfig { get; set; }
        
        [ProtoMember(3)]
        public Show.Playlist.PlaylistShowConfigDto PlaylistShowConfig { get; set; }
    }
}
