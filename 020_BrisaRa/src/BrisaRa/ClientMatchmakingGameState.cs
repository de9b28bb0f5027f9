/*
 * Shared base for client game states that run during matchmaking. Subclasses wire up listeners for
 * cancellation, party changes and session closure, and each of these signals leads to
 * OnCancelMatchmaking. That method updates the local party member state, broadcasts a silent lobby
 * leave and records analytics. It then replaces the current state with a disconnecting state whose
 * completion callback calls BackToMainMenu. BackToMainMenu optionally shows an error popup before
 * switching to the main menu and then disconnects. Teardown removes the three groups of listeners
 * so that a replaced state stops reacting.
 */
using Catapult.Services.Gateway.Protocol.Client;
using Events;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using static FG.Common.GameStateMachine;
using static FG.Common.PartyService;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using MIVAREX.Utility;

namespace BrisaRa
{
    abstract class ClientMatchmakingGameState : ClientGameState
    {
        /// <summary>
        /// Describes how a failed or cancelled matchmaking attempt returns to the menu, and is
        /// consumed by BackToMainMenu.
        /// </summary>
        protected struct FailedConnectionStruct
        {
            public bool ShowPopup;
            public string PopupTitle;
            public string PopupBody;
            public bool SkipSplashScreen;

            /// <summary>
            /// With ShowPopup set, BackToMainMenu shows an error modal and switches to the main
            /// menu only when the user closes it.
            /// </summary>
            public static FailedConnectionStruct WithPopup(string popupTitle, string popupBody, bool skipSplashScreen = true)
            {
                return new FailedConnectionStruct
                {
                    ShowPopup = true,
                    PopupTitle = popupTitle,
                    PopupBody = popupBody,
                    SkipSplashScreen = skipSplashScreen,
                };
            }

            /// <summary>
            /// PopupTitle and PopupBody stay null here, and BackToMainMenu reads them only when
            /// ShowPopup is true.
            /// </summary>
            public static FailedConnectionStruct WithoutPopup(bool skipSplashScreen = true)
            {
                return new FailedConnectionStruct
                {
                    ShowPopup = false,
                    SkipSplashScreen = skipSplashScreen,
                };
            }
        }

        protected const string DefaultConnectionErrorTitle = "connection_error";
        protected const string DefaultConnectionErrorMessage = "connection_error_server_timeout";
        /// <summary>
        /// Holds the Broadcaster handle while the cancel event is registered; both
        /// TeardownCancelEvents and BackToMainMenu null it after deregistering, so a second cleanup
        /// does nothing.
        /// </summary>
        EventSystem.Handle? _cancelMatchmakingEvent;

        public ClientMatchmakingGameState(GameStateMachine gsm, ClientGameStateData gameStateData) : base(gsm, gameStateData)
        { }

        protected void SetupCancelEvents()
        {
            // Only one cancel path is wired: the matchmaker handler's callback while the party is
            // matchmaking, otherwise the broadcast event, in which case the handle is stored.
            if (PartyStateManager.Instance.MatchmakerHandler.IsPartyMatchmaking)
            {
                PartyStateManager.Instance.MatchmakerHandler.SetOnCancelCallback(OnCancelMatchmaking);
            }
            else
            {
                _cancelMatchmakingEvent = Broadcaster.Instance.Register<CancelMatchmakingEvent>(CancelMatchmakingEventHandler);
            }
        }

        protected void TeardownCancelEvents()
        {
            if (_cancelMatchmakingEvent != null)
            {
                Broadcaster.Instance.Deregister((EventSystem.Handle) _cancelMatchmakingEvent);
                _cancelMatchmakingEvent = null;
            }
        }

        protected void SetupPartyStatusChangedEvents()
        {
            PartyStateManager.Instance.OnPartyJoined += HandlePartyJoined;
            PartyStateManager.Instance.OnPlayerJoinedOrLeft += HandlePlayerJoinedOrLeftParty;
            PartyStateManager.Instance.OnPartyLeft += HandlePartyLeft;
        }

        protected void TeardownPartyStatusChangedEvents()
        {
            // Returns early when no PartyStateManager instance exists, because there is nothing to
            // unsubscribe from.
            if (PartyStateManager.Instance == null)
                return;

            PartyStateManager.Instance.OnPartyJoined -= HandlePartyJoined;
            PartyStateManager.Instance.OnPlayerJoinedOrLeft -= HandlePlayerJoinedOrLeftParty;
            PartyStateManager.Instance.OnPartyLeft -= HandlePartyLeft;
        }

        protected void SetupSessionClosedEvent()
        {
            if (CatapultServicesManager.Instance != null)
            {
                CatapultServicesManager.Instance.OnSessionClosed += HandleSessionClosed;
            }
        }

        protected void TeardownSessionClosedEvent()
        {
            if (CatapultServicesManager.Instance != null)
            {
                CatapultServicesManager.Instance.OnSessionClosed -= HandleSessionClosed;
            }
        }

        /// <summary>
        /// Forwards the event's splash flag to OnCancelMatchmaking, and isError keeps its default
        /// of false.
        /// </summary>
        protected void CancelMatchmakingEventHandler(CancelMatchmakingEvent cancelEvent)
        {
            OnCancelMatchmaking(cancelEvent.SkipSplash);
        }

        protected virtual void OnCancelMatchmaking(bool skipSplash = true, bool isError = false)
        {
            // The member state is left alone while the local player is joining a party; otherwise
            // an error cancel sets MatchmakingError and a normal one sets Idle.
            if (!PartyStateManager.Instance.IsLocalPlayerJoining())
            {
                MemberGameState gameState = isError ? MemberGameState.MatchmakingError : MemberGameState.Idle;
                PartyStateManager.Instance.SetLocalMemberGameState(gameState);
            }

            LeaveLobbySilentlyIfNecessaryEvent leaveEvent = new LeaveLobbySilentlyIfNecessaryEvent("ClientMatchmakingGameState_OnCancelMatchmaking", LeaveLobbyReason.MatchmakingCancelled);
            Broadcaster.Instance.Broadcast(leaveEvent);

            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "matchmaking_cancelled", null, true, FinalState.Success);

            // The disconnecting state uses the UserCancel reason, and when it finishes the
            // delegate returns to the menu without a popup, reusing the same splash and error
            // flags. For example, HandleSessionClosed passes skipSplash true and isError false, so
            // the member ends up Idle and the splash screen is skipped.
            _gsm.ReplaceCurrentState(new StateDisconnectingFromServer(_gsm, _gameStateData,
                EnumDisconnectReasonGraceful.UserCancel, 0, null, false, skipSplash, delegate ()
                {
                    FailedConnectionStruct failedConnectionStruct = FailedConnectionStruct.WithoutPopup(skipSplash);
                    BackToMainMenu(failedConnectionStruct, isError);
                }));
        }

        /// <summary>
        /// isError defaults to true here, but OnCancelMatchmaking passes its own flag, which is
        /// normally false.
        /// </summary>
        protected void BackToMainMenu(FailedConnectionStruct failedConnectionStruct, bool isError = true)
        {
            if (_cancelMatchmakingEvent != null)
            {
                Broadcaster.Instance.Deregister(_cancelMatchmakingEvent.Value);
                _cancelMatchmakingEvent = null;
            }

            if (PartyStateManager.Instance != null)
            {
                MemberGameState gameState = isError ? MemberGameState.MatchmakingError : MemberGameState.Idle;
                PartyStateManager.Instance.SetLocalMemberGameState(gameState);
                PartyStateManager.Instance.MatchmakerHandler?.DeregisterEvents();
            }

            _gameStateData.endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
            GlobalGameStateClient.Instance.SkipSplashScreen = failedConnectionStruct.SkipSplashScreen;

            // The target state is built once, so the popup's close callback and the direct path
            // switch to the same instance.
            StateMainMenu stateWhenUserPressesOk = new StateMainMenu(_gsm, _gameStateData, false);
            if (failedConnectionStruct.ShowPopup)
            {
                PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData()
                {
                    Title = failedConnectionStruct.PopupTitle,
                    Message = failedConnectionStruct.PopupBody,
                    ModalType = UIModalMessage.ModalType.MT_OK,
                    OnCloseButtonPressed = (ignoreMe) => _gsm.ReplaceCurrentState(stateWhenUserPressesOk),
                    Priority = PopupMessagePriority.ReturnToMainMenu
                });
            }
            else
            {
                _gsm.ReplaceCurrentState(stateWhenUserPressesOk);
            }

            // The disconnect runs straight after the state switch or after the popup is shown,
            // without waiting for the user to close the popup.
            CGMDespatcher.disconnect();
        }

        /// <summary>
        /// Each of the three teardowns can be called even if its setup never ran: the handle is
        /// null-checked, the session manager is null-checked, and unsubscribing a handler that was
        /// never added does nothing.
        /// </summary>
        public override void Teardown()
        {
            TeardownCancelEvents();
            TeardownPartyStatusChangedEvents();
            TeardownSessionClosedEvent();
        }

        void HandlePartyJoined()
        {
            // Any party join cancels matchmaking with the splash screen skipped.
            OnCancelMatchmaking(true);
        }

        void HandlePlayerJoinedOrLeftParty(IPartyMember partyMember, RemoteMemberLoginState state)
        {
            bool localPlayerIsInPartyWithOthers = PartyStateManager.Instance.IsInPartyWithOthers();
            bool localPlayerIsInPartyButNotLeader = !PartyStateManager.Instance.IsLocalPlayerPartyLeader();
            bool removedFromParty = (state == RemoteMemberLoginState.Disconnected);

            // Matchmaking is cancelled unless the local player is a non-leader in a party with
            // others and the change is not a disconnect. For example, a non-leader sees another
            // member join and becomes WaitingForFull, while a leader, or anyone seeing a
            // Disconnected state, cancels.
            if (!(localPlayerIsInPartyWithOthers && localPlayerIsInPartyButNotLeader) || removedFromParty)
            {
                OnCancelMatchmaking();
            }
            else
            {
                PartyStateManager.Instance.SetLocalMemberGameState(MemberGameState.WaitingForFull);
            }
        }

        void HandlePartyLeft(LeaveReason reason)
        {
            // Leaving a party cancels with the defaults, so the splash screen is skipped and the
            // member is set to Idle, not MatchmakingError.
            OnCancelMatchmaking();
        }

        void HandleSessionClosed(SessionClosedReason reason)
        {
            // A closed session cancels as a non-error, so the user returns to the menu without a
            // popup.
            OnCancelMatchmaking(true);
        }
    }
}
