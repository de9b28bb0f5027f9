/*
 * Read-side CMS show config holding one show content id.
 */
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow
{
    [ProtoContract(Name = "FallGuys_Lobby_Client_Read_CmsShowConfigDto_V1")]
    public class CmsShowConfigDto
    {
        [ProtoMember(1)]
        public string ShowContentId { get; set; }
    }
}
