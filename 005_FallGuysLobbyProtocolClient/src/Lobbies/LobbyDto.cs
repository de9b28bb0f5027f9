/*
 * Read-side snapshot of a lobby sent to clients: its state, members, type, size limits, region,
 * host platform, current episode, latest notification id and one optional config for each mode.
 * Members is created on first read, so it is never null. ShowIds is computed from the private or
 * debug configs rather than stored.
 */
using System;
using System.Collections.Generic;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Lobbies
{
    [ProtoContract(Name = "FallGuys_Lobby_LobbyDto_V1")]
    public class LobbyDto
    {
        private List<LobbyMemberDto> _members;

        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public LobbyState State { get; set; }

        [ProtoMember(3)]
        public List<LobbyMemberDto> Members
        {
            // The new list is stored in _members, so items added through the getter persist.
            // Assigning null only means a fresh empty list is created on the next read.
            get => _members ?? (_members = new List<LobbyMemberDto>());
            set => _members = value;
        }

        [ProtoMember(4)]
        public LobbyType LobbyType { get; set; }

        [Obsolete("use PrivateLobbyConfigDto instead")]
        // Write only for now, so that clients know what the selected show id(s) in a lobby are. This property will be deprecated in the near future
        [ProtoMember(5)]
        public List<string> ShowIds
        {
            // The getter builds a new list on every call and there is no setter, so items added to
            // the result are not kept. A private CMS show id wins over the debug one: with
            // CmsShowConfig.ShowContentId "a" and DebugLobbyConfig.ShowContentId "b" the result is
            // ["a"]. A private lobby that has only a playlist config yields an empty list, never
            // null.
            get
            {
                if (PrivateLobbyConfig?.CmsShowConfig?.ShowContentId != null)
                {
                    return new List<string> { PrivateLobbyConfig.CmsShowConfig.ShowContentId };
                }

                if (DebugLobbyConfig?.ShowContentId != null)
                {
                    return new List<string> { DebugLobbyConfig.ShowContentId };
                }
                
                return new List<string>();
            }
        }

        [ProtoMember(6)]
        public int MinSizeToStart { get; set; }

        [ProtoMember(7)]
        public int MaxSize { get; set; }

        [ProtoMember(8)]
        public string RegionId { get; set; }

        [ProtoMember(9)]
        public string HostPlatformId { get; set; }

        [ProtoMember(10)]
        public bool CrossPlayEnabled { get; set; }

        [ProtoMember(11)]
        public EpisodeDto Episode { get; set; }

        [ProtoMember(12)]
        public int LatestNotificationId { get; set; }

        [ProtoMember(13)]
        public string ProfileId { get; set; }
        
        [ProtoMember(14)]
        public PreviewLobbyConfigDto PreviewLobbyConfig { get; set; }
        
        [ProtoMember(15)]
        public PrivateLobbyConfigDto PrivateLobbyConfig { get; set; }
        
        [ProtoMember(16)]
        public DebugLobbyConfigDto DebugLobbyConfig { get; set; }
    }
}
