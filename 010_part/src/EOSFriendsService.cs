/*
 * Keeps a map of the signed-in Epic account's friends, keyed by EpicAccountId, and fills in each
 * friend's ProductUserId. After login it queries the friend list, then user info for each friend;
 * the first successful user-info result creates a FriendData, broadcasts OnFriendAddedEvent and
 * queues the account id for a batched external-account-mapping query that sets
 * FriendData.ProductUserId. Friend status notifications add or remove entries through the same
 * path. Failed queries are retried after a delay by coroutines on the CoroutineRunner singleton.
 * Lookups by ProductUserId return observables that can wait for in-flight mapping batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Catapult;
using static CatapultAnalytics.EOSFriend;
using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.Friends;
using Epic.OnlineServices.UserInfo;
using Events;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;
using UniRx;
using UnityEngine;

public class EOSFriendsService
{
	/// <summary>
	/// Per-friend record; ProductUserId stays null until a mapping query succeeds, so callers can
	/// subscribe to it instead of polling.
	/// </summary>
	public class FriendData : IDisposable
	{
		public EpicAccountId EpicAccountId { get; private set; }

		public UserInfoData UserInfoData { get; private set; }

		public ReactiveProperty<ProductUserId> ProductUserId { get; } = new ReactiveProperty<ProductUserId>();

		/// <summary>
		/// Read before being incremented by CheckToQueueQueryProductUserIdRetries, so a friend gets
		/// at most two mapping retries: remaining is 2, then 1, then 0 and no retry.
		/// </summary>
		public int QueryProductUserIdFailCount { get; private set; }

		public FriendData(UserInfoData userInfo)
		{
			UpdateFromUserInfoData(userInfo);
		}

		public void SetProductUserId(ProductUserId productUserId)
		{
			ProductUserId.Value = productUserId;
		}

		/// <summary>
		/// Replaces both id and user info but leaves ProductUserId untouched, so a refreshed friend
		/// keeps its resolved mapping.
		/// </summary>
		public void UpdateFromUserInfoData(UserInfoData userInfo)
		{
			EpicAccountId = userInfo.UserId;
			UserInfoData = userInfo;
		}

		public void OnQueryProductUserIdFailed()
		{
			QueryProductUserIdFailCount++;
		}

		public void Dispose()
		{
			ProductUserId.Dispose();
		}
	}

	/// <summary>
	/// Broadcast once per friend, when it is first put in the dictionary; later user-info refreshes
	/// do not raise it.
	/// </summary>
	public struct OnFriendAddedEvent : IEvent
	{
		public FriendData FriendData;

		public OnFriendAddedEvent(FriendData friendData)
		{
			FriendData = friendData;
		}
	}

	private const int RetryQueryFriendsLimit = 2;

	private const int RetryQueryUserInfoLimit = 2;

	private const int RetryQueryProductUserIdLimit = 2;

	private readonly FriendsInterface _friendsInterface;

	private readonly ConnectInterface _connectInterface;

	private readonly UserInfoInterface _userInfoInterface;

	private readonly Dictionary<EpicAccountId, FriendData> _friendDataDict;

	/// <summary>
	/// String forms of account ids waiting for the next batched mapping query; emptied when the
	/// batch is sent.
	/// </summary>
	private readonly List<Utf8String> _accountIdsToQueryPuidsFor;

	private EpicAccountId _localEpicAccountId;

	private ProductUserId _localProductUserId;

	private Action<ulong, ProductUserId> _onSendInvite;

	/// <summary>
	/// Non-null while a batch delay is running, so ids queued during that 0.2 s join the same
	/// request.
	/// </summary>
	private Coroutine _queryPuidsAfterDelayCoroutine;

	/// <summary>
	/// Counts mapping batches scheduled or awaiting a response: raised when a batch coroutine
	/// starts, lowered on an empty batch or on the response. Lookups by ProductUserId wait for it
	/// to reach zero.
	/// </summary>
	private ReactiveProperty<int> _pendingQueryPuidsResponseCount;

	private Coroutine _retryQueryFriendsCoroutine;

	private int _queryFriendsFailCount;

	/// <summary>
	/// Failure counts per friend for user-info queries; entries are never reset, so the limit holds
	/// for the lifetime of the service.
	/// </summary>
	private Dictionary<EpicAccountId, int> _retryQueryUserInfoCountsDict;

	/// <summary>
	/// WaitForSeconds objects are cached statically and reused by every coroutine that yields them.
	/// </summary>
	private static readonly YieldInstruction RetryQueryFriendsDelay = new WaitForSeconds(10f);

	private static readonly YieldInstruction RetryQueryUserInfoDelay = new WaitForSeconds(10f);

	private static readonly YieldInstruction RetryQueryProductUserIdDelay = new WaitForSeconds(10f);

	private static readonly YieldInstruction BatchQueryProductUserIdsDelay = new WaitForSeconds(0.2f);

	private static readonly TimeSpan WaitToFindFriendTimeout = TimeSpan.FromSeconds(7.0);

	public static EOSFriendsService Instance { get; private set; }

	/// <summary>
	/// The constructor fetches the EOS interfaces and subscribes to OnLoggedIn, so this must run
	/// after EOSManager exists and before login is raised.
	/// </summary>
	public static void CreateInstance()
	{
		Instance = new EOSFriendsService();
	}

	private EOSFriendsService()
	{
		_friendsInterface = EOSManager.Instance.GetEOSFriendsInterface();
		_connectInterface = EOSManager.Instance.GetEOSConnectInterface();
		_userInfoInterface = EOSManager.Instance.GetEOSUserInfoInterface();
		_friendDataDict = new Dictionary<EpicAccountId, FriendData>();
		_accountIdsToQueryPuidsFor = new List<Utf8String>();
		_pendingQueryPuidsResponseCount = new ReactiveProperty<int>(0);
		_retryQueryUserInfoCountsDict = new Dictionary<EpicAccountId, int>();
		EOSManagerFG.Instance.OnLoggedIn += OnLoggedIn;
	}

	/// <summary>
	/// Unsubscribes first so the initial query and the notification registration happen only once.
	/// </summary>
	private void OnLoggedIn()
	{
		EOSManagerFG.Instance.OnLoggedIn -= OnLoggedIn;
		_localEpicAccountId = EOSManagerFG.AccountID;
		_localProductUserId = EOSManagerFG.UserID;
		QueryFriends();
		AddNotifyFriendsUpdateOptions options = default(AddNotifyFriendsUpdateOptions);
		_friendsInterface.AddNotifyFriendsUpdate(ref options, null, HandleFriendsStatusUpdate);
	}

	private void QueryFriends()
	{
		QueryFriendsOptions queryFriendsOptions = new QueryFriendsOptions
		{
			LocalUserId = _localEpicAccountId
		};
		_friendsInterface.QueryFriends(ref queryFriendsOptions, null, OnQueryFriendsCompleted);
	}

	/// <summary>
	/// A failure schedules a retry while the count is below 2: counts 0 and 1 retry, the third
	/// failure stops, giving three attempts in all. The coroutine handle prevents two retries from
	/// overlapping.
	/// </summary>
	private void OnQueryFriendsCompleted(ref QueryFriendsCallbackInfo callbackInfo)
	{
		if (callbackInfo.ResultCode != Result.Success)
		{
			GDbg.DebugLogWarning($"[EOSFriendsService] QueryFriends failed with result {callbackInfo.ResultCode}, remaining retries: {2 - _queryFriendsFailCount}");
			if (_queryFriendsFailCount < 2)
			{
				_queryFriendsFailCount++;
				if (_retryQueryFriendsCoroutine == null)
				{
					_retryQueryFriendsCoroutine = Singleton<CoroutineRunner>.Instance.StartCoroutine(RetryQueryFriendsAfterDelayRoutine());
				}
			}
			return;
		}
		GetFriendsCountOptions getFriendsCountOptions = new GetFriendsCountOptions
		{
			LocalUserId = _localEpicAccountId
		};
		int friendsCount = _friendsInterface.GetFriendsCount(ref getFriendsCountOptions);
		GDbg.DebugLog("[EOSFriendsService] Friend count = " + friendsCount);
		// Friends reach the dictionary only in the user-info callbacks, so the ids are gathered
		// here for the analytics event.
		EpicAccountId[] friendIds = new EpicAccountId[friendsCount];
		for (int i = 0; i < friendsCount; i++)
		{
			GetFriendAtIndexOptions getFriendAtIndexOptions = new GetFriendAtIndexOptions
			{
				Index = i,
				LocalUserId = _localEpicAccountId
			};
			EpicAccountId friendId = _friendsInterface.GetFriendAtIndex(ref getFriendAtIndexOptions);
			QueryUserInfo(friendId);
			friendIds[i] = friendId;
		}
		FriendListEvent.TrackEvent(_localEpicAccountId, friendIds);
	}

	private void QueryUserInfo(EpicAccountId friendEpicAccountId)
	{
		QueryUserInfoOptions options = new QueryUserInfoOptions
		{
			LocalUserId = _localEpicAccountId,
			TargetUserId = friendEpicAccountId
		};
		_userInfoInterface.QueryUserInfo(ref options, null, OnQueryUserInfoCompleted);
	}

	/// <summary>
	/// Same retry rule per friend as the friend-list query: counts 0 and 1 schedule a retry after
	/// 10 s, count 2 gives up.
	/// </summary>
	private void OnQueryUserInfoCompleted(ref QueryUserInfoCallbackInfo callbackInfo)
	{
		EpicAccountId targetUserId = callbackInfo.TargetUserId;
		if (callbackInfo.ResultCode != Result.Success)
		{
			_retryQueryUserInfoCountsDict.TryGetValue(targetUserId, out var countValue);
			GDbg.DebugLogWarning($"[EOSFriendsService] QueryUserInfo failed with result: {callbackInfo.ResultCode} for friend: {EOSUtils.Obfuscate(targetUserId)}, remaining retries: {2 - countValue}");
			if (countValue < 2)
			{
				_retryQueryUserInfoCountsDict[targetUserId] = countValue + 1;
				Singleton<CoroutineRunner>.Instance.StartCoroutine(RetryQueryUserInfoAfterDelayRoutine(targetUserId));
			}
			return;
		}
		CopyUserInfoOptions options = new CopyUserInfoOptions
		{
			LocalUserId = _localEpicAccountId,
			TargetUserId = targetUserId
		};
		Result result = _userInfoInterface.CopyUserInfo(ref options, out UserInfoData? userInfo);
		if (result != Result.Success || !userInfo.HasValue)
		{
			GDbg.DebugLogWarning("[EOSFriendsService] CopyUserInfo failed with result: " + result);
		}
		else
		{
			// An already known friend is only refreshed; it is not queued for mapping again and no
			// event is broadcast.
			if (_friendDataDict.TryGetValue(targetUserId, out var friendData))
			{
				friendData.UpdateFromUserInfoData(userInfo.Value);
				GDbg.DebugLog("[EOSFriendsService] Updated friend with id: " + EOSUtils.Obfuscate(targetUserId));
				return;
			}
			friendData = new FriendData(userInfo.Value);
			_friendDataDict[targetUserId] = friendData;
			GDbg.DebugLog("[EOSFriendsService] Added friend with id: " + EOSUtils.Obfuscate(targetUserId));
			// Queued before the broadcast, so listeners get a FriendData whose ProductUserId is
			// still null and should watch that property.
			QueueQueryingProductUserIdForUser(targetUserId);
			Broadcaster.Instance.Broadcast(new OnFriendAddedEvent(friendData));
		}
	}

	/// <summary>
	/// Only ids still in the dictionary are queued, so retries for friends removed meanwhile are
	/// dropped. The first id starts the 0.2 s batch coroutine and raises the pending count; later
	/// ids ride along.
	/// </summary>
	private void QueueQueryingProductUserIdForUser(EpicAccountId epicAccountId)
	{
		if (!_friendDataDict.ContainsKey(epicAccountId))
		{
			GDbg.DebugLogWarning("[EOSFriendsService] Failed to find friend");
			return;
		}
		epicAccountId.ToString(out var epicAccountIdString);
		_accountIdsToQueryPuidsFor.Add(epicAccountIdString);
		if (_queryPuidsAfterDelayCoroutine == null)
		{
			_queryPuidsAfterDelayCoroutine = Singleton<CoroutineRunner>.Instance.StartCoroutine(QueryProductUserIdsAfterDelayRoutine());
			_pendingQueryPuidsResponseCount.Value++;
		}
	}

	private void CheckToQueryProductUserIds()
	{
		if (_accountIdsToQueryPuidsFor.Count == 0)
		{
			GDbg.DebugLogWarning("[EOSFriendsService] CheckToQueryProductUserIds called with empty list");
			// Balances the increment made when this batch's coroutine started.
			_pendingQueryPuidsResponseCount.Value--;
			return;
		}
		GDbg.DebugLog("[EOSFriendsService] Querying ProductUserIds for " + _accountIdsToQueryPuidsFor.Count + " friends");
		// Copied and cleared before the request so ids queued while it is in flight start a new
		// batch. The array is also passed as client data so the callback knows which ids it
		// covered.
		Utf8String[] externalAccountIds = _accountIdsToQueryPuidsFor.ToArray();
		_accountIdsToQueryPuidsFor.Clear();
		QueryExternalAccountMappingsOptions queryExternalAccountMappingsOptions = new QueryExternalAccountMappingsOptions
		{
			AccountIdType = ExternalAccountType.Epic,
			LocalUserId = _localProductUserId,
			ExternalAccountIds = externalAccountIds
		};
		_connectInterface.QueryExternalAccountMappings(ref queryExternalAccountMappingsOptions, externalAccountIds, HandleQueryExternalAccountMappingsCompleted);
	}

	private void HandleQueryExternalAccountMappingsCompleted(ref QueryExternalAccountMappingsCallbackInfo callbackInfo)
	{
		if (!(callbackInfo.ClientData is Utf8String[] array))
		{
			GDbg.DebugLogError("[EOSFriendsService] QueryExternalAccountMappings returned ClientData which was null or not the expected type");
		}
		else if (callbackInfo.ResultCode != Result.Success)
		{
			GDbg.DebugLogWarning($"[EOSFriendsService] QueryExternalAccountMappings failed with result '{callbackInfo.ResultCode}' for {array.Length} users");
			CheckToQueueQueryProductUserIdRetries(array);
		}
		else
		{
			for (int i = 0; i < array.Length; i++)
			{
				Utf8String friendAccountId = array[i];
				RetrieveProductUserIdForFriend(friendAccountId);
			}
		}
		// Lowered on every path so that every response balances its increment, including failed
		// ones, and only after the ids are stored, so waiters in _TryGetFriendByProductUserId find them.
		_pendingQueryPuidsResponseCount.Value--;
	}

	/// <summary>
	/// Reads the mapping cached by the SDK after a successful batch; a null or invalid result is
	/// logged and not retried.
	/// </summary>
	private void RetrieveProductUserIdForFriend(Utf8String friendAccountId)
	{
		GetExternalAccountMappingsOptions getExternalAccountMappingsOptions = new GetExternalAccountMappingsOptions
		{
			AccountIdType = ExternalAccountType.Epic,
			LocalUserId = _localProductUserId,
			TargetExternalUserId = friendAccountId
		};
		ProductUserId externalAccountMapping = _connectInterface.GetExternalAccountMapping(ref getExternalAccountMappingsOptions);
		if (externalAccountMapping == null || !externalAccountMapping.IsValid())
		{
			GDbg.DebugLogWarning("[EOSFriendsService] Received invalid ProductUserId for accountId: " + EOSUtils.Obfuscate(friendAccountId));
			return;
		}
		EpicAccountId epicAccountId = EpicAccountId.FromString(friendAccountId);
		if (_friendDataDict.TryGetValue(epicAccountId, out var friendData))
		{
			friendData.SetProductUserId(externalAccountMapping);
		}
		else
		{
			GDbg.DebugLogWarning("[EOSFriendsService] Failed to find friend with accountId: " + EOSUtils.Obfuscate(epicAccountId));
		}
	}

	/// <summary>
	/// Each known friend's count is bumped; those with retries left are re-queued together after 10
	/// s, where they form a fresh batch. Example: counts 0 and 2 in one failed batch give one retry
	/// and one drop.
	/// </summary>
	private void CheckToQueueQueryProductUserIdRetries(Utf8String[] accountIdArray)
	{
		List<EpicAccountId> accountIdsToRetry = new List<EpicAccountId>(accountIdArray.Length);
		foreach (Utf8String externalAccountId in accountIdArray)
		{
			EpicAccountId epicAccountId = EpicAccountId.FromString(externalAccountId);
			if (_friendDataDict.TryGetValue(epicAccountId, out var friendData))
			{
				int remainingRetries = 2 - friendData.QueryProductUserIdFailCount;
				friendData.OnQueryProductUserIdFailed();
				if (remainingRetries > 0)
				{
					GDbg.DebugLog("[EOSFriendsService] Queuing QueryExternalAccountMapping retry for friend: " + $"{EOSUtils.Obfuscate(externalAccountId)}, remaining retries: {remainingRetries}");
					accountIdsToRetry.Add(epicAccountId);
				}
			}
			else
			{
				GDbg.DebugLogWarning("[EOSFriendsService] QueryExternalAccountMappings failed and we didn't find friend with accountId: " + EOSUtils.Obfuscate(externalAccountId));
			}
		}
		if (accountIdsToRetry.Count > 0)
		{
			Singleton<CoroutineRunner>.Instance.StartCoroutine(QueueQueryProductUserIdRetryRoutine(accountIdsToRetry));
		}
	}

	/// <summary>
	/// Only NotFriends to Friends and the reverse change the map; other transitions still reach the
	/// tracking call, which records nothing when both flags are false.
	/// </summary>
	private void HandleFriendsStatusUpdate(ref OnFriendsUpdateInfo friendUpdateInfo)
	{
		bool friendAdded = friendUpdateInfo.PreviousStatus == FriendsStatus.NotFriends && friendUpdateInfo.CurrentStatus == FriendsStatus.Friends;
		bool friendRemoved = friendUpdateInfo.PreviousStatus == FriendsStatus.Friends && friendUpdateInfo.CurrentStatus == FriendsStatus.NotFriends;
		EpicAccountId targetUserId = friendUpdateInfo.TargetUserId;
		if (friendAdded)
		{
			// A new friend goes through the user-info path, so it appears in the dictionary only
			// after that callback succeeds.
			QueryUserInfo(targetUserId);
		}
		else if (friendRemoved)
		{
			if (_friendDataDict.TryGetValue(targetUserId, out var friendData))
			{
				// Disposed before removal so its ProductUserId property is released along with the
				// entry.
				friendData.Dispose();
				_friendDataDict.Remove(targetUserId);
			}
			else
			{
				GDbg.DebugLogWarning("[EOSFriendsService] Received invalid ProductUserId for accountId: " + EOSUtils.Obfuscate(targetUserId));
			}
		}
		TrackFriendStatusUpdatedEvent(targetUserId, friendAdded, friendRemoved);
	}

	private IEnumerator RetryQueryFriendsAfterDelayRoutine()
	{
		yield return RetryQueryFriendsDelay;
		QueryFriends();
		_retryQueryFriendsCoroutine = null;
	}

	private IEnumerator RetryQueryUserInfoAfterDelayRoutine(EpicAccountId epicAccountId)
	{
		yield return RetryQueryUserInfoDelay;
		QueryUserInfo(epicAccountId);
	}

	/// <summary>
	/// The handle is cleared after the batch is sent, so the next queued id starts a new coroutine.
	/// </summary>
	private IEnumerator QueryProductUserIdsAfterDelayRoutine()
	{
		yield return BatchQueryProductUserIdsDelay;
		CheckToQueryProductUserIds();
		_queryPuidsAfterDelayCoroutine = null;
	}

	private IEnumerator QueueQueryProductUserIdRetryRoutine(List<EpicAccountId> epicAccountIdsToRetry)
	{
		yield return RetryQueryProductUserIdDelay;
		int i = 0;
		int count = epicAccountIdsToRetry.Count;
		while (i < count)
		{
			QueueQueryingProductUserIdForUser(epicAccountIdsToRetry[i]);
			i++;
		}
	}

	public int GetNumFriends()
	{
		return _friendDataDict.Count;
	}

	/// <summary>
	/// Returns a new list; the FriendData objects in it are the ones the service keeps updating.
	/// </summary>
	public List<FriendData> BuildFriendDataList()
	{
		return _friendDataDict.Values.ToList();
	}

	public bool TryGetFriendByEpicAccountId(EpicAccountId epicAccountId, out FriendData friendData)
	{
		return _friendDataDict.TryGetValue(epicAccountId, out friendData);
	}

	public IObservable<FriendData> TryGetFriendByProductUserId(ProductUserId productUserId)
	{
		return _TryGetFriendByProductUserId(productUserId);
	}

	/// <summary>
	/// Scans the map linearly. When nothing matches and batches are pending, it waits until the
	/// pending count drops to zero or 7 s pass; the timeout error is swallowed, then the lookup
	/// runs once more with waiting off and yields null if still unknown. Example: pending 1, the
	/// response stores the id and lowers the count to 0, so the second scan finds the friend.
	/// </summary>
	private IObservable<FriendData> _TryGetFriendByProductUserId(ProductUserId productUserId, bool waitForPendingPuids = true)
	{
		if (productUserId == null || !productUserId.IsValid())
		{
			GDbg.DebugLogWarning("[EOSFriendsService] Unable to check if known friend, null or invalid ProductUserId was provided: " + productUserId);
			// A null or invalid id yields a single null at once rather than an error.
			return Observable.Return<FriendData>(null);
		}
		foreach (FriendData friendData in _friendDataDict.Values)
		{
			if (friendData.ProductUserId.Value == productUserId)
			{
				return Observable.Return(friendData);
			}
		}
		if (waitForPendingPuids && _pendingQueryPuidsResponseCount.Value > 0)
		{
			return _pendingQueryPuidsResponseCount
				.TakeWhile((int count) => count > 0)
				.Timeout(WaitToFindFriendTimeout)
				.CatchIgnore((TimeoutException _) => { })
				.ContinueWith(Observable.Defer(() => _TryGetFriendByProductUserId(productUserId, waitForPendingPuids: false)));
		}
		return Observable.Return<FriendData>(null);
	}

	public IObservable<bool> IsKnownFriend(ProductUserId productUserId)
	{
		return TryGetFriendByProductUserId(productUserId).Select((FriendData friend) => friend != null);
	}

	/// <summary>
	/// Analytics only: adds record an accepted invite and a join, removals a deletion, each tagged
	/// "eos".
	/// </summary>
	private void TrackFriendStatusUpdatedEvent(EpicAccountId friendId, bool friendAdded, bool friendRemoved)
	{
		if (friendAdded)
		{
			FriendInviteAcceptedEvent.TrackEvent(_localEpicAccountId, friendId, "eos");
			FriendJoinEvent.TrackEvent(_localEpicAccountId, friendId, DateTime.UtcNow, "eos");
		}
		else if (friendRemoved)
		{
			FriendDeletedEvent.TrackEvent(_localEpicAccountId, friendId, DateTime.UtcNow, "eos");
		}
	}
}
