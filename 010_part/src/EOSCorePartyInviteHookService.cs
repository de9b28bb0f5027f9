/*
 * Bridges EOS lobby native-invite requests to Core. After Init, each EOS request passes a per-user
 * throttle, is recorded as pending under its UI event id, and is raised through
 * OnSendNativeInvite. Core answers through HandleSendNativeInviteResult, which moves successful
 * invites into the sent map and acknowledges the event to the EOS UI interface. Init must run
 * first, since it fills both interfaces; Dispose removes the notification.
 */
using System;
using System.Collections.Generic;
using Epic.OnlineServices.Lobby;
using Epic.OnlineServices.UI;
using FG.Common;
using MIVAREX.Utility;

/// <summary>
/// When this script is loaded, we register to Core interfaces implementations via FG.Common.CorePartyInviteHookService
/// If this is not done, Core will keep asking the platform service (Steam, Epic (EGS), Xbox (GDK) ...) to refresh the Party Invite Button state
/// and to manage the Party Invite Notification popup and Party Invite banner.
/// </summary>
public class EOSCorePartyInviteHookService : ICorePartyInviteHookService, IDisposable
{
    /// <summary>
    /// Last successful invite per target user id, read by ShouldSendNativeInvite to throttle
    /// repeats to the same lobby.
    /// </summary>
    private Dictionary<string, NativeInviteData> _nativeInvitesSent = new Dictionary<string, NativeInviteData>();
    /// <summary>
    /// Invites raised to Core but not yet answered, keyed by EOS UI event id.
    /// </summary>
    private Dictionary<ulong, NativeInviteData> _pendingInvites = new Dictionary<ulong, NativeInviteData>();

    private const int SecondsBetweenInvites = 5;

    private LobbyInterface _lobbyInterface;
    private UIInterface _uiInterface;

    private ulong _sendNativeInviteCallbackId;

    private struct NativeInviteData
    {
        public string UserId;
        public string LobbyId;
        public DateTime TimeStamp;
    }

    public event CorePartyInviteHookService.SendNativeInvite OnSendNativeInvite;

    public void Init()
    {
        _lobbyInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetEOSLobbyInterface();
        _uiInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetEOSUIInterface();

        RegisterToNotifications();
    }

    private void RegisterToNotifications()
    {
        var options = new AddNotifySendLobbyNativeInviteRequestedOptions();
        _sendNativeInviteCallbackId = _lobbyInterface.AddNotifySendLobbyNativeInviteRequested(ref options, null, HandleNotifySendNativeInviteRequested);
    }

    private void HandleNotifySendNativeInviteRequested(ref SendLobbyNativeInviteRequestedCallbackInfo info)
    {
        GDbg.DebugLog($"[EOSCorePartyInviteHookService] Received notification to send native invite to user: {info.TargetUserNativeAccountId}, lobby: {info.LobbyId}, uiEventId: {info.UiEventId}");

        if (ShouldSendNativeInvite(info.TargetUserNativeAccountId, info.LobbyId))
        {
            // Indexer assignment, so a repeated event id overwrites the earlier entry instead of
            // throwing.
            _pendingInvites[info.UiEventId] = new NativeInviteData()
            {
                UserId = info.TargetUserNativeAccountId,
                LobbyId = info.LobbyId,
                TimeStamp = DateTime.Now
            };
            OnSendNativeInvite?.Invoke(info.UiEventId, info.TargetUserNativeAccountId, info.LobbyId);
        }
    }

    public void HandleSendNativeInviteResult(ulong uiEventId, CorePartyInviteHookService.Result result)
    {
        GDbg.DebugLog($"[EOSCorePartyInviteHookService] Received result for sending native invite to user, uiEventId: {uiEventId}, result: {result}");

        // Unknown event ids are still acknowledged below; only the bookkeeping is skipped for
        // them.
        if (_pendingInvites.TryGetValue(uiEventId, out var nativeInviteData))
        {
            if (result == CorePartyInviteHookService.Result.Success)
            {
                _nativeInvitesSent[nativeInviteData.UserId] = new NativeInviteData()
                {
                    UserId = nativeInviteData.UserId,
                    LobbyId = nativeInviteData.LobbyId,
                    TimeStamp = DateTime.Now
                };
            }

            _pendingInvites.Remove(uiEventId);
        }

        // Any Core result other than Success is reported to EOS as UnexpectedError.
        var invitationResult = result == CorePartyInviteHookService.Result.Success ? Epic.OnlineServices.Result.Success : Epic.OnlineServices.Result.UnexpectedError;
        var options = new AcknowledgeEventIdOptions()
        {
            UiEventId = uiEventId,
            Result = invitationResult
        };
        _uiInterface.AcknowledgeEventId(ref options);
    }

    /// <summary>
    /// Example: an invite to user U for lobby L succeeded at t=0; a request for U and L at t=3s is
    /// refused (3 &lt; 5), while one at t=6s is allowed and drops the old record. A request for U
    /// in a different lobby is allowed at once and also clears U's record.
    /// </summary>
    private bool ShouldSendNativeInvite(string userId, string lobbyId)
    {
        if (_nativeInvitesSent.TryGetValue(userId, out var nativeInviteData))
        {
            if (nativeInviteData.LobbyId == lobbyId)
            {
                if ((DateTime.Now - nativeInviteData.TimeStamp).TotalSeconds < SecondsBetweenInvites)
                {
                    return false;
                }
            }

            _nativeInvitesSent.Remove(userId);
        }

        return true;
    }

    public void Dispose()
    {
        _lobbyInterface?.RemoveNotifySendLobbyNativeInviteRequested(_sendNativeInviteCallbackId);
        _sendNativeInviteCallbackId = 0;
    }
}
