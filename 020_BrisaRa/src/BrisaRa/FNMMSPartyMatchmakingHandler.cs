/*
 * Coordinates matchmaking for a party. It collects the other members' account ids from party
 * member data and, for non-leaders, the leader's preferred region and show id. Once everything
 * needed is present, it passes the id list to the callback given to BeginPartyCommunication, which
 * must be called first because it registers the event handlers. While registered, it watches
 * member updates and cancel requests. A non-leader asks to cancel by publishing its own state and
 * starting a timer that forces an exit. ExitMatchmaker publishes a returning state, invokes the
 * cancel callback and deregisters. A disconnect without auto-reconnect, a reload, the main menu or
 * the splash screen also deregisters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Events;

using BrisaRa.CatapultServices;

using PartyService = FG.Common.PartyService;

using MIVAREX.Utility;

using Rennelor.Tools.Utils;
using FGDebug;

namespace BrisaRa
{
    public class FNMMSPartyMatchmakingHandler : MonoBehaviour, IMatchmakingHandler
    {
        /// <summary>
        /// True only between RegisterEvents and DeregisterEvents.
        /// </summary>
        public bool IsPartyMatchmaking => _eventsRegistered;
        public string LeaderPreferredMatchRegion => _matchRegion;
        public string LeaderSelectedShowId => _showId;

        /// <summary>
        /// Delay before a non-leader's cancel request forces its own exit.
        /// </summary>
        private const int ForceCancelAfterSeconds = 5;

        private int _partySize;
        private bool _weArePartyLeader;
        private bool _waitingForData;
        private bool _eventsRegistered;

        private string _showId = string.Empty;
        private string _matchRegion;
        private Coroutine _forceCancelMatchmakingCoroutine;

        private Dictionary<CrossPlatformMemberID, string> _partyMembersAccountIds = new Dictionary<CrossPlatformMemberID, string>();
        /// <summary>
        /// The local player's id is never stored, so a party of 4 needs 3 ids, and a party of 1 is
        /// satisfied with 0.
        /// </summary>
        private bool GotAllPartyMemberAccountIds
        {
            get
            {
                return _partyMembersAccountIds.Count >= _partySize - 1;
            }
        }
        Action<List<string>> _onAllDataReceived;
        Action<bool, bool> _onMatchmakingCancel;
        EventSystem.Handle _cancelMatchmakingEvent;

        public void BeginPartyCommunication(Action<List<string>> onAllDataReceived, Action<bool,bool> onCancel)
        {
            // Read once per session; RegisterEvents and DeregisterEvents both use it to choose the
            // same update handler.
            _weArePartyLeader = BrisaRa.PartyStateManager.Instance.IsLocalPlayerPartyLeader();
            _onAllDataReceived = onAllDataReceived;
            _onMatchmakingCancel = onCancel;
            _partySize = BrisaRa.PartyStateManager.Instance.GetNumMembers();
            _waitingForData = false;

            RegisterEvents();
            // Clears ids left from an earlier session before they are collected again.
            _partyMembersAccountIds.Clear();
            for (int i = 0; i < _partySize; i++)
            {
                CrossPlatformMemberID playerId = BrisaRa.PartyStateManager.Instance.GetMemberIdByIndex(i);
                GetPartyMemberAccountId(playerId);

                if (BrisaRa.PartyStateManager.Instance.IsMemberPartyLeader(playerId))
                {
                    // These stay empty until the leader has published them, which keeps a
                    // non-leader waiting.
                    _matchRegion = BrisaRa.PartyStateManager.Instance.GetStringPartyMemberData(playerId, "PreferredMatchmakingRegionId");
                    _showId = BrisaRa.PartyStateManager.Instance.GetStringPartyMemberData(playerId, "SelectedShowId");
                }
            }

            // Already have all of the data that is needed
            if ((_weArePartyLeader && GotAllPartyMemberAccountIds) ||
                (!_weArePartyLeader && !String.IsNullOrWhiteSpace(_matchRegion) && !String.IsNullOrWhiteSpace(_showId) && GotAllPartyMemberAccountIds))
            {
                // Called at once, so _waitingForData stays false and later member updates do not
                // call it again.
                _onAllDataReceived(GetAccountIdsAsList());
            }
            else
            {
                // The member update handlers finish collection while this flag is set.
                _waitingForData = true;
            }
        }

        private void RegisterEvents()
        {
            // Prevents subscribing the same handlers twice when a new session starts while already
            // registered.
            if (!_eventsRegistered)
            {
                _eventsRegistered = true;
                if (_weArePartyLeader)
                {
                    BrisaRa.PartyStateManager.Instance.OnMemberDetailsUpdated += PartyLeaderOnPlayerChangedData;
                }
                else
                {
                    BrisaRa.PartyStateManager.Instance.OnMemberDetailsUpdated += PartyMemberOnPlayerChangedData;
                }

                // The handle is kept because this registration is removed by handle, unlike the
                // others, which are removed by delegate.
                _cancelMatchmakingEvent = Broadcaster.Instance.Register<CancelMatchmakingEvent>(CancelMatchmakingEventHandler);
                Singleton<CatapultServicesManager>.Instance.OnDisconnected += HandleCatapultDisconnect;
                Broadcaster.Instance.Register<ReloadGameEvent>(HandleReloadGameEvent);
                Broadcaster.Instance.Register<OnDisplayMainMenu>(HandleDisplayMainMenuEvent);
                Broadcaster.Instance.Register<OnDisplaySplashScreen>(HandleDisplaySplashEvent);
            }
        }

        public void DeregisterEvents()
        {
            if (_eventsRegistered)
            {
                _eventsRegistered = false;
                // Clearing the callback means a later ExitMatchmaker reports nothing unless
                // SetOnCancelCallback supplies a new one.
                _onMatchmakingCancel = null;
                if (_weArePartyLeader)
                {
                    BrisaRa.PartyStateManager.Instance.OnMemberDetailsUpdated -= PartyLeaderOnPlayerChangedData;
                }
                else
                {
                    BrisaRa.PartyStateManager.Instance.OnMemberDetailsUpdated -= PartyMemberOnPlayerChangedData;
                }

                if (_cancelMatchmakingEvent.Handler != null)
                {
                    Broadcaster.Instance.Deregister(_cancelMatchmakingEvent);
                }
                Singleton<CatapultServicesManager>.Instance.OnDisconnected -= HandleCatapultDisconnect;

                Broadcaster.Instance.Deregister<ReloadGameEvent>(HandleReloadGameEvent);
                Broadcaster.Instance.Deregister<OnDisplayMainMenu>(HandleDisplayMainMenuEvent);
                Broadcaster.Instance.Deregister<OnDisplaySplashScreen>(HandleDisplaySplashEvent);
            }

            // The timer is stopped even when the handlers were already removed.
            StopForceCancelMatchmakingTimer();
        }

        private void GetPartyMemberAccountId(CrossPlatformMemberID memberId)
        {
            string accountId = string.Empty;
            accountId = BrisaRa.PartyStateManager.Instance.GetStringPartyMemberData(memberId, "AccountId");

            //Don't add if it's us
            if (!String.IsNullOrWhiteSpace(accountId) && !_partyMembersAccountIds.ContainsKey(memberId) && accountId != Singleton<GlobalGameStateClient>.Instance.GetLocalClientAccountID())
            {
                _partyMembersAccountIds.Add(memberId, accountId);
            }
        }

        private List<string> GetAccountIdsAsList()
        {
            List<string> accountIds = new List<string>();
            foreach (KeyValuePair<CrossPlatformMemberID, string> memberIdAccountId in _partyMembersAccountIds)
            {
                accountIds.Add(memberIdAccountId.Value);
            }

            return accountIds;
        }

        private void PartyLeaderOnPlayerChangedData(FG.Common.IPartyMember remotePartyMember)
        {
            bool cancelMatchmaking = false;
            switch (remotePartyMember.GameState)
            {
                case PartyService.MemberGameState.CancellingMatchmaking:
                    // A cancel request counts only while the leader is still matchmaking.
                    cancelMatchmaking = BrisaRa.PartyStateManager.Instance.LocalMemberGameState == PartyService.MemberGameState.Matchmaking; //to handle race conditions with already sending away to matchmake
                    break;

                default:
                    // Relies on the enum declaring the states from GoingBackToLobby to
                    // ErrorReturningToLobby in order, so any of them ends matchmaking.
                    cancelMatchmaking = remotePartyMember.GameState >= PartyService.MemberGameState.GoingBackToLobby &&
                                        remotePartyMember.GameState <= PartyService.MemberGameState.ErrorReturningToLobby;
                    break;
            }

            // This debug flag makes the leader ignore every cancel trigger.
            if (GlobalDebug.PartyExploitIgnoreCancelMatchmakingRequests)
            {
                cancelMatchmaking = false;
            }

            if (cancelMatchmaking)
            {
                bool isError = remotePartyMember.GameState == PartyService.MemberGameState.ErrorGoingBackToLobby || remotePartyMember.GameState == PartyService.MemberGameState.ErrorReturningToLobby;
                ExitMatchmaker(isError);
            }
            else if (_waitingForData)
            {
                // Updates that do not cancel are used to fill in missing account ids.
                GetPartyMemberAccountId(remotePartyMember.Id);

                if (GotAllPartyMemberAccountIds)
                {
                    _onAllDataReceived(GetAccountIdsAsList());
                    _waitingForData = false;
                }
            }
        }

        private void PartyMemberOnPlayerChangedData(FG.Common.IPartyMember remotePartyMember)
        {
            if (BrisaRa.PartyStateManager.Instance.IsMemberPartyLeader(remotePartyMember.Id))
            {
                // Any leader state other than Matchmaking makes this member leave. This includes
                // the ReturningToLobby state the leader publishes in its own ExitMatchmaker, so
                // the leader's exit pulls every member out.
                if (remotePartyMember.GameState != PartyService.MemberGameState.Matchmaking)
                {
                    // Only ErrorReturningToLobby counts as an error here; ErrorGoingBackToLobby
                    // does not.
                    bool isError = remotePartyMember.GameState == PartyService.MemberGameState.ErrorReturningToLobby;
                    ExitMatchmaker(isError);
                    return;
                }
            }

            if (_waitingForData)
            {
                if (BrisaRa.PartyStateManager.Instance.IsMemberPartyLeader(remotePartyMember.Id))
                {
                    _matchRegion = BrisaRa.PartyStateManager.Instance.GetStringPartyMemberData(remotePartyMember.Id, "PreferredMatchmakingRegionId");
                    _showId = BrisaRa.PartyStateManager.Instance.GetStringPartyMemberData(remotePartyMember.Id, "SelectedShowId");
                }

                GetPartyMemberAccountId(remotePartyMember.Id);

                if (!string.IsNullOrWhiteSpace(_matchRegion) && !string.IsNullOrWhiteSpace(_showId) && GotAllPartyMemberAccountIds)
                {
                    _onAllDataReceived(GetAccountIdsAsList());
                    _waitingForData = false;
                }
            }
        }

        private void CancelMatchmakingEventHandler(CancelMatchmakingEvent e)
        {
            CancelMatchmaking(e.Error);
        }

        private void CancelMatchmaking(bool isError = false)
        {
            if (!_weArePartyLeader)
            {
                // A non-leader cannot stop the party search itself. It publishes GoingBackToLobby,
                // which falls in the range the leader's handler treats as a cancel. The timer
                // makes this member leave anyway if the leader has not responded within
                // ForceCancelAfterSeconds.
                PartyService.MemberGameState desiredState = isError ?
                    PartyService.MemberGameState.ErrorGoingBackToLobby :
                    PartyService.MemberGameState.GoingBackToLobby;

                BrisaRa.PartyStateManager.Instance.SetLocalMemberGameState(desiredState);
                StartForceCancelMatchmakingTimer();
            }
            else
            {
                // A leader exits directly; members follow when they see the leader leave the
                // Matchmaking state.
                ExitMatchmaker(isError);
            }
        }

        private void ExitMatchmaker(bool isError = false)
        {
            PartyService.MemberGameState desiredState = isError ?
                PartyService.MemberGameState.ErrorReturningToLobby :
                PartyService.MemberGameState.ReturningToLobby;

            BrisaRa.PartyStateManager.Instance.SetLocalMemberGameState(desiredState);
            _onMatchmakingCancel?.Invoke(true, isError);
            DeregisterEvents();
        }

        private void StartForceCancelMatchmakingTimer()
        {
            // Without other members there is no leader to respond, so no timer is started and an
            // error is logged.
            if (!BrisaRa.PartyStateManager.Instance.IsInPartyWithOthers())
            {
                GDbg.DebugLogError("Not in a party with others, can't start the timer to force cancel matchmaking");
                return;
            }

            // Only one timer runs; a repeated cancel request does not restart the countdown.
            if (_forceCancelMatchmakingCoroutine != null)
            {
                //Already going
                return;
            }

            _forceCancelMatchmakingCoroutine = StartCoroutine(ForceCancelMatchmakingRoutine());
        }

        private void StopForceCancelMatchmakingTimer()
        {
            if (_forceCancelMatchmakingCoroutine == null)
            {
                return;
            }

            StopCoroutine(_forceCancelMatchmakingCoroutine);
            _forceCancelMatchmakingCoroutine = null;
        }

        private IEnumerator ForceCancelMatchmakingRoutine()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(ForceCancelAfterSeconds);
            // Exits without an error flag; ExitMatchmaker's deregistration also stops this timer
            // and clears its field.
            ExitMatchmaker();
        }

        public void SetOnCancelCallback(Action<bool,bool> cancelCallback)
        {
            // Replaces the callback, for example after DeregisterEvents has cleared it.
            _onMatchmakingCancel = cancelCallback;
        }

        private void HandleCatapultDisconnect(bool willAutoReconnect)
        {
            // When an automatic reconnect is expected, the handlers stay registered for the
            // resumed session.
            if (!willAutoReconnect)
            {
                DeregisterEvents();
            }
        }

        private void HandleReloadGameEvent(ReloadGameEvent evt)
        {
            DeregisterEvents();
        }

        private void HandleDisplayMainMenuEvent(OnDisplayMainMenu evt)
        {
            DeregisterEvents();
        }

        private void HandleDisplaySplashEvent(OnDisplaySplashScreen evt)
        {
            DeregisterEvents();
        }
    }
}
