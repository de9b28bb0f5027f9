/*
 * Show selection requests. SelectNextShowCommand names a lobby and a show and carries a debug
 * config and a private config; the private config's getter depends on LobbyType, which defaults to
 * Private. SelectShowsCommand is the older list-based form and is marked Obsolete.
 */
using System;
using Catapult.Protocol;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Client.SelectShows
{
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_Client_SelectNextShowCommand_V1")]
    public class SelectNextShowCommand
    {
        private PrivateLobbyConfigDto _privateLobbyConfig;

        [ProtoMember(1)]
        public string LobbyId { get; set; }
        [ProtoMember(2)]
        public string ShowId { get; set; }
        [ProtoMember(3)]
        public DebugLobbyConfigDto DebugLobbyConfig { get; set; }

        [ProtoMember(5)]
        public PrivateLobbyConfigDto PrivateLobbyConfig
        {
            get
            {
                // Any type other than Private hides the private config, even one assigned through
                // the setter, so null is returned and nothing is written for tag 5.
                if (LobbyType != LobbyType.Private)
                {
                    return null;
                }

                if (_privateLobbyConfig != null)
                {
                    return _privateLobbyConfig;
                }
                
                // With nothing stored, a CMS config is built from ShowId on every call. For
                // example, LobbyType Private and ShowId "x" give ShowType Cms with ShowContentId
                // "x". Changes made to this returned object are not kept.
                return new PrivateLobbyConfigDto
                {
                    ShowType = LobbyShowType.Cms,
                    CmsShowConfig = new CmsShowConfigDto
                    {
                        ShowContentId = ShowId
                    }
                };
            }
            set => _privateLobbyConfig = value;
        }

        // The initializer makes a new command Private, so PrivateLobbyConfig is built from ShowId
        // unless LobbyType is changed.
        [ProtoMember(4)]
        public LobbyType LobbyType { get; set; } = LobbyType.Private;
    }

    [Obsolete("Use SelectNextShowCommand instead")]
    [Authorize(Roles = new[] { RoleNames.User })]
    [ProtoContract(Name = "FallGuys_Lobby_SelectShowsCommand_V1")]
    public class SelectShowsCommand
    {
        [ProtoIgnore]
        private System.Collections.Generic.List<string> _showIds;

        [ProtoMember(1)]
        public string LobbyId { get; set; }

        [ProtoMember(2)]
        public System.Collections.Generic.List<string> ShowIds
        {
            // The created list is stored, so the getter never returns null and additions persist.
            get => _showIds ?? (_showIds = new System.Collections.Generic.List<string>());
            set => _showIds = value;
        }
    }
}
