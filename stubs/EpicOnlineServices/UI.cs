// Stand-in for Epic Online Services' UI (overlay) service: the friends overlay opens and closes (listeners told), where only a test's own call invites a friend; no other overlay is ever shown; requests answer at once.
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

    public struct AcknowledgeEventIdOptions
    {
        public ulong UiEventId { get; set; }
        public Result Result { get; set; }
    }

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
        private readonly Lobby.LobbyInterface _lobby;
        private ulong _nextId = 1;
        private bool _paused;
        /// <summary>The user whose friends overlay is open; null while it is closed.</summary>
        private EpicAccountId _friendsShownTo;

        internal UIInterface(Lobby.LobbyInterface lobby) => _lobby = lobby;

        /// <summary>Tells the listeners the friends overlay opened (visible, taking the input) or closed.</summary>
        private void FriendsShown(EpicAccountId user)
        {
            _friendsShownTo = user;
            foreach (var (clientData, callback) in new List<(object, OnDisplaySettingsUpdatedCallback)>(_listeners.Values))
            {
                var info = new OnDisplaySettingsUpdatedCallbackInfo { ClientData = clientData, IsVisible = user != null, IsExclusiveInput = user != null };
                callback?.Invoke(ref info);
            }
        }

        /// <summary>Stand-in only: the player, in the open friends overlay, invites a friend to the lobby the overlay's
        /// user shows in their presence, then closes the overlay.</summary>
        public Result InviteFriend(EpicAccountId friendId)
        {
            if (_friendsShownTo == null || Friends.FriendsInterface.DisplayNameOf(friendId.ToString()) == null) return Result.NotFound;
            Result result = _lobby.SendPresenceInvite(Connect.ConnectInterface.ProductUserIdFor(_friendsShownTo.ToString()), Connect.ConnectInterface.ProductUserIdFor(friendId.ToString()));
            FriendsShown(null);
            return result;
        }

        public ulong AddNotifyDisplaySettingsUpdated(ref AddNotifyDisplaySettingsUpdatedOptions options, object clientData, OnDisplaySettingsUpdatedCallback notificationFn)
        {
            ulong id = _nextId++;
            _listeners[id] = (clientData, notificationFn);
            return id;
        }

        public void RemoveNotifyDisplaySettingsUpdated(ulong id) => _listeners.Remove(id);

        /// <summary>No overlay raises events here, so there is nothing pending to acknowledge.</summary>
        public Result AcknowledgeEventId(ref AcknowledgeEventIdOptions options) => Result.NotFound;

        public bool IsSocialOverlayPaused(ref IsSocialOverlayPausedOptions options) => _paused;

        public Result PauseSocialOverlay(ref PauseSocialOverlayOptions options)
        {
            _paused = options.IsPaused;
            return Result.Success;
        }

        /// <summary>Opens the friends overlay, which lists the user's friends; only a test's own call (InviteFriend) acts in it.</summary>
        public void ShowFriends(ref ShowFriendsOptions options, object clientData, OnShowFriendsCallback completionDelegate)
        {
            var info = new ShowFriendsCallbackInfo { ResultCode = options.LocalUserId == null ? Result.InvalidUser : Result.Success, ClientData = clientData, LocalUserId = options.LocalUserId };
            // The callback runs before ShowFriends returns and before the display listeners hear
            // that the overlay opened; the SDK calls back during the platform's tick instead.
            completionDelegate?.Invoke(ref info);
            if (options.LocalUserId != null) FriendsShown(options.LocalUserId);
        }

        public void HideFriends(ref HideFriendsOptions options, object clientData, OnHideFriendsCallback completionDelegate)
        {
            // As in ShowFriends, the callback comes at once, ahead of the listeners being told
            // that the overlay closed.
            var info = new HideFriendsCallbackInfo { ResultCode = _friendsShownTo == null ? Result.NotFound : Result.Success, ClientData = clientData, LocalUserId = options.LocalUserId };
            completionDelegate?.Invoke(ref info);
            if (_friendsShownTo != null) FriendsShown(null);
        }

        public void ShowReportPlayer(ref ShowReportPlayerOptions options, object clientData, OnShowReportPlayerCallback completionDelegate)
        {
            // Neither the report nor the profile overlay is ever shown: both answer NotFound at
            // once, not during the platform's tick as the SDK does.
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
