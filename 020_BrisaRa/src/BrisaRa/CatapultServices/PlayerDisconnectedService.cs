/*
 * Turns server disconnect notifications into a broadcast PlayerDisconnectedReasonEvent and stores
 * the reason, and separately maps disconnect reasons to message keys. The constructor subscribes
 * to incoming GameServerDisconnectNotification messages. Each notification that has a body is
 * broadcast, and its error code and episode id are written to player prefs. GetErrorMessage does
 * not depend on that flow; it returns a string key for the reason it is given.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using Events;
using FallGuys.Gateway.Protocol.Client.PlayerDisconnected;
using FG.Common;
using FG.Common.CatapultServices;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class PlayerDisconnectedService : BaseConnectionRemoteService, IPlayerDisconnectedService
    {
        public PlayerDisconnectedService()
        {
            OnIncomingMessage<Message<GameServerDisconnectNotification>>()
                .Subscribe(OnClientDisconnectedReason);
        }

        private void OnClientDisconnectedReason(Message<GameServerDisconnectNotification> message)
        {
            var body = message.Body;
            // A notification without a body is logged and dropped: no event is broadcast and no
            // prefs are written.
            if (body is null)
            {
                Debug.LogWarning("GameServerDisconnectNotification body not found");
                return;
            }

            // The raw error code is cast straight to EnumDisconnectReasonForced; a code that
            // matches no named member still passes through and reaches the default branch of
            // GetErrorMessage.
            var evt = new PlayerDisconnectedReasonEvent
            {
                PlayerId = body.PlayerId, 
                EpisodeId = body.EpisodeId,
                ErrorCode = (EnumDisconnectReasonForced) body.ErrorCode, 
                TimeStamp = body.TimeStamp
            };
            Broadcaster.Instance.Broadcast(evt);

            // Each notification overwrites the same two prefs keys, so only the latest reason and
            // episode are kept.
            PlayerPrefsWrapper.SetInt("DisconnectionReason", (int) evt.ErrorCode);
            PlayerPrefsWrapper.SetString("DisconnectionReasonEpisodeId", evt.EpisodeId);
        }

        public string GetErrorMessage(EnumDisconnectReasonForced reason)
        {
            switch (reason)
            {
                // These two reasons only log a warning and return null, so the caller gets no
                // message key.
                case EnumDisconnectReasonForced.SERVER_AFK:
                case EnumDisconnectReasonForced.GLOBAL_REQUEST:
                    Debug.LogWarning($"[PlayerDisconnectedService] Disconnected with reason: {reason.ToString()}");
                    return null;
                case EnumDisconnectReasonForced.NOT_READY_TO_PLAY:
                    return "connection_error_not_ready_to_play";
                case EnumDisconnectReasonForced.TOO_MUCH_LAG:
                    return "connection_error_too_much_lag";
                case EnumDisconnectReasonForced.READY_TO_PLAY_TOO_LATE:
                    return "connection_error_ready_to_play_too_late";
                case EnumDisconnectReasonForced.TOO_MANY_PLAYERS_IN_LOBBY:
                    return "connection_error_too_many_players_in_lobby";
                case EnumDisconnectReasonForced.NOT_LOGGED_IN:
                    return "connection_error_not_logged_in";
                case EnumDisconnectReasonForced.TIMEOUT_INACTIVITY:
                    return "connection_error_timeout_inactivity";
                case EnumDisconnectReasonForced.EPISODE_IN_PROGRESS:
                    return "connection_error_episode_in_progress";
                case EnumDisconnectReasonForced.GAME_IN_PROGRESS:
                    return "connection_error_game_in_progress";
                case EnumDisconnectReasonForced.SERVER_NOT_READY:
                    return "connection_error_server_not_ready";
                case EnumDisconnectReasonForced.PLAYER_ALREADY_CONNECTED:
                    return "connection_error_player_already_connected";
                // These four reasons share one generic key.
                case EnumDisconnectReasonForced.WRONG_PROTOCOL_VERSION:
                case EnumDisconnectReasonForced.MAINTENANCE_MODE:
                case EnumDisconnectReasonForced.UNSPECIFIED:
                case EnumDisconnectReasonForced.KICKED:
                    return "connection_error_other";
                case EnumDisconnectReasonForced.SHUTDOWN_GAME_SERVER:
                    return "connection_disconnected_message";
                case EnumDisconnectReasonForced.AFK:
                    return "connection_afk_message";
                // Any reason not listed above, including a cast value with no named member, gets
                // this catch-all key.
                default:
                    return "connection_error_something_went_wrong";
            }
        }
    }
}
