// Stand-in for Epic Online Services' UI (overlay) service: no overlay is ever shown; requests answer at once.
using System.Collections.Generic;

namespace Epic.OnlineServices.UI
{
    public struct AddNotifyDisplaySettingsUpdatedOptions { }

    public struct OnDisplaySettingsUpdatedCallbackInfo
    {
        public object ClientData { get; set; }
        public bool IsVisible { get; set; }
        public bool IsExclusiveInput { get; set; }
    }

    public struct IsSocialOverlayPausedOptions { }

    public struct PauseSocialOverlayOptions
    {
        public bool IsPaused { get; set; }
    }

    public struct ShowFriendsOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct ShowFriendsCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct HideFriendsOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct HideFriendsCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct ShowReportPlayerOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct OnShowReportPlayerCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct ShowNativeProfileOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct ShowNativeProfileCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public delegate void OnDisplaySettingsUpdatedCallback(ref OnDisplaySettingsUpdatedCallbackInfo data);
    public delegate void OnShowFriendsCallback(ref ShowFriendsCallbackInfo data);
    public delegate void OnHideFriendsCallback(ref HideFriendsCallbackInfo data);
    public delegate void OnShowReportPlayerCallback(ref OnShowReportPlayerCallbackInfo data);
    public delegate void OnShowNativeProfileCallback(ref ShowNativeProfileCallbackInfo data);

    public sealed class UIInterface
    {
        private readonly Dictionary<ulong, (object, OnDisplaySettingsUpdatedCallback)> _listeners = new Dictionary<ulong, (object, OnDisplaySettingsUpdatedCallback)>();
        private ulong _nextId = 1;
        private bool _paused;

        public ulong AddNotifyDisplaySettingsUpdated(ref AddNotifyDisplaySettingsUpdatedOptions options, object clientData, OnDisplaySettingsUpdatedCallback notificationFn)
        {
            ulong id = _nextId++;
            _listeners[id] = (clientData, notificationFn);
            return id;
        }

        public void RemoveNotifyDisplaySettingsUpdated(ulong id) => _listeners.Remove(id);

        public bool IsSocialOverlayPaused(ref IsSocialOverlayPausedOptions options) => _paused;

        public Result PauseSocialOverlay(ref PauseSocialOverlayOptions options)
        {
            _paused = options.IsPaused;
            return Result.Success;
        }

        public void ShowFriends(ref ShowFriendsOptions options, object clientData, OnShowFriendsCallback completionDelegate)
        {
            var info = new ShowFriendsCallbackInfo { ResultCode = Result.NotFound, ClientData = clientData, LocalUserId = options.LocalUserId };
            completionDelegate?.Invoke(ref info);
        }

        public void HideFriends(ref HideFriendsOptions options, object clientData, OnHideFriendsCallback completionDelegate)
        {
            var info = new HideFriendsCallbackInfo { ResultCode = Result.NotFound, ClientData = clientData, LocalUserId = options.LocalUserId };
            completionDelegate?.Invoke(ref info);
        }

        public void ShowReportPlayer(ref ShowReportPlayerOptions options, object clientData, OnShowReportPlayerCallback completionDelegate)
        {
            var info = new OnShowReportPlayerCallbackInfo { ResultCode = Result.NotFound, ClientData = clientData, LocalUserId = options.LocalUserId, TargetUserId = options.TargetUserId };
            completionDelegate?.Invoke(ref info);
        }

        public void ShowNativeProfile(ref ShowNativeProfileOptions options, object clientData, OnShowNativeProfileCallback completionDelegate)
        {
            var info = new ShowNativeProfileCallbackInfo { ResultCode = Result.NotFound, ClientData = clientData, LocalUserId = options.LocalUserId, TargetUserId = options.TargetUserId };
            completionDelegate?.Invoke(ref info);
        }
    }
}
