/*
 * Declares the lobby contract used over a remote connection: read-only state about the current
 * lobby, and requests to create, join, change, start matchmaking in and leave it. The host and
 * join requests each yield a Result<LobbyDto>. LeaveLobby yields a plain Result, and Load yields a
 * UniRx Unit, which is a signal with no payload. OnEpisodeFinished and
 * MarkReasonLeftLastLobbyHandled return nothing.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FG.Common;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public interface ILobbyService : IConnectionRemoteService
    {
        LobbyDto Lobby { get; }
        bool IsCreatePartyRequestActive { get; }
        bool IsJoinPartyRequestActive { get; }
        bool IsInLobby { get; }
        bool IsInLobbyOrWaitingToCreateOrJoin { get; }
        bool IsLobbyHost { get; }
        bool IsDebugLobby { get; }
        LeaveLobbyReason? ReasonLeftLastLobby { get; }
        bool HandledReasonLeftLastLobby { get; }

        IObservable<Unit> Load();

        IObservable<Result<LobbyDto>> HostCreateLobby(LobbyType type,
            string showId,
            List<QosResultDto> qosResultsDtos,
            string regionIdOverride,
            bool crossplayEnabled,
            string matchmakingEnvironmentProfile,
            bool useGuid,
            string ugcAuthToken = null);

        IObservable<Result<LobbyDto>> HostStartMatchmaking(List<string> showIds = null);
        IObservable<Result<LobbyDto>> HostKickMember(string memberId);
        IObservable<Result<LobbyDto>> HostClearLobby();
        IObservable<Result<LobbyDto>> HostUnlockLobby();
        /// <summary>
        /// The three nullable counts and ugcAuthToken default to null, so a caller changing only
        /// the selected shows can leave them out.
        /// </summary>
        IObservable<Result<LobbyDto>> HostChangeSelectedShows(List<string> selectedShowIds, string ugcAuthToken = null, int? minParticipants = default, int? maxParticipants = default, int? numBots = default );
        IObservable<Result<LobbyDto>> ParticipantJoinLobby(string entryCode, bool crossplayEnabled, bool isAutoRejoin = false);
        void OnEpisodeFinished();
        IObservable<Result> LeaveLobby(LeaveLobbyReason reason);

        void MarkReasonLeftLastLobbyHandled();
    }
}
