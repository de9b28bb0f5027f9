/*
 * Wraps the Epic Online Services lobby interface for a party system. Static helpers create, join,
 * leave, search and invite to lobbies, and they turn SDK callbacks into the program's own
 * delegates. LobbyInstance keeps a local picture of one lobby's ID, descriptor, members and
 * attribute values. Attribute writes go through that local cache first, and only changed values
 * are queued on a modification handle that the caller carries by ref across calls and sends once
 * with ApplyLobbyModification. Reads are served from the cache, fetch a missing key from EOS on
 * demand, and re-fetch every cached key after MarkDirty. Joins by invite or by ID both end in
 * ProcessJoinLobbyResult, which rebuilds a LobbyInstance from a freshly copied LobbyDetails
 * handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Epic.OnlineServices;
using Epic.OnlineServices.Lobby;
using PlayEveryWare.EpicOnlineServices;
using FG.Common;
using Object = UnityEngine.Object;

using Attribute = Epic.OnlineServices.Lobby.Attribute;
using Debug = UnityEngine.Debug;
using CreatePartySource = FG.Common.PartyService.CreatePartySource;
using LeaveReason = FG.Common.PartyService.LeaveReason;
#region Fall Guys

public static class EOSLobby
{
    /// <summary>
    /// inviteId is the invite being accepted, or null when the join came from JoinLobbyById;
    /// lobbyInstance is null whenever result is not Success.
    /// </summary>
    public delegate void JoinLobbyCallback(Result result, LobbyInstance lobbyInstance, string inviteId);

    /// <summary>
    /// reason is handed back unchanged from the LeaveLobby call; result is the SDK's leave result,
    /// or (Result)int.MaxValue when LeaveLobby's own checks failed.
    /// </summary>
    public delegate void LobbyLeftCallback(LeaveReason reason, Result result);
    
    /// <summary>
    /// One member's local record: its ID plus a cache of its attribute values, filled by
    /// UpdateMemberAttribute, by on-demand reads and by ForceGetAttributes.
    /// </summary>
    public class LobbyMember
    {
        public EOSLobbyMemberId MemberId;

        // The current values of all attributes for this member.
        public SortedDictionary<string, AttributeDataValue> Attributes = new();

        public LobbyMember(ProductUserId productUserId)
        {
            // Member lookups in LobbyInstance compare MemberId.ProductUserId against the ids
            // passed to them.
            MemberId = new EOSLobbyMemberId(productUserId);
        }
    }

    /// <summary>
    /// Local model of one lobby. LobbyID is empty until the instance is built from a create or join
    /// result, and IsValid only tests that it is set. Members and the lobby attribute cache start
    /// empty, not null.
    /// </summary>
    public class LobbyInstance
    {
        /// <summary>
        /// Ownership is stored as the descriptor's CurrentUser, so Owner, SetOwner and IsOwner all
        /// need Descriptor to be set. For a joined lobby CreateLobbyInstance puts the lobby's owner
        /// there; for a created lobby it is the creating user.
        /// </summary>
        public EOSLobbyMemberId Owner => Descriptor.CurrentUser;
        public bool IsValid => string.IsNullOrEmpty(LobbyID) == false;
        public void SetOwner(EOSLobbyMemberId id) => Descriptor.CurrentUser = id;
        public bool HasMembers => Members != null && Members.Count > 0;

        // The current attributes of the lobby object/instance that may not have been synced with EOS.
        private SortedDictionary<string, AttributeDataValue> _attributes;

        // An instance of the lobby descriptor, this identifies the settings this lobby instance was created with.
        public LobbyDescriptor Descriptor;

        // Tracks whether the attributes of this lobby have been changed recently and doesn't reflect the state on EOS.
        // This controls when a full attribute re-sync will need to be performed since it makes a ton of API calls to 
        // retrieve each attribute. Since the "current" values of the attributes are tracked in _attributes and no other
        // party members will change the values of the attributes, this should remain false until the user performs an
        // action like rejoining from an invite or from the text lobby list.
        // Upon accepting an invite via the invite list button, the party member count will be stale, but the lobby
        // attributes/matchmaking state should remain the same.
        private bool _dirty = false;

        // Information about this lobby.
        public bool Joinable = true;
        public string LobbyID = "";
        /// <summary>
        /// Members are filled by CreateLobbyInstance and AddMember; only this class can replace the
        /// list itself.
        /// </summary>
        public List<LobbyMember> Members { get; private set; } = null;

        public LobbyInstance()
        {
            Members = new List<LobbyMember>();
            _attributes = new SortedDictionary<string, AttributeDataValue>();
        }

        #region Owner Management

        /// <summary>
        /// With no owner known, a null or invalid id counts as the owner. Otherwise the id is
        /// compared with the owner's product user id.
        /// </summary>
        public bool IsOwner(ProductUserId id)
        {
            if (Owner == null)
            {   
                return id == null || id.IsValid() == false;
            }
            return id == Owner.ProductUserId;
        }

        /// <summary>
        /// Same rule for cross-platform IDs: with no owner, only CrossPlatformMemberID.Unknown
        /// matches.
        /// </summary>
        public bool IsOwner(CrossPlatformMemberID id)
        {
            if (Owner == null)
            {
                return id == CrossPlatformMemberID.Unknown;
            }
            return id == Owner.CrossPlatformMemberId;
        }

        #endregion

        #region Member Basic Accessors

        public void AddMember(LobbyMember member)
        {
            Members.Add(member);
        }

        public bool RemoveMember(LobbyMember member)
        {
            return Members.Remove(member);
        }

        /// <summary>
        /// Removes the first member whose product user id equals targetUserId. Returning right
        /// after the removal keeps the loop from indexing past the shortened list. Returns false
        /// when nothing matches, including on an empty list.
        /// </summary>
        public bool RemoveMember(ProductUserId targetUserId)
        {

            for(int i = 0, len = Members.Count; i < len; ++i)
            {
                var member = Members[i];
                if (member.MemberId.ProductUserId == targetUserId)
                {
                    return RemoveMember(member);
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the member whose MemberId equals Owner. Descriptor.CurrentUser is left as is, so
        /// Owner still reports the removed member until SetOwner is called.
        /// </summary>
        public bool RemoveOwner()
        {
            for(int i = 0, len = Members.Count; i < len; ++i)
            {
                var member = Members[i];
                if (member.MemberId == Owner)
                {
                    return RemoveMember(member);
                }
            }

            return false;
        }

        #endregion

        #region Attribute Management

// Lobby Attribute Methods

        public bool UpdateLobbyAttribute(AttributeData attribute)
        {
            // Writes an attribute into the lobby cache and reports whether it changed. A key seen
            // for the first time is added and counts as a change. An existing key is overwritten
            // only when AreAttributeValuesEqual says the values differ, which lets SetLobbyData
            // skip sending unchanged values.
            if (_attributes.TryGetValue(attribute.Key, out AttributeDataValue currentAttribute))
            {
                var hasChanged = !AreAttributeValuesEqual(attribute.Value, currentAttribute);
                if (hasChanged)
                {
                    _attributes[attribute.Key] = attribute.Value;
                }
                return hasChanged;
            }

            _attributes.Add(attribute.Key, attribute.Value);
            return true;
        }

        public bool UpdateMemberAttribute(AttributeData attribute, ProductUserId userID)
        {
            // Only members already in Members can hold attributes. For an unknown user nothing is
            // cached, and the false result tells SetLobbyMemberData to queue nothing.
            var member = Members.Find(m => m.MemberId.ProductUserId == userID);
            if (member == null)
            {
                return false;
            }
            
            if (member.Attributes.TryGetValue(attribute.Key, out AttributeDataValue currentData))
            {
                if (AreAttributeValuesEqual(currentData, attribute.Value))
                {
                    return false;
                }
                member.Attributes[attribute.Key] = attribute.Value;
                return true;
            }
            member.Attributes.Add(attribute.Key, attribute.Value);
            return true;
        }

        /// <summary>
        /// After MarkDirty, every cached key is first re-fetched from EOS. Then the cache answers
        /// if it has the key; otherwise the value is fetched from EOS and cached, so later reads of
        /// that key make no API call. Returns null when EOS has no such attribute or the lobby
        /// details cannot be copied.
        /// </summary>
        public AttributeDataValue? GetLobbyAttribute(LobbyInterface lobbyInterface, string key)
        {
            if (_dirty)
            {
                ForceGetAttributes(lobbyInterface);
                _dirty = false;
            }

            if (_attributes.TryGetValue(key, out AttributeDataValue value))
            {
                return value;
            }

            var data = GetLatestLobbyAttributeFromEOS(lobbyInterface, key);
            if (data.HasValue == false)
            {
                return null;
            }
            
            // Only the value part of the returned AttributeData is stored, under the requested
            // key.
            _attributes.Add(key, data.Value.Value);
            return data.Value.Value;
        }

        public AttributeDataValue? GetMemberAttribute(LobbyInterface lobbyInterface, ProductUserId userId, string key)
        {
            return GetMemberAttribute(lobbyInterface, key, m => m.MemberId.ProductUserId == userId);
        }

        public AttributeDataValue? GetMemberAttribute(LobbyInterface lobbyInterface, CrossPlatformMemberID memberId, string key)
        {
            return GetMemberAttribute(lobbyInterface, key, m =>  m.MemberId.CrossPlatformMemberId == memberId);
        }

        /// <summary>
        /// Shared lookup for both member ID kinds. It runs the same dirty re-sync as the lobby
        /// read, then checks the member's cache, then falls back to an EOS fetch that is cached on
        /// success. Returns null without contacting EOS when no member matches the predicate.
        /// </summary>
        private AttributeDataValue? GetMemberAttribute(LobbyInterface lobbyInterface, string key, Predicate<LobbyMember> predicate)
        {
            if (_dirty)
            {
                // Sync/update any attribute.
                ForceGetAttributes(lobbyInterface);
                _dirty = false;
            }

            var member = Members.Find(predicate);
            if (member == null)
            {
                return null;
            }
            
            if (member.Attributes.TryGetValue(key, out AttributeDataValue value))
            {
                return value;
            }

            var data = GetLatestMemberAttributeFromEOS(lobbyInterface, member.MemberId.ProductUserId, key);
            if (data.HasValue == false)
            {
                return null;
            }
            
            member.Attributes.Add(key, data.Value);
            return data.Value;
        }
        
        /// <summary>
        /// Copies a fresh LobbyDetails handle for this lobby as the local user and reads one
        /// attribute by key. Once the handle is obtained, it is released on both the success and
        /// failure paths. Returns the whole AttributeData, or null if either copy fails.
        /// </summary>
        private AttributeData? GetLatestLobbyAttributeFromEOS(LobbyInterface lobbyInterface, string key)
        {
            var copyOptions = new CopyLobbyDetailsHandleOptions { LobbyId = LobbyID, LocalUserId = EOSManager.Instance.GetProductUserId() };
            Result result = lobbyInterface.CopyLobbyDetailsHandle( ref copyOptions, out LobbyDetails lobbyDetails);
            if (result != Result.Success)
            {
                return null;
            }

            var copyAttributeOptions = new LobbyDetailsCopyAttributeByKeyOptions { AttrKey = key };
            result = lobbyDetails.CopyAttributeByKey( ref copyAttributeOptions, out Attribute? attribute);
            if (result != Result.Success)
            {
                lobbyDetails.Release();
                return null;
            }
            
            lobbyDetails.Release();
            return attribute?.Data;
        }
        
        /// <summary>
        /// Same steps as the lobby version, but reads userID's member attribute and returns only
        /// its value.
        /// </summary>
        private AttributeDataValue? GetLatestMemberAttributeFromEOS(LobbyInterface lobbyInterface, ProductUserId userID, string key)
        {
            var copyOptions = new CopyLobbyDetailsHandleOptions { LobbyId = LobbyID, LocalUserId = EOSManager.Instance.GetProductUserId() };
            Result result = lobbyInterface.CopyLobbyDetailsHandle( ref copyOptions, out LobbyDetails lobbyDetails);
            if (result != Result.Success)
            {
                return null;
            }

            var copyAttributeOptions = new LobbyDetailsCopyMemberAttributeByKeyOptions { AttrKey = key, TargetUserId = userID };
            result = lobbyDetails.CopyMemberAttributeByKey( ref copyAttributeOptions, out Attribute? attribute);
            if (result != Result.Success)
            {
                lobbyDetails.Release();
                return null;
            }
            
            lobbyDetails.Release();
            return attribute?.Data?.Value;
        }
        
        /// <summary>
        /// Only sets the flag. The re-fetch runs lazily inside the next GetLobbyAttribute or
        /// GetMemberAttribute call.
        /// </summary>
        public void MarkDirty()
        {
            _dirty = true;
        }
        
        /// <summary>
        /// Refreshes only keys that are already cached, with one EOS call per key. Keys that EOS no
        /// longer returns are dropped: a member holding A and B whose B fetch fails ends up with
        /// only A. The same happens to lobby keys.
        /// </summary>
        private void ForceGetAttributes(LobbyInterface lobbyInterface)
        {
            foreach (var member in Members)
            {
                var userId = member.MemberId.ProductUserId;
                var newAttributes = new SortedDictionary<string, AttributeDataValue>();

                foreach (var attr in member.Attributes)
                {
                    var data = GetLatestMemberAttributeFromEOS(lobbyInterface, userId, attr.Key);
                    if (data.HasValue)
                    {
                        newAttributes.Add(attr.Key, data.Value);
                    }
                }

                // The dictionary is replaced after the inner loop because adding to
                // member.Attributes while enumerating it would throw.
                member.Attributes = newAttributes;   
            }

            var lobbyAttributes = new SortedDictionary<string, AttributeDataValue>();
            foreach (var attr in _attributes)
            {
                var attribute = GetLatestLobbyAttributeFromEOS(lobbyInterface, attr.Key);
                if (attribute.HasValue)
                {
                    lobbyAttributes.Add(attr.Key, attribute.Value.Value);
                }
            }
            
            _attributes = lobbyAttributes;
        }
        
        /// <summary>
        /// Compares through the accessor chosen by newValue.ValueType, so the stored value is read
        /// as that same type. Booleans, integers and strings use ==.
        /// </summary>
        public static bool AreAttributeValuesEqual(AttributeDataValue currentValue, AttributeDataValue newValue)
        {
            switch (newValue.ValueType)
            {
                case AttributeType.Boolean:
                   return newValue.AsBool == currentValue.AsBool;
                case AttributeType.Double:
                {
                    if (newValue.AsDouble == null || currentValue.AsDouble == null)
                    {
                        return newValue.AsDouble == currentValue.AsDouble;
                    }
                    // The tolerance is 0.001 percent of the stored value. With 1000 stored,
                    // epsilon is 0.01, so 1000.005 is equal and 1000.02 is not. With 0 stored,
                    // epsilon is 0 and only an exact match is equal. A null double equals only
                    // another null.
                    var epsilon = Math.Abs(currentValue.AsDouble.Value * 0.00001);
                    return Math.Abs((currentValue.AsDouble.Value) - newValue.AsDouble.Value) <= epsilon;
                }
                case AttributeType.Int64:
                    return newValue.AsInt64 == currentValue.AsInt64;
                case AttributeType.String:
                   return newValue.AsUtf8 == currentValue.AsUtf8;
            }

            // Any other type logs and returns false, which both update methods treat as a change
            // and overwrite.
            Debug.LogError("[EOSLobby] HasAttributeValueChanged: unexpected ValueType: " + newValue.ValueType);
            return false;
        }

        #endregion
    }
    

    /// <summary>
    /// Settings a lobby is created with. CurrentUser also serves as the lobby owner through
    /// LobbyInstance.Owner, and MaxPlayers is the limit SetLobbyJoinable compares the member count
    /// against.
    /// </summary>
    public class LobbyDescriptor
    {
        public EOSLobbyMemberId CurrentUser;
        public bool PresenceEnabled;
        public LobbyPermissionLevel PermissionLevel;
        public uint MaxPlayers;
        public bool AllowInvites;
        public bool EnableJoinById;
        public bool EnableRtc;
    }

    /// <summary>
    /// Pairs an invite id with the LobbyDetails handle copied for it. The handle is released after
    /// a successful join in ProcessJoinLobbyResult or a successful rejection in RejectInvite.
    /// </summary>
    public class LobbyInvite
    {
        public string InviteID;
        public LobbyDetails Details;
    }

    // Just a helper function to wrap up all of the calls to setup a lobby
    public static void CreateLobby(LobbyInterface lobbyInterface, LobbyDescriptor desc, string bucketId, EOSPartyPlatformService.OnLobbyCreatedCallback lobbyCreatedCallback, CreatePartySource source)
    {
        // Both checks report (Result)int.MaxValue and a null instance through the callback instead
        // of an SDK code, and skip the SDK call.
        if (desc.CurrentUser.IsValid() == false)
        {
            Debug.LogError("[EOSLobby] CreateLobby: player invalid");
            lobbyCreatedCallback?.Invoke((Result)int.MaxValue, null, source);
            return;
        }

        if (lobbyInterface == null)
        {
            Debug.LogError("[EOSLobby] CreateLobby: lobby interface invalid");
            lobbyCreatedCallback?.Invoke((Result)int.MaxValue, null, source);
            return;
        }

        var options = new CreateLobbyOptions
        {
            LocalUserId = desc.CurrentUser.ProductUserId,
            BucketId = bucketId,
            MaxLobbyMembers = desc.MaxPlayers,
            PermissionLevel = desc.PermissionLevel,
            PresenceEnabled = desc.PresenceEnabled,
            AllowInvites = desc.AllowInvites,
            EnableJoinById = desc.EnableJoinById,
            EnableRTCRoom = desc.EnableRtc
        };

        // The instance is built only on success, with the SDK-assigned lobby id and the very
        // descriptor object the caller passed. Later changes, such as SetPartyMaxSize updating
        // MaxPlayers, are therefore seen through desc too. Members start empty here.
        lobbyInterface.CreateLobby(ref options, null, 
            (ref CreateLobbyCallbackInfo cb) =>  
            {
                LobbyInstance instance = null;
                if (cb.ResultCode == Result.Success)
                {
                    instance = new LobbyInstance
                    {
                        LobbyID = cb.LobbyId,
                        Descriptor = desc,
                    };
                }
                lobbyCreatedCallback?.Invoke(cb.ResultCode, instance, source);
            });
    }

    public static void LeaveLobby(LobbyInterface lobbyInterface, LobbyInstance instance, ProductUserId user, LeaveReason reason, LobbyLeftCallback callback)
    {
        // Both checks report (Result)int.MaxValue with the caller's reason and skip the SDK call.
        if (instance.Owner.IsValid() == false)
        {
            Debug.LogError("[EOSLobby] LeaveLobby: lobby instance owner invalid");
            callback?.Invoke(reason, (Result)int.MaxValue);
            return;
        }

        if (user.IsValid() == false)
        {
            Debug.LogError("[EOSLobby] LeaveLobby: lobby user invalid");
            callback?.Invoke(reason, (Result)int.MaxValue);
            return;
        }

        var options = new LeaveLobbyOptions
        {
            LobbyId = instance.LobbyID,
            LocalUserId = user
        };

        lobbyInterface.LeaveLobby(ref options, null, (ref LeaveLobbyCallbackInfo cb) => { callback?.Invoke(reason, cb.ResultCode); });
    }
    public static void SendInvite(LobbyInterface lobbyInterface, LobbyInstance instance, ulong uiEventId, ProductUserId senderID, ProductUserId targetID, Action<Result, ulong, ProductUserId> invitationSentCallback)
    {
        var options = new SendInviteOptions
        {
            LobbyId = instance.LobbyID,
            LocalUserId = senderID,
            TargetUserId = targetID
        };

        // uiEventId and targetID are captured and handed back with the result so the caller can
        // match each completion to its request.
        lobbyInterface.SendInvite(ref options, null, (ref SendInviteCallbackInfo cb) =>
        {
            invitationSentCallback?.Invoke(cb.ResultCode, uiEventId, targetID);
        });
    }

// Lobby Attribute Methods

    public static void SetLobbyMaxPlayers(LobbyInterface lobbyInterface, string lobbyID, uint size)
    {
        // Builds a modification handle as the local user, sets the new member limit and sends it
        // with no completion callback. The caller learns nothing of the outcome, and
        // Descriptor.MaxPlayers is not changed. SetPartyMaxSize is the variant that reports the
        // result and updates the descriptor.
        var options = new UpdateLobbyModificationOptions
        {
            LobbyId = lobbyID,
            LocalUserId = EOSManager.Instance.GetProductUserId()
        };

        var result = lobbyInterface.UpdateLobbyModification(ref options, out var lobbyModificationHandle);
        if (result != Result.Success)
        {
            Debug.LogWarning($"[EOSLobby] SetLobbyMaxPlayers: Failed to create a lobby modification handle - Res {result}");
            return;
        }

        var lobbyMaxMembersOptions = new LobbyModificationSetMaxMembersOptions
        {
            MaxMembers = size
        };
        lobbyModificationHandle.SetMaxMembers(ref lobbyMaxMembersOptions);

        var updateOptions = new UpdateLobbyOptions
        {
            LobbyModificationHandle = lobbyModificationHandle
        };

        lobbyInterface.UpdateLobby(ref updateOptions, null, null);
    }

    /// <summary>
    /// Only the local Joinable flag changes; no EOS call is made. Setting the flag to the value it
    /// already has is NoChange. Opening a full lobby is also NoChange: 4 members with MaxPlayers 4
    /// gives NoChange. Returns true only when the flag flipped, and the callback, if given,
    /// receives the flag's resulting value on every path.
    /// </summary>
    public static bool SetLobbyJoinable(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, bool joinable, Action<Result, bool> onSetLobbyJoinable)
    {
        if (lobbyInstance.IsValid == false)
        {
            Debug.LogError("[EOSLobby] SetLobbyJoinable: lobby instance invalid");
            onSetLobbyJoinable?.Invoke((Result)int.MaxValue, lobbyInstance.Joinable);
            return false;
        }

        if ((joinable && lobbyInstance.Members.Count >= lobbyInstance.Descriptor.MaxPlayers) || lobbyInstance.Joinable == joinable)
        {
            onSetLobbyJoinable?.Invoke(Result.NoChange, lobbyInstance.Joinable);
            return false;
        }

        lobbyInstance.Joinable = joinable;
        onSetLobbyJoinable?.Invoke(Result.Success, lobbyInstance.Joinable);
        return true;
    }

    /// <summary>
    /// Queues one lobby attribute on a handle shared across calls via cachedLobbyMod. The first
    /// call with a null reference creates the handle and stores it in the caller's variable, and
    /// later calls add to that same handle. Nothing reaches EOS until ApplyLobbyModification sends
    /// it.
    /// </summary>
    public static void SetLobbyData(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, ProductUserId user, AttributeData attributeData, LobbyAttributeVisibility visibility, ref EOSCachedLobbyModifications cachedLobbyMod)
    {
        if (lobbyInstance.IsValid == false)
        {
            Debug.LogError("[EOSLobby] SetLobbyData: lobby instance invalid");
            return;
        }

        if (user.IsValid() == false)
        {
            Debug.LogError("[EOSLobby] SetLobbyData: user invalid");
            return;
        }

        // The local cache is updated before anything is queued. An unchanged value returns here
        // without creating a handle. If creating the handle then fails, the cache still holds the
        // new value.
        if (lobbyInstance.UpdateLobbyAttribute(attributeData) == false)
        {
            return;
        }

        var updateLobbyModificationOptions = new UpdateLobbyModificationOptions { LobbyId = lobbyInstance.LobbyID, LocalUserId = user };

        if (cachedLobbyMod == null)
        {
            var result = lobbyInterface.UpdateLobbyModification(ref updateLobbyModificationOptions, out LobbyModification lobbyModification);
            if (result != Result.Success)
            {
                Debug.LogWarning($"[EOSLobby] SetLobbyData: Failed to create a lobby modification handle - Res {result}");
                return;
            }

            cachedLobbyMod = new EOSCachedLobbyModifications(lobbyModification);
        }

        var lobbyAttribOptions = new LobbyModificationAddAttributeOptions
        {
            Attribute = attributeData,
            Visibility = visibility
        };

        var attributeResult = cachedLobbyMod.LobbyModification.AddAttribute(ref lobbyAttribOptions);

        if (attributeResult != Result.Success)
        {
            Debug.LogWarning($"[EOSLobby] SetLobbyData: Failed to add lobby attribute - Res {attributeResult}");
        }
    }

    /// <summary>
    /// Unlike the batched setters, this builds and sends its own handle. Descriptor.MaxPlayers
    /// changes only when EOS reports success, and each failure path passes its SDK result to the
    /// callback.
    /// </summary>
    public static void SetPartyMaxSize(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, ProductUserId user, uint newSize, Action<Result> updatedLobbyAttributeCallback)
    {
        var updateLobbyModificationOptions = new UpdateLobbyModificationOptions
        {
            LobbyId = lobbyInstance.LobbyID,
            LocalUserId = user
        };

        var result = lobbyInterface.UpdateLobbyModification(ref updateLobbyModificationOptions, out LobbyModification lobbyModification);
        if (result != Result.Success)
        {
            Debug.LogWarning($"[EOSLobby] SetPartyMaxSize: Failed to create a lobby modification handle - Res {result}");
            updatedLobbyAttributeCallback?.Invoke(result);
            return;
        }

        var maxMembersOptions = new LobbyModificationSetMaxMembersOptions
        {
            MaxMembers = newSize
        };

        var maxMemberResult = lobbyModification.SetMaxMembers(ref maxMembersOptions);
        if (maxMemberResult != Result.Success)
        {
            Debug.LogWarning($"[EOSLobby] SetPartyMaxSize: Failed to change max party size - Res {maxMemberResult}");
            updatedLobbyAttributeCallback?.Invoke(maxMemberResult);
            return;
        }

        var updateLobbyOptions = new UpdateLobbyOptions { LobbyModificationHandle = lobbyModification };
        lobbyInterface.UpdateLobby(ref updateLobbyOptions, null, (ref UpdateLobbyCallbackInfo cb) =>
        {
            if (cb.ResultCode == Result.Success)
            {
                lobbyInstance.Descriptor.MaxPlayers = newSize;
            }
            updatedLobbyAttributeCallback?.Invoke(cb.ResultCode);
        });
    }

    /// <summary>
    /// Pass-through: the SDK callback goes straight to KickMember, and Members is not changed here.
    /// </summary>
    public static void KickUser(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, ProductUserId user, ProductUserId userToKick, OnKickMemberCallback onKickMemberCallback)
    {
        var options = new KickMemberOptions
        {
            LobbyId = lobbyInstance.LobbyID,
            LocalUserId = user,
            TargetUserId = userToKick
        };

        lobbyInterface.KickMember(ref options, null, onKickMemberCallback);
    }

    /// <summary>
    /// Member counterpart of SetLobbyData. It uses the same batching through cachedLobbyMod, checks
    /// the cache entry of user's own member record, and adds the attribute with public visibility.
    /// </summary>
    public static void SetLobbyMemberData(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, ProductUserId user, AttributeData attributeData, ref EOSCachedLobbyModifications cachedLobbyMod)
    {
        if (lobbyInstance.IsValid == false)
        {
            Debug.LogError("[EOSLobby] SetLobbyMemberData: lobby instance invalid");
            return;
        }

        if (user.IsValid() == false)
        {
            Debug.LogError("[EOSLobby] SetLobbyMemberData: user invalid");
            return;
        }

        // Returns false both when the value is unchanged and when user is not in Members; either
        // way nothing is queued.
        if (lobbyInstance.UpdateMemberAttribute(attributeData, user) == false)
        {
            return;
        }
        
        var updateLobbyModificationOptions = new UpdateLobbyModificationOptions { LobbyId = lobbyInstance.LobbyID, LocalUserId = user };

        if (cachedLobbyMod == null)
        {
            var result = lobbyInterface.UpdateLobbyModification(ref updateLobbyModificationOptions, out LobbyModification lobbyModification);
            if (result != Result.Success)
            {
                Debug.LogWarning($"[EOSLobby] SetLobbyMemberData: Failed to create a lobby modification handle - Res {result}");
                return;
            }

            cachedLobbyMod = new EOSCachedLobbyModifications(lobbyModification);
        }

        var lobbyAttribOptions = new LobbyModificationAddMemberAttributeOptions
        {
            Attribute = attributeData,
            Visibility = LobbyAttributeVisibility.Public
        };

        var attributeResult = cachedLobbyMod.LobbyModification.AddMemberAttribute(ref lobbyAttribOptions);

        if (attributeResult != Result.Success)
        {
            Debug.LogWarning($"[EOSLobby] SetLobbyMemberData: Failed to add member attribute - Res {attributeResult}");
        }
    }

    /// <summary>
    /// Sends every attribute queued on the cached handle in one UpdateLobby call. cachedLobbyMod
    /// must be non-null, so an earlier SetLobbyData or SetLobbyMemberData call must have created
    /// the handle.
    /// </summary>
    public static void ApplyLobbyModification(LobbyInterface lobbyInterface, Action<Result> updatedAttributeCallback, EOSCachedLobbyModifications cachedLobbyMod)
    {
        var updateLobbyOptions = new UpdateLobbyOptions { LobbyModificationHandle = cachedLobbyMod.LobbyModification };
        lobbyInterface.UpdateLobby(ref updateLobbyOptions, null, (ref UpdateLobbyCallbackInfo cb) => { updatedAttributeCallback?.Invoke(cb.ResultCode); });
    }

    /// <summary>
    /// Enables callbacks for received lobby data updates.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableLobbyDataReceivedNotifications(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, OnLobbyUpdateReceivedCallback onLobbyDataUpdateReceivedCallback)
    {
        var options = new AddNotifyLobbyUpdateReceivedOptions();

        return lobbyInterface.AddNotifyLobbyUpdateReceived(ref options, null, onLobbyDataUpdateReceivedCallback);
    }
    /// <summary>
    /// Disables callbacks for received lobby data updates.
    /// </summary>
    public static void DisableLobbyDataReceivedNotifications(LobbyInterface lobbyInterface, ulong onLobbyDataUpdateReceivedCallbackID)
    {
        lobbyInterface.RemoveNotifyLobbyUpdateReceived(onLobbyDataUpdateReceivedCallbackID);
    }

    /// <summary>
    /// Enables callbacks for received lobby member updates.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableMemberDataReceivedNotifications(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, OnLobbyMemberUpdateReceivedCallback onLobbyMemberUpdateReceivedCallback)
    {
        var options = new AddNotifyLobbyMemberUpdateReceivedOptions();

        return lobbyInterface.AddNotifyLobbyMemberUpdateReceived(ref options, null, onLobbyMemberUpdateReceivedCallback);
    }
    /// <summary>
    /// Disables callbacks for received lobby member updates.
    /// </summary>
    public static void DisableMemberDataReceivedNotifications(LobbyInterface lobbyInterface, ulong onLobbyMemberUpdateReceivedCallbackID)
    {
        lobbyInterface.RemoveNotifyLobbyMemberUpdateReceived(onLobbyMemberUpdateReceivedCallbackID);
    }

    /// <summary>
    /// Enables callbacks for received lobby member status updates.
    /// A lobby member status does not change in the lobby details, including when a player leaves with applicable reasons: Disconnected, Kicked, Closed.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableMemberStatusReceivedNotifications(LobbyInterface lobbyInterface, LobbyInstance lobbyInstance, OnLobbyMemberStatusReceivedCallback onLobbyMemberStatusReceivedCallback)
    {
        var options = new AddNotifyLobbyMemberStatusReceivedOptions();

        return lobbyInterface.AddNotifyLobbyMemberStatusReceived(ref options, null, onLobbyMemberStatusReceivedCallback);
    }
    /// <summary>
    /// Disables callbacks for received lobby member status updates.
    /// </summary>
    public static void DisableMemberStatusReceivedNotifications(LobbyInterface lobbyInterface, ulong onLobbyMemberStatusReceivedCallbackID)
    {
        lobbyInterface.RemoveNotifyLobbyMemberStatusReceived(onLobbyMemberStatusReceivedCallbackID);
    }

    /// <summary>
    /// Subscribe notifications for LobbyInviteReceived callback.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableInvitationNotifications(LobbyInterface lobbyInterface, OnLobbyInviteReceivedCallback onLobbyInviteReceivedCallback)
    {
        var options = new AddNotifyLobbyInviteReceivedOptions();
        
        return lobbyInterface.AddNotifyLobbyInviteReceived(ref options, null, onLobbyInviteReceivedCallback);
    }
    /// <summary>
    /// Disables subscription for LobbyInviteReceived callback.
    /// </summary>
    public static void DisableInvitationNotifications(LobbyInterface lobbyInterface, ulong inviteCallbackID)
    {
        lobbyInterface.RemoveNotifyLobbyInviteReceived(inviteCallbackID);
    }

    /// <summary>
    /// Subscribe notifications for LobbyInviteAccepted callback.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableInvitationAcceptedNotifications(LobbyInterface lobbyInterface, OnLobbyInviteAcceptedCallback onLobbyInviteAcceptedCallback)
    {
        var options = new AddNotifyLobbyInviteAcceptedOptions();
        
        return lobbyInterface.AddNotifyLobbyInviteAccepted(ref options, null, onLobbyInviteAcceptedCallback);
    }
    /// <summary>
    /// Disables subscription for LobbyInviteAccepted callback.
    /// </summary>
    public static void DisableInvitationAcceptedNotifications(LobbyInterface lobbyInterface, ulong inviteAcceptedCallbackID)
    {
        lobbyInterface.RemoveNotifyLobbyInviteAccepted(inviteAcceptedCallbackID);
    }

    /// <summary>
    /// Subscribe notifications for JoinLobbyAccepted callback.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableJoinLobbyNotifications(LobbyInterface lobbyInterface, OnJoinLobbyAcceptedCallback onJoinLobbyAcceptedCallback)
    {
        var options = new AddNotifyJoinLobbyAcceptedOptions();
        
        return lobbyInterface.AddNotifyJoinLobbyAccepted(ref options, null, onJoinLobbyAcceptedCallback);
    }
    /// <summary>
    /// Disables subscription for JoinLobbyAccepted callback.
    /// </summary>
    public static void DisableJoinLobbyNotifications(LobbyInterface lobbyInterface, ulong lobbyJoinedCallbackID)
    {
        lobbyInterface.RemoveNotifyJoinLobbyAccepted(lobbyJoinedCallbackID);
    }

    /// <summary>
    /// Subscribe notifications for LeaveLobbyRequested callback.
    /// </summary>
    /// <returns>
    /// NotificationId that can be used to disable the notification, returns InvalidNotificationId if this call failed.
    /// </returns>
    public static ulong EnableLeaveLobbyRequestedNotifications(LobbyInterface lobbyInterface, OnLeaveLobbyRequestedCallback onLeaveLobbyRequestedCallback)
    {
        var options = new AddNotifyLeaveLobbyRequestedOptions();
        
        return lobbyInterface.AddNotifyLeaveLobbyRequested(ref options, null, onLeaveLobbyRequestedCallback);
    }
    /// <summary>
    /// Disables subscription for LeaveLobbyRequested callback.
    /// </summary>
    public static void DisableLeaveLobbyRequestedNotifications(LobbyInterface lobbyInterface, ulong leaveLobbyRequestedCallbackID)
    {
        lobbyInterface.RemoveNotifyLeaveLobbyRequested(leaveLobbyRequestedCallbackID);
    }
    /// <summary>
    /// On success, the new LobbyInvite holds the copied handle. On failure, lobbyInvite stays null
    /// and the SDK result is returned for the caller to inspect.
    /// </summary>
    public static Result TryRetrieveLobbyDetailsAndCreateLobbyInvite(LobbyInterface lobbyInterface, string inviteID, out LobbyInvite lobbyInvite)
    {
        lobbyInvite = null;

        var options = new CopyLobbyDetailsHandleByInviteIdOptions
        {
            InviteId = inviteID
        };
        var result = lobbyInterface.CopyLobbyDetailsHandleByInviteId(ref options, out LobbyDetails lobbyDetails);

        if (result == Result.Success)
        {
            lobbyInvite = new LobbyInvite
            {
                Details = lobbyDetails,
                InviteID = inviteID
            };
        }

        return result;
    }

    public static void AcceptInvite(LobbyInterface lobbyInterface, LobbyInvite invite, JoinLobbyCallback callback)
    {
        // An invite with no id fails at once with (Result)int.MaxValue, and no SDK call is made.
        if (string.IsNullOrEmpty(invite.InviteID))
        {
            callback?.Invoke((Result)int.MaxValue, null, invite.InviteID); 
            return;
        }

        var options = new JoinLobbyOptions
        {
            LobbyDetailsHandle = invite.Details,
            LocalUserId = EOSManager.Instance.GetProductUserId(),
            PresenceEnabled = true
        };

        // The invite's handle is read again inside the callback whatever data.ResultCode is. A
        // failed copy ends the join with that copy error, even if the join itself succeeded.
        lobbyInterface.JoinLobby(ref options, null, (ref JoinLobbyCallbackInfo data) =>
        {
            // We have to query for this information again (other than the handle) as we don't know how many members are actually in the lobby.
            var handle = invite.Details;
            var options = new LobbyDetailsCopyInfoOptions();
            var res = handle.CopyInfo(ref options, out var info);
            if (res != Result.Success)
            {
                Debug.LogError("[EOSLobby] AcceptInvite: Failed to copy LobbyDetailsInfo for lobby, result: " + res);
                callback?.Invoke(res, null, invite.InviteID);
                return;
            }

            // The invite is passed along so that ProcessJoinLobbyResult can release its handle
            // after a successful join. info?.LobbyId is null when CopyInfo gave no info.
            ProcessJoinLobbyResult(lobbyInterface, info?.LobbyId, data.ResultCode, callback, invite);
        });
    }

    public static void JoinLobbyById(LobbyInterface lobbyInterface, string lobbyId, JoinLobbyCallback callback)
    {
        var joinOptions = new JoinLobbyByIdOptions
        {
            LobbyId = lobbyId,
            LocalUserId = EOSManagerFG.UserID,
            PresenceEnabled = true
        };
        // No invite is passed, so the callback's inviteId is null.
        lobbyInterface.JoinLobbyById(ref joinOptions, null, (ref JoinLobbyByIdCallbackInfo data) =>
        {
            ProcessJoinLobbyResult(lobbyInterface, lobbyId, data.ResultCode, callback);
        });
    }

    /// <summary>
    /// Processes the result of joining a lobby.
    /// </summary>
    /// <param name="lobbyInterface">The Lobby interface.</param>
    /// <param name="lobbyId">The lobby id</param>
    /// <param name="result">The result of the operation.</param>
    /// <param name="callback">The callback to invoke on completion of the operation.</param>
    /// <param name="invite">The lobby invite (optional)</param>
    private static void ProcessJoinLobbyResult(LobbyInterface lobbyInterface, string lobbyId, Result result, JoinLobbyCallback callback, LobbyInvite invite = null)
    {
        var inviteID = invite?.InviteID;

        LobbyInstance instance = null;

        if (result == Result.Success)
        {
            // Makes no sense to keep the openned invite anymore
            invite?.Details.Release();
            
            // Get the needed info to create a lobby instance
            var copyOptions = new CopyLobbyDetailsHandleOptions { LobbyId = lobbyId, LocalUserId = EOSManager.Instance.GetProductUserId() };
            // A fresh handle is copied by lobby id, so the instance is built from the lobby as
            // seen after joining rather than from the invite's snapshot.
            result = lobbyInterface.CopyLobbyDetailsHandle(ref copyOptions, out LobbyDetails lobbyDetails);
            if (result != Result.Success)
            {
                Debug.LogError("[EOSLobby] ProcessJoinLobbyResult: Failed to copy LobbyDetails for lobby, result: " + result);
                callback?.Invoke(result, null, inviteID); 
                return;
            }

            var infoOptions = new LobbyDetailsCopyInfoOptions();
            var copyInfoResult = lobbyDetails.CopyInfo(ref infoOptions, out LobbyDetailsInfo? info);
            if (copyInfoResult == Result.Success && info.HasValue)
            {
                instance = CreateLobbyInstance(info.Value, lobbyDetails);
            }
            else
            {
                Debug.LogError("[EOSLobby] ProcessJoinLobbyResult: Failed to copy LobbyDetailsInfo for lobby or info is empty. Result: " + copyInfoResult);
                // A successful copy that returns no info still fails the join, reported as
                // (Result)int.MaxValue. The handle is released below in both cases.
                result =  copyInfoResult != Result.Success ? copyInfoResult : (Result)int.MaxValue;
            }

           
            lobbyDetails.Release();
        }

        // On any failure instance stays null. After a failed join the invite's handle is not
        // released here.
        callback?.Invoke(result, instance, invite?.InviteID);
    }
    
    /// <summary>
    /// Creates a LobbyInstance given LobbyDetailsInfo and LobbyDetails handle
    /// !!!!NOTE: the handle and infoObject will not be released or destroyed, this must be done by the calling function!!!!
    /// </summary>
    /// <param name="lobbyDetailsInfo">LobbyDetailsInfo to use</param>
    /// <param name="handle">LobbyDetails handle about details about the current lobby</param>
    private static LobbyInstance CreateLobbyInstance(LobbyDetailsInfo lobbyDetailsInfo, LobbyDetails handle)
    {
        // Get user ID and member count from the LobbyDetails handle.
        var ownerOptions = new LobbyDetailsGetLobbyOwnerOptions();
        // The owner becomes Descriptor.CurrentUser, so the new instance's Owner is the lobby
        // owner, not the local user.
        var owner = handle.GetLobbyOwner(ref ownerOptions);

        var memberCountOptions = new LobbyDetailsGetMemberCountOptions();
        var count = handle.GetMemberCount(ref memberCountOptions);
        
        // Only the id, permission level and member limit come from the lobby. PresenceEnabled and
        // AllowInvites are set to true, and the other descriptor fields keep their defaults, so
        // EnableJoinById and EnableRtc are false.
        var instance = new LobbyInstance
        {
            LobbyID = lobbyDetailsInfo.LobbyId,
            Descriptor = new LobbyDescriptor()
            {
                CurrentUser = new EOSLobbyMemberId(owner),
                PresenceEnabled = true,
                AllowInvites = true,
                PermissionLevel = lobbyDetailsInfo.PermissionLevel,
                MaxPlayers = lobbyDetailsInfo.MaxMembers,
            }
        };

        // Indexes 0 to count-1 are read in order. A lobby reporting 3 members yields members from
        // indexes 0, 1 and 2, each with an empty attribute cache.
        for (uint i = 0; i < count; i++)
        {
            var memOtions = new LobbyDetailsGetMemberByIndexOptions() { MemberIndex = i };
            ProductUserId puid = handle.GetMemberByIndex(ref memOtions);

            instance.Members.Add(new LobbyMember(puid));
        }

        return instance;
    }

    /// <summary>
    /// The invite's handle is released and onRejectedInvite is called only when EOS reports
    /// success. On failure nothing is reported and the invite keeps its handle.
    /// </summary>
    public static void RejectInvite(LobbyInterface lobbyInterface, LobbyInvite invite, Action<string> onRejectedInvite)
    {
        var options = new RejectInviteOptions
        {
            InviteId = invite.InviteID,
            LocalUserId = EOSManager.Instance.GetProductUserId()
        };

        lobbyInterface.RejectInvite(ref options, null, (ref RejectInviteCallbackInfo data) =>
        {
            if (data.ResultCode != Result.Success) return;
            onRejectedInvite?.Invoke(invite.InviteID);
            invite.Details.Release();
        });
    }

// Lobby Search
    public static void Search(LobbyInterface lobbyInterface, ProductUserId user, string lobbyID, uint maxResults, Action<Result, LobbySearch> OnSearchedForLobbies)
    {
        // Searches for one specific lobby id as the local user. An invalid user, a failed search
        // creation or a failed filter setup each return without calling OnSearchedForLobbies, so
        // in those cases the caller gets no completion.
        if (user.IsValid() == false)
        {
            return;
        }

        var searchOptions = new CreateLobbySearchOptions()
        {
            MaxResults = maxResults
        };

        var lobbyIdOptions = new LobbySearchSetLobbyIdOptions()
        {
            LobbyId = lobbyID
        };

        var maxSearchOptions = new LobbySearchSetMaxResultsOptions()
        {
            MaxResults = maxResults
        };

        var userSearchOptions = new LobbySearchSetTargetUserIdOptions()
        {
            TargetUserId = user,

        };

        var findOptions = new LobbySearchFindOptions()
        {
            LocalUserId = user,
        };

        var res = lobbyInterface.CreateLobbySearch(ref searchOptions, out LobbySearch lobbySearch);
        if (res != Result.Success)
        {
            return;
        }

        // Each setter's result is folded in with &=, so both setters still run and a single
        // failure makes searchSuccess false.
        var searchSuccess = true;

        // Needed to skip compute used for a lobby browser, allows for quick joining.
        searchSuccess &= (lobbySearch.SetLobbyId(ref lobbyIdOptions) == Result.Success);
        searchSuccess &= (lobbySearch.SetMaxResults(ref maxSearchOptions) == Result.Success);


        if (!searchSuccess)
        {
            return;
        }
        // The LobbySearch handle is passed to the callback and stays alive; GetLobbySearchResults
        // releases it.
        lobbySearch.Find(ref findOptions, null, (ref LobbySearchFindCallbackInfo data) =>
        {
            OnSearchedForLobbies?.Invoke(data.ResultCode, lobbySearch);
        });
    }

    /// <summary>
    /// Takes only the first result, at index 0. The search handle is released on every path,
    /// including zero results, where the callback is not invoked. A copied LobbyDetails is handed
    /// to the callback and is not released here.
    /// </summary>
    public static void GetLobbySearchResults(LobbySearch lobbySearch, Action<LobbyDetails> onFoundLobbyFromSearch)
    {
        var countOptions = new LobbySearchGetSearchResultCountOptions();
        var count = lobbySearch.GetSearchResultCount(ref countOptions);

        // found a lobby!
        if (count > 0)
        {
            var cropyOptions = new LobbySearchCopySearchResultByIndexOptions { LobbyIndex = 0 };
            var result = lobbySearch.CopySearchResultByIndex(ref cropyOptions, out LobbyDetails lobbyDetails);
            if (result != Result.Success)
            {
                lobbySearch.Release();
                return;
            }

            onFoundLobbyFromSearch?.Invoke(lobbyDetails);
        }
       
       
        lobbySearch.Release();
    }
}

#endregion
