/*
 * Keeps two views of the signed-in user's EOS friends: every known friend keyed by Epic account
 * id, and the subset currently online, whose size is mirrored in OnlineFriendCount. Nothing is
 * built until a login-success event arrives. Initialise then subscribes to presence and
 * friends-list notifications, seeds the map from the friends service and asks each new entry to
 * check its online status. Presence changes re-run that check and move friends in or out of the
 * online list, broadcasting a status-change event each time. Removals from the friends list drop
 * the entry from both collections.
 */
using System;
using System.Collections.Generic;
using Epic.OnlineServices;
using Epic.OnlineServices.Friends;
using Epic.OnlineServices.Presence;
using Events;
using BrisaRa;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;

/// <summary>
/// A live list of friends that are currently online
/// </summary>
public class EOSOnlineFriends : Singleton<EOSOnlineFriends>
{
    /// <summary>
    /// Taken from the platform in Start and handed to every EOSFriendPresence created here, so all
    /// presence queries share one interface.
    /// </summary>
    private PresenceInterface _presenceInterface = null;
    private EpicAccountId _localEpicAccountId;
    private ProductUserId _localProductId;

    public List<EOSFriendPresence> OnlineFriends { get; private set; }
    public Dictionary<EpicAccountId, EOSFriendPresence> AllFriends { get; private set; }
    public int OnlineFriendCount { get; private set; }

    /// <summary>
    /// Set once Initialise has run from a login event; OnDestroy uses it to decide whether the
    /// invitations listener, which only Initialise registers, must be removed.
    /// </summary>
    private bool _loginSuccessful = false;
    /// <summary>
    /// Guards Initialise so a repeated login event neither adds a second set of EOS notifications
    /// nor rebuilds the friend list.
    /// </summary>
    private bool _initialised = false;

    void Start()
    {
        RegisterInstance(this);
        _presenceInterface = EOSManager.Instance.GetEOSPlatformInterface().GetPresenceInterface();
        // The collections are created before any handler is registered, so no handler can see them
        // as null.
        OnlineFriends = new List<EOSFriendPresence>();
        AllFriends = new Dictionary<EpicAccountId, EOSFriendPresence>();
        Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessful);
        Broadcaster.Instance.Register<OnToastInviteEvent>(OnToastInvite);
        Broadcaster.Instance.Register<EOSFriendsService.OnFriendAddedEvent>(OnFriendAddedEvent);
        Broadcaster.Instance.Register<OnEOSOverlayChangedEvent>(OnEOSOverlayChangedEvent);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Broadcaster.Instance.Deregister<LoginSuccessfulEvent>(OnLoginSuccessful);
        Broadcaster.Instance.Deregister<OnToastInviteEvent>(OnToastInvite);
        Broadcaster.Instance.Deregister<EOSFriendsService.OnFriendAddedEvent>(OnFriendAddedEvent);
        Broadcaster.Instance.Deregister<OnEOSOverlayChangedEvent>(OnEOSOverlayChangedEvent);

        if (_loginSuccessful)
        {
            Broadcaster.Instance.Deregister<EOSEvents.InvitationsUpdatedEvent>(UpdateInvitations);
        }
    }

    private void OnLoginSuccessful(LoginSuccessfulEvent evt)
    {
        Initialise();
        _loginSuccessful = true;
    }

    private void Initialise()
    {
        if (_initialised)
            return;

        AddNotifyOnPresenceChangedOptions presenceOptions = new AddNotifyOnPresenceChangedOptions ();
        // Presence changes for any user arrive in OnPresenceChanged, which filters out the local
        // user and unknown ids.
        _presenceInterface.AddNotifyOnPresenceChanged(ref presenceOptions, null, OnPresenceChanged);

        Broadcaster.Instance.Register<EOSEvents.InvitationsUpdatedEvent>(UpdateInvitations);

        AddNotifyFriendsUpdateOptions opts = new AddNotifyFriendsUpdateOptions();
        EOSManager.Instance.GetEOSFriendsInterface().AddNotifyFriendsUpdate(ref opts, null, HandleFriendsStatusUpdate);

        // The local ids are read before GenerateFriendList because each EOSFriendPresence is built
        // with the local Epic account id.
        _localEpicAccountId = EOSManager.Instance.GetLocalUserId();
        _localProductId = EOSManager.Instance.GetProductUserId();

        GenerateFriendList();
        _initialised = true;
    }

    private void UpdateInvitations(EOSEvents.InvitationsUpdatedEvent eventData)
    {
        // Only a non-empty invite list raises OnInvitationReceived; null or empty updates are
        // ignored.
        if (eventData != null && eventData.Invites != null && eventData.Invites.Count > 0)
        {
            Broadcaster.Instance.Broadcast(new OnInvitationReceived());
        }
    }

    private void GenerateFriendList()
    {
        var friendsList = EOSFriendsService.Instance.BuildFriendDataList();
        for (int i = 0; i < friendsList.Count; i++)
            CreateEOSFriendFromFriendData(friendsList[i]);
    }
    
    private void OnFriendAddedEvent(EOSFriendsService.OnFriendAddedEvent evt)
    {
        // Friends added before login are skipped here; GenerateFriendList picks them up when
        // Initialise runs.
        if (!_initialised)
            return;
        CreateEOSFriendFromFriendData(evt.FriendData);
    }

    private void CreateEOSFriendFromFriendData(EOSFriendsService.FriendData friendData)
    {
        var epicAccountId = friendData.EpicAccountId;
        // Duplicates are ignored, so a friend delivered both by the initial list and by an added
        // event is created once.
        if (AllFriends.ContainsKey(epicAccountId))
        {
            return;
        }

        var friend = new EOSFriendPresence(friendData.UserInfoData.DisplayNameSanitized, epicAccountId, _localEpicAccountId, friendData.ProductUserId, _presenceInterface);
        AllFriends.Add(epicAccountId, friend);
        // The status check reports back to AddOnlineFriend, which lists the friend only if it is
        // online; this path does not consult IsReadyForInvites.
        friend.CheckOnlineStatus(AddOnlineFriend);
    }

    private void AddOnlineFriend(EOSFriendPresence friend)
    {
        if (friend == null || !friend.IsOnline)
            return;
        OnlineFriends.Add(friend);
        UpdateOnlineFriendCount();
    }

    private void HandleFriendsStatusUpdate(ref OnFriendsUpdateInfo data)
    {
        var currentStatus = data.CurrentStatus;
        var previousStatus = data.PreviousStatus;
        var friendEpicAccountId = data.TargetUserId;
        // Only a transition from Friends to NotFriends is handled; every other status change is
        // ignored.
        if (currentStatus == FriendsStatus.NotFriends && previousStatus == FriendsStatus.Friends)
        {
            var friend = AllFriends[friendEpicAccountId];
            friend.IsFriend = false;
            OnlineFriends.Remove(friend);
            // Broadcast after IsFriend is cleared, so listeners such as the toast queue see the
            // friend as no longer a friend; the map entry is removed last.
            Broadcaster.Instance.Broadcast(new OnEOSFriendStatusChanged(friend));
            UpdateOnlineFriendCount();
            AllFriends.Remove(friendEpicAccountId);
        }
    }

    private void OnToastInvite(OnToastInviteEvent evt)
    {
        // The product user id string is cast to CrossPlatformMemberID; the null-conditional skips
        // the invite when no PartyStateManager exists.
        PartyStateManager.Instance?.SendCoreInviteToPlayer((CrossPlatformMemberID)evt.ProductUserID.ToString(), "toaster");
    }

    private void UpdateOnlineFriendCount()
    {
        OnlineFriendCount = OnlineFriends.Count;
    }

    #region PRESENCE_CALLBACK

    private void OnPresenceChanged(ref PresenceChangedCallbackInfo data)
    {
        var presenceEpicAccountId = data.PresenceUserId;
        if (presenceEpicAccountId == _localEpicAccountId)
        {
            return;
        }
        // Presence updates for users not in AllFriends are ignored.
        if (AllFriends.TryGetValue(presenceEpicAccountId, out EOSFriendPresence friend))
        {
            friend.CheckOnlineStatus(OnStatusCheckComplete);
        }
    }

    private void OnStatusCheckComplete(EOSFriendPresence friend)
    {
        if (friend == null)
            return;
        var isOnline = friend.IsOnline;
        var isInList = OnlineFriends.Contains(friend);
        var updated = false;
        // A friend joins the online list only when it is online, not already listed and ready for
        // invites, while going offline removes it whatever its invite flag. For example, an online
        // friend that is not ready leaves the list unchanged and nothing is broadcast.
        if (isOnline && !isInList && friend.IsReadyForInvites)
        {
            AddOnlineFriend(friend);
            updated = true;
        }
        else if (!isOnline && isInList)
        {
            OnlineFriends.Remove(friend);
            updated = true;
        }
        // The event and the count update happen only when the list actually changed.
        if (updated)
        {
            Broadcaster.Instance.Broadcast(new OnEOSFriendStatusChanged(friend));
            UpdateOnlineFriendCount();
        }
    }

    #endregion

    #region EOS_OVERLAY

    /// <summary>
    /// Called when the overlay is shown without exclusive input so that SetIsReadyForInviteInPresence can be called.
    /// </summary>
    private void OnEOSOverlayChangedEvent(OnEOSOverlayChangedEvent evt)
    {
        // Hidden or input-exclusive overlay states are ignored, and the handler stays registered
        // for the next change.
        if (!evt.isVisible || evt.isInputExclusive)
        {
            return;
        }

        // Deregistering first makes this a one-time action: the ready flag is published only on
        // the first qualifying overlay event.
        Broadcaster.Instance.Deregister<OnEOSOverlayChangedEvent>(OnEOSOverlayChangedEvent);
        SetIsReadyForInviteInPresence();
    }

    private void SetIsReadyForInviteInPresence()
    {
        // ModifyPresence receives a builder that adds the single data record and a completion
        // callback; a non-success result is only logged as a warning.
        EOSUtilities.ModifyPresence(_presenceInterface, presenceHandle =>
        {
            PresenceModificationSetDataOptions presenceModificationDataOptions = new PresenceModificationSetDataOptions
            {
                Records = new[]
                {
                    new DataRecord
                    {
                        Key = "IsReadyForInvite",
                        Value = "true"
                    }
                }
            };
            return presenceHandle.SetData(ref presenceModificationDataOptions);
        }, (ref SetPresenceCallbackInfo presenceData) =>
        {
            if (presenceData.ResultCode != Result.Success)
            {
                GDbg.DebugLogWarning($"[EOSOnlineFriends] SetIsReadyForInviteInPresence - failed to set presence with result {presenceData.ResultCode}. Reason: {presenceData.ClientData}");
            }
        });
    }

    #endregion
}

public struct OnEOSFriendStatusChanged : IEvent
{
    public EOSFriendPresence EOSFriend;

    public OnEOSFriendStatusChanged(EOSFriendPresence friend)
    {
        EOSFriend = friend;
    }
}
