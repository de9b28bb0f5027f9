using Catapult;
using Catapult.Network.Exceptions;
using Catapult.Protocol;
using Events;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using FGDebug;
using MIVAREX.Utility;

using System;
using System.Collections.Generic;

using UniRx;

using UnityEngine;

namespace BrisaRa
{
	/// <summary>
	/// Shared flow for the private lobby screen. A host creates a lobby, or unlocks one it is
	/// already in, and starts matchmaking. A guest joins by entry code. Any exit path goes through
	/// ReturnToMainMenu or Teardown, and both end in Cleanup.
	/// </summary>
	internal abstract class StatePrivateLobbyBase : ClientGameState
	{
		private const string DefaultErrorTitle = "lobby_error_title";

		/// <summary>
		/// To differentiate errors that are common, while it should handle it and stop, it will show a error popup with a less
		/// scary title
		/// </summary>
		private const string MinorErrorTitle = "lobby_error_minor_title";

		private const string UnknownErrorMessage = "lobby_unknown_error_message";

		// Used for 906002002, 906002001, and 906002000
		private const string InvalidShowSetupErrorMessage = "lobby_invalid_show_setup_error_message";

		// Used for group permission errors: 906000003, and 906000009
		private const string PermissionsErrorMessage = "lobby_permissions_or_not_member_error_message";

		// Used for when matchmaking has been disabled on the server (end of season, maintenance)
		private const string MatchmakingDisabledErrorTitle = "matchmaking_disabled_error_title";
		private const string MatchmakingDisabledErrorMessage = "matchmaking_disabled_error_message";

		private const string InternalServerErrorJoiningMessage = "lobby_join_internal_server_error_message";

		// When the host tries to unlock the lobby, if it fails this number of times
		private const int MaxFailedUnlockAttempts = 2;

		// Key is the server error code
		private static readonly Dictionary<int, ErrorDetails> ErrorPopups = new Dictionary<int, ErrorDetails>
		{
			/*
			 * Errors for server invalid data setup
			 */
			{906002003, ErrorDetails.WithMessage("lobby_region_invalid_error_message")},
			{906002002, ErrorDetails.WithMessage(InvalidShowSetupErrorMessage)},
			{906002001, ErrorDetails.WithMessage(InvalidShowSetupErrorMessage)},
			{906002000, ErrorDetails.WithMessage(InvalidShowSetupErrorMessage)},

			/*
			 * Errors that are from the server and will not be able to be resolved by the client
			 */
			// Given Lobby ID isn't a valid lobby
			{906000000, new ErrorDetails(MinorErrorTitle, "lobby_not_found_error_message")},
			// Local Player platform is not of join (Does not have crossplay enabled but it's required for platform channel)
			{906000013, new ErrorDetails(MinorErrorTitle, "lobby_join_platform_invalid_error_message")},
			// Lobby is full
			{906000005, new ErrorDetails(MinorErrorTitle, "lobby_full_error_message")},
			// Lobby is locked (Probably the host left)
			{906000006, new ErrorDetails(MinorErrorTitle, "lobby_closed_error_message")},
			// Show Version has updated and party hasn't
			{906000014, new ErrorDetails(MinorErrorTitle, "lobby_content_version_mismatch_error_message")},
			// Crossplay is disabled and party members aren't all on the same platform
			{906000021, new ErrorDetails(MinorErrorTitle, "party_join_enable_crossplay_message")},
			// Kicked from lobby
			{906000016, new ErrorDetails(MinorErrorTitle, "lobby_left_kicked_from_lobby_message")},
			// Permissions failure
			{906000003, ErrorDetails.WithMessage(PermissionsErrorMessage)},
			{906000009, ErrorDetails.WithMessage(PermissionsErrorMessage)},
			// Lobby is too small
			{906000008, new ErrorDetails(MinorErrorTitle, "lobby_too_small_error_message")},
			/*
			 * Errors which can happen normally and don't need to be shown to the user
			 */
			// Already left lobby
			{906000007, ErrorDetails.Ignore()},
			// Not in lobby
			{906000012, ErrorDetails.Ignore()},
			// No Lobby manager (too late?)
			{906000010, ErrorDetails.Ignore()},

			/*
			 * Errors for Matchmaking disabled on server
			 */
			// matchmaking group isn't enabled
			{900001006, new ErrorDetails(MatchmakingDisabledErrorTitle, MatchmakingDisabledErrorMessage)},
			// matchmaking group isn't enabled
			{900001007, new ErrorDetails(MatchmakingDisabledErrorTitle, MatchmakingDisabledErrorMessage)},

			/*
			 * Feature disabled error
			 */
			{906001003, new ErrorDetails("lobby_feature_disabled_title", "lobby_feature_disabled_message")},

			/*
			 * Errors that are likely from server issues unrelated to the user doing
			 */
			{906001000, ErrorDetails.WithMessage(InternalServerErrorJoiningMessage)},
			// None of the game servers pinged successfully (likely some misconfiguration on the server)
			{906000001, ErrorDetails.WithMessage(InternalServerErrorJoiningMessage)},
			{906000002, ErrorDetails.WithMessage(InternalServerErrorJoiningMessage)},
			// Store not available on server
			{906000004, ErrorDetails.WithMessage(InternalServerErrorJoiningMessage)},
			// No spare capacity to create new lobbies
			{906002004, ErrorDetails.WithMessage(InternalServerErrorJoiningMessage)},

		};

		private enum ErrorAction
		{
			ShowPopup_NoCallback,
			ShowPopup_ReturnToMainMenu,
			Nothing
		}

		protected readonly bool _isHost;

		// This is used for retrieving the lobby to subscribe to who is not the host
		protected readonly string _participantEntryCode;

		protected readonly ILobbyService _lobbyService;

		protected readonly EventSystem.Handle _leaveLobbyEventHandle;
		protected readonly EventSystem.Handle _hostStartMatchmakingEventHandle;
		protected readonly EventSystem.Handle _hostStartMatchmakingFailedEventHandle;
		protected readonly EventSystem.Handle _episodeStartingEventHandle;
		protected readonly EventSystem.Handle _leftLobbyEventHandle;

		private int _failedUnlockAttempts;
		private bool _hasAttemptedToLeaveLobby;

		private bool _shownErrorWhichWillReturnToMainMenu;
		private bool _returningToMainMenu;

		protected bool _deregisteredEvents;

		private IDisposable _unlockLobbySub;
		protected IDisposable _createOrJoinSub;

		protected abstract void HostCreateLobby();

		public bool IsExitingOrHasExitedState
		{
			// Stays true from the moment an exit is committed, so late callbacks can check it and
			// skip starting new requests or retries.
			get {return _shownErrorWhichWillReturnToMainMenu || _returningToMainMenu || _deregisteredEvents;}
		}

		public StatePrivateLobbyBase(
			FG.Common.GameStateMachine gsm,
			ClientGameStateData gameStateData,
			bool isHost,
			string participantEntryCode) : base(gsm, gameStateData)
		{
			_isHost = isHost;
			_participantEntryCode = participantEntryCode;

			_lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;

			// Handlers are registered in the constructor rather than in Initialise, so Cleanup
			// must always deregister them, even if the state never initialised.
			_leaveLobbyEventHandle = Broadcaster.Instance.Register<FG.Common.LeavePrivateLobbyEvent>(HandleLeaveLobby);
			_hostStartMatchmakingEventHandle = Broadcaster.Instance.Register<FG.Common.StartMatchmakingPrivateLobbyEvent>(HandleHostStartMatchmaking);
			_hostStartMatchmakingFailedEventHandle = Broadcaster.Instance.Register<FG.Common.StartMatchmakingFailedPrivateLobbyEvent>(HandleHostStartMatchmakingFailed);
			_episodeStartingEventHandle = Broadcaster.Instance.Register<FG.Common.LobbyEpisodeStartingEvent>(HandleEpisodeStarting);
			_leftLobbyEventHandle = Broadcaster.Instance.Register<FG.Common.PrivateLobbyLeftEvent>(HandleLobbyLeft);
		}

		public override void Initialise()
		{
			PartyStateManager.Instance.OnPartyJoined += HandlePartyJoined;
			CreateOrJoinLobby();
		}

		private void CreateOrJoinLobby()
		{
			if (_isHost)
			{
				// If there is already a lobby, then we need to unlock it instead
				// as it has already been locked when the player switch platforms
				if (_lobbyService.IsInLobby)
				{
					// A host already in a lobby had it locked when switching platforms, so
					// creating another would leave the old one behind.
					HostUnlockLobby();
				}
				else
				{
					HostCreateLobby();
				}
			}
			else
			{
				// This might be part way through after switching platforms because
				// the LobbyManager hasn't finished checking yet, just check again
				if (!_lobbyService.IsInLobby)
				{
					// The guest path does nothing when IsInLobby is already true, and it relies on
					// the existing lobby membership instead.
					bool crossplayMatchmakingSettingIsEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();

					bool forceUseUIThread = false;

					_createOrJoinSub = _lobbyService
						.ParticipantJoinLobby(_participantEntryCode, crossplayMatchmakingSettingIsEnabled, forceUseUIThread)
						.Subscribe(HandleParticipantJoinLobbySucceeded, HandleParticipantJoinLobbyFailed);
				}
			}
		}

		private void HostUnlockLobby()
		{
			_unlockLobbySub = _lobbyService
				.HostUnlockLobby()
				.SubscribeWithOnError(HandleHostUnlockLobbyFailed);
		}

		private void HandleHostUnlockLobbyFailed(Exception error)
		{
			int? serverCode = TryGetServerCodeFromException(error);
			if (serverCode != null)
			{
				// If already leaving, in state of leaving, then no need to handle this error
				// For lobbies which have already closed on the server, there is no point continuing
				if (serverCode == 906000011
					|| serverCode == 900001006
					|| serverCode == 900001007)
				{
					return;
				}
			}

			// Failures with no server code still count towards the limit.
			_failedUnlockAttempts++;
			Debug.LogError($"[StatePrivateLobby] Unlock lobby failed, request {_failedUnlockAttempts}/{MaxFailedUnlockAttempts}");

			// The check is strictly greater than, so with MaxFailedUnlockAttempts at 2 the third
			// failure gives up. That makes two retries after the first request.
			if (_failedUnlockAttempts > MaxFailedUnlockAttempts)
			{
				// Leave before showing the popup, so the server-side lobby is not left locked
				// while the player sits on the error.
				LeaveLobby(FG.Common.LeaveLobbyReason.ClientStateChanged);

				HandleError(
					"StatePrivateLobby_HostUnlockLobbyFailed",
					error,
					ErrorAction.ShowPopup_ReturnToMainMenu,
					DefaultErrorTitle,
					"lobby_host_unlock_unknown_error_message");
				return;
			}

			// If in lobby still, try performing host unlock again
			if (!IsExitingOrHasExitedState && !_hasAttemptedToLeaveLobby)
			{
				HostUnlockLobby();
			}
		}

		protected void HandleHostCreateLobbyFailed(Exception error)
		{
			HandleError(
				"StatePrivateLobby_HostCreateLobbyFailed",
				error,
				ErrorAction.ShowPopup_ReturnToMainMenu,
				DefaultErrorTitle,
				"lobby_host_create_unknown_error_message");
		}

		private void HandleParticipantJoinLobbySucceeded(Result<LobbyDto> result)
		{
			// Joining still succeeds with a poor connection. The player only gets a warning and
			// stays in the lobby.
			bool isPoorConnectionQualityToLobbyRegion = GlobalGameStateClient.Instance.QosManager.HasPoorConnectionQualityToRegion(result.Body.RegionId);
			if (isPoorConnectionQualityToLobbyRegion)
			{
				ShowHighLatencyWarningPopup();
			}
		}

		private void HandleParticipantJoinLobbyFailed(Exception error)
		{
			HandleError(
				"StatePrivateLobby_ParticipantJoinLobbyFailed",
				error,
				ErrorAction.ShowPopup_ReturnToMainMenu,
				DefaultErrorTitle,
				"lobby_participant_join_unknown_error_message");
		}

		private void HandleHostStartMatchmaking(FG.Common.StartMatchmakingPrivateLobbyEvent evt)
		{
			// Verify still doing this when it makes the request, shouldn't do it, but it should handle it gracefully
			if (!_lobbyService.IsInLobby)
			{
				Debug.LogWarning("[StatePrivateLobby] Not in a lobby to be able to start it");
				return;
			}

			// The event may arrive after a leave or error popup has started the exit. Starting
			// matchmaking then would send a request for a lobby being abandoned.
			if (IsExitingOrHasExitedState || _hasAttemptedToLeaveLobby)
			{
				// No need to do this
				return;
			}

			// The subscription is not stored, so Cleanup cannot cancel it. A late failure still
			// reaches HandleHostStartMatchmakingFailed.
			_lobbyService.HostStartMatchmaking().SubscribeWithOnError(HandleHostStartMatchmakingFailed);
		}

		private void HandleHostStartMatchmakingFailed(Exception error)
		{
			int? serverCode = TryGetServerCodeFromException(error);
			if (serverCode != null)
			{
				// If already leaving party or can't find lobby
				// then no need to handle this error
				if (serverCode == 906000012
					|| serverCode == 906000010)
				{
					return;
				}
			}

			// Failures are re-broadcast as an event rather than handled here, so every listener
			// shares one path. The overload below handles this same event.
			var startMatchmakingFailedEvent = FG.Common.StartMatchmakingFailedPrivateLobbyEvent.CreateFromFailedRequest(error);
			Broadcaster.Instance.Broadcast(startMatchmakingFailedEvent);
		}

		private void HandleHostStartMatchmakingFailed(FG.Common.StartMatchmakingFailedPrivateLobbyEvent evt)
		{
			// RequestError carries the exception to map through ErrorPopups. Any other source
			// means no match was found and gets a fixed message.
			if ((evt.Source == FG.Common.StartMatchmakingFailedPrivateLobbyEvent.Sources.FailedRequest))
			{
				HandleError(
					"StatePrivateLobby_HostStartEpisode",
					evt.RequestError,
					ErrorAction.ShowPopup_NoCallback,
					DefaultErrorTitle,
					"lobby_host_start_unknown_error_message");
			}
			else
			{
				PopupUtils.ShowErrorPopup(DefaultErrorTitle, "lobby_host_start_no_match_error_message");
			}
		}

		private void HandleEpisodeStarting(FG.Common.LobbyEpisodeStartingEvent evt)
		{
			if (IsExitingOrHasExitedState || _hasAttemptedToLeaveLobby)
			{
				// No need to do this
				return;
			}

			// This uses server time, so a wrong local clock does not decide it. An episode older
			// than the CMS limit gives a popup and a return to the menu instead of a connect.
			if (!CanConnectToEpisode(evt.StartedAt))
			{
				ShowErrorPopup(
					"StatePrivateLobby_EpisodeStartedTooLongAgo",
					"private_lobbies_episode_started_too_long_ago_title",
					"private_lobbies_episode_started_too_long_ago",
					returnToMainMenu: true);
				return;
			}

			if (evt.ServerPort.HasValue)
			{
				var connectToGameMove = new StateConnectToGame(
					_gsm,
					evt.ServerIp,
					evt.ServerPort.Value,
					evt.ServerEntryToken,
					GlobalDebug.DebugJoinAsSpectatorEnabled,
					_gameStateData,
					GlobalGameStateClient.Instance.NumberLocalPlayersToRequest(),
					false);

				// Replacing the state runs Teardown, and that deregisters this state's handlers.
				_gsm.ReplaceCurrentState(connectToGameMove);
			}
			else
			{
				// No reason given at this moment or even the host
				LeaveLobby(FG.Common.LeaveLobbyReason.CannotConnectToServer);
				ShowErrorPopup(
					"StatePrivateLobby_ErrorParsingGameServerPort",
					DefaultErrorTitle,
					"lobby_port_parse_failed_error_message",
					returnToMainMenu: true);
			}
		}

		private bool CanConnectToEpisode(DateTime startTime)
		{
			DateTime currentServerTime = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
			float maxTimeMsToConnectToGame = CMSGlobalSettings.TimeToConnectToStartedPrivateLobbyEpisodeInSecs;
			TimeSpan timeSinceStart = currentServerTime - startTime;
			if (timeSinceStart.TotalSeconds <= maxTimeMsToConnectToGame)
			{
				return true;
			}

			Debug.Log($"[StatePrivateLobby] Unable to join episode which started {timeSinceStart.TotalSeconds}s ago, limit is {maxTimeMsToConnectToGame}s ago");

			return false;
		}

		protected virtual void HandleLeaveLobby(FG.Common.LeavePrivateLobbyEvent evt)
		{
			// The leave request is sent and the state is replaced at once, without waiting for the
			// server to confirm.
			LeaveLobby(evt.Reason);
			ReturnToMainMenu("StatePrivateLobby_HandleCloseOrLeaveLobby");
		}

		protected void LeaveLobby(FG.Common.LeaveLobbyReason reason)
		{
			// If already left or not in a lobby, do nothing
			if (_hasAttemptedToLeaveLobby || !_lobbyService.IsInLobby)
			{
				return;
			}

			_hasAttemptedToLeaveLobby = true;
			_lobbyService.LeaveLobby(reason).SubscribeWithOnError(error => HandleLeaveLobbyError(error));
		}

		private void HandleLeaveLobbyError(Exception error)
		{
			HandleError(
				"StatePrivateLobby_LeaveLobby",
				error,
				ErrorAction.Nothing,
				DefaultErrorTitle,
				UnknownErrorMessage);
		}

		private void HandleLobbyLeft(FG.Common.PrivateLobbyLeftEvent evt)
		{
			// This will prevent returning to main menu incorrectly when host switching from crossplay to matchmaking enabled
			if (evt.Reason == FG.Common.LeaveLobbyReason.ClientSwitchedPlatform)
			{
				return;
			}

			ReturnToMainMenu("StatePrivateLobby_HandleLobbyLeft");
		}

		private void HandlePartyJoined()
		{
			ReturnToMainMenu("StatePrivateLobby_HandlePartyJoined");
		}

		protected void ReturnToMainMenu(string area)
		{
			// Several sources (an error popup closing, a left event, a party join) can all call
			// this. Only the first may replace the state.
			if (_returningToMainMenu)
			{
				return;
			}

			var leaveLobbySilentlyEvent = new FG.Common.LeaveLobbySilentlyIfNecessaryEvent(
				area,
				FG.Common.LeaveLobbyReason.JoinPartyRequested);
			Broadcaster.Instance.Broadcast(leaveLobbySilentlyEvent);

			// The game state is not reset to Idle while a party join is in progress, so it does
			// not overwrite the joining state.
			if (!PartyStateManager.Instance.IsLocalPlayerJoining())
			{
				PartyStateManager.Instance.SetLocalMemberGameState(
					FG.Common.PartyService.MemberGameState.Idle);
			}

			// Set before Cleanup and the state replacement, so any handler fired during them sees
			// the exit and returns early.
			_returningToMainMenu = true;

			Cleanup();

			GlobalGameStateClient.Instance.SkipSplashScreen = true;
			_gsm.ReplaceCurrentState(new StateMainMenu(_gsm, _gameStateData, false));
		}

		public override void Teardown()
		{
			Cleanup();
		}

		protected virtual void Cleanup()
		{
			// The Broadcaster and PartyStateManager singletons may already be gone during
			// teardown, so each is null-checked.
			if (PartyStateManager.Instance != null)
			{
				PartyStateManager.Instance.OnPartyJoined -= HandlePartyJoined;
			}

			_unlockLobbySub?.Dispose();
			_createOrJoinSub?.Dispose();

			// Cleanup runs from both ReturnToMainMenu and Teardown. The flag makes sure the
			// handles are deregistered only once.
			if (!_deregisteredEvents
				&& Broadcaster.Instance != null)
			{
				_deregisteredEvents = true;
				Broadcaster.Instance.Deregister(_leaveLobbyEventHandle);
				Broadcaster.Instance.Deregister(_hostStartMatchmakingEventHandle);
				Broadcaster.Instance.Deregister(_hostStartMatchmakingFailedEventHandle);
				Broadcaster.Instance.Deregister(_episodeStartingEventHandle);
				Broadcaster.Instance.Deregister(_leftLobbyEventHandle);
			}
		}

		private void HandleError(string area, Exception error, ErrorAction action, string unknownErrorTitleId = DefaultErrorTitle, string unknownErrorMessageId = UnknownErrorMessage)
		{
			// Every failure is reported, and the analytics event below fires even for ignored
			// codes or ErrorAction.Nothing. -1 stands for an error with no server code.
			global::FGReporting.SendReportForFailedRequest(area, error);

			int? serverCode = TryGetServerCodeFromException(error);

			switch (action)
			{
				case ErrorAction.ShowPopup_NoCallback:
					CheckToShowPopupForError(area, serverCode, unknownErrorTitleId, unknownErrorMessageId, returnToMainMenu: false);
					break;
				case ErrorAction.ShowPopup_ReturnToMainMenu:
					CheckToShowPopupForError(area, serverCode, unknownErrorTitleId, unknownErrorMessageId, returnToMainMenu: true);
					break;
				case ErrorAction.Nothing:
					// Do nothing
					break;
				default:
					Debug.LogWarning($"[StatePrivateLobby] Unhandled ErrorAction: {action}");
					break;
			}

			CatapultAnalyticsClient.PrivateLobby.PrivateLobbyErrorEvent.TrackEvent(area, serverCode ?? -1);
		}

		private int? TryGetServerCodeFromException(Exception error)
		{
			if (error is ErrorResultException exception)
			{
				return exception.ServerCode;
			}

			return null;
		}

		private void CheckToShowPopupForError(string area, int? serverCode, string unknownErrorTitleId, string unknownErrorMessageId, bool returnToMainMenu)
		{
			// Start from the caller's fallback text. A matching ErrorPopups entry replaces only
			// the fields it sets, so WithMessage entries keep the caller's title.
			string titleId = unknownErrorTitleId ?? DefaultErrorTitle;
			string messageId = unknownErrorMessageId;

			bool showEnableCrossplayMatchmakingPopup = false;

			if (serverCode != null
				&& ErrorPopups.TryGetValue(serverCode.Value, out ErrorDetails errorDetails))
			{
				// Ignored codes return before any popup. Even with returnToMainMenu requested, the
				// state stays where it is.
				if (errorDetails.Ignored)
				{
					Debug.Log($"[StatePrivateLobby] {area} - Ignoring server code: {serverCode.Value}");
					return;
				}

				Debug.Log($"[StatePrivateLobby] {area} - Retrieving popup details for server code {serverCode.Value}");

				if (!string.IsNullOrWhiteSpace(errorDetails.Title))
				{
					// Errors shouldn't be setting title to null
					titleId = errorDetails.Title;
				}

				if (!string.IsNullOrWhiteSpace(errorDetails.Message))
				{
					// Errors shouldn't be setting message to null
					messageId = errorDetails.Message;
				}

				// Crossplay mismatch can be fixed on the spot, so it offers to enable crossplay
				// instead of the plain error popup.
				if (serverCode.Value == 906000021)
				{
					showEnableCrossplayMatchmakingPopup = true;
				}
			}
			else
			{
				string serverCodeString = serverCode != null ? serverCode.ToString() : "null";
				Debug.Log($"[StatePrivateLobby] {area} - Unable to find server code or not in list of configured error handling ({serverCodeString}), default error text will be used");
			}

			// ERROR CODE 906000021 - ENABLE CROSSPLAY MATCHMAKING POPUP
			if (showEnableCrossplayMatchmakingPopup)
			{
				// The returnToMainMenu argument does not apply here. Closing the prompt decides
				// between rejoining and going back to the menu.
				TryShowEnableCrossplayMatchmakingPopup(area, titleId, messageId);
				return;
			}

			ShowErrorPopup(area, titleId, messageId, returnToMainMenu);
		}

		private void TryShowEnableCrossplayMatchmakingPopup(string area, string titleId, string messageId)
		{
			ModalMessageData messageData = new ModalMessageData
			{
				Title = titleId,
				Message = messageId,
				ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
				OkButtonType = UIModalMessage.OKButtonType.Positive,
				Priority = PopupMessagePriority.Default,
				OnCloseButtonPressed = (wasOk) => OnEnableCrossplayMatchmakingPromptClosed(wasOk, area)
			};

			PopupManager.Instance.Show(PopupInteractionType.Warning, messageData,
				(_) => OnEnableCrossplayMatchmakingPromptFailedToShow(area));
		}

		private void OnEnableCrossplayMatchmakingPromptClosed(bool wasOk, string area)
		{
			if (wasOk)
			{
				// If no platform services are present, the callback never runs and the player
				// stays on the lobby screen.
				FG.Common.PlatformServices.Current?.PlatformInterfaceProvider.CheckAndResolveUserPermission(
					FG.Common.PlatformPermissions.CrossplayCommunication, (result) =>
				{
					if (result == FG.Common.ResolvePermissionResult.Granted)
					{
						GDbg.DebugLog("[StatePrivateLobby] User chose to enable Crossplay Permission. Enable Crossplay setting and rejoin lobby");

						EnableCrossplaySetting();
						// Retries the same create, unlock or join path now that the crossplay
						// setting is on.
						CreateOrJoinLobby();
					}
					else
					{
						GDbg.DebugLog($"[StatePrivateLobby] Leaving private lobby because of permission result: {result}");

						ReturnToMainMenu(area);
					}
				});
			}
			else
			{
				// Leave lobby
				ReturnToMainMenu(area);
			}
		}

		private void EnableCrossplaySetting()
		{
			PlayerProfile playerProfile = GlobalGameStateClient.Instance.PlayerProfile;
			playerProfile.GraphicsSettings.SetCrossplayMatchmaking(true, CrossplayMatchmakingSettingChangedEvent.Reasons.EnabledWhenJoiningParty);
			playerProfile.GraphicsSettings.SaveSettings();
		}

		private void OnEnableCrossplayMatchmakingPromptFailedToShow(string area)
		{
			Debug.Log($"[StatePrivateLobby] Leaving private lobby because we were unable to show the prompt to enable player's crossplay");

			// This is all extremely unlikely to happen
			ReturnToMainMenu(area);
		}

		private void ShowErrorPopup(string area, string titleId, string messageId, bool returnToMainMenu)
		{
			Action<bool> closedCallback = null;
			PopupMessagePriority priority = returnToMainMenu ? PopupMessagePriority.ReturnToMainMenu : PopupMessagePriority.Default;
			if (priority == PopupMessagePriority.ReturnToMainMenu)
			{
				closedCallback = (_) => ReturnToMainMenu(area);
				// Marks the state as exiting as soon as the popup appears, not when it closes, so
				// retries and starts stop while the popup is open.
				_shownErrorWhichWillReturnToMainMenu = true;
			}

			PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData {
				Title = titleId,
				Message = messageId,
				ModalType = UIModalMessage.ModalType.MT_OK,
				Priority = priority,
				OnCloseButtonPressed = closedCallback
			});
		}

		private void ShowHighLatencyWarningPopup()
		{
			PopupUtils.ShowErrorPopup("lobby_high_latency_warning_title", "lobby_high_latency_warning_message");
		}

		public override void Update(float deltaTime) { }

		public override void ProcessDebugInput() { }

		public override void ProcessInput() { }

		public override void FixedUpdate(float fixedDeltaTime) { }

		public override void OnDisconnect()
		{
			// No connection is expected to be open while in the lobby
			Debug.LogError("[StateMatchmaking] OnDisconnect called in lobby when we shouldn't have had a connection open!");
		}

		private struct ErrorDetails
		{
			public bool Ignored;

			public string Title;
			public string Message;

			/// <summary>
			/// Title or Message may be null. CheckToShowPopupForError then keeps the caller's
			/// fallback text for that field.
			/// </summary>
			public ErrorDetails(string title, string message)
			{
				Ignored = false;
				Title = title;
				Message = message;
			}

			public static ErrorDetails WithMessage(string message)
			{
				return new ErrorDetails
				{
					Message = message
				};
			}
			
			public static ErrorDetails Ignore()
			{
				return new ErrorDetails
				{
					Ignored = true,
				};
			}
		}
	}
}
