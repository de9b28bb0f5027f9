/*
 * Creation-side CMS show config holding one show content id; the read-side PrivateLobbyConfigDto
 * also uses this class.
 */
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow
{
    [ProtoContract(Name = "FallGuys_Lobby_Client_Create_CmsShowConfigDto_V1")]
    public class CmsShowConfigDto
    {
        [ProtoMember(1)]
        public string ShowContentId { get; set; }
    }
}
