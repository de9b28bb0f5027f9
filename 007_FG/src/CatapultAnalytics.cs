/*
 * Builds the game's analytics events and hands them to the registered CatapultAnalyticsService.
 * Each nested event class has a static TrackEvent that fills an instance from its arguments and
 * passes it to CatapultAnalytics.TrackEvent. Most instances come from the shared EventPools; the
 * commit-hash struct is created fresh instead. Some events also read the current proxy UID or
 * service state at that point. CatapultAnalytics.TrackEvent drops the event when no service is
 * registered; otherwise it forwards it and may also write it to the debug log as JSON, by calling
 * the event's ToDictionary into a thread-static scratch dictionary. ToDictionary writes values
 * under the key strings in EventParameters, and EventType returns a name from EventTypes.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using Catapult.Analytics;
using Epic.OnlineServices;
using MIVAREX.Utility;
using MiniJSON;
using UnityEngine;

// Engineering protocols dictate that all JSON analytics event names must be
// a series of lowercase words joined by colons. The words before the colons, in
// order, should specify the subsystem that fired the event and then what it's about
public class CatapultAnalytics
{
    /// <summary>
    /// Holds events about build diagnostics; it has no members of its own and serves only as a
    /// naming scope for the nested event.
    /// </summary>
    public class Diagnostics
    {
        /// <summary>
        /// Unlike the other events here, a plain struct that does not implement the pooled
        /// interface and has no Clear. TrackEvent builds a fresh value each call, and since
        /// CatapultAnalytics.TrackEvent takes the IEvent interface, that value is boxed when it is
        /// passed on.
        /// </summary>
        public struct CommitHashMismatchEvent : CatapultAnalyticsService.IEvent
        {
            /// <summary>
            /// EventType and Priority are computed getters, so the struct stores nothing but the
            /// two hash strings.
            /// </summary>
            public string EventType { get { return EventTypes.DiagnosticsCommitHashMismatch; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string ClientCommitHash { get; private set; }
            public string ServerCommitHash { get; private set; }
            
            /// <summary>
            /// Stores both hashes exactly as given and does no comparison of its own, so deciding
            /// that they differ is up to the caller.
            /// </summary>
            public static void TrackEvent(string clientCommitHash, string serverCommitHash)
            {
                var evt = new CommitHashMismatchEvent
                {
                    ClientCommitHash = clientCommitHash,
                    ServerCommitHash = serverCommitHash
                };
                CatapultAnalytics.TrackEvent(evt);
            }

            /// <summary>
            /// Dictionary.Add throws on a key that is already present, so the dictionary passed in
            /// must not yet hold clientCommitHash or serverCommitHash.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.ClientCommitHash, ClientCommitHash);
                dict.Add(EventParameters.ServerCommitHash, ServerCommitHash);
            }
        }
    }

    /// <summary>
    /// Groups the Epic account link events: one for a completed link carrying the account id, and
    /// one for a link attempt that carries no account id.
    /// </summary>
    public class EOSAccount
    {
        /// <summary>
        /// Pooled class event: TrackEvent takes an instance from EventPools instead of creating one
        /// per call, and Clear returns its properties to their defaults.
        /// </summary>
        public class EOSAccountLinkEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosAccountLink; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string EpicAccountId { get; private set; }
            public string Platform { get; private set; }
            public string ProcessId { get; private set; }
            public long EOSAccountLinkTimestamp { get; private set; }

            /// <summary>
            /// Runs once, before the first use of this type, and asks EventPools to prepool two
            /// instances. Reaching EventPools here also runs CatapultAnalytics' own static
            /// constructor first, which reads the logging flag.
            /// </summary>
            static EOSAccountLinkEvent()
            {
                EventPools.Prepool<EOSAccountLinkEvent>(2);
            }

            /// <summary>
            /// Sets every property back to its default (null strings, zero timestamp), so an
            /// instance put back into use does not still hold the account or process id of an
            /// earlier event.
            /// </summary>
            public void Clear()
            {
                EpicAccountId = null;
                Platform = null;
                ProcessId = null;
                EOSAccountLinkTimestamp = 0;
            }

            /// <summary>
            /// Converts the SDK account id to its string form with ToString and the DateTime to a
            /// long with ConvertToUnixTimestamp before storing them; the platform and process id
            /// strings are stored unchanged.
            /// </summary>
            public static void TrackEvent(EpicAccountId accountId, string platform, string processId, DateTime eosAccountLinkTimestamp)
            {
                var evt = EventPools.Get<EOSAccountLinkEvent>();
                evt.EpicAccountId = accountId.ToString();
                evt.Platform = platform;
                evt.ProcessId = processId;
                evt.EOSAccountLinkTimestamp = eosAccountLinkTimestamp.ConvertToUnixTimestamp();

                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Emits four entries under epicAccountId, platform, processId and
            /// eosAccountLinkTimestamp; the timestamp goes in as a long, not as a string.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {                
                dict.Add(EventParameters.EpicAccountId, EpicAccountId);
                dict.Add(EventParameters.Platform, Platform);
                dict.Add(EventParameters.ProcessId, ProcessId);
                dict.Add(EventParameters.EosAccountLinkTimestamp, EOSAccountLinkTimestamp);
            }
        }
        
        /// <summary>
        /// Same shape as the link event minus the account id, with its timestamp sent under
        /// eosAccountAttemptLinkTimestamp instead.
        /// </summary>
        public class EOSAccountAttemptLinkEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosAccountAttemptLink; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string Platform { get; private set; }
            public string ProcessId { get; private set; }
            public long EOSAccountAttemptLinkTimestamp { get; private set; }

            static EOSAccountAttemptLinkEvent()
            {
                EventPools.Prepool<EOSAccountAttemptLinkEvent>(2);
            }

            public void Clear()
            {
                Platform = null;
                ProcessId = null;
                EOSAccountAttemptLinkTimestamp = 0;
            }

            /// <summary>
            /// Fills the three properties from the arguments, converting the DateTime with
            /// ConvertToUnixTimestamp, then forwards the pooled instance.
            /// </summary>
            public static void TrackEvent(string platform, string processId, DateTime eosAccountAttemptLinkTimestamp)
            {
                var evt = EventPools.Get<EOSAccountAttemptLinkEvent>();
                evt.Platform = platform;
                evt.ProcessId = processId;
                evt.EOSAccountAttemptLinkTimestamp = eosAccountAttemptLinkTimestamp.ConvertToUnixTimestamp();

                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Emits platform, processId and eosAccountAttemptLinkTimestamp; no account id key
            /// appears for this event.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.Platform, Platform);
                dict.Add(EventParameters.ProcessId, ProcessId);
                dict.Add(EventParameters.EosAccountAttemptLinkTimestamp, EOSAccountAttemptLinkTimestamp);
            }
        }
    }

    /// <summary>
    /// Login lifecycle events for start, completion and error. All three carry the login token
    /// passed in, and all three read the proxy UID from ProxyUIDManager when TrackEvent runs and
    /// send it under proxyUID.
    /// </summary>
    public class EpicLogin
    {
        public class EpicLoginStartEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.LoginStart; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string LoginToken { get; private set; }
            public long LoginStartTimestamp { get; private set; }
            public string ProxyUID { get; private set; }

            static EpicLoginStartEvent()
            {
                EventPools.Prepool<EpicLoginStartEvent>(2);
            }

            public void Clear()
            {
                LoginToken = null;
                LoginStartTimestamp = 0;
                ProxyUID = null;
            }

            /// <summary>
            /// The proxy UID is read here, at tracking time, not when the event is serialized, so a
            /// later change in ProxyUIDManager does not alter an event already filled.
            /// </summary>
            public static void TrackEvent(string loginToken, DateTime loginStartTimestamp)
            {
                var evt = EventPools.Get<EpicLoginStartEvent>();
                evt.LoginToken = loginToken;
                evt.LoginStartTimestamp = loginStartTimestamp.ConvertToUnixTimestamp();
                evt.ProxyUID = ProxyUIDManager.GetProxyUID;
                
                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Emits loginToken, loginStartTimestamp as a long, and proxyUID; a null token or UID
            /// is still added as a key with a null value.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.LoginToken, LoginToken);
                dict.Add(EventParameters.LoginStartTimestamp, LoginStartTimestamp);
                dict.Add(EventParameters.ProxyUid, ProxyUID);
            }
        }
        
        /// <summary>
        /// Completion event; adds the Epic account id to what the start event carries and uses its
        /// own timestamp key, loginCompleteTimestamp.
        /// </summary>
        public class EpicLoginCompleteEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.LoginComplete; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string EpicAccountId { get; private set; }
            public string LoginToken { get; private set; }
            public long LoginCompleteTimestamp { get; private set; }
            public string ProxyUID { get; private set; }
            
            static EpicLoginCompleteEvent()
            {
                EventPools.Prepool<EpicLoginCompleteEvent>(2);
            }

            public void Clear()
            {
                EpicAccountId = null;
                LoginToken = null;
                LoginCompleteTimestamp = 0;
                ProxyUID = null;
            }

            /// <summary>
            /// Converts the account id with ToString and the DateTime with ConvertToUnixTimestamp,
            /// reads the proxy UID at this moment, then forwards the instance.
            /// </summary>
            public static void TrackEvent(EpicAccountId accountId, string loginToken, DateTime loginCompleteTimestamp)
            {
                var evt = EventPools.Get<EpicLoginCompleteEvent>();
                evt.EpicAccountId = accountId.ToString();
                evt.LoginToken = loginToken;
                evt.LoginCompleteTimestamp = loginCompleteTimestamp.ConvertToUnixTimestamp();
                evt.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(evt);
            }
            
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EpicAccountId, EpicAccountId);
                dict.Add(EventParameters.LoginToken, LoginToken);
                dict.Add(EventParameters.LoginCompleteTimestamp, LoginCompleteTimestamp);
                dict.Add(EventParameters.ProxyUid, ProxyUID);
            }
        }
        
        public class EpicLoginErrorEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.LoginError; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            /// <summary>
            /// Upper bound, in characters, on the stored ErrorType text; longer texts are cut in
            /// TrackEvent before they are stored.
            /// </summary>
            private const int kMaxErrorTypeStringLength = 250;
            /// <summary>
            /// Nullable EOS result code, so an error without an SDK result can still be sent;
            /// ToDictionary adds the key even when the value is null.
            /// </summary>
            public Result? ErrorCode { get; private set; }
            public string ErrorType { get; private set; }
            public string LoginToken { get; private set; }
            public long LoginErrorTimestamp { get; private set; }
            public string ProxyUID { get; private set; }
            
            static EpicLoginErrorEvent()
            {
                EventPools.Prepool<EpicLoginErrorEvent>(2);
            }

            public void Clear()
            {
                ErrorCode = null;
                ErrorType = null;
                LoginToken = null;
                LoginErrorTimestamp = 0;
                ProxyUID = null;
            }

            /// <summary>
            /// Truncates errorType first. A 300-character message keeps its first 250 characters
            /// through Substring(0, 250); a message of exactly 250 characters is kept whole, since
            /// the test is strictly greater than the limit.
            /// </summary>
            public static void TrackEvent(string loginToken, Result? errorCode, string errorType, DateTime loginErrorTimestamp)
            {
                if (errorType.Length > kMaxErrorTypeStringLength)
                {
                    errorType = errorType.Substring(0, kMaxErrorTypeStringLength);
                }
                
                var evt = EventPools.Get<EpicLoginErrorEvent>();
                evt.ErrorCode = errorCode;
                evt.ErrorType = errorType;
                evt.LoginToken = loginToken;
                evt.LoginErrorTimestamp = loginErrorTimestamp.ConvertToUnixTimestamp();
                evt.ProxyUID = ProxyUIDManager.GetProxyUID;
                
                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Emits errorCode, errorType, loginToken, loginErrorTimestamp and proxyUID; errorCode
            /// is the nullable Result boxed as it is, not turned into a string.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.ErrorCode, ErrorCode);
                dict.Add(EventParameters.ErrorType, ErrorType);
                dict.Add(EventParameters.LoginToken, LoginToken);
                dict.Add(EventParameters.LoginErrorTimestamp, LoginErrorTimestamp);
                dict.Add(EventParameters.ProxyUid, ProxyUID);
            }
        }
    }

    /// <summary>
    /// Friend events. The deleted and join events nest their details in a sub-dictionary under one
    /// key, while the invite-accepted and list events put their values at the top level.
    /// </summary>
    public class EOSFriend
    {
        public class FriendDeletedEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.FriendDeleted; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string EpicAccountId { get; private set; }
            /// <summary>
            /// Nested payload sent under friendDeleted; TrackEvent builds a new dictionary for it
            /// on each call, and Clear sets it to null.
            /// </summary>
            public Dictionary<string, object> FriendDeletedDictionary { get; private set; }
            
            static FriendDeletedEvent()
            {
                EventPools.Prepool<FriendDeletedEvent>(2);
            }

            public void Clear()
            {
                EpicAccountId = null;
                FriendDeletedDictionary = null;
            }

            /// <summary>
            /// Builds a new nested dictionary per call with deletedAt, friendEpicAccountId and
            /// source, leaving the outer epicAccountId beside it. For ids A and B the output is
            /// {epicAccountId: A, friendDeleted: {deletedAt: t, friendEpicAccountId: B, source:
            /// s}}, with t the long from ConvertToUnixTimestamp.
            /// </summary>
            public static void TrackEvent(EpicAccountId epicAccountId, EpicAccountId friendEpicAccountId, DateTime friendDeletedTimestamp, string source)
            {
                var evt = EventPools.Get<FriendDeletedEvent>();
                evt.EpicAccountId = epicAccountId.ToString();
                evt.FriendDeletedDictionary = new Dictionary<string, object>
                {
                    {EventParameters.DeletedAt, friendDeletedTimestamp.ConvertToUnixTimestamp()},
                    {EventParameters.FriendEpicAccountId, friendEpicAccountId.ToString()},
                    {EventParameters.Source, source},
                };

                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Emits two top-level entries; the inner dictionary is added as an object, so a
            /// serializer writes it as a nested JSON object.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EpicAccountId, EpicAccountId);
                dict.Add(EventParameters.FriendDeleted, FriendDeletedDictionary);
            }
        }
        
        /// <summary>
        /// Flat event for an accepted friend invite, naming the inviter and invitee by Epic account
        /// id together with a source string.
        /// </summary>
        public class FriendInviteAcceptedEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.FriendInviteAccepted; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string InviterEpicAccountId { get; private set; }
            public string InviteeEpicAccountId { get; private set; }
            public string Source { get; private set; }
            
            static FriendInviteAcceptedEvent()
            {
                EventPools.Prepool<FriendInviteAcceptedEvent>(2);
            }

            public void Clear()
            {
                InviterEpicAccountId = null;
                InviteeEpicAccountId = null;
                Source = null;
            }

            /// <summary>
            /// Both account ids go through ToString; the source string is stored unchanged.
            /// </summary>
            public static void TrackEvent(EpicAccountId inviterEpicAccountId, EpicAccountId inviteeEpicAccountId, string source)
            {
                var evt = EventPools.Get<FriendInviteAcceptedEvent>();
                evt.InviterEpicAccountId = inviterEpicAccountId.ToString();
                evt.InviteeEpicAccountId = inviteeEpicAccountId.ToString();
                evt.Source = source;
                
                CatapultAnalytics.TrackEvent(evt);
            }
            
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.InviterEpicAccountId, InviterEpicAccountId);
                dict.Add(EventParameters.InviteeEpicAccountId, InviteeEpicAccountId);
                dict.Add(EventParameters.Source, Source);
            }
        }
        
        /// <summary>
        /// Friend-added event; same nested layout as the deleted event, but with the outer key
        /// friendAdded and the inner time key createdAt instead of deletedAt.
        /// </summary>
        public class FriendJoinEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.FriendJoin; } }

            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }

            public string EpicAccountId { get; private set; }

            /// <summary>
            /// A public field rather than a private-set property. TrackEvent replaces it with a
            /// freshly built dictionary and Clear sets it to null, so the initializer's dictionary
            /// is replaced before TrackEvent sends the event.
            /// </summary>
            public Dictionary<string, object> FriendAddedDictionary = new Dictionary<string, object>();
            
            static FriendJoinEvent()
            {
                EventPools.Prepool<FriendJoinEvent>(2);
            }

            public void Clear()
            {
                EpicAccountId = null;
                FriendAddedDictionary = null;
            }

            /// <summary>
            /// Inner dictionary holds friendEpicAccountId, createdAt as the long from
            /// ConvertToUnixTimestamp, and source, and is nested under friendAdded beside the outer
            /// epicAccountId.
            /// </summary>
            public static void TrackEvent(EpicAccountId epicAccountId, EpicAccountId friendEpicAccountId, DateTime friendAddedTimestamp, string source)
            {
                var evt = EventPools.Get<FriendJoinEvent>();
                evt.EpicAccountId = epicAccountId.ToString();
                evt.FriendAddedDictionary = new Dictionary<string, object>
                {
                    {EventParameters.FriendEpicAccountId, friendEpicAccountId.ToString()},
                    {EventParameters.CreatedAt, friendAddedTimestamp.ConvertToUnixTimestamp()},
                    {EventParameters.Source, source},
                };


                CatapultAnalytics.TrackEvent(evt);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EpicAccountId, EpicAccountId);
                dict.Add(EventParameters.FriendAdded, FriendAddedDictionary);
            }
        }
        
        /// <summary>
        /// Snapshot of a player's whole friend list, sent as an array of objects together with a
        /// count.
        /// </summary>
        public class FriendListEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.FriendList; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string EpicAccountId { get; private set; }
            public List<Dictionary<string, object>> Friends { get; private set; }
            public int TotalFriends { get; private set; }

            static FriendListEvent()
            {
                EventPools.Prepool<FriendListEvent>(2);
            }

            public void Clear()
            {
                EpicAccountId = null;
                Friends = null;
                TotalFriends = 0;
            }

            /// <summary>
            /// Wraps each friend id in its own one-entry dictionary keyed epicAccountId, so the
            /// list serializes as an array of objects. With friends F1 and F2 the result is
            /// friends: [{epicAccountId: F1}, {epicAccountId: F2}] and totalFriends: 2; an empty
            /// array gives an empty list and 0. The list is built before the pooled instance is
            /// taken.
            /// </summary>
            public static void TrackEvent(EpicAccountId accountId, EpicAccountId[] friendAccountIds)
            {
                var friendList = new List<Dictionary<string, object>>();
                for (int i = 0; i < friendAccountIds.Length; ++i)
                {
                    var friend = new Dictionary<string, object> {{EventParameters.EpicAccountId, friendAccountIds[i].ToString()}};
                    friendList.Add(friend);
                }

                var evt = EventPools.Get<FriendListEvent>();
                evt.EpicAccountId = accountId.ToString();
                evt.Friends = friendList;
                evt.TotalFriends = friendAccountIds.Length;

                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// TotalFriends is added as an int; it equals the list's Count, since both come from
            /// the same array.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EpicAccountId, EpicAccountId);
                dict.Add(EventParameters.Friends, Friends);
                dict.Add(EventParameters.TotalFriends, TotalFriends);
            }
        }
    }

    /// <summary>
    /// Lobby events. Unlike the friend events, these take every id as a plain string the caller has
    /// already formatted, and TrackEvent stores them without conversion.
    /// </summary>
    public class EOSLobby
    {
        public class EOSLobbyErrorEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosLobbyError; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            
            public string EOSLobbyId { get; private set; }
            public string EOSLobbyHostProductUserId { get; private set; }
            public string EOSProductUserId { get; private set; }
            /// <summary>
            /// A string here, whereas the login error event keeps an EOS Result?; the caller
            /// formats the lobby error code and type itself.
            /// </summary>
            public string ErrorCode { get; private set; }
            public string ErrorType { get; private set; }

            static EOSLobbyErrorEvent()
            {
                EventPools.Prepool<EOSLobbyErrorEvent>(2);
            }

            public void Clear()
            {
                EOSLobbyId = null;
                EOSLobbyHostProductUserId = null;
                EOSProductUserId = null;
                ErrorCode = null;
                ErrorType = null;
            }

            /// <summary>
            /// Copies the five strings into the pooled instance as given and forwards it; no
            /// truncation is applied to errorType here, unlike the login error event.
            /// </summary>
            public static void TrackEvent(string eosLobbyId, string eosLobbyHostProductUserId, string eosProductUserId, string errorCode, string errorType)
            {
                var evt = EventPools.Get<EOSLobbyErrorEvent>();
                evt.EOSLobbyId = eosLobbyId;
                evt.EOSLobbyHostProductUserId = eosLobbyHostProductUserId;
                evt.EOSProductUserId = eosProductUserId;
                evt.ErrorCode = errorCode;
                evt.ErrorType = errorType;
                
                CatapultAnalytics.TrackEvent(evt);
            }

            /// <summary>
            /// Emits five string entries: eosLobbyId, eosLobbyHostProductUserId, eosProductUserId,
            /// errorCode and errorType.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EosLobbyId, EOSLobbyId);
                dict.Add(EventParameters.EosLobbyHostProductUserId, EOSLobbyHostProductUserId);
                dict.Add(EventParameters.EosProductUserId, EOSProductUserId);
                dict.Add(EventParameters.ErrorCode, ErrorCode);
                dict.Add(EventParameters.ErrorType, ErrorType);
            }
        }
        
        /// <summary>
        /// Event for an accepted lobby invite, identifying the lobby, its host, its type and the
        /// invitee by product user id.
        /// </summary>
        public class EOSLobbyInviteAcceptedEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosLobbyInviteAccepted; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string EOSLobbyHostProductUserId { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string EOSLobbyType { get; private set; }
            public string InviteeEOSProductUserId { get; private set; }
            public string Source { get; private set; }

            static EOSLobbyInviteAcceptedEvent()
            {
                EventPools.Prepool<EOSLobbyInviteAcceptedEvent>(2);
            }

            public void Clear()
            {
                EOSLobbyHostProductUserId = null;
                EOSLobbyId = null;
                EOSLobbyType = null;
                InviteeEOSProductUserId = null;
                Source = null;
            }

            /// <summary>
            /// Stores the five strings as given; most parameters are strings, so a swapped pair of
            /// arguments still compiles and is sent under the wrong keys.
            /// </summary>
            public static void TrackEvent(string eosLobbyHostProductUserId, string eosLobbyId, string eosLobbyType, string inviteeEOSProductUserId, string source)
            {
                var evt = EventPools.Get<EOSLobbyInviteAcceptedEvent>();
                evt.EOSLobbyHostProductUserId = eosLobbyHostProductUserId;
                evt.EOSLobbyId = eosLobbyId;
                evt.EOSLobbyType = eosLobbyType;
                evt.InviteeEOSProductUserId = inviteeEOSProductUserId;
                evt.Source = source;
                
                CatapultAnalytics.TrackEvent(evt);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EosLobbyHostProductUserId, EOSLobbyHostProductUserId);
                dict.Add(EventParameters.EosLobbyId, EOSLobbyId);
                dict.Add(EventParameters.EosLobbyType, EOSLobbyType);
                dict.Add(EventParameters.InviteeEosProductUserId, InviteeEOSProductUserId);
            }
        }
        
        /// <summary>
        /// Event for a sent lobby invite; it names both inviter and invitee product user ids next
        /// to the lobby host and lobby id.
        /// </summary>
        public class EOSLobbyInviteSentEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosLobbyInviteSent; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string EOSLobbyHostProductUserId { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string EOSLobbyType { get; private set; }
            public string InviterEOSProductUserId { get; private set; }
            public string InviteeEOSProductUserId { get; private set; }
            public string Source { get; private set; }

            static EOSLobbyInviteSentEvent()
            {
                EventPools.Prepool<EOSLobbyInviteSentEvent>(2);
            }

            public void Clear()
            {
                EOSLobbyHostProductUserId = null;
                EOSLobbyId = null;
                EOSLobbyType = null;
                InviterEOSProductUserId = null;
                InviteeEOSProductUserId = null;
                Source = null;
            }

            /// <summary>
            /// The six parameters are all strings, so callers must follow this exact order: host,
            /// lobby id, type, inviter, invitee, source.
            /// </summary>
            public static void TrackEvent(string eosLobbyHostProductUserId, string eosLobbyId, string eosLobbyType, string inviterEOSProductUserId, string inviteeEOSProductUserId, string source)
            {
                var evt = EventPools.Get<EOSLobbyInviteSentEvent>();
                evt.EOSLobbyHostProductUserId = eosLobbyHostProductUserId;
                evt.EOSLobbyId = eosLobbyId;
                evt.EOSLobbyType = eosLobbyType;
                evt.InviterEOSProductUserId = inviterEOSProductUserId;
                evt.InviteeEOSProductUserId = inviteeEOSProductUserId;
                evt.Source = source;
                
                CatapultAnalytics.TrackEvent(evt);
            }

            /// <summary>
            /// Emits all six properties, including the source key.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.EosLobbyHostProductUserId, EOSLobbyHostProductUserId);
                dict.Add(EventParameters.EosLobbyId, EOSLobbyId);
                dict.Add(EventParameters.EosLobbyType, EOSLobbyType);
                dict.Add(EventParameters.InviterEosProductUserId, InviterEOSProductUserId);
                dict.Add(EventParameters.InviteeEosProductUserId, InviteeEOSProductUserId);
                dict.Add(EventParameters.Source, Source);
            }
        }
        
        /// <summary>
        /// Lobby join event carrying the lobby, the joining player, the player count and the match
        /// and show context taken from the caller.
        /// </summary>
        public class EOSLobbyJoinEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosLobbyJoin; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string DirectorId { get; private set; }
            public string EOSLobbyHostProductUserId { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string EOSLobbyType { get; private set; }
            public string EOSProductUserId { get; private set; }
            /// <summary>
            /// The only non-string property of this event; it is sent as an int and reset to 0 by
            /// Clear.
            /// </summary>
            public int PlayersInEOSLobby { get; private set; }
            public string MatchType { get; private set; }
            public string RegionId { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public string Source { get; private set; }

            static EOSLobbyJoinEvent()
            {
                EventPools.Prepool<EOSLobbyJoinEvent>(2);
            }

            public void Clear()
            {
                DirectorId = null;
                EOSLobbyHostProductUserId = null;
                EOSLobbyId = null;
                EOSLobbyType = null;
                EOSProductUserId = null;
                MatchType = null;
                PlayersInEOSLobby = 0;
                RegionId = null;
                SeasonId = null;
                ShowId = null;
                Source = null;
            }

            /// <summary>
            /// The parameter order puts playersInEosLobby and source before directorId, while
            /// ToDictionary emits directorId first. Ten of the eleven parameters are strings, so a
            /// positional call that swaps two of them compiles and silently sends values under the
            /// wrong keys.
            /// </summary>
            public static void TrackEvent(string eosLobbyHostProductUserId, string eosLobbyId, string eosLobbyType, string eosProductUserId, int playersInEosLobby,
                string source, string directorId, string matchType, string regionId, string seasonId, string showId)
            {
                var evt = EventPools.Get<EOSLobbyJoinEvent>();
                evt.DirectorId = directorId;
                evt.EOSLobbyHostProductUserId = eosLobbyHostProductUserId;
                evt.EOSLobbyId = eosLobbyId;
                evt.EOSLobbyType = eosLobbyType;
                evt.EOSProductUserId = eosProductUserId;
                evt.MatchType = matchType;
                evt.PlayersInEOSLobby = playersInEosLobby;
                evt.RegionId = regionId;
                evt.SeasonId = seasonId;
                evt.ShowId = showId;
                evt.Source = source;
                
                CatapultAnalytics.TrackEvent(evt);
            }

            /// <summary>
            /// Emits eleven entries; note that ShowId goes out under show_id, not a camelCase key,
            /// because that is the EventParameters value.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.DirectorId, DirectorId);
                dict.Add(EventParameters.EosLobbyHostProductUserId, EOSLobbyHostProductUserId);
                dict.Add(EventParameters.EosLobbyId, EOSLobbyId);
                dict.Add(EventParameters.EosLobbyType, EOSLobbyType);
                dict.Add(EventParameters.EosProductUserId, EOSProductUserId);
                dict.Add(EventParameters.MatchType, MatchType);
                dict.Add(EventParameters.PlayersInEosLobby, PlayersInEOSLobby);
                dict.Add(EventParameters.RegionId, RegionId);
                dict.Add(EventParameters.SeasonId, SeasonId);
                dict.Add(EventParameters.ShowId, ShowId);
                dict.Add(EventParameters.Source, Source);
            }
        }
        
        /// <summary>
        /// Sent under eosLobby:start. It adds the host flag and the show's player limits to the
        /// fields of the join event, and has no source field.
        /// </summary>
        public class EOSLobbyStartMatchmakingEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.EosLobbyStart; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            public string DirectorId { get; private set; }
            public bool IsEOSLobbyHost { get; private set; }
            public string EOSLobbyHostProductUserId { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string EOSLobbyType { get; private set; }
            public string EOSProductUserId { get; private set; }
            public string MatchType { get; private set; }
            public int PlayersInEOSLobby { get; private set; }
            public string RegionId { get; private set; }
            public string SeasonId { get; private set; }
            public int ShowMaxPlayers { get; private set; }
            public int ShowMinPlayers { get; private set; }
            public string ShowId { get; private set; }

            static EOSLobbyStartMatchmakingEvent()
            {
                EventPools.Prepool<EOSLobbyStartMatchmakingEvent>(2);
            }

            public void Clear()
            {
                DirectorId = null;
                // Reset to false so a reused instance does not report host status from an earlier
                // event.
                IsEOSLobbyHost = false;
                EOSLobbyHostProductUserId = null;
                EOSLobbyId = null;
                EOSLobbyType = null;
                EOSProductUserId = null;
                MatchType = null;
                PlayersInEOSLobby = 0;
                RegionId = null;
                SeasonId = null;
                ShowMaxPlayers = 0;
                ShowMinPlayers = 0;
                ShowId = null;
            }

            /// <summary>
            /// Thirteen parameters. showMaxPlayers comes before showMinPlayers, and both are ints,
            /// so swapping them compiles and reports the limits reversed.
            /// </summary>
            public static void TrackEvent(bool isEOSLobbyHost, string eosLobbyHostProductUserId, string eosLobbyId, string eosLobbyType, string eosProductUserId, int playersInEOSLobby,
                string directorId, string matchType, string regionId, string seasonId, int showMaxPlayers, int showMinPlayers, string showId)
            {
                var evt = EventPools.Get<EOSLobbyStartMatchmakingEvent>();
                evt.DirectorId = directorId;
                evt.IsEOSLobbyHost = isEOSLobbyHost;
                evt.EOSLobbyHostProductUserId = eosLobbyHostProductUserId;
                evt.EOSLobbyId = eosLobbyId;
                evt.EOSLobbyType = eosLobbyType;
                evt.EOSProductUserId = eosProductUserId;
                evt.MatchType = matchType;
                evt.PlayersInEOSLobby = playersInEOSLobby;
                evt.RegionId = regionId;
                evt.SeasonId = seasonId;
                evt.ShowMaxPlayers = showMaxPlayers;
                evt.ShowMinPlayers = showMinPlayers;
                evt.ShowId = showId;
                
                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Emits thirteen entries, the most of any event here. IsEOSLobbyHost is added as a
            /// bool and the player counts as ints, not as strings.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.DirectorId, DirectorId);
                dict.Add(EventParameters.IsEosLobbyHost, IsEOSLobbyHost);
                dict.Add(EventParameters.EosLobbyHostProductUserId, EOSLobbyHostProductUserId);
                dict.Add(EventParameters.EosLobbyId, EOSLobbyId);
                dict.Add(EventParameters.EosLobbyType, EOSLobbyType);
                dict.Add(EventParameters.EosProductUserId, EOSProductUserId);
                dict.Add(EventParameters.MatchType, MatchType);
                dict.Add(EventParameters.PlayersInEosLobby, PlayersInEOSLobby);
                dict.Add(EventParameters.RegionId, RegionId);
                dict.Add(EventParameters.SeasonId, SeasonId);
                dict.Add(EventParameters.ShowMaxPlayers, ShowMaxPlayers);
                dict.Add(EventParameters.ShowMinPlayers, ShowMinPlayers);
                dict.Add(EventParameters.ShowId, ShowId);
            }
        }
    }

    /// <summary>
    /// Generic error event at the top level, identified by nothing but an id string.
    /// </summary>
    public class ErrorEvent : IPooledAnalyticsEvent
    {
        public string EventType { get { return EventTypes.Error; } }
        public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
        public string Id { get; private set; }

        static ErrorEvent()
        {
            EventPools.Prepool<ErrorEvent>(2);
        }

        /// <summary>
        /// A ready-made id for callers; TrackEvent accepts any string, so this constant is one
        /// possible value, not a limit.
        /// </summary>
        public const string CriticalErrorID = "critical_error_restart_required";

        public void Clear()
        {
            Id = null;
        }

        /// <summary>
        /// Stores the id and forwards the pooled instance; a null id is sent as a null value under
        /// the id key.
        /// </summary>
        public static void TrackEvent(string id)
        {
            var evt = EventPools.Get<ErrorEvent>();
            evt.Id = id;
            CatapultAnalytics.TrackEvent(evt);
        }
        
        public void ToDictionary(Dictionary<string, object> dict)
        {
            dict.Add(EventParameters.Id, Id);
        }
    }

    /// <summary>
    /// Base for the navigation events. Clear, ToDictionary and the protected Populate are virtual,
    /// so the newsfeed and store subclasses extend them while keeping the navigation event type.
    /// Unlike the other events, Priority here is settable per event.
    /// </summary>
    public class NavigationEvent : IPooledAnalyticsEvent
    {
        public string EventType { get { return EventTypes.Navigation; } }
        public CatapultAnalyticsService.EventPriority Priority { get; private set; }
        public string ID { get; private set; }

        static NavigationEvent()
        {
            EventPools.Prepool<NavigationEvent>(2);
        }

        /// <summary>
        /// Resets Priority to Low, which matches TrackEvent's default argument, so a cleared
        /// instance reports the same priority as a default call.
        /// </summary>
        public virtual void Clear()
        {
            ID = null;
            Priority = CatapultAnalyticsService.EventPriority.Low;
        }

        /// <summary>
        /// The single place where the base fields are set; the subclasses' Populate methods call it
        /// first, then set their own fields.
        /// </summary>
        protected virtual void Populate(string navId, CatapultAnalyticsService.EventPriority prio)
        {
            ID = navId;
            Priority = prio;
        }

        /// <summary>
        /// Priority defaults to Low when the caller passes none.
        /// </summary>
        public static void TrackEvent(string navigationId, CatapultAnalyticsService.EventPriority priority = CatapultAnalyticsService.EventPriority.Low)
        {
            var evt = EventPools.Get<NavigationEvent>();
            evt.Populate(navigationId, priority);
            CatapultAnalytics.TrackEvent(evt);
        }

        /// <summary>
        /// The sampling bucket is read from the service when ToDictionary runs, not when the event
        /// is tracked, and is sent as a string, so a value of 42 becomes "42".
        /// </summary>
        public virtual void ToDictionary(Dictionary<string, object> dict)
        {
            dict.Add(EventParameters.Id, ID);
            dict.Add(EventParameters.SamplingBucket, ServiceLocator.Service<CatapultAnalyticsService>.Get().AccountHashCode100.ToString());
        }
    }

    /// <summary>
    /// Navigation event with newsfeed details. It inherits the base's navigation event type, so in
    /// the output it is told apart from the other navigation events by its extra deeplink,
    /// entryPoint and timeOnPage keys.
    /// </summary>
    public class NewsfeedNavigationEvent : NavigationEvent
    {
        /// <summary>
        /// Plain value type passed by value into PopulateNewsfeed, which copies its three fields
        /// into a dictionary.
        /// </summary>
        public struct DeeplinkAnalytics
        {
            public string id;
            public bool clicked;
            public string type;
        }
        
        public Dictionary<string, object> DeepLink { get; private set; }
        public string EntryPoint { get; private set; }
        public float TimeOnPage { get; private set; }

        /// <summary>
        /// Calls the base Populate first, then builds a new DeepLink dictionary on each call with
        /// the literal keys id, clicked and type. These match the EventParameters values for Id,
        /// Clicked and Type, so changing either side breaks the match.
        /// </summary>
        protected void PopulateNewsfeed(string id, CatapultAnalyticsService.EventPriority priority, DeeplinkAnalytics deepLinkData, string entryPoint, float timeOnPage)
        {
            Populate(id, priority);
            
            DeepLink = new Dictionary<string, object>();
            DeepLink.Add("id", deepLinkData.id); 
            DeepLink.Add("clicked", deepLinkData.clicked);
            DeepLink.Add("type", deepLinkData.type);
            
            EntryPoint = entryPoint;
            TimeOnPage = timeOnPage;
        }

        /// <summary>
        /// Clears the base fields first, then the newsfeed fields, so Priority also returns to Low.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            DeepLink = null;
            EntryPoint = null;
            TimeOnPage = 0.0f;
        }

        static NewsfeedNavigationEvent()
        {
            EventPools.Prepool<NewsfeedNavigationEvent>(2);
        }

        /// <summary>
        /// Unlike the base TrackEvent, priority has no default here and must be passed.
        /// </summary>
        public static void TrackEvent(string navigationId, CatapultAnalyticsService.EventPriority priority, DeeplinkAnalytics deepLinkData, string entryPoint, float timeOnPage)
        {
            var evt = EventPools.Get<NewsfeedNavigationEvent>();
            evt.PopulateNewsfeed(navigationId, priority, deepLinkData, entryPoint, timeOnPage);
            CatapultAnalytics.TrackEvent(evt);
        }

        /// <summary>
        /// Runs the base ToDictionary first, so id and samplingBucket are added before the newsfeed
        /// keys. TimeOnPage is formatted with "0.00" and the invariant culture: 2.346f becomes
        /// "2.35" and 0 becomes "0.00", with a '.' separator whatever the machine's locale.
        /// </summary>
        public override void ToDictionary(Dictionary<string, object> dict)
        {
            base.ToDictionary(dict);
            dict.Add(EventParameters.Deeplink, DeepLink);
            dict.Add(EventParameters.EntryPoint, EntryPoint);
            dict.Add(EventParameters.TimeOnPage, TimeOnPage.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
    

    /// <summary>
    /// Round status update, with creative-mode level details added when the current level is a
    /// creative one. Update.none and team -1 act as markers that keep their keys out of the output.
    /// </summary>
    public class RoundStatusEvent : IPooledAnalyticsEvent
    {
        /// <summary>
        /// Member names are sent as written through ToString, so tail_won goes out as "tail_won"
        /// and renaming a member changes the string in the data.
        /// </summary>
        public enum Update
        {
            none,
            tail_won,
            tail_lost,
            infected_caught,
            infected_given
        }

        public Update UpdateType { get; private set; }
        public int TeamId { get; private set; }

        public string EventType { get { return EventTypes.RoundStatus; } }
        public bool IsCreativeModeLevel { get; private set; }
        public AnalyticsLevelDetails LevelDetails { get; private set; }
        public bool IsFavouritedByPlayer { get; private set; }
        public bool PlayerIsCreator { get; private set; }

        static RoundStatusEvent()
        {
            EventPools.Prepool<RoundStatusEvent>(2);
        }

        /// <summary>
        /// TeamId is reset to 0 rather than -1; TrackEvent assigns it on every call, so the reset
        /// value is overwritten before anything is sent.
        /// </summary>
        public void Clear()
        {
            UpdateType = Update.none;
            TeamId = 0;
            IsCreativeModeLevel = false;
            LevelDetails = default(AnalyticsLevelDetails);
            IsFavouritedByPlayer = false;
            PlayerIsCreator = false;
        }

        /// <summary>
        /// teamId defaults to -1, which means no team key is sent. The creative-mode check runs
        /// when the event is tracked, and GetLevelDetails is called only when that check is true;
        /// otherwise LevelDetails is not assigned here.
        /// </summary>
        public static void TrackEvent(Update update, int teamId = -1)
        {
            var evt = EventPools.Get<RoundStatusEvent>();
            evt.UpdateType = update;
            evt.TeamId = teamId;
            evt.IsCreativeModeLevel = AnalyticsUtils.IsCreativeModeLevel();
            if (evt.IsCreativeModeLevel)
            {
                evt.LevelDetails = AnalyticsUtils.GetLevelDetails();
            }

            CatapultAnalytics.TrackEvent(evt);
        }

        /// <summary>
        /// Enum and team go out as strings: update tail_lost with team 2 gives update "tail_lost"
        /// and team "2", while none with -1 adds neither key. CreativeMode.PopulateCreativeMode
        /// then adds its entries from the stored flags and details.
        /// </summary>
        public void ToDictionary(Dictionary<string, object> dict)
        {
            if (UpdateType != Update.none)
            {
                dict.Add(EventParameters.Update, UpdateType.ToString());
            }
            if (TeamId != -1)
            {
                dict.Add(EventParameters.Team, TeamId.ToString());
            }
            CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
        }
        
        public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
    }

    /// <summary>
    /// Store page navigation event; it keeps the base navigation type and adds page index, time on
    /// page and a store session id.
    /// </summary>
    public class StoreNavigationEvent : NavigationEvent
    {
        public int PageIndex { get; private set; }
        public float TimeOnPage { get; private set; }
        public string StoreSessionId { get; private set; }

        /// <summary>
        /// Calls the base Populate first, so id and priority are set before the store fields.
        /// </summary>
        protected void PopulateStore(string id, CatapultAnalyticsService.EventPriority priority, int pageIndex, float timeOnPage, string storeSessionId)
        {
            Populate(id, priority);
            PageIndex = pageIndex;
            TimeOnPage = timeOnPage;
            StoreSessionId = storeSessionId;
        }

        /// <summary>
        /// Clears the base fields, including resetting Priority to Low, and then its own three
        /// fields.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            PageIndex = 0;
            TimeOnPage = 0.0f;
            StoreSessionId = null;
        }

        static StoreNavigationEvent()
        {
            EventPools.Prepool<StoreNavigationEvent>(2);
        }

        /// <summary>
        /// Priority has no default here and must be passed, as in the newsfeed event.
        /// </summary>
        public static void TrackEvent(string navigationId, CatapultAnalyticsService.EventPriority priority, int pageIndex, float timeOnPage, string storeSessionId)
        {
            var evt = EventPools.Get<StoreNavigationEvent>();
            evt.PopulateStore(navigationId, priority, pageIndex, timeOnPage, storeSessionId);
            CatapultAnalytics.TrackEvent(evt);
        }

        /// <summary>
        /// PageIndex is added as an int, while TimeOnPage uses the same "0.00" invariant formatting
        /// as the newsfeed event, so 1.5f becomes "1.50".
        /// </summary>
        public override void ToDictionary(Dictionary<string, object> dict)
        {
            base.ToDictionary(dict);
            dict.Add(EventParameters.PageIndex, PageIndex);
            dict.Add(EventParameters.TimeOnPage, TimeOnPage.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            dict.Add(EventParameters.StoreSessionId, StoreSessionId);
            
        }
    }
    
    // This event is to test an analytics connection and does not need to be collected in Catapult
    public class Testing
    {
        public class TestAnalyticsEvent : IPooledAnalyticsEvent
        {
            public string EventType { get { return EventTypes.TestingTestConnectionEvent; } }
            public CatapultAnalyticsService.EventPriority Priority { get { return CatapultAnalyticsService.EventPriority.Low; } }
            
            static TestAnalyticsEvent()
            {
                EventPools.Prepool<TestAnalyticsEvent>(2);
            }

            /// <summary>
            /// Empty because the event holds no state between uses.
            /// </summary>
            public void Clear()
            {
            }

            /// <summary>
            /// Takes an instance from the pool and forwards it with no arguments to fill.
            /// </summary>
            public static void TrackEvent()
            {
                var evt = EventPools.Get<TestAnalyticsEvent>();
                CatapultAnalytics.TrackEvent(evt);
            }
            
            /// <summary>
            /// Sends the single fixed pair test: "value", which is enough to see an event pass
            /// through the service.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add(EventParameters.Test, "value");
            }
        }
    }

    /// <summary>
    /// Backing field for EventPools; it stays null until the property is first read.
    /// </summary>
    private static IEventPools _eventPools;
    /// <summary>
    /// Created on first access rather than at type load. The nested events' static constructors
    /// reach it through Prepool, so whichever code touches it first causes it to be created.
    /// </summary>
    public static IEventPools EventPools
    {
        get
        {
            if (_eventPools == null)
                _eventPools = new EventPools();
            return _eventPools;
        }
    }
    
    /// <summary>
    /// Scratch dictionary for debug logging, one per thread. A [ThreadStatic] field initializer
    /// runs only on the thread that runs the static constructor, so on other threads the field
    /// starts as null; that is why DebugLogEvent checks for null and creates it. A capacity of 16
    /// exceeds the 13 keys EOSLobbyStartMatchmakingEvent adds.
    /// </summary>
    [ThreadStatic]
    private static Dictionary<string, object> _eventData = new Dictionary<string, object>(16);
    
    // Used for debug toggling of logging every tracked analytics event.
    private static bool LogAllAnalyticEvents { get; }
    
    /// <summary>
    /// Reads the -logAllAnalyticEvents flag once, when the type is first used, and logs its value;
    /// the flag cannot be changed afterwards without restarting the process.
    /// </summary>
    static CatapultAnalytics()
    {
        LogAllAnalyticEvents = CommandLineUtils.HasCommandLineArg("-logAllAnalyticEvents");
        
        GDbg.DebugLog($"[CatapultAnalytics] LogAllAnalyticEvents: {LogAllAnalyticEvents}");
    }
    
    /// <summary>
    /// The common send path for the nested events. When no CatapultAnalyticsService is registered,
    /// the event is dropped without being logged. Otherwise it is passed to the service first, and
    /// debug logging follows.
    /// </summary>
    public static void TrackEvent(CatapultAnalyticsService.IEvent evt)
    {
        if (!ServiceLocator.Service<CatapultAnalyticsService>.Exists)
            return;
        
        ServiceLocator.Service<CatapultAnalyticsService>.Get().TrackEvent(evt);
        // An event is logged when its type contains "matchmakingAllocation"; string.Contains here
        // is an ordinal, case-sensitive match.
        if (evt.EventType.Contains("matchmakingAllocation"))
            DebugLogEvent(evt);
        // When the command-line flag was present at startup, every event that reaches this point
        // is logged as well.
        if(LogAllAnalyticEvents)
            DebugLogEvent(evt);
    }

    /// <summary>
    /// Fills the thread's scratch dictionary through the event's ToDictionary, serializes it with
    /// MiniJSON, and empties it before writing the log line. The Clear must stay between uses:
    /// ToDictionary uses Dictionary.Add, which throws ArgumentException on a key that is already
    /// present, so a leftover id key would break the next event's logging. The event type goes into
    /// the log prefix, not into the JSON.
    /// </summary>
    private static void DebugLogEvent(CatapultAnalyticsService.IEvent evt)
    {
        if (_eventData == null)
            _eventData = new Dictionary<string, object>(16);

        evt.ToDictionary(_eventData);
        var eventPropertiesJson = Json.Serialize(_eventData);
        
        _eventData.Clear();
        
        GDbg.DebugLog($"[CatapultAnalytics] TrackEvent called: {evt.EventType}\n{eventPropertiesJson}");
    }

    /// <summary>
    /// Key names written into the event dictionaries and so into the emitted data. Each value is
    /// sent exactly as written, so changing a string here renames that field for every event that
    /// uses it. The casing differs from key to key, as in show_id, MatchmakingType and
    /// epicAccountId.
    /// </summary>
    public static class EventParameters
    {
        public const string ClientCommitHash = "clientCommitHash";
        public const string ServerCommitHash = "serverCommitHash";
        
        public const string EpicAccountId = "epicAccountId";
        public const string Platform = "platform";
        public const string ProcessId = "processId";
        public const string EosAccountLinkTimestamp = "eosAccountLinkTimestamp";
        public const string EosAccountAttemptLinkTimestamp = "eosAccountAttemptLinkTimestamp";
        public const string LoginToken = "loginToken";
        public const string LoginCompleteTimestamp = "loginCompleteTimestamp";
        public const string ProxyUid = "proxyUID";
        public const string ErrorCode = "errorCode";
        public const string ErrorType = "errorType";
        public const string LoginErrorTimestamp = "loginErrorTimestamp";
        public const string LoginStartTimestamp = "loginStartTimestamp";
        public const string FriendDeleted = "friendDeleted";
        public const string DeletedAt = "deletedAt";
        public const string FriendEpicAccountId = "friendEpicAccountId";
        public const string Source = "source";
        public const string InviterEpicAccountId = "inviterEpicAccountId";
        public const string InviteeEpicAccountId = "inviteeEpicAccountId";
        public const string CreatedAt = "createdAt";
        public const string FriendAdded = "friendAdded";
        public const string Friends = "friends";
        public const string TotalFriends = "totalFriends";
        public const string EosLobbyId = "eosLobbyId";
        public const string EosLobbyHostProductUserId = "eosLobbyHostProductUserId";
        public const string EosProductUserId = "eosProductUserId";
        public const string EosLobbyType = "eosLobbyType";
        public const string InviterEosProductUserId = "inviterEosProductUserId";
        public const string InviteeEosProductUserId = "inviteeEosProductUserId";
        public const string DirectorId = "directorId";
        public const string MatchType = "matchType";
        public const string PlayersInEosLobby = "playersInEosLobby";
        public const string RegionId = "regionId";
        public const string SeasonId = "seasonId";
        public const string ShowId = "show_id";
        public const string IsEosLobbyHost = "isEosLobbyHost";
        public const string ShowMaxPlayers = "showMaxPlayers";
        public const string ShowMinPlayers = "showMinPlayers";
        public const string Test = "test";
        public const string Id = "id";
        public const string SamplingBucket = "samplingBucket";
        public const string Clicked = "clicked";
        public const string Type = "type";
        public const string Deeplink = "deeplink";
        public const string EntryPoint = "entryPoint";
        public const string TimeOnPage = "timeOnPage";
        public const string Update = "update";
        public const string Team = "team";
        public const string PageIndex = "pageIndex";
        public const string StoreSessionId = "storeSessionId";
        public const string LevelId = "levelId";
        public const string Version = "version";
        public const string ShareCode = "shareCode";
        public const string MatchmakingType = "MatchmakingType";
        public const string MedianSkillScore = "MedianSkillScore";
        public const string MatchmakingBucketId = "MatchmakingBucketId";
        public const string MatchmakingBucketSkillMin = "MatchmakingBucketSkillMin";
        public const string MatchmakingBucketSkillMax = "MatchmakingBucketSkillMax";
        public const string InitialBotCount = "InitialBotCount";
        public const string MaxBotCount = "MaxBotCount";
        public const string FirstBuildSessionId = "firstBuildSessionId";
        public const string Status = "status";
        public const string LevelType = "levelType";
        public const string LevelTheme = "levelTheme";
        public const string SavedAt = "savedAt";
        public const string LastModifiedAt = "lastModifiedAt";
        public const string PublishedAt = "publishedAt";
        public const string PlayersMin = "playersMin";
        public const string PlayersMax = "playersMax";
        public const string HasFinishLine = "hasFinishLine";
        public const string HasStartLine = "hasStartLine";
        public const string SpawnPointsCount = "spawnPointsCount";
        public const string HasEnoughSpawnPoints = "hasEnoughSpawnPoints";
        public const string CopiedFromId = "copiedFromId";
        public const string PercentQualifiers = "percentQualifiers";
        public const string TimeLimit = "timeLimit";
        public const string LevelNameIsCustom = "levelNameIsCustom";
        public const string LevelDescriptionIsCustom = "levelDescriptionIsCustom";
        public const string HasValidationCompleted = "hasValidationCompleted";
        public const string SkyboxId = "skybox";
        public const string IngameMusicEvent = "ingameMusicEvent";
        public const string ObjectOverlapping = "objectOverlapping";
        public const string EnabledOnEntry = "EnabledOnEntry";
        public const string EnabledOnExit = "EnabledOnExit";
        public const string EnabledCount = "EnabledCount";
        public const string EnabledSeconds = "EnabledSeconds";
        public const string DisabledCount = "DisabledCount";
    }
    
    /// <summary>
    /// Names returned by each event's EventType. Most follow the subsystem:subject form from the
    /// class comment, such as eosLobby:inviteSent; error and navigation are single words, and
    /// navigation is shared by the base navigation event and both of its subclasses.
    /// </summary>
    public static class EventTypes
    {
        public const string DiagnosticsCommitHashMismatch = "diagnostics:commitHashMismatch";
        public const string EosAccountLink = "eosAccount:link";
        public const string EosAccountAttemptLink = "eosAccount:attemptLink";
        public const string LoginComplete = "login:complete";
        public const string LoginError = "login:error";
        public const string LoginStart = "login:start";
        public const string FriendDeleted = "friend:deleted";
        public const string FriendInviteAccepted = "friend:inviteAccepted";
        public const string FriendJoin = "friend:join";
        public const string FriendList = "friend:list";
        public const string EosLobbyError = "eosLobby:error";
        public const string EosLobbyInviteAccepted = "eosLobby:inviteAccepted";
        public const string EosLobbyInviteSent = "eosLobby:inviteSent";
        public const string EosLobbyJoin = "eosLobby:join";
        public const string EosLobbyStart = "eosLobby:start";
        public const string TestingTestConnectionEvent = "testing:testConnectionEvent";
        public const string Error = "error";
        public const string Navigation = "navigation";
        public const string RoundStatus = "round:status";
    }
}
