// Stand-in for Epic Online Services' Friends service: the friends list is empty until a test's own call adds to it.
using System.Collections.Generic;

namespace Epic.OnlineServices.Friends
{
    public enum FriendsStatus
    {
        NotFriends,
        InviteSent,
        InviteReceived,
        Friends,
    }

    public struct QueryFriendsOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct QueryFriendsCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct GetFriendsCountOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct GetFriendAtIndexOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public int Index { get; set; }
    }

    public struct AddNotifyFriendsUpdateOptions { }

    public struct OnFriendsUpdateInfo
    {
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
        public FriendsStatus PreviousStatus { get; set; }
        public FriendsStatus CurrentStatus { get; set; }
    }

    public delegate void OnQueryFriendsCallback(ref QueryFriendsCallbackInfo data);
    public delegate void OnFriendsUpdateCallback(ref OnFriendsUpdateInfo data);

    /// <summary>Answers from the friends held here; AddFriend (a test's call) adds one and tells the listeners.</summary>
    public sealed class FriendsInterface
    {
        /// <summary>
        /// The list is static, so every FriendsInterface and every local user share one friends
        /// list.
        /// </summary>
        private static readonly List<(EpicAccountId Id, string DisplayName)> _friends = new List<(EpicAccountId, string)>();
        private readonly List<(object, OnFriendsUpdateCallback)> _listeners = new List<(object, OnFriendsUpdateCallback)>();
        private ulong _nextId = 1;

        internal static string DisplayNameOf(string epicAccountId)
        {
            foreach (var friend in _friends)
            {
                if (friend.Id.ToString() == epicAccountId) return friend.DisplayName;
            }
            return null;
        }

        /// <summary>Stand-in only: makes the given account a friend of every local user.</summary>
        public void AddFriend(EpicAccountId localUserId, EpicAccountId friendId, string displayName)
        {
            _friends.Add((friendId, displayName));
            foreach (var (clientData, callback) in new List<(object, OnFriendsUpdateCallback)>(_listeners))
            {
                var info = new OnFriendsUpdateInfo { ClientData = clientData, LocalUserId = localUserId, TargetUserId = friendId, PreviousStatus = FriendsStatus.NotFriends, CurrentStatus = FriendsStatus.Friends };
                callback?.Invoke(ref info);
            }
        }

        public void QueryFriends(ref QueryFriendsOptions options, object clientData, OnQueryFriendsCallback completionDelegate)
        {
            var info = new QueryFriendsCallbackInfo { ResultCode = options.LocalUserId == null ? Result.InvalidUser : Result.Success, ClientData = clientData, LocalUserId = options.LocalUserId };
            completionDelegate?.Invoke(ref info);
        }

        /// <summary>
        /// LocalUserId is ignored here, and no QueryFriends is needed first. The service counts
        /// only the friends its query cached for that local user.
        /// </summary>
        public int GetFriendsCount(ref GetFriendsCountOptions options) => _friends.Count;

        public EpicAccountId GetFriendAtIndex(ref GetFriendAtIndexOptions options)
        {
            return options.Index >= 0 && options.Index < _friends.Count ? _friends[options.Index].Id : null;
        }

        public ulong AddNotifyFriendsUpdate(ref AddNotifyFriendsUpdateOptions options, object clientData, OnFriendsUpdateCallback friendsUpdateHandler)
        {
            _listeners.Add((clientData, friendsUpdateHandler));
            return _nextId++;
        }
    }
}
