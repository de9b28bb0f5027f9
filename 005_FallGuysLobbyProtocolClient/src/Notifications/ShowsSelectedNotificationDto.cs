using System;
using System.Collections.Generic;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.Notifications
{
    /// <summary>
    /// Announces the chosen show, through both legacy id fields and the typed configs.
    /// </summary>
    [ProtoContract(Name = "FallGuys_Lobby_ShowsSelectedNotificationDto_V1")]
    public class ShowsSelectedNotificationDto
    {
        [ProtoIgnore]
        private System.Collections.Generic.List<string> _showIds;

        [ProtoMember(1)]
        public string LobbyId { get; set; }

        [ProtoMember(2)]
        [System.Obsolete("use PrivateLobbyConfigDto or DebugLobbyConfigDto instead")]
        public System.Collections.Generic.List<string> ShowIds
        {
            get
            {
                // An explicitly set list wins over anything derived from the configs.
                if (_showIds != null)
                {
                    return _showIds;
                }

                // For backwards compatibility we still provide this collection if possible

                if (PrivateLobbyConfig?.CmsShowConfig?.ShowContentId != null)
                {
                    return new List<string> { PrivateLobbyConfig.CmsShowConfig.ShowContentId };
                }

                if (DebugLobbyConfig?.ShowContentId != null)
                {
                    return new List<string> { DebugLobbyConfig.ShowContentId };
                }
                
                // Returns an empty list rather than null when no show id is known.
                return new List<string>();
            }
            set => _showIds = value;
        }

        [ProtoMember(3)]
        public int NotificationId { get; set; }

        [ProtoMember(4)]
        [System.Obsolete("use PrivateLobbyConfigDto or DebugLobbyConfigDto instead")]
        public string ShowId
        {
            // Derived only; the no-op setter below means a value written here is lost.
            get => PrivateLobbyConfig?.CmsShowConfig?.ShowContentId ?? DebugLobbyConfig?.ShowContentId;
            // ReSharper disable once ValueParameterNotUsed
            // For backwards compatibility we still provide a property setter so that json serialization
            // doesn't break when we call it on both sides (client/server). It's not actually used anywhere as 
            // this field should have never existed on the notification itself
            set { }
        }

        [ProtoMember(5)]
        public LobbyType LobbyType { get; set; }

        [ProtoMember(6)]
        public PrivateLobbyConfigDto PrivateLobbyConfig { get; set; }

        [ProtoMember(7)]
        public DebugLobbyConfigDto DebugLobbyConfig { get; set; }
    }
}
