/*
 * Client game state for the main menu. Initialise clears leftover episode and matchmaking state,
 * either loads the MainMenu scene or shows the splash or menu in the scene already loaded, and
 * registers broadcaster handlers that Teardown later removes. After a login from the splash
 * screen, a chain of popups runs in which each step calls the next when it closes: welcome slides
 * or the ban notice, symphony rewards, unread newsfeed, unclaimed live event rewards, the
 * matchmaking schedule notice, the last-match disconnection notice, and finally a
 * StateMainMenuMessagesEndedEvent broadcast. A connect event chooses the next game state and swaps
 * it in through the state machine.
 */
using System;
using System.Collections;
using Events;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using MIVAREX.Utility;
using FG.Common.Loadables;
using BrisaRa.LiveEvents;
using BrisaRa.Qos;
using FGDebug;

using FG.Common;
using FG.Common.CMS;
using Rennelor.Logging;
using Catapult.Network.Gateway;
using Catapult.Network.Time;
using FallGuys.Player.Protocol.Client.Profile;
using BrisaRa.CatapultServices;

namespace BrisaRa
{
	// ReSharper disable once InconsistentNaming
	class StateMainMenu : ClientGameState
	{
	/// <summary>
	/// Set by the constructor. When true, LoadMainMenuScene skips the transition cleanup routine
	/// before it loads the scene.
	/// </summary>
	private readonly bool _isFirstState;

	/// <summary>
	/// Handles returned by Broadcaster.Register in Initialise. Teardown deregisters each one that
	/// is non-null, so any new registration added here needs a matching Deregister there.
	/// </summary>
	EventSystem.Handle? _connectEventHandler = null;
	EventSystem.Handle? _catapultLoginSuccessfulEventHandler = null;
	EventSystem.Handle? _selectedOptionSonyMigrationPopupEvent =  null;
	EventSystem.Handle? _newsfeedUpdated = null;
	EventSystem.Handle? _enterLevelEditorEventHandler = null;
	EventSystem.Handle? _debugLoadOfflinePlaygroundEventHandler = null;

	/// <summary>
	/// Copied from the connect event's server settings by StartConnecting. A non-empty address can
	/// send StartConnecting to a direct server connection instead of matchmaking.
	/// </summary>
	string _serverAddress = null;
	int _serverPort = 0;
	MatchmakingEnvironment _matchEnvironment = MatchmakingEnvironment.Prod;

	/// <summary>
	/// PlayerPrefs keys read by CheckToShowWelcomeSlides. The slides open only when the seen flag
	/// is false and the stored timestamp string is missing or empty.
	/// </summary>
	const string PrefsIdWelcomeSlidesSeen = "WelcomeSlidesSeen";
	const string PrefsIdLastTimeSeenWelcomeSlides = "LastTimeSeenWelcomeSlidesInvariant";
	/// <summary>
	/// True when CheckToShowWelcomeSlides opened the slides. In that case the ban-popup callback
	/// skips the symphony step, because the slides' fade-out starts it, and the unread-newsfeed
	/// popup is suppressed.
	/// </summary>
	bool _showWelcomeSlides = false;

	/// <summary>
	/// Copied from each LoginSuccessfulEvent. CheckToShowMatchmakingInactiveMessage only consults
	/// the schedule when this is true.
	/// </summary>
	bool _fromSplashScreen = false;
	/// <summary>
	/// Set when the newsfeed check ran before the Newsfeed was ready. HandleNewsfeedUpdatedEvent
	/// reruns the check once it is ready, which keeps the popup chain moving.
	/// </summary>
	bool _waitingToCheckToShowUnreadNewsfeedArticlesPopup = false;

	/// <summary>
	/// Written only from the crossplay popup's close-button callback, not from its general
	/// OnClosed.
	/// </summary>
	const string PrefsIdCrossplayWarningSeen = "CrossplayWarningSeen";

	/// <summary>
	/// Passed as the title and message of the banned-account popup in TryShowBannedFromMatchmaking.
	/// </summary>
	const string MatchmakingFailedAccountBannedErrorTitle = "matchmaking_failed_account_banned_error_title";
	const string MatchmakingFailedAccountBannedErrorMessage = "matchmaking_failed_account_banned_error_message";

	public StateMainMenu(GameStateMachine gsm, ClientGameStateData gameStateData, bool isFirstState) : base(gsm, gameStateData)
	{
		_isFirstState = isFirstState;
	}

	public override void Initialise()
	{
        RemoteImagesManager.TryInit(); // Make sure the RemoteImagesManager module has been setup before use.
        // The shared network prefabs load inside a coroutine, so the load continues after
        // Initialise returns.
        CoroutineRunner.Instance.StartCoroutine(GlobalGameStateClient.Instance.CommonConfig.LoadNetworkPrefabs("FallGuy_Shared"));
        GlobalGameStateClient.Instance.NetObjectManager.ClearNetworkObjectPrefabs();

        MainMenuManager mainMenu = GlobalGameStateClient.Instance.TryFindMainMenuManager();
        // When a splash-screen login is already running, Initialise returns here. Nothing below
        // runs, including the event registrations, so this instance then receives no connect or
        // login events.
        if (mainMenu != null)
        {
            if (mainMenu.IsOnSplashScreenAndLoginAttemptActive)
            {
                Debug.LogWarning("[StateMainMenu] Already on the splash screen with an active login attempt, allowing that to continue");
                return;
            }
            if (mainMenu.CancelledMatchmaking)
            {
                mainMenu.OnReloadGame();
            }
        }

        // The unused-asset lifetime is shortened only when the asset manager singleton exists.
        // Otherwise the step is silently skipped.
        if(Singleton<LoadableAssetManager>.HasInstance)
        {
            Singleton<LoadableAssetManager>.Instance.SetUnusedAssetsMaxLifetime(LoadableAssetManager.TimeToUnloadMainMenu);
        }

        Singleton<PopupManager>.Instance.HideActivePopup();
		Singleton<UIManager>.Instance.RemoveAllPopups(null);

		// Resets the controller map stack so that only the menu map is active, then re-enables a
		// permanent map by its numeric id.
		Singleton<RewiredManager>.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
		Singleton<RewiredManager>.Instance.EnablePermanentMap(8, 0);

        // Clears cached episode and party data so a later match does not reuse values from the
        // previous one.
        GlobalGameStateClient.Instance.ClearEpisodeGuid();
		GlobalGameStateClient.Instance.ClearCompleteEpisodeDto();
		GlobalGameStateClient.Instance.ClearCachedPartyIdForEpisode();

		// Always set attempting to matchmake into episode to false when game starts
		GlobalGameStateClient.Instance.AttemptingToMatchMakeIntoEpisode = false;

		// Always set the var to false when we're clear back to main menu
		GlobalGameStateClient.Instance.ClearPartyJoinedWhilstLoadingIntoGameOrBetweenRounds();

		// The handles are kept so that Teardown can deregister them. Handlers registered here stay
		// live only while this state is current.
		_connectEventHandler = Broadcaster.Instance.Register<ConnectEvent>(HandleConnectEvent);
		_catapultLoginSuccessfulEventHandler = Broadcaster.Instance.Register<LoginSuccessfulEvent>(HandleLoginSuccessfulEvent);
		_newsfeedUpdated = Broadcaster.Instance.Register<Newsfeed.UpdatedEvent>(HandleNewsfeedUpdatedEvent);
		_enterLevelEditorEventHandler = Broadcaster.Instance.Register<LevelEditorEnterEvent>(HandleEnterLevelEditorEvent);
		_debugLoadOfflinePlaygroundEventHandler = Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugLoadOfflinePlayground>(HandleLoadOfflinePlaygroundEvent);

		// Read before ForceMainMenuSceneReload is cleared below. It decides both which display
		// event is sent and whether Catapult gets disconnected.
		bool skipSplashScreen = GlobalGameStateClient.Instance.SkipSplashScreen;

		// A reload happens when the active scene is not MainMenu or a reload was forced. Otherwise
		// the loaded scene is reused and either the menu or the splash screen is shown, depending
		// on SkipSplashScreen.
		if (SceneManager.GetActiveScene().name != "MainMenu" || GlobalGameStateClient.Instance.ForceMainMenuSceneReload)
		{
            // We've just exited the game level, or we're at boot up at Splash Screen after attempting login to Catapult.
            if(mainMenu != null)
            {
                mainMenu.RemoveMainMenuBuilder();
            }

            // The scene load runs as a coroutine, so Initialise continues and finishes before the
            // scene is ready.
            AnalyticsUtilsClient.RemoveUGCLevelDataCallbacks();
			CoroutineRunner.Instance.StartCoroutine(LoadMainMenuScene());
		}
		else
		{
			Debug.Log("[StateMainMenu] MainMenu scene already loaded");
            if(GlobalGameStateClient.Instance.SkipSplashScreen)
            {
                Broadcaster.Instance.Broadcast(new OnDisplayMainMenu());
            }
            else
            {
                Broadcaster.Instance.Broadcast(new OnDisplaySplashScreen());
            }
		}

		// ensure that we're complete disconnected from catapult to prevent bugs (Need to do it now rather than when we attempt to login when coming from second screen)
		if (!skipSplashScreen && CatapultGatewayConnection.Instance != null && CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Disconnected)
		{
			Debug.Log("[StateMainMenu] Returning to the splash and Catapult was not disconnected, disconnecting now");
			CatapultGatewayConnection.Instance.Disconnect("StateMainMenu_ReturnToSplash");
		}

        // Cleared after use, so the next entry reloads the scene only if something sets this flag
        // again.
        GlobalGameStateClient.Instance.ForceMainMenuSceneReload = false;

        CMSLoader.Instance.Dlc.StartPeriodicUnusedDlcCheck();
	}

	/// <summary>
	/// Fast load starts here and ends in HandleMainMenuSceneLoaded. For states other than the
	/// first, the cleanup routine is awaited before the Addressables scene load begins.
	/// </summary>
	private IEnumerator LoadMainMenuScene()
	{
		Debug.Log("[StateMainMenu] Loading scene MainMenu");

		if (CPUBoost.Instance != null)
		{
			CPUBoost.Instance.StartFastLoad();
		}

		// Clear any cached stuff from a previous scene (if applicable)
		if (!_isFirstState)
		{
			yield return GlobalGameStateClient.Instance.TransitionSceneCleanupRoutine();
		}

		AsyncOperationHandle asyncHandle = Addressables.LoadSceneAsync("MainMenu");
		// The handle is not stored. Completion is observed only through this handler, which ends
		// fast load and broadcasts the missing-files check.
		asyncHandle.Completed += HandleMainMenuSceneLoaded;
	}

	void HandleMainMenuSceneLoaded(AsyncOperationHandle a)
	{
		if (CPUBoost.Instance != null)
		{
			CPUBoost.Instance.EndFastLoad();
		}
		Broadcaster.Instance.Broadcast(new EOSCheckMissingFilesEvent());
	}

	private void HandleConnectEvent(ConnectEvent evt)
	{
		// Forwards the profile's server settings, so the next state is chosen by StartConnecting.
		ServerSettings settings = evt.playerProfile.serverSettings;
		StartConnecting(settings.ServerAddress, settings.ServerPort, settings.MatchmakingEnv);
	}

	private void HandleLoginSuccessfulEvent(LoginSuccessfulEvent evt)
	{
		// Only logins from the splash screen run the full popup chain. Other logins start the
		// chain at the unclaimed live event rewards.
		_fromSplashScreen = evt.FromSplashScreen;
		if (_fromSplashScreen)
		{
			// CheckToShowSymphonyRewards is passed as the slides' callback, so closing the slides
			// continues the chain at the symphony step.
			_showWelcomeSlides = CheckToShowWelcomeSlides(CheckToShowSymphonyRewards);

			// This lambda continues the chain only when the slides were not opened, so the
			// symphony step is not started from both the slides and the ban popup.
			Action CheckToShowUnreadNewsfeed = () =>
			{
				if (!_showWelcomeSlides)
				{
					bool haveAnyPopupsBeenStarted = false;
					if (!haveAnyPopupsBeenStarted)
					{
						CheckToShowSymphonyRewards();
					}
				}
			};

			// The ban check runs first. Its popup close, or an immediate call when the player is
			// not banned, invokes the lambda above.
			TryShowBannedFromMatchmaking(() => CheckToShowUnreadNewsfeed());
		}
		else
		{
			// If we showed the splash screen then some of these checks will show themselves when they attempt the startup flow again
			CheckToShowUnclaimedLiveEventsRewards();
		}
		// The QoS check is broadcast on every login, whichever branch ran.
		Broadcaster.Instance.Broadcast(new TriggerQosCheck());
	}

	private void HandleNewsfeedUpdatedEvent(Newsfeed.UpdatedEvent evt)
	{
		// Retries only when a check was deferred earlier. Updates that arrive when nothing is
		// waiting are ignored.
		if (Singleton<Newsfeed>.Instance.IsReady && _waitingToCheckToShowUnreadNewsfeedArticlesPopup)
		{
			CheckToShowUnreadNewsfeedArticlesPopup();
		}
	}

	private void HandleLoadOfflinePlaygroundEvent(FGDebug.GlobalDebug.DebugLoadOfflinePlayground evt)
	{
		// Debug-only route that swaps straight to the offline playground state.
		_gsm.ReplaceCurrentState(new StateGameOfflinePlayground(_gsm, _gameStateData));
	}

	private void HandleEnterLevelEditorEvent(LevelEditorEnterEvent evt)
	{
		// The cleanup coroutine is started and the state is replaced in the same call, without
		// waiting for the coroutine to yield.
		CoroutineRunner.Instance.StartCoroutine(TriggerTransitionState());
		// Encapsulate as an event so we know when it's safe to jump into the level editor (since we need to clean shit up)
		_gsm.ReplaceCurrentState(new StateLevelEditor(_gsm, _gameStateData, evt));
	}

	IEnumerator TriggerTransitionState()
	{
		// Clear any cached stuff from a previous scene
		yield return GlobalGameStateClient.Instance.TransitionSceneCleanupRoutine();
	}

	/// <summary>
	/// Returns true if the invite to the <see cref="PlayerTargetSettings.WelcomeSlides"/> is presented to the player, false otherwise.
	/// </summary>
	/// <param name="onClosedCallback">Callback to invoke when the invite closes.</param>
	/// <returns>True if the invite dialog is presented, false otherwise.</returns>
	private bool CheckToShowWelcomeSlides(Action onClosedCallback)
	{
		// Returns true only when slides exist, the seen flag is false and the stored timestamp is
		// empty. OnFadeOutStarted continues the chain, and OnClosedAction persists the seen flag
		// so the slides do not open again.
		if (WelcomeSlideAlbumViewModel.HasSlidesToShow())
		{
			string serverLastTimeStampString = PlayerPrefsWrapper.GetString(PrefsIdLastTimeSeenWelcomeSlides, "");
			if (!PlayerPrefsUtils.GetBool(PrefsIdWelcomeSlidesSeen, false) && string.IsNullOrEmpty(serverLastTimeStampString))
			{
			CatapultAnalyticsClient.Boot.HowToPlaySlidesEvent.TrackEvent("how_to_play_started");
			Singleton<UIManager>.Instance.ShowScreen<WelcomeSlideAlbumViewModel>(new ScreenMetaData
			{
				ScreenStack = ScreenStackType.Popup,
				RewiredMap = 5,
				Transition = ScreenTransitionType.FadeOut,
				OnFadeOutStarted = (_) =>
				{
					onClosedCallback?.Invoke();
				},
				OnClosedAction = () =>
				{
					PlayerPrefsUtils.SetBool(PrefsIdWelcomeSlidesSeen, true);
					PlayerPrefsWrapper.Save();
					CatapultAnalyticsClient.Boot.HowToPlaySlidesEvent.TrackEvent("how_to_play_completed");
				}
			});
				return true;
			}
		}
		return false;
	}

	private void CheckToShowUnreadNewsfeedArticlesPopup()
	{
		// Returning here during automated runs ends the chain. Later checks do not run and
		// StateMainMenuMessagesEndedEvent is not broadcast.
		if (AutomatedTestUtils.IsAutomatedTest)
		{
			return;
		}

		if (AutomatedTestUtils.IsAutomatedPerformanceTest)
		{
			return;
		}

		// Defers the check until the newsfeed is ready. HandleNewsfeedUpdatedEvent calls this
		// method again when that happens.
		if (!Singleton<Newsfeed>.Instance.IsReady)
		{
			_waitingToCheckToShowUnreadNewsfeedArticlesPopup = true;
			return;
		}

		_waitingToCheckToShowUnreadNewsfeedArticlesPopup = false;

		// With unread articles, and no welcome slides opened, the popup's close callback moves on
		// to the live event rewards. Otherwise that step runs immediately.
		if (Singleton<Newsfeed>.Instance.HasUnreadArticles && !_showWelcomeSlides)
		{
			Singleton<Newsfeed>.Instance.ShowPopup(
					Singleton<Newsfeed>.Instance.UnreadArticles,
					false,
					CheckToShowUnclaimedLiveEventsRewards,
					"popup");
		}
		else
		{
			CheckToShowUnclaimedLiveEventsRewards();
		}
	}

	private void CheckToShowSymphonyRewards()
	{
		// Shared continuation: it runs the rewards flow when required, then the newsfeed check, or
		// goes straight to the newsfeed check.
		Action shouldShowSymphonyRewardsFlow = () =>
		{
			if (Singleton<SymphonyRewardsManager>.Instance.ShouldShowSymphonyRewardsFlow())
			{
				Singleton<SymphonyRewardsManager>.Instance.StartFlow(CheckToShowUnreadNewsfeedArticlesPopup);
			}
			else
			{
				CheckToShowUnreadNewsfeedArticlesPopup();
			}
		};

		// When the feature is disabled the symphony step is skipped. When the manager is not
		// initialised yet, the step waits for its initialised event.
		if (SymphonyRewardsManager.IsFeatureEnabled)
		{
			if (!Singleton<SymphonyRewardsManager>.Instance.WasInit)
			{
				// Declared before Register so the lambda can capture it. The lambda deregisters
				// itself on first delivery, making the listener one-shot.
				EventSystem.Handle? onSymphonyRewardsInitializedEventHandler = null;
				onSymphonyRewardsInitializedEventHandler = Broadcaster.Instance.Register<OnSymphonyRewardsInitializedEvent>(
					(OnSymphonyRewardsInitializedEvent evt) =>
					{
						if (onSymphonyRewardsInitializedEventHandler != null)
						{
							Broadcaster.Instance.Deregister(onSymphonyRewardsInitializedEventHandler);
							onSymphonyRewardsInitializedEventHandler = null;
						}

						shouldShowSymphonyRewardsFlow();
					});
			}
			else
			{
				shouldShowSymphonyRewardsFlow();
			}
		}
		else
		{
			CheckToShowUnreadNewsfeedArticlesPopup();
		}
	}

	private void TryShowBannedFromMatchmaking(Action onClosedCallback = null)
	{
		// A missing profile service or profile counts as not banned, and the callback runs
		// immediately.
		ProfileDto playerProfile = CatapultServices.CatapultServices.Instance.PlayerProfileService?.Profile;
		if (playerProfile != null && playerProfile.IsBanned)
		{
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Warning, new ModalMessageData()
			{
				Priority = PopupMessagePriority.ReturnToMainMenu,
				Title = MatchmakingFailedAccountBannedErrorTitle,
				Message = MatchmakingFailedAccountBannedErrorMessage,
				ModalType = UIModalMessage.ModalType.MT_OK,
				OnClosed = (wasOk) =>
				{
					onClosedCallback?.Invoke();
				},
			});
		}
		else
		{
			onClosedCallback?.Invoke();
		}
	}

	private void CheckToShowMatchmakingInactiveMessage()
	{
		FallGuysCMSData cms = CMSLoader.Instance.CMSData;
		MatchmakingSchedule schedule;
		// Applies only after a splash login and only when the CMS data holds a schedule under the
		// "singleton" key. Server time is used instead of the device clock.
		if (_fromSplashScreen && cms.MatchmakingSchedules.TryGetValue("singleton", out schedule))
		{
			ITimeRemoteService timeService = CatapultServices.CatapultServices.Instance.TimeService;
			DateTime utcNow = timeService.GetCurrentServerTime();
			if (!schedule.CanMatchmake(utcNow))
			{
				// Returning after showing the popup keeps the disconnection check from running
				// twice; the popup's close callback runs it.
				PopupUtils.ShowMatchmakingInactiveMessage(schedule, utcNow, CheckToShowDisconnectedFromLastMatch);
				return;
			}
		}
		CheckToShowDisconnectedFromLastMatch();
	}

	/// <summary>
	/// Takes the popup's bool result so it can be passed directly as a close callback.
	/// </summary>
	private void CheckToShowDisconnectedFromLastMatch(bool ignore = true)
	{
		if (PlayerPrefsUtils.GetBool("DisconnectedFromLastMatch", false))
		{
			string storedDisconnectReasonEpisodeId = PlayerPrefsWrapper.GetString("DisconnectionReasonEpisodeId", "");
			string lastMatchEpisodeId = PlayerPrefsWrapper.GetString("LastMatchEpisodeId", "");

			// The stored reason is used only when its episode id matches the last match id. For
			// example, ids "A" and "A" read the stored int, while "A" and "B" fall back to
			// LeaveGame. The int is cast to byte.
			byte disconnectReason = (byte)EnumDisconnectReasonForced.LeaveGame;
			if (storedDisconnectReasonEpisodeId == lastMatchEpisodeId)
			{
				disconnectReason = (byte)PlayerPrefsWrapper.GetInt("DisconnectionReason", 0);
			}

			var errorMessage = CatapultServices.CatapultServices.Instance.PlayerDisconnectedService.GetErrorMessage((EnumDisconnectReasonForced)disconnectReason);
			PopupUtils.ShowDisconnectedFromLastMatchMessage(errorMessage, NotifyStateMainMenuMessagesEndedEvent);

			// The flag and keys are cleared right after the popup is requested, so the message
			// appears once per disconnection.
			PlayerPrefsUtils.SetBool("DisconnectedFromLastMatch", false);
			PlayerPrefsWrapper.DeleteKey("LastMatchEpisodeId");
			PlayerPrefsWrapper.DeleteKey("DisconnectedFromLastMatch");
			PlayerPrefsWrapper.DeleteKey("DisconnectionReasonEpisodeId");
			PlayerPrefsWrapper.DeleteKey("DisconnectionReason");
		}
		else if (AFKManager.HasInstance && AFKManager.Instance.WasDisconnectedInLastMatch)
		{
			var errorMessage = CatapultServices.CatapultServices.Instance.PlayerDisconnectedService.GetErrorMessage(EnumDisconnectReasonForced.IdleServer);
			PopupUtils.ShowDisconnectedFromLastMatchMessage(errorMessage, (bool wasOk) =>
			{
				NotifyStateMainMenuMessagesEndedEvent(wasOk);
			});
		}
		else
		{
			NotifyStateMainMenuMessagesEndedEvent();
		}

		// Cleared after every branch, so the idle message cannot repeat on the next visit.
		if (AFKManager.HasInstance)
		{
			AFKManager.Instance.WasDisconnectedInLastMatch = false;
		}
	}

	private void NotifyStateMainMenuMessagesEndedEvent(bool wasOk = true)
	{
		// Broadcast at the end of each branch of the popup chain to signal that the main menu
		// messages have finished.
		Broadcaster.Instance.Broadcast(new StateMainMenuMessagesEndedEvent());
	}

	private void CheckToShowUnclaimedLiveEventsRewards()
	{
		// Either the rewards popup's close or the direct call continues to the matchmaking
		// schedule check.
		if (LiveEventsManager.Instance.HasUnclaimedRewardsFromExpiredEvents())
		{
			LiveEventsManager.Instance.ShowUnclaimedLiveEventsRewardPopup(CheckToShowMatchmakingInactiveMessage);
		}
		else
		{
			CheckToShowMatchmakingInactiveMessage();
		}
	}

	private void StartConnecting(string serverAddress, int serverPort, MatchmakingEnvironment matchEnv)
	{
		// Stores the settings in fields and then calls the overload without parameters, which
		// reads them.
		_serverAddress = serverAddress;
		_serverPort = serverPort;
		_matchEnvironment = matchEnv;

		StartConnecting();
	}

	private void StartConnecting()
	{
		// The lobby display and status message are broadcast before the branch below, including
		// when the minimal-lobby branch only logs a warning and no state change occurs.
		Broadcaster.Instance.Broadcast(new OnDisplayLobby());
		Broadcaster.Instance.Broadcast(new OnServerStatusUpdate(statusMessage: "connecting_to_server"));

		bool fromPrivateLobbyCodeEntry = ShowsManager.Instance.CreatePrivateLobbyAsHost;
		string partyEntryCode = ShowsManager.Instance.PrivateLobbyEntryCode;
		string shareCode = ShowsManager.Instance.ShareCode;
		string authToken = ShowsManager.Instance.LevelAuthToken;
		// The party lobby flow means either hosting from code entry or holding a non-empty entry
		// code. For example, PrivateLobby mode with no code and no hosting falls through to the
		// server-address or matchmaking branch.
		bool isInPartyLobbyFlow = fromPrivateLobbyCodeEntry || !partyEntryCode.IsNullOrEmpty();

		bool overridePrivateLobbyBecauseOverrideEnabled = GlobalDebug.DebugOverrideServerAddressForParties;

		// Check the different game modes first. If there is no specific server specified, fallback to standard matchmake if enabled in settings.
		bool shouldJoinPrivateHostedLobby = isInPartyLobbyFlow && ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby;
		bool shouldJoinPrivateHostedLobbyMinimal = isInPartyLobbyFlow && ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobbyMinimal;

		// A direct server is used only when an address is set and the player is not in a party
		// with others, unless the debug override allows it anyway.
		bool specificServerAddressExists = !string.IsNullOrEmpty(_serverAddress) && 
			(!PartyStateManager.Instance.IsInPartyWithOthers() || overridePrivateLobbyBecauseOverrideEnabled);

		// The branches are checked in priority order: private lobby, minimal private lobby,
		// specific server, standard matchmaking.
		if (shouldJoinPrivateHostedLobby)
		{
			MTLog.Release.Log(Category.Matchmaking, "Creating or joining private lobby");
			_gsm.ReplaceCurrentState(new StatePrivateLobby(_gsm, _gameStateData, fromPrivateLobbyCodeEntry, partyEntryCode));
		}
		else if (shouldJoinPrivateHostedLobbyMinimal)
		{
			if (PlayerTargetSettings.GameModePrivateLobbyMinimalEnabled)
			{
				MTLog.Release.Log(Category.Matchmaking, "Creating or joining private lobby minimal");
				_gsm.ReplaceCurrentState(new StatePrivateLobbyMinimal(_gsm, _gameStateData, fromPrivateLobbyCodeEntry, partyEntryCode, shareCode, authToken));
			}
			else
			{
				MTLog.Release.LogWarning(Category.Matchmaking, "StatePrivateLobbyMinimal is disabled");
			}
		}
		else if (specificServerAddressExists)
		{
			MTLog.Release.Log(Category.Matchmaking, "Connecting to address: {0}, on port: {1}", _serverAddress, _serverPort);
			_gsm.ReplaceCurrentState(new StateDebugConnectToSpecificServer(_gsm, _serverAddress, _serverPort, GlobalDebug.DebugJoinAsSpectatorEnabled, _gameStateData,
				GlobalGameStateClient.Instance.NumberLocalPlayersToRequest()));
		}
		else
		{
			MTLog.Release.Log(Category.Matchmaking, "No server address specified, attempting to matchmake");

			// standard matchmaking
			_gsm.ReplaceCurrentState(new StateMatchmaking(_gsm, GlobalGameStateClient.Instance.MatchmakingEnv, GlobalDebug.DebugJoinAsSpectatorEnabled, _gameStateData));
		}
	}

	/// <summary>
	/// Returns true when the popup is shown. It returns false when crossplay matchmaking is
	/// disabled or the seen flag is already set, and in those cases onClosedCallback is not
	/// invoked.
	/// </summary>
	private bool ShowCrossplayWarning(Action onClosedCallback)
	{
		if (!GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled())
		{
			return false;
		}

		bool warningShown = PlayerPrefsUtils.GetBool(PrefsIdCrossplayWarningSeen, false);
		if (!warningShown)
		{
			Singleton<PopupManager>.Instance.Show(PopupInteractionType.Warning, new ModalMessageData()
			{
				Title = "crossplay_explanation_title",
				Message = "crossplay_explanation_message",
				ModalType = UIModalMessage.ModalType.MT_OK,
				OnClosed = (_) =>
				{
					onClosedCallback?.Invoke();
				},
				OnCloseButtonPressed = (_) =>
				{
					PlayerPrefsUtils.SetBool(PrefsIdCrossplayWarningSeen, true);
					PlayerPrefsWrapper.Save();
				},
			});
		}
		return !warningShown;
	}

	public override void OnDisconnect()
	{
	}

	public override void ProcessDebugInput()
	{
	}

	public override void ProcessInput()
	{
	}

	public override void FixedUpdate(float fixedDeltaTime)
	{
	}

	/// <summary>
	/// Returns early when the Broadcaster is gone. Otherwise it deregisters each non-null handle,
	/// then broadcasts TogglePeriodicQosChecks with false.
	/// </summary>
	public override void Teardown()
	{
		if (Broadcaster.Instance == null) { return; }
		if (_connectEventHandler != null)
		{
			Broadcaster.Instance.Deregister(_connectEventHandler);
		}

		if (_catapultLoginSuccessfulEventHandler != null)
		{
			Broadcaster.Instance.Deregister(_catapultLoginSuccessfulEventHandler);
		}

		if (_newsfeedUpdated != null)
		{
			Broadcaster.Instance.Deregister(_newsfeedUpdated);
		}

		if (_selectedOptionSonyMigrationPopupEvent != null)
		{
			Broadcaster.Instance.Deregister(_selectedOptionSonyMigrationPopupEvent);
		}

		if (_enterLevelEditorEventHandler != null)
		{
			Broadcaster.Instance.Deregister(_enterLevelEditorEventHandler);
		}

		if (_debugLoadOfflinePlaygroundEventHandler != null)
		{
			Broadcaster.Instance.Deregister(_debugLoadOfflinePlaygroundEventHandler);
		}

		// Sent after deregistration, every time Teardown runs with a live Broadcaster.
		Broadcaster.Instance.Broadcast(new TogglePeriodicQosChecks(false));
	}

	public override void Update(float deltaTime)
	{
	}
}
} // namespace BrisaRa
