/*
 * Builds lobby protocol messages from plain arguments. Most builders only copy ids into a fresh
 * command or query. The create and select-next-show builders also attach the mode config that the
 * lobby type needs. Both route private lobbies through CreatePrivateLobbyConfig, so a private show
 * is chosen the same way on creation and when the next show is selected.
 */
using System.Collections.Generic;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.ClearLobby;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist;
using FallGuys.Lobby.Protocol.Client.GetLobby;
using FallGuys.Lobby.Protocol.Client.JoinLobby;
using FallGuys.Lobby.Protocol.Client.KickMember;
using FallGuys.Lobby.Protocol.Client.LeaveLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.SelectShows;
using FallGuys.Lobby.Protocol.Client.UnlockLobby;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Builds the lobby protocol's commands and queries for the lobby service, one new instance per request.
    /// </summary>
    public static class LobbyServiceCommandFactory
    {
        /// <summary>
        /// The show goes into the config of the lobby's type: a debug lobby names it directly, a preview lobby
        /// carries the level token, and a private lobby plays the show from the CMS or, with a UGC token, a playlist.
        /// </summary>
        public static CreateLobbyCommand GetCreateLobbyCommandInstance(LobbyType type, string showId, List<QosResultDto> qosResultsDtos, string regionIdOverride,
                                                                       bool crossplayEnabled, string matchmakingEnvironmentProfile, bool useGuid, string ugcAuthToken)
        {
            // Every lobby type gets the common fields, including the show id; the switch below
            // then adds at most one mode config.
            var command = new CreateLobbyCommand
            {
                LobbyType = type,
                ShowId = showId,
                QosResults = qosResultsDtos,
                RegionIdOverride = regionIdOverride,
                CrossPlayEnabled = crossplayEnabled,
                ProfileId = matchmakingEnvironmentProfile,
                UseGuid = useGuid
            };

            // Types other than Debug, Preview and Private get no mode config. For a preview lobby
            // the show id stays only in ShowId, and the config holds the UGC token as the level
            // metadata token.
            switch (type)
            {
                case LobbyType.Debug:
                    command.DebugLobbyConfig = new DebugLobbyConfigDto { ShowContentId = showId };
                    break;
                case LobbyType.Preview:
                    command.PreviewLobbyConfig = new PreviewLobbyConfigDto { LevelMetaDataToken = ugcAuthToken };
                    break;
                case LobbyType.Private:
                    // For example, showId "x" with an empty token gives a CMS show of "x". A
                    // non-empty token gives a playlist instead, and the show id is left out of the
                    // config.
                    command.PrivateLobbyConfig = CreatePrivateLobbyConfig(showId, ugcAuthToken);
                    break;
            }

            return command;
        }

        public static KickMemberCommand GetKickMemberCommandInstance(string lobbyId, string memberId)
        {
            return new KickMemberCommand { LobbyId = lobbyId, MemberId = memberId };
        }

        public static ClearLobbyCommand GetClearLobbyCommandInstance(string lobbyId)
        {
            return new ClearLobbyCommand { LobbyId = lobbyId };
        }

        public static StartMatchmakingCommand GetStartMatchmakingCommandInstance(string lobbyId, List<string> showIds)
        {
            return new StartMatchmakingCommand { LobbyId = lobbyId, ShowIds = showIds };
        }

        public static UnlockLobbyCommand GetUnlockLobbyCommandInstance(string lobbyId)
        {
            return new UnlockLobbyCommand { LobbyId = lobbyId };
        }

        /// <summary>
        /// The first selected show is the next one; a debug lobby also takes the participant and bot counts.
        /// </summary>
        public static SelectNextShowCommand GetSelectNextShowCommandInstance(List<string> selectedShowIds, LobbyDto lobby, string ugcAuthToken,
                                                                             int? minParticipants, int? maxParticipants, int? numBots)
        {
            // A null or empty list gives a null show id, which is still sent.
            string showId = selectedShowIds != null && selectedShowIds.Count > 0 ? selectedShowIds[0] : null;
            // The lobby's own type is copied so the config attached below matches it.
            var command = new SelectNextShowCommand { LobbyId = lobby.Id, ShowId = showId, LobbyType = lobby.LobbyType };

            if (lobby.LobbyType == LobbyType.Debug)
            {
                // Null participant limits are passed on as null, while a missing bot count becomes
                // 0 bots.
                command.DebugLobbyConfig = new DebugLobbyConfigDto
                {
                    ShowContentId = showId, MinPlayerCount = minParticipants, MaxPlayerCount = maxParticipants, BotCount = numBots ?? 0
                };
            }
            else if (lobby.LobbyType == LobbyType.Private)
            {
                command.PrivateLobbyConfig = CreatePrivateLobbyConfig(showId, ugcAuthToken);
            }

            // A preview lobby, or any type other than Debug and Private, leaves the command
            // without a mode config.
            return command;
        }

        /// <summary>
        /// The join command has no field for an automatic rejoin, so a rejoin is sent as a plain join.
        /// </summary>
        public static JoinLobbyCommand GetJoinLobbyCommandInstance(string entryCode, bool crossplayEnabled, bool isAutoRejoin)
        {
            return new JoinLobbyCommand { EntryCode = entryCode, CrossPlayEnabled = crossplayEnabled };
        }

        /// <summary>
        /// A query rather than a command: it only names the lobby to read.
        /// </summary>
        public static GetLobbyQuery GetLobbyQueryInstance(string lobbyId)
        {
            return new GetLobbyQuery { LobbyId = lobbyId };
        }

        public static LeaveLobbyCommand GetLeaveLobbyCommandInstance(string lobbyId)
        {
            return new LeaveLobbyCommand { LobbyId = lobbyId };
        }

        /// <summary>
        /// A non-empty UGC token always wins: the lobby plays that playlist and showId is ignored.
        /// Only without a token does the show come from the CMS by content id.
        /// </summary>
        private static PrivateLobbyConfigDto CreatePrivateLobbyConfig(string showId, string ugcAuthToken)
        {
            if (!string.IsNullOrEmpty(ugcAuthToken))
            {
                return new PrivateLobbyConfigDto { ShowType = LobbyShowType.Playlist, PlaylistShowConfig = new PlaylistShowConfigDto { PlaylistToken = ugcAuthToken } };
            }

            return new PrivateLobbyConfigDto { ShowType = LobbyShowType.Cms, CmsShowConfig = new CmsShowConfigDto { ShowContentId = showId } };
        }
    }
}
