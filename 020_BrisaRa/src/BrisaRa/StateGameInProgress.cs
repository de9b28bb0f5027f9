/*
 * Runs a round on the client. Initialise lets the services manager start gameplay and stops if
 * that fails; otherwise it sets the session start time, starts the countdown, sets the end time
 * and listens for AFK status. Each frame forwards updates to the ClientGameManager and routes
 * camera input to the spectator or player controls, plus capture tools when allowed. An AFK event
 * with both timeouts exceeded returns the client to the main menu. Teardown releases pools,
 * network prefabs and the game manager, drops the AFK listener and broadcasts a level unloaded
 * event.
 */
using Events;
using FG.Common;
using FG.Common.Character;
using BrisaRa.CatapultServices;
using UnityEngine;
using Rennelor.Strings;
using MIVAREX.Utility;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
	/// <summary>
	/// Persistent game state for the duration of a round (game in progress).
	/// </summary>
	class StateGameInProgress : ClientGameState
	{
		ClientGameManager		_clientGameManager;
		readonly float			_startRoundTime;
		readonly float			_endRoundTime;
		
		/// <summary>
		/// The handle is nullable so Teardown can tell whether Initialise got as far as
		/// registering; it stays null when gameplay failed to start.
		/// </summary>
		EventSystem.Handle? 	_playerAFKStatusEventHandler;

		public StateGameInProgress(GameStateMachine gsm, 
			ClientGameStateData gameStateData,
			ClientGameManager clientGameManager, 
			float startRoundTime, 
			float endRoundTime)
			: base(gsm, gameStateData)
		{
			_clientGameManager = clientGameManager;
			_startRoundTime = startRoundTime;
			_endRoundTime = endRoundTime;
		}

		public override void ProcessDebugInput()
		{
		}

		public override void ProcessInput()
		{
			// Camera input is ignored until the manager and its camera director exist; capture
			// tool controls run in addition to the spectator or player controls.
			if (_clientGameManager != null && _clientGameManager.CameraDirector != null)
			{
				if (_clientGameManager.IsSpectatorMode)
				{
					_clientGameManager.CameraDirector.HandleSpectatorCameraControls();
				}
				else 
				{
					_clientGameManager.CameraDirector.HandlePlayerCameraControls();
				}
				
				if (Singleton<CaptureToolsManager>.Instance.CanUseCaptureTools)
				{
					_clientGameManager.CameraDirector.HandleCaptureToolsCameraControls();
				}
			}
		}

		public override void Initialise()
		{
			if (Singleton<CatapultServicesManager>.Instance != null)
			{
				// A failed start leaves the session unstarted and registers no AFK listener.
				Singleton<CatapultServicesManager>.Instance.HandleGameplayStarted(out bool failedToStart);
				if (failedToStart)
				{
					return;
				}
			}

			var gameSession = _clientGameManager.pGetSession();
			gameSession.SetStartRoundTime(_startRoundTime);
			gameSession.StartCountdown();
			gameSession.SetEndRoundTime(_endRoundTime);

			_playerAFKStatusEventHandler = Broadcaster.Instance.Register<PlayerAFKStatusEvent>(OnPlayerAFKStatusEvent);
		}

		void OnPlayerAFKStatusEvent(PlayerAFKStatusEvent evt)
		{
			// Both timeouts must be exceeded, so a warning timeout alone does not kick; the
			// AFKManager flag is set before the return to the main menu.
			if (evt.WarningTimeoutExceeded && evt.InactivityTimeoutExceeded)
			{
				Singleton<AFKManager>.Instance.WasDisconnectedInLastMatch = true;
				ReturnToMainMenu(EnumDisconnectReasonGraceful.AFK_KICK);
			}
		}
		
		public override void Update(float deltaTime)
		{
			_clientGameManager?.Update(deltaTime);
		}
		
		public override void FixedUpdate(float fixedDeltaTime)
		{
			_clientGameManager?.FixedUpdate(fixedDeltaTime);
		}
		
		public override void Teardown()
		{
			MIVAREXNetObjectPool.SetActive(false);
			PhysicsVisualization.Clear();

			// Network prefabs are unloaded by the name of the scene that is active when Teardown
			// runs.
			Singleton<GlobalGameStateClient>.Instance.CommonConfig.UnloadNetworkPrefabs(SceneManager.GetActiveScene().name);
			if (Singleton<PowerupCollectionManager>.HasInstance)
			{
				Singleton<PowerupCollectionManager>.Instance.ClearPowerupBalloonsPools();
			}
			_clientGameManager?.Shutdown();

			// The listener is deregistered only if Initialise registered it, and the handle is
			// cleared so a second Teardown skips this.
			if (_playerAFKStatusEventHandler.HasValue)
			{
				Broadcaster.Instance.Deregister(_playerAFKStatusEventHandler);
				_playerAFKStatusEventHandler = null;
			}

			// Send level unloaded event when finishing a round but does not leave frontend
			Broadcaster.Instance.Broadcast(new LevelLoadEvents.GameLevelUnloadedEvent(false));
			
			if (Singleton<PlatformManager>.HasInstance)
			{
				Singleton<PlatformManager>.Instance.ResetSettingsOnScene();
			}
		}
		
		/// <summary>
		/// Only the post-game, replay init and post-replay session states hand the disconnect to
		/// the global handler; in any other session state this does nothing.
		/// </summary>
		public override void OnDisconnect()
		{
			// this should always be true, but doesn't hurt to check
			if (_clientGameManager != null &&
				(_clientGameManager.pGetSession().CurrentSessionState == GameSession.SessionState.PostGamePreReplayInit
				|| _clientGameManager.pGetSession().CurrentSessionState == GameSession.SessionState.NetworkReplayInit
				|| _clientGameManager.pGetSession().CurrentSessionState == GameSession.SessionState.PostGamePostReplay))
			{
				// now we can use the old disconnect logic because the replay is done or the map was purged
				Singleton<GlobalGameStateClient>.Instance.HandleUnexpectedDisconnection();
			}
		}
	}
}
