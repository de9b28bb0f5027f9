/*
 * Wraps Epic Online Services calls made through the EOSManager singleton: overlay notifications
 * and pausing, id conversion, the report and profile overlays, and presence changes. Methods that
 * need an interface fetch it from EOSManager on each call, and most of them stop early when it is
 * missing. The profile lookup runs as an asynchronous chain. A product user id is queried for its
 * mappings, and then the Epic account id is read and validated. The resulting callback info
 * carries either an error string or the EpicAccountId in ClientData, and
 * LookupEpicAccountIdAndShowNativeProfile casts that value before it opens the profile.
 */
using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Presence;
using Epic.OnlineServices.UI;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;
using System;
using UnityEngine;

public static class EOSUtilities
{
    /// <summary>
    /// Returns the notification handle, or 0 when EOSManager or its UI interface is unavailable.
    /// UnsubscribeToOverlayUpdates treats a handle of 0 as nothing to remove.
    /// </summary>
    public static ulong SubscribeToOverlayUpdates(OnDisplaySettingsUpdatedCallback callback)
    {
        UIInterface uiInterface = null;
        if (EOSManager.Instance != null)
        {
            uiInterface = EOSManager.Instance.GetEOSUIInterface();
        }

        if (uiInterface == null)
        {
            MonoBehaviour.print("EOS: Failed to subscribe to overlay updates");
            return 0;
        }

        AddNotifyDisplaySettingsUpdatedOptions options = new AddNotifyDisplaySettingsUpdatedOptions();
        return uiInterface.AddNotifyDisplaySettingsUpdated(ref options, null, callback);
    }

    public static void UnsubscribeToOverlayUpdates(ulong handle)
    {
        UIInterface uiInterface = null;
        if (EOSManager.Instance != null)
        {
            // Here the UI interface is reached through the platform interface. A null platform
            // interface yields null, and the method then returns.
            uiInterface = EOSManager.Instance.GetEOSPlatformInterface()?.GetUIInterface();
        }

        if (uiInterface == null || handle == 0)
            return;

        uiInterface.RemoveNotifyDisplaySettingsUpdated(handle);
    }

    /// <summary>
    /// Reads the social overlay's paused state first and returns if it already matches, so the
    /// pause call runs only when the state changes.
    /// </summary>
    public static void PauseOverlay(bool pause)
    {
        UIInterface uiInterface = EOSManager.Instance.GetEOSUIInterface();
        if (uiInterface == null) 
            return;

        var options = new IsSocialOverlayPausedOptions();
        if (uiInterface.IsSocialOverlayPaused(ref options) == pause) 
            return;

        var pauseoptions = new PauseSocialOverlayOptions() { IsPaused = pause };
        uiInterface.PauseSocialOverlay(ref pauseoptions);
    }

    /// <summary>
    /// The out value is assigned from FromString even when it is invalid. Only the return value
    /// says whether it can be used.
    /// </summary>
    public static bool TryConvertToProductUserId(string id, out ProductUserId productUserId)
    {
        productUserId = ProductUserId.FromString(id);
        if (!productUserId.IsValid())
        {
            GDbg.DebugLogWarning("[EOSUtilities] Failed to convert id to puid");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns without invoking callback when the UI interface is missing. Otherwise the report is
    /// sent on behalf of the local user that EOSManager returns.
    /// </summary>
    public static void ShowReportOverlay(EpicAccountId reportedPlayerUserId, OnShowReportPlayerCallback callback)
    {
        UIInterface uiInterface = EOSManager.Instance.GetEOSUIInterface();
        if (uiInterface == null)
            return;

        var options = new ShowReportPlayerOptions()
        {
            LocalUserId = EOSManager.Instance.GetLocalUserId(),
            TargetUserId = reportedPlayerUserId,
        };
        uiInterface.ShowReportPlayer(ref options, null, callback);
    }

    /// <summary>
    /// Creates a modification handle for the local user, lets modifyAction fill it, then submits it
    /// with SetPresence. If either of the first two steps fails, callback gets that step's result
    /// code and a text ClientData, and SetPresence is not called.
    /// </summary>
    public static void ModifyPresence(
        PresenceInterface presenceInterface, 
        Func<PresenceModification, Result> modifyAction, 
        SetPresenceCompleteCallback callback)
    {
        var createHandleOptions = new CreatePresenceModificationOptions()
        {
            LocalUserId = EOSManager.Instance.GetLocalUserId()
        };
        Result createHandleResult = presenceInterface.CreatePresenceModification(ref createHandleOptions, out PresenceModification modificationHandle);
        if (createHandleResult != Result.Success)
        {
            var data = new SetPresenceCallbackInfo() { ResultCode = createHandleResult, ClientData = "Unable to create presence modification handle" };
            callback(ref data);
            return;
        }

        Result modifySuccess = modifyAction(modificationHandle);
        if (modifySuccess != Result.Success)
        {
            var data = new SetPresenceCallbackInfo() { ResultCode = modifySuccess, ClientData = "modifyAction failed" };
            callback(ref data);
            return;
        }

        var options = new SetPresenceOptions() { LocalUserId = EOSManager.Instance.GetLocalUserId(), PresenceModificationHandle = modificationHandle };
        presenceInterface.SetPresence(ref options, null, callback);
        // The handle is released after SetPresence has been issued with it.
        modificationHandle.Release();
    }

    public static void ShowNativeProfile(EpicAccountId epicAccountId, OnShowNativeProfileCallback callback)
    {
        UIInterface uiInterface = EOSManager.Instance.GetEOSUIInterface();
        if (uiInterface == null)
            return;

        var opt = new ShowNativeProfileOptions() { LocalUserId = EOSManager.Instance.GetLocalUserId(), TargetUserId = epicAccountId };
        uiInterface.ShowNativeProfile(ref opt, null, callback);
    }

    /// <summary>
    /// On a failed lookup, callback gets the failing result code and the error string from
    /// ClientData. On success, ClientData holds the EpicAccountId that opens the profile.
    /// </summary>
    public static void LookupEpicAccountIdAndShowNativeProfile(ProductUserId productUserId, OnShowNativeProfileCallback callback)
    {
        RetrieveEpicAccountIdUsingPuid(productUserId, (QueryProductUserIdMappingsCallbackInfo data) =>
        {
            if (data.ResultCode != Result.Success)
            {
                var info = new ShowNativeProfileCallbackInfo() { ClientData = data.ClientData, ResultCode = data.ResultCode };
                callback(ref info);
                return;
            }

            var epicId = (EpicAccountId)data.ClientData;
            ShowNativeProfile(epicId, callback);
        });
    }

    /// <summary>
    /// Maps one product user id, queried as the local product user, to its Epic account. Returns
    /// without calling callback when the connect interface is missing. Otherwise the query runs
    /// asynchronously and finishes in OnQueryUserIDMappings.
    /// </summary>
    public static void RetrieveEpicAccountIdUsingPuid(ProductUserId productUserId, Action<QueryProductUserIdMappingsCallbackInfo> callback)
    {
        var connectInterface = EOSManager.Instance.GetEOSConnectInterface();
        if (connectInterface == null)
            return;

        var options = new QueryProductUserIdMappingsOptions()
        {
            LocalUserId = EOSManager.Instance.GetProductUserId(),
            ProductUserIds = new ProductUserId[] { productUserId }
        };
        connectInterface.QueryProductUserIdMappings(ref options, null,
            (ref QueryProductUserIdMappingsCallbackInfo data) => OnQueryUserIDMappings(data, connectInterface, productUserId, callback));
    }

    /// <summary>
    /// Runs when the mappings query completes and calls callback exactly once, reusing the incoming
    /// callback info. Each failure overwrites ClientData with an error string, and success
    /// overwrites it with the EpicAccountId, so callers must check ResultCode before casting
    /// ClientData.
    /// </summary>
    static void OnQueryUserIDMappings(QueryProductUserIdMappingsCallbackInfo data, ConnectInterface connectInterface, ProductUserId productUserId, Action<QueryProductUserIdMappingsCallbackInfo> callback)
    {
        if (data.ResultCode != Result.Success)
        {
            data.ClientData = "QueryProductUserIdMappings failed";
            callback(data);
            return;
        }

        var mappingsOptions = new GetProductUserIdMappingOptions() 
        { 
            AccountIdType = ExternalAccountType.Epic, 
            LocalUserId = EOSManager.Instance.GetProductUserId(),
            TargetProductUserId = productUserId 
        };
        // Reads the Epic mapping for the target product user, only after the query has succeeded.
        Result result = connectInterface.GetProductUserIdMapping(ref mappingsOptions, out Utf8String epicId);
        if (result != Result.Success)
        {
            data.ClientData = "GetProductUserIdMapping failed";
            data.ResultCode = result;
            callback(data);
            return;
        }

        EpicAccountId epicAccountId = EpicAccountId.FromString(epicId);
        if (!epicAccountId.IsValid())
        {
            data.ClientData = "Failed to convert string to EpicAccountId";
            // A string that does not parse to a valid id is reported as UnexpectedError.
            data.ResultCode = Result.UnexpectedError;
            callback(data);
            return;
        }

        data.ResultCode = Result.Success;
        data.ClientData = epicAccountId;
        callback(data);
    }
}
