/*
 * Holds one friend's identity and presence state. The constructor fixes the local and target
 * account ids used for presence queries. CheckOnlineStatus asks EOS for the friend's presence, and
 * its completion copies the cached presence to update Status and IsReadyForInvites before invoking
 * the stored callback once. InviteToParty sends a Core party invite through the party state
 * manager.
 */
using Epic.OnlineServices;
using Epic.OnlineServices.Presence;
using FG.Common;
using BrisaRa;
using System;
using UniRx;
using UnityEngine;

public class EOSFriendPresence
{
    public const string IsReadyForInviteRecordKey = "IsReadyForInvite";

    public string DisplayName { get; private set; }
    public EpicAccountId EpicAccountId { get; private set; }
    /// <summary>
    /// A reactive holder, so the product user id can be set or changed after construction.
    /// </summary>
    public ReactiveProperty<ProductUserId> ProductUserID { get; private set; }
    public Status Status { get; private set; }
    public bool IsReadyForInvites { get; private set; }

    public bool IsOnline
    {
        get
        {
            // Every status other than Offline counts as online, including away and do-not-disturb.
            return Status != Status.Offline;
        }
    }

    public bool IsFriend
    {
        get
        {
            return _isFriend;
        }
        set
        {
            _isFriend = value;
        }
    }

    /// <summary>
    /// Defaults to true, so a new entry counts as a friend until set otherwise.
    /// </summary>
    private bool _isFriend = true;

    private EpicAccountId _localAccountID;
    private Action<EOSFriendPresence> _onStatusCheckComplete;
    private PresenceInterface _presenceInterface;
    private QueryPresenceOptions _presenceOptions;

    // Create data containers
    public EOSFriendPresence(string friendDisplayName, EpicAccountId friendID, EpicAccountId localAccountID, ReactiveProperty<ProductUserId> productUserId, PresenceInterface presenceInterface = null)
    {
        DisplayName = friendDisplayName;
        EpicAccountId = friendID;
        ProductUserID = productUserId;
        _localAccountID = localAccountID;

        if (presenceInterface != null)
        {
            _presenceInterface = presenceInterface;
        }
        else
        {
            _presenceInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetEOSPlatformInterface().GetPresenceInterface();
        }

        _presenceOptions.LocalUserId = _localAccountID;
        _presenceOptions.TargetUserId = EpicAccountId;
    }

    // Start the check, assigning a callback
    public void CheckOnlineStatus(Action<EOSFriendPresence> onStatusCheckComplete)
    {
        // Only one callback is held; a second call before completion replaces the first.
        _onStatusCheckComplete = onStatusCheckComplete;
        _presenceInterface.QueryPresence(ref _presenceOptions, null, OnQueryPresenceComplete);
    }

    private void OnQueryPresenceComplete(ref QueryPresenceCallbackInfo data)
    {
        var copyOptions = new CopyPresenceOptions()
        {
            LocalUserId = _localAccountID,
            TargetUserId = EpicAccountId
        };

        // Only the copied data decides the outcome: with no presence data, Status and the pending
        // callback stay as they were.
        var copyResult = _presenceInterface.CopyPresence(ref copyOptions, out Info? presenceData);

        if (presenceData != null)
        {
            Status = presenceData.Value.Status;

            ReadDataRecords(presenceData.Value);

            _onStatusCheckComplete?.Invoke(this);
            _onStatusCheckComplete = null;
        }
    }

    private void ReadDataRecords(Info presenceData)
    {
        // Reset first, so having no records, being offline or lacking the key all leave it false.
        IsReadyForInvites = false;

        var records = presenceData.Records;
        if (records.IsNullOrEmpty()) return; // There are no records

        //Only read the data records if the user is online
        if (!IsOnline)
        {
            return;
        }

        for (int i = 0, len = records.Length; i < len; i++)
        {
            var record = records[i];
            // Only the key's presence matters; the record's value is not read.
            if (record.Key == IsReadyForInviteRecordKey)
            {
                IsReadyForInvites = true;
                return;
            }
        }
    }

    public void InviteToParty()
    {
        PartyStateManager.Instance?.SendCoreInviteToPlayer((CrossPlatformMemberID)ProductUserID.ToString(), "");
    }
}
