/*
 * Takes the client through a graceful disconnect from a game server, then chooses the next state.
 * Initialise leaves the lobby for failure or quit reasons and resets the game. For a networked
 * game it also sends a graceful disconnect and sets a deadline of one frame plus two round trips
 * before the connection is dropped. Update polls each frame: after the deadline it shuts the
 * network manager down. Once the manager is gone and the reconnect wait has passed, it broadcasts
 * the disconnect, runs the optional callback and, if auto-proceed is on, moves to retry
 * matchmaking, a rewards state or a main menu reload.
 */
using Events;
using FG.Common;
using UnityEngine;
using FMOD.Studio;
using Rennelor.Strings;
using MIVAREX.Utility;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
	/// <summary>
	/// The client is leaving a game and started the disconnect process. We are waiting for the server
	/// to terminate. Once terminated the next state is established.
	/// </summary>
	class StateDisconnectingFromServer : ClientGameState
	{
		EnumDisconnectReasonGraceful 		_reason;
		/// <summary>
		/// The deadline for dropping the connection is infinity until Initialise sets it, and it is
		/// set back to infinity once disconnecting finishes.
		/// </summary>
		float 								_forceDisconnectionTime = float.PositiveInfinity;
		/// <summary>
		/// When set, this picks a rewards state after disconnecting, unless a matchmaking retry
		/// takes precedence; when null, the client reloads to the main menu.
		/// </summary>
		PostDisconnectState? 				_nextStateOverride = null;
		bool 								_autoProceedToNextState = true;
		/// <summary>
		/// The callback runs once when disconnecting finishes, before any automatic transition, so
		/// that with auto-proceed off the caller can decide when to move on.
		/// </summary>
		System.Action 						_onReadyToProceedToNextState = null;
		bool								_hasFinishedDisconnecting = false;
		/// <summary>
		/// These extra seconds past the deadline must elapse, with the network manager already
		/// gone, before the disconnect counts as finished.
		/// </summary>
		float 								_reconnectWaitPeriod = 0.0f;
		bool								_skipSplashScreen = false;
		/// <summary>
		/// The music event is handed to whichever rewards state is built; it stays default if
		/// SetRewardsMusicEvent is never called.
		/// </summary>
		EventInstance						_rewardsMusicEvt;

		/// <summary>
		/// This is true only for a RewardScreen override; a null override gives false.
		/// </summary>
		public bool NextStateIsRewardScreen => _nextStateOverride is PostDisconnectState.RewardScreen;

		public StateDisconnectingFromServer(
			GameStateMachine gsm,
			ClientGameStateData clientGameState,
			EnumDisconnectReasonGraceful reason,
			float reconnectWaitPeriod,
			PostDisconnectState? nextStateOverride = null,
			bool autoProceedToNextState = true,
			bool skipSplashScreen = true,
			System.Action onReadyToProceedToNextState = null)
			: base(gsm, clientGameState)
		{
			_reason = reason;
			_nextStateOverride = nextStateOverride;
			_autoProceedToNextState = autoProceedToNextState;
			_onReadyToProceedToNextState = onReadyToProceedToNextState;
			_hasFinishedDisconnecting = false;
			_reconnectWaitPeriod = reconnectWaitPeriod;
			_skipSplashScreen = skipSplashScreen;
		}

		public EnumDisconnectReasonGraceful GetDisconnectReason()
		{
			return _reason;
		}
		
		public void SetRewardsMusicEvent(EventInstance musicEvt)
		{
			_rewardsMusicEvt = musicEvt;
		}

		public override void ProcessDebugInput()
		{
		}

		public override void ProcessInput()
		{
		}

		public override void Initialise()
		{
			// INVALID and SUCCESSFUL skip leaving the lobby; any other reason leaves it, tagged as
			// a quit when IsQuitReason says so and as an exit failure otherwise.
			if (_reason != EnumDisconnectReasonGraceful.INVALID
				&& _reason != EnumDisconnectReasonGraceful.SUCCESSFUL)
			{
				// Remove the player from the lobby if we are still in it
				LeaveLobbyReason reason = LeaveLobbyReason.IN_GAME_EXIT_FAILURE;

				if (IsQuitReason(_reason))
				{
					reason = LeaveLobbyReason.IN_GAME_QUIT;
				}

				LeaveLobbySilentlyIfNecessaryEvent leaveLobbySilentlyIfNecessaryEvent = new LeaveLobbySilentlyIfNecessaryEvent("LeaveLobby_StateDisconnectingFromServer_" + _reason.ToString(), reason);
				Broadcaster.Instance.Broadcast(leaveLobbySilentlyIfNecessaryEvent);
			}			
			
			Singleton<GlobalGameStateClient>.Instance.ResetGame();

			if (Singleton<GlobalGameStateClient>.Instance.GameStateView.IsNetworkedGame)
			{
				Singleton<GlobalGameStateClient>.Instance.SendGracefulDisconnectToServer(_reason);

				// For example, with a deltaTime of 0.016 and an RTT of 0.05, the delay is 0.016 +
				// 0.1 = 0.116 s after the graceful message is sent.
				float disconnectDelay = Time.deltaTime + Singleton<GlobalGameStateClient>.Instance.NetworkManager.RTT * 2.0f;
				_forceDisconnectionTime = Time.time + disconnectDelay;

				Debug.Log(MTString.Format("[StateDisconnectingFromServer] StateDisconnectingFromServer - waiting {0:0.00}s before dropping connection", disconnectDelay));
			}
			else
			{
				// Without a networked game the deadline is now, so Update only waits for a null
				// network manager and the reconnect period.
				_forceDisconnectionTime = Time.time;
			}

			_hasFinishedDisconnecting = false;
		}


		public override void Update(float deltaTime)
		{
			// The early return means the broadcast, callback and transition happen only once.
			if (_hasFinishedDisconnecting)
			{
				return;
			}

			if (Singleton<GlobalGameStateClient>.Instance.GameStateView.IsNetworkedGame && Time.time > _forceDisconnectionTime)
			{
				// Metrics are logged just before the network manager is shut down; the
				// null-conditional call covers a manager that is already gone.
				Singleton<GlobalGameStateClient>.Instance.NetworkManager?.LogMetrics();

				Debug.Log("[StateDisconnectingFromServer] Dropping connection to game server.");
				Singleton<GlobalGameStateClient>.Instance.ShutdownNetworkManager();
			}

			// Both conditions must hold: with the deadline at t=10 and a reconnect wait of 2,
			// finishing happens on the first frame after t=12 with no network manager.
			if (Singleton<GlobalGameStateClient>.Instance.NetworkManager == null && Time.time > (_forceDisconnectionTime + _reconnectWaitPeriod))
			{
				Debug.Log("[StateDisconnectingFromServer] Shutting down game and resetting scene to reconnect.");
				_forceDisconnectionTime = float.PositiveInfinity;
				_hasFinishedDisconnecting = true;

				// Broadcast disconnect event to any persistent systems in the scene
				Broadcaster.Instance.Broadcast(new OnDisconnectFromServer());

				// The callback runs before TransitionToNextState, so this state is still current
				// when it is called.
				_onReadyToProceedToNextState?.Invoke();

				if (_autoProceedToNextState)
				{
					TransitionToNextState();
				}
			}
		}

		public override void FixedUpdate(float fixedDeltaTime)
		{
		}
		
		void TransitionToNextState()
		{
			GameStateMachine.IGameState newState = null;

			// A pending episode matchmaking attempt beats any override and restarts matchmaking
			// with the stored environment and the debug spectator setting.
			if (Singleton<GlobalGameStateClient>.Instance.AttemptingToMatchMakeIntoEpisode)
			{
				Debug.Log("[StateDisconnectingFromServer] Attempting to retry matchmaking.");
				newState = new StateMatchmaking(_gsm, Singleton<GlobalGameStateClient>.Instance.MatchmakingEnv, FGDebug.GlobalDebug.DebugJoinAsSpectatorEnabled, _gameStateData);
			}
			else if (_nextStateOverride != null)
			{
				// Each rewards state receives the music event; an unhandled value only logs a
				// warning, leaves newState null and falls through to the main menu reload.
				switch (_nextStateOverride.Value)
				{
					case PostDisconnectState.WaitingForRewards:
						newState = new StateWaitingForRewards(_gsm, _gameStateData, false);
						((StateWaitingForRewards)newState).SetMusicEvent(_rewardsMusicEvt);
						break;
					case PostDisconnectState.RewardScreen:
						newState = new StateRewardScreen(_gsm, _gameStateData, Singleton<GlobalGameStateClient>.Instance.CachedCompleteEpisodeDto, false);
						((StateRewardScreen)newState).SetMusicEvent(_rewardsMusicEvt);
						break;
					default:
						Debug.LogWarning("[StateDisconnectingFromServer] Unhandled NextState value: " + _nextStateOverride.Value);
						break;
				}
			}

			if (newState != null)
			{
				_gsm.ReplaceCurrentState(newState);
			}
			else
			{
				Debug.Log(MTString.Format("[StateDisconnectingFromServer] Changing to StateReloadingToMainMenu, skipSplash = {0}", _skipSplashScreen));
				// skipSplashScreen defaults to true in the constructor.
				_gsm.ReplaceCurrentState(new StateReloadingToMainMenu(_gsm, _gameStateData, _skipSplashScreen));
			}
		}

		public override void Teardown()
		{
		}

		public override void OnDisconnect()
		{
		}
		
		/// <summary>
		/// These five reasons count as a quit when leaving the lobby; every other reason counts as
		/// an exit failure.
		/// </summary>
		static bool IsQuitReason(EnumDisconnectReasonGraceful reason)
		{
			switch (reason)
			{
				case EnumDisconnectReasonGraceful.NORMAL:
				case EnumDisconnectReasonGraceful.LOST_CONNECTION:
				case EnumDisconnectReasonGraceful.PARTY_LEADER_LEFT:
				case EnumDisconnectReasonGraceful.PARTY_LEADER_LEFT_USE_HUD:
				case EnumDisconnectReasonGraceful.FRONTEND:
					return true;
				default:
					return false;
			}
		}
	}
}
