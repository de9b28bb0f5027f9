using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FG.Benchmarking;
using FG.Benchmarking.LoadLevel;
using FG.Common;
using FG.Common.Audio;
using FG.Common.CMS;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using FG.Common.Network;
using FG.Common.RPC;
using static FG.Common.VsGroup;
using BrisaRa.CatapultServices;
using BrisaRa.Rendering.XRay;
using BrisaRa.UI;
using static FGDebug.GlobalDebug;
using Events;
using FMODUnity;
using LiveOps.Collections;
using LiveOps.GameModes;
using LiveOps.TimeAttack;
using Levels.Tag;
using Levels.TimeAttack;
using Levels.Progression;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

#if FMOD_ENABLED
using FMOD.Studio;
#endif

namespace BrisaRa
{
	public class ClientGameManager : GameManager, CGMDespatcher.IGenericHandler
	{
		public const string PrefsIdDisconnectedFromLastMatch = "DisconnectedFromLastMatch";
		public const string PrefsIdLastMatchEpisodeId = "LastMatchEpisodeId";
		public const string PrefsIdDisconnectionReason = "DisconnectionReason";
		public const string PrefsIdDisconnectionReasonEpisodeId = "DisconnectionReasonEpisodeId";

		public bool IsShutdown { get; private set; } = false;
		public GameRules GameRules { get; private set; }
		public CharacterDataMonitor CharacterMonitor { get => _characterDataMonitor; }

		public Levels.Tag.TagAccessory.AccessoryType AccessoryType
		{
			get
			{
				return _tagManager == null ? TagAccessory.AccessoryType.None : _tagManager.AccessoryType();
			}
		}

		public event System.Action GameStateChanged;

		public bool IsSpectatorMode
		{
			get => _isSpectatorMode;
			private set
			{
				if (_isSpectatorMode != value)
				{
					_isSpectatorMode = value;
					FG_NetworkManager.LocalClientIsSpectating = _isSpectatorMode;
					Broadcaster.Instance.Broadcast(new CommonEvents.ClientGameManagerSpectatorModeChanged(_isSpectatorMode));
				}
			}
		}

		public bool IsUserAlone
		{
			get => _initialNumParticipants - (_eliminatedPlayerCount + _qualifiedPlayerCount) == 1;
		}

		public bool IsFinalRound
		{
			get => (GameRules != null && GameRules.IsFinalRound) || _wasFinalRound;
		}

		public bool IsGameLevelLoaded
		{
			get => _gameLevelHasLoaded;
		}

		public bool PlayerSucceeded
		{
			get => _clientPlayerManager.LocalPlayerSucceeded;
		}

		public bool PlayerEliminated
		{
			get => _clientPlayerManager.IsPlayerEliminatedInEpisode;
		}

		public int QualifiedPlayerCount
		{
			get => _qualifiedPlayerCount;
		}

		public int RequiredQualifiedPlayerCount
		{
			get => _requiredQualifiedPlayerCount;
		}

		public int EliminatedPlayerCount
		{
			get => _eliminatedPlayerCount;
		}

		public int RequiredEliminatedPlayerCount
		{
			get => _initialNumParticipants - _requiredQualifiedPlayerCount;
		}

		public bool IsSquadShow
		{
			get => GlobalGameStateClient.Instance.IsSquadShow;
		}

		public bool NoNewTeamsCouldQualify
		{
			get => _noNewTeamsCanQualify;
		}

		public int LocalPlayerSquadScore
		{
			get => (IsSquadShow && PlayerSucceeded) ? global::SquadManager.Instance.GetSquadPlayerScore(_clientPlayerManager.LocalPlayer_ReadOnly) : 0;
		}

		public uint SquadSize
		{
			get => GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.SquadSize : 0;
		}

		public CameraDirector CameraDirector
		{
			get => _cameraDirector;
		}

		public EntityVsGroupManager EntityVsGroupManager
		{
			get => _entityVsGroupManager;
		}

		internal IReadOnlyCollection<NetworkPlayerDataClient> AllPlayers
		{
			get => _clientPlayerManager.AllPlayers;
		}

		public MIVAREXNetID GetFocusedNetId()
		{
			if (IsSpectatorMode)
			{
				if (_cameraDirector.SpectatedPlayerController != null && _cameraDirector.SpectatedPlayerController.NetObject != null)
				{
					return _cameraDirector.SpectatedPlayerController.NetObject.NetID;
				}

				return MIVAREXNetID.Invalid;
			}

			return _clientPlayerManager.LocalPlayer_ReadOnly != null ? _clientPlayerManager.LocalPlayer_ReadOnly.objectNetID : MIVAREXNetID.Invalid;
		}

		public uint GetFocusedRemoteId()
		{
			NetworkPlayerDataCommon pdg = _clientPlayerManager.GetClientPlayerDataForNetId(GetFocusedNetId());
			if (pdg != null)
			{
				return pdg.remotePlayerID;
			}
			return 0;
		}

		public int GetFocusedTeamId()
		{
			if (GameRules.IsTeamGameMode)
			{
				if (IsSpectatorMode)
				{
					if (_cameraDirector.SpectatedPlayerController != null)
					{
						return _cameraDirector.SpectatedPlayerController.TeamID;
					}
				}
				else
				{
					if (_clientPlayerManager.LocalPlayer_ReadOnly != null)
					{
						return _clientPlayerManager.LocalPlayer_ReadOnly.TeamID;
					}
				}
			}

			return -1;
		}
		
		public NetworkPlayerDataClient GetPlayerData(MIVAREXNetID netID)
		{
			foreach (var player in AllPlayers)
			{
				if (player.objectNetID == netID)
				{
					return player;
				}
			}
			return null;
		}

		public bool HasValidRoundIndex => GameRules is not null && GameRules.RoundIndex >= 1;
		public bool IsFirstRound => GameRules is not null && GameRules.RoundIndex == 1;

		public ClientGameManager(GamePermission permission, ClientPlayerManager clientPlayerManager, CharacterVfxSO vfxPrefabs, MIVAREXNetObjectManager netObjectManager, bool isInServerProcess) : base(netObjectManager)
		{
			GDbg.DebugLog("[ClientGameManager] Created");

            if (CMSGlobalSettings.PhysicsTickRateClient > 0)
            {
                Time.fixedDeltaTime = 1.0f / CMSGlobalSettings.PhysicsTickRateClient;
                Debug.Log($"[ClientGameManager] Using physics tick-rate override at {CMSGlobalSettings.PhysicsTickRateClient}Hz, NOTE THAT FG_NetworkManager.MovementMessageFrequency is based on 50Hz physics");
            }
            else
            {
                GDbg.assert((int)Math.Round(1.0f / Time.fixedDeltaTime) == 50, $"Physics tick-rate: {(int)Math.Round(1.0f / Time.fixedDeltaTime)}Hz, is not equal to what we use as a base in calculations: {50}Hz");
            }            

			// NOTE: If you change this - fix client-server
			_isInServerProcess = isInServerProcess;
			_permission = permission;
			_lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
			_VFXPrefabs = vfxPrefabs;
			_clientPlayerManager = clientPlayerManager;
			_nameAboveHeadPrefab = vfxPrefabs.NameAbovePlayerHeadPrefab;

			if (_permission == GamePermission.Spectator)
			{
				IsSpectatorMode = true;
			}

			_animatorComponentTracker = new SpawnedComponentTracker<Animator>(_netObjectManager);
			_gameSession = new ClientGameSession(_animatorComponentTracker, new SpawnedComponentTracker<MotorAgent>(_netObjectManager));

			_gameSession.OnGameSessionStateChange += GameSessionOnGameSessionStateChange;

			// Net Object Management
			netObjectManager.OnSpawnNetObject += _handleClientSpawnNetObject;
			netObjectManager.OnUnspawnNetObject += _handleClientUnspawnNetObject;
			netObjectManager.OnPlayerSpawned += HandlePlayerBeingSpawned;
			netObjectManager.OnNPCSpawned += HandleNPCBeingSpawned;

			CGMDespatcher.m_onGameServerStartGame += HandleServerStartGame;
			CGMDespatcher.HandleServerClockPause += SetClockPaused;
			CGMDespatcher.HandleServerPhysicsPause += SetPhysicsPaused;
			CGMDespatcher.HandleServerPhysicsStep += StepPhysics;
			CGMDespatcher.HandleServerGameTimeSynchronise += HandleGameTimeSynchronise;
			CGMDespatcher.HandleServerGameTimeAddOvertime += HandleGameTimeAddOvertime;
			CGMDespatcher.HandlePongMessage += HandlePongMessage;
			CGMDespatcher.OnGameServerSpawnNetObject += HandleServerSpawnNetObject;
			CGMDespatcher.OnGameServerUnspawnNetObject += HandleServerUnspawnNetObject;
			CGMDespatcher.OnTeamChanged += AssignPlayerToTeam;
			CGMDespatcher.OnTeamScoreUpdated += UpdateTeamScore;
			CGMDespatcher.OnSoloScoreUpdated += UpdateSoloScore;
			CGMDespatcher.OnForceClientDisconnect += HandleServerForceClientDisconnect;
			CGMDespatcher.HandleRMIOnObject += FindAndInvokeRMIOnObject;
			CGMDespatcher.m_onGameServerEndRound += HandleServerEndRound;
			CGMDespatcher.m_onGameServerPlayerProgress += HandleServerPlayerProgress;
			CGMDespatcher.HandleRequiredQualificationProgressUpdate += HandleRequiredQualificationProgressUpdate;
			CGMDespatcher.m_onGameServerRoundResults += HandleServerRoundResults;
			CGMDespatcher.m_onGameServerQualificationProgressUpdated += HandleServerQualificationProgressUpdated;
			CGMDespatcher.m_onGameServerObjectTransform += HandleGameServerObjectTransform;
			CGMDespatcher.m_onGameServerTagPlayer += HandleServerTagPlayer;
			CGMDespatcher.m_onGameServerUntagPlayer += HandleServerUntagPlayer;
			CGMDespatcher.m_onGameServerEnableTagAccessory += HandleServerEnableTagAccessory;
			CGMDespatcher.OnGameMessageServerExecuteRPC += OnGameMessageServerExecuteRPC;
			CGMDespatcher.m_onGameServerMotorTasks += _handleServerMotorTasks;
			CGMDespatcher._onGameServerMotorAgentState += HandleServerMotorAgentState;
			CGMDespatcher.HandleJumbotronUpdate += BroadcastJumbotronClientUpdateEvent;
			CGMDespatcher.StartSubRound += BroadcastStartSubRound;
			CGMDespatcher.HandleUIOverlayMessage += HandleUIOverlayMessage;
			CGMDespatcher.HandleUICountdownMessage += HandleUICountdownMessage;
			CGMDespatcher.HandleSquadsLevelMessage += HandleSquadsLevelMessage;
            CGMDespatcher.m_onGameServerTeamDynamicScoreTargetsSet += HandleServerTeamDynamicScoreTargetsSet;
			CGMDespatcher.OnTimeAttackTimeRegistered += OnTimeAttackTimeRegistered;
			CGMDespatcher.DevToggleRoundTimerPause_Received += OnDevToggleRoundTimerPause_Received;
			Broadcaster.Instance.Register<SROptions.DetailedSnapshotLogs>(DetailedSnapshotLogs);
			CGMDespatcher.HandleServerErrorMessage += HandleServerErrorMessage;

			CGMDespatcher.m_onMessageGeneric.Add(this);

			SetRPCRelayer(DeliverRPCMessages);
			_rpcReceiver = new RPCReceiver(RPCSubjectFinder);

			Broadcaster.Instance.Register<LocalPlayerLapCompleteEvent>(HandleLocalPlayerLapComplete);
			Broadcaster.Instance.Register<GaveUpTryingToReconnectEvent>(HandleGaveUpTryingToReconnect);
			Broadcaster.Instance.Register<GlobalGameStateClient.UnexpectedDisconnectEvent>(HandleUnexpectedDisconnectEvent);
			Broadcaster.Instance.Register<SpectatorMusicSettingChanged>(this.SpectatorMusicSettingChanged);
			Broadcaster.Instance.Register<PartyIdReceivedFromGameServerEvent>(OnPartyIdSet);
			Broadcaster.Instance.Register<GameStateEvents.IntroCameraSequenceStartedEvent>(OnIntroCamsStarted);
			Broadcaster.Instance.Register<IntroCountdownEndedEvent>(OnIntroCountdownEnded);
            Broadcaster.Instance.Register<OnLocalPlayerTimeAttackResetRequest>(this.OnLocalPlayerTimeAttackResetRequest);

			ClearGeometryCache();

			if (AudioManager.HasInstance)
			{
				_musicEventName = AudioManager.Instance.GetMusicEventForLevel(NetworkGameData.currentGameOptions_._roundID);
				_musicSoundBankName = AudioManager.Instance.GetMusicSoundBankForLevel(NetworkGameData.currentGameOptions_._roundID);

				if (string.IsNullOrEmpty(_musicEventName) && string.IsNullOrEmpty(_musicSoundBankName))
				{
					AudioManager.Instance.GetRandomGameplayMusicAndBank(out _musicEventName, out _musicSoundBankName);
				}
					
				AudioManager.EventMasterData.CommonLevelSoundBanks.CopyTo(_levelSoundBanks, 0);

				int remainingIndex = _levelSoundBanks.Length - 3;

				if (!string.IsNullOrEmpty(_musicSoundBankName))
				{
					_levelSoundBanks[remainingIndex] = _musicSoundBankName;
					remainingIndex++;
				}

				string preparationSoundBank  = AudioManager.Instance.GetPreparationSoundBankForLevel(NetworkGameData.currentGameOptions_._roundID);

				if (!string.IsNullOrEmpty(preparationSoundBank))
				{
					_levelSoundBanks[remainingIndex] = preparationSoundBank ;
					remainingIndex++;
				}

				string ambienceSoundbank = AudioManager.Instance.GetExtraAmbienceSoundBankForLevel(NetworkGameData.currentGameOptions_._roundID);

				if (!string.IsNullOrEmpty(ambienceSoundbank))
				{
					_levelSoundBanks[remainingIndex] = ambienceSoundbank;
				}


				Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(_levelSoundBanks, true));

				EventInstance? loadingScreenMusic = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.LoadingScreenMusicEvent);

				if (loadingScreenMusic != null)
				{
					_musicInstance = (EventInstance)loadingScreenMusic;
					_musicInstance.start();
				}

				AudioManager.SetGlobalParam(AudioManager.EventMasterData.FoleyIdleParam, 1f);
			}
		}
		
		void OnIntroCamsStarted(GameStateEvents.IntroCameraSequenceStartedEvent evt)
		{
			PartyStateManager.Instance.OnPartyJoined += OnPartyJoined;
			CheckIfPartyWasJoined();
		}

		void OnIntroCountdownEnded(IntroCountdownEndedEvent obj)
		{
			CountdownEnds();
		}

		void CheckIfPartyWasJoined()
		{
			if (GlobalGameStateClient.Instance.PartyJoinedWhilstLoadingIntoGameOrBetweenRounds == false)
			{
				return;
			}
			
			GlobalGameStateClient.Instance.ClearPartyJoinedWhilstLoadingIntoGameOrBetweenRounds();

			if(PartyStateManager.Instance.IsInPartyWithOthers() == false)
			{
				return;
			}

			GDbg.DebugLog("[ClientGameManager] Showing leave match popup because a party was joined earlier");
			
			OnPartyJoined();
		}
		
		void OnPartyJoined()
		{
			if (Singleton<PopupManager>.Instance.HasActivePopup == false)
			{
				AskUserToQuitAfterJoiningParty();
			}
			else
			{
				var modal = Singleton<PopupManager>.Instance.ActivePopup.MetaData.Data as ModalMessageData;

				//special case 
				if (modal != null && modal.Priority == PopupMessagePriority.PartyEnableCrossplay)
				{
					CoroutineRunner.Begin(WaitForCrossplayPopupToBeClosed());
				}
			}
		}

		IEnumerator WaitForCrossplayPopupToBeClosed()
		{
			yield return CoroutineUtils.WaitUntil(() => !Singleton<PopupManager>.HasInstance || !Singleton<PopupManager>.Instance.HasActivePopup);
			
			//Still in a party then AND not the leader
			if (PartyStateManager.Instance != null && PartyStateManager.Instance.IsInPartyAndNotLeader())
			{
				AskUserToQuitAfterJoiningParty();
			}
		}

		void AskUserToQuitAfterJoiningParty()
		{
			Singleton<InGameOptionsMenuManager>.Instance.ShowScreen();

			CoroutineRunner.Begin(WaitToNextTickToOpenLeaveMatchPopup());
		}

		IEnumerator WaitToNextTickToOpenLeaveMatchPopup()
		{
			yield return new WaitForEndOfFrame();
			Singleton<LeaveMatchPopupManager>.Instance.ShowScreen(LeaveMatchPopupManager.PopupContext.PartyJoined);
			PartyStateManager.Instance.HidePartyMenu();
		}

		private void GameSessionOnGameSessionStateChange()
		{
			GDbg.assert(!IsShutdown, "Event called after shutdown");

			GameStateChanged?.Invoke();

			CheckWhetherToShowResultsScreenNow();

			CheckToNotifyLobbyServiceOfEpisodeFinished();

			if (_gameSession.IsGamePlaying)
			{
				if (GetPlayerReadinessState() != PlayerReadinessState.ReadyToPlay)
				{
					GDbg.DebugLogWarning($"[ClientGameManager].GameSessionOnGameSessionStateChange, game session progressing to Playing but player readiness is currently {GetPlayerReadinessState()}, setting readiness to ReadyToPlay!");
					SetReady(PlayerReadinessState.ReadyToPlay);
				}

				Broadcaster.Instance.RaiseEvent(new SetAFKToolActiveEvent(!IsSpectatorMode, true));
				
				_clientPlayerManager.SwitchPlayerControllerInputsOn();

				_playerUpdateManager.GameIsStarting();
			}
			else if (_gameSession.CurrentSessionState == GameSession.SessionState.ResultsState)
			{
				_playerUpdateManager.UnregisterAllPlayers();

				if (GlobalGameStateClient.HasInstance && GlobalGameStateClient.Instance.NetworkManager != null)
				{
					GlobalGameStateClient.Instance.NetworkManager.ResetSerializationErrors();
				}
			}
		}

		private void CheckWhetherToShowResultsScreenNow()
		{
			if (!_gameSession.IsInResultsState)
				return;

			if (_roundResults.Count > 0 && !_hasMoreResultsComing)
				ShowResultsScreen();
			else
			{
				Debug.Log($"[ClientGameManager] Not showing results screen yet: _roundResults.Count={_roundResults.Count} _hasMoreResultsComing={_hasMoreResultsComing} _gameSession.IsInResultsState={_gameSession.IsInResultsState}");
			}
		}

		private void CheckToNotifyLobbyServiceOfEpisodeFinished()
		{
			if (_notifiedLobbyServiceEpisodeFinished)
				return;

			if (!_gameSession.IsInResultsState)
				return;
			
			_lobbyService.OnEpisodeFinished();
			_notifiedLobbyServiceEpisodeFinished = true;
		}

		List<RoundResult> _roundResults = new List<RoundResult>(200);
		bool _wasFinalRound = false;
		
		void HandleServerRoundResults(GameMessageServerRoundResults msg)
		{
			_roundResults.AddRange(msg.PlayerRoundResults);
			_wasFinalRound = msg.WasFinalRound;

			_hasMoreResultsComing = msg.HasMoreComing();
			
			if (_roundResults.Count > 0 && _roundResults[0].playerID == _myPlayerID)
			{
				Broadcaster.Instance.Broadcast(new OnLocalPlayerFirstInRound());
			}

			if (_hasMoreResultsComing)
			{
				return;
			}

			OnAllResultsReceived();
		}

		bool _hasMoreResultsComing = false;
		
		void OnAllResultsReceived()
		{
			GDbg.assert(!_hasMoreResultsComing, "OnAllResultsReceived called when we're expecting more results!");

			//Broadcast
			Broadcaster.Instance.Broadcast(new OnResultsReceived() { RoundResults = _roundResults.AsReadOnly() });

			//Check if we succeeded.
			bool wasSuccessful = false;
			if (_roundResults != null)
			{
				long localId = GlobalGameStateClient.Instance.GetFirstLocalPlayerId;

				for (int i = 0; i < _roundResults.Count; i++)
				{
					var rr = _roundResults[i];
					if (rr.playerID == localId)
					{
						wasSuccessful = rr.wasSuccessful;
						break;
					}
				}
			}

			//Report the player stats.
			_gameSession.ReportPlayerStats(wasSuccessful);

			//Notify SquadManager of end of the round, and send it the new squad score.
			Broadcaster.Instance.Broadcast(new GlobalGameStateClient.OnRoundOver() { WasFinalRound = _wasFinalRound });

			CheckWhetherToShowResultsScreenNow();
		}

		private void ShowResultsScreen()
		{
			bool mivarexLeaderboard = _wasFinalRound && _roundResults.Count > 0 && (_roundResults[0].wasSuccessful || GlobalGameStateClient.Instance.ShowTeamWinVictoryScreen);

			if (mivarexLeaderboard)
			{
				RoundResult topRoundResult = _roundResults[0];
				bool found = false;

				//Constraint: Pick the winner who's in our squad
				for (int i = 0; i < _roundResults.Count; i++)
				{
					RoundResult rr = _roundResults[i];

					if (rr.wasSuccessful == false)
					{
						break;
					}

					if (_clientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID == rr.playerID)
					{
						topRoundResult = rr;
						break; //We're the leader don't swap
					}

					if (!found)
					{
						var clientRoundResult = _clientPlayerManager.GetClientPlayerDataForPlayerId(rr.playerID);

						if (clientRoundResult != null)
						{
							bool squad = (_clientPlayerManager.LocalPlayer_ReadOnly.SquadID != 0 && clientRoundResult.SquadID == _clientPlayerManager.LocalPlayer_ReadOnly.SquadID);
							bool team = (_clientPlayerManager.LocalPlayer_ReadOnly.TeamID != -1 && clientRoundResult.TeamID == _clientPlayerManager.LocalPlayer_ReadOnly.TeamID);

							// If in our squad or party or team, use that person
							if (squad || team || clientRoundResult.partyId.Equals(_clientPlayerManager.LocalPlayer_ReadOnly.partyId))
							{
								//We stop looking, for the first item matching anything, just because its cheaper 
								found = true;
								topRoundResult = rr;
							}
						}
					}
				}
				
				string timeString = null;
				if (GameRules.IsTimeAttackGameMode)
				{
					var ui = GetTimeAttackScoreEntryUI(topRoundResult.playerID);
					if (ui != null)
					{
						timeString = ui.GetTimeText(80f);
					}
				}

				GlobalGameStateClient.Instance.SwitchToVictoryScreen(topRoundResult.playerID, timeString);
				Broadcaster.Instance.Broadcast(new OnTransitionToVictoryScreen() { RoundResults = _roundResults.AsReadOnly() });
			}
			else
			{
				// update and send the squads scores
				int activeSquadsCount = IsSquadShow ? global::SquadManager.Instance.ActiveSquadsCount : 0;
				GlobalGameStateClient.Instance.SwitchToQualificationScreen(_clientPlayerManager.AllPlayerMetadatas, _roundResults, _myPlayerID, activeSquadsCount, _physicsSimulator, _animatorComponentTracker);
				Broadcaster.Instance.Broadcast(new OnTransitionToQualificationScreen());
			}
		}

		public override void Shutdown()
		{
			Debug.Log("[ClientGameManager] Shutdown");

			StopAudioOnRoundEnd();
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0);
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.FoleyIdleParam, 0f);
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.LowerMainAmbienceVolumeParam, 0);

			Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(_levelSoundBanks));

			_gameSession.EndSession();
			_gameSession.OnGameSessionStateChange -= GameSessionOnGameSessionStateChange;

			if (_inGameUiManager != null)
			{
				_inGameUiManager.Shutdown();
			}

			Broadcaster.Instance.Broadcast(default(ClearNameTags));
			
			_netObjectManager.ResetAll(MIVAREXNetObjectManager.UnspawnGameObjectPolicy.Destroy);
			RMIBehaviourManager.ResetAll();


			Array.Clear(_gameSystems, 0, _gameSystems.Length);
			_blockSpawningNetId.Clear();
			_clientPlayerManager.DisableCharacterControllers();
			global::ClientSquadManager.Instance.LocalPlayerSquadId = 0;

			if (_cameraDirector != null)
			{
				_cameraDirector.SetCurrentSquadID(0);
			}
			
			_playerTeamManager.Reset();
			_soloScoreManager.Reset();
			if (GameRules != null && GameRules.IsTimeAttackGameMode)
			{
				_timeAttackScoreManager.Reset();
			}
			_entityVsGroupManager.Reset();
			global::ClientSquadManager.Instance.Reset();
			FGEventFactory.Reset();

			_netObjectManager.OnSpawnNetObject -= _handleClientSpawnNetObject;
			_netObjectManager.OnUnspawnNetObject -= _handleClientUnspawnNetObject;
			_netObjectManager.OnPlayerSpawned -= HandlePlayerBeingSpawned;
			_netObjectManager.OnNPCSpawned -= HandleNPCBeingSpawned;

			CGMDespatcher.m_onGameServerStartGame -= HandleServerStartGame;
			CGMDespatcher.HandleServerClockPause -= SetClockPaused;
			CGMDespatcher.HandleServerPhysicsPause -= SetPhysicsPaused;
			CGMDespatcher.HandleServerPhysicsStep -= StepPhysics;
			CGMDespatcher.HandleServerGameTimeSynchronise -= HandleGameTimeSynchronise;
			CGMDespatcher.HandleServerGameTimeAddOvertime -= HandleGameTimeAddOvertime;
			CGMDespatcher.HandlePongMessage -= HandlePongMessage;
			CGMDespatcher.OnGameServerSpawnNetObject -= HandleServerSpawnNetObject;
			CGMDespatcher.OnGameServerUnspawnNetObject -= HandleServerUnspawnNetObject;
			CGMDespatcher.OnTeamChanged -= AssignPlayerToTeam;
			CGMDespatcher.OnTeamScoreUpdated -= UpdateTeamScore;
			CGMDespatcher.OnSoloScoreUpdated -= UpdateSoloScore;
			CGMDespatcher.OnForceClientDisconnect -= HandleServerForceClientDisconnect;
			CGMDespatcher.HandleRMIOnObject -= FindAndInvokeRMIOnObject;
			CGMDespatcher.m_onGameServerEndRound -= HandleServerEndRound;
			CGMDespatcher.m_onGameServerPlayerProgress -= HandleServerPlayerProgress;
			CGMDespatcher.HandleRequiredQualificationProgressUpdate -= HandleRequiredQualificationProgressUpdate;
			CGMDespatcher.m_onGameServerRoundResults -= HandleServerRoundResults;
			CGMDespatcher.m_onGameServerQualificationProgressUpdated -= HandleServerQualificationProgressUpdated;
			CGMDespatcher.m_onGameServerObjectTransform -= HandleGameServerObjectTransform;
			CGMDespatcher.m_onGameServerTagPlayer -= HandleServerTagPlayer;
			CGMDespatcher.m_onGameServerUntagPlayer -= HandleServerUntagPlayer;
			CGMDespatcher.m_onGameServerEnableTagAccessory -= HandleServerEnableTagAccessory;
			CGMDespatcher.OnGameMessageServerExecuteRPC -= OnGameMessageServerExecuteRPC;
			CGMDespatcher.m_onGameServerMotorTasks -= _handleServerMotorTasks;
			CGMDespatcher._onGameServerMotorAgentState -= HandleServerMotorAgentState;
			CGMDespatcher.HandleJumbotronUpdate -= BroadcastJumbotronClientUpdateEvent;
			CGMDespatcher.StartSubRound -= BroadcastStartSubRound;
			CGMDespatcher.HandleUIOverlayMessage -= HandleUIOverlayMessage;
			CGMDespatcher.HandleUICountdownMessage -= HandleUICountdownMessage;
			CGMDespatcher.HandleSquadsLevelMessage -= HandleSquadsLevelMessage;
            CGMDespatcher.m_onGameServerTeamDynamicScoreTargetsSet -= HandleServerTeamDynamicScoreTargetsSet;
			CGMDespatcher.OnTimeAttackTimeRegistered -= OnTimeAttackTimeRegistered;
			CGMDespatcher.DevToggleRoundTimerPause_Received -= OnDevToggleRoundTimerPause_Received;
			Broadcaster.Instance.Deregister<SROptions.DetailedSnapshotLogs>(DetailedSnapshotLogs);
			CGMDespatcher.HandleServerErrorMessage -= HandleServerErrorMessage;

			PartyStateManager.Instance.OnPartyJoined -= OnPartyJoined;

			Broadcaster.Instance.Deregister<LocalPlayerLapCompleteEvent>(HandleLocalPlayerLapComplete);
			Broadcaster.Instance.Deregister<GaveUpTryingToReconnectEvent>(HandleGaveUpTryingToReconnect);
			Broadcaster.Instance.Deregister<GlobalGameStateClient.UnexpectedDisconnectEvent>(HandleUnexpectedDisconnectEvent);
			Broadcaster.Instance.Deregister<SpectatorMusicSettingChanged>(this.SpectatorMusicSettingChanged);
			Broadcaster.Instance.Deregister<PartyIdReceivedFromGameServerEvent>(OnPartyIdSet);
			Broadcaster.Instance.Deregister<IntroCountdownEndedEvent>(OnIntroCountdownEnded);
			Broadcaster.Instance.Deregister<GameStateEvents.IntroCameraSequenceStartedEvent>(OnIntroCamsStarted);
			Broadcaster.Instance.Deregister<OnLocalPlayerTimeAttackResetRequest>(this.OnLocalPlayerTimeAttackResetRequest);

			Broadcaster.Instance.Deregister<DebugTeleportPlayerAbsolute>(DebugTeleportPlayer);
			Broadcaster.Instance.Deregister<DebugTeleportPlayerRelative>(DebugTeleportPlayer);
			Broadcaster.Instance.Deregister<DebugMakePlayerFast>(DebugMakePlayerFast);
			Broadcaster.Instance.Deregister<DebugMakePlayerSlow>(DebugMakePlayerSlow);
			Broadcaster.Instance.Deregister<DebugEnableZeroGravity>(DebugSetZeroGravity);

			base.Shutdown();

			GlobalGameStateClient.Instance.GameStateView.ClearClientGameManager();

			FGReporting.RemoveLevelDataForReport();

			IsShutdown = true;
		}

		void SpectatorMusicSettingChanged(SpectatorMusicSettingChanged evt)
		{
			if(_musicInstance.isValid() && IsSpectatorMode)
			{
				float val = evt.value ? 1 : 0;
				_musicInstance.setParameterByName(AudioManager.EventMasterData.SpectatorMusicParam, val); 
			}
		}

		void OnPartyIdSet(PartyIdReceivedFromGameServerEvent evt)
		{
			if(_cameraDirector != null)
			{
				_cameraDirector.SetCurrentPartyID(evt.PartyID);
			}
		}

		void OnLocalPlayerTimeAttackResetRequest(OnLocalPlayerTimeAttackResetRequest evt)
		{
			if (GameRules.IsTimeAttackGameMode)
			{
				FallGuysCharacterController fgcc = _clientPlayerManager.LocalPlayer_ReadOnly?.fgcc;
				if (fgcc != null)
				{
					fgcc.RequestClearSpeedBoosts();
					var msg = GameMessageFactory.AllocateMessage<GameMessageClientTimeAttackReset>();
					GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer(msg);
				}
			}
		}

		void DetailedSnapshotLogs(SROptions.DetailedSnapshotLogs evt)
		{
			_showDetailedSnapshotLogs = evt.TurnOn;
		}

		public void SetReady(PlayerReadinessState readinessState, string sceneName = null, string levelHash = null)
		{
			if (readinessState == PlayerReadinessState.GameIntroCamerasPlaying)
			{
				RuntimeProfiler.Begin<FG.Benchmarking.LoadLevel.IntroCameras>();
			}

			GDbg.assert((_readinessState < readinessState), "We have already been set to readiness state " + _readinessState.ToString() + " but was trying to set state to " + readinessState.ToString());

			if (_readinessState == PlayerReadinessState.ReadyToPlay)
			{
				GDbg.assert(!string.IsNullOrEmpty(sceneName), "The player is ready to play, but reported an empty scene!");
			}
			
			_readinessState = readinessState;

			Debug.Log($"[ClientGameManager] Setting this client as readiness state '{_readinessState}'.");

			if (GlobalGameStateClient.Instance.NetworkManager != null)
			{
				GameMessageClientSetReady msg = GameMessageFactory.AllocateMessage<GameMessageClientSetReady>();
				msg.playerNetworkID = GlobalGameStateClient.Instance.GetLocalClientNetworkID();
				msg.readinessState = readinessState;

				msg.ugcHash = levelHash;

				msg.sceneName = sceneName;

				GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer(msg);
			}
		}

		public PlayerReadinessState GetPlayerReadinessState()
		{
			return _readinessState;
		}

		public ClientGameSession pGetSession()
		{
			GDbg.assert (!IsShutdown, "pGetSession called after shutdown");
			GDbg.assert(_gameSession != null);
			return _gameSession;
		}

        public ClientGameSession CurrentGameSession => _gameSession;
		
		public static int LocalPlayerTeamId = -1;

		public int CurrentTeamScore(int teamId)
		{
			return _playerTeamManager.GetTeamScore(teamId);
		}

		public int NumberOfTeams()
		{
			return _playerTeamManager.TeamCount;
		}

		public bool IsCurrentTeamInDanger(int teamId)
		{
			return _playerTeamManager.IsCurrentTeamInDanger(teamId);
		}

		public int TeamSize(int teamId)
		{
			return _playerTeamManager.TeamSize(teamId);
		}

		public int CurrentTeamSize(int teamId)
		{
			return _playerTeamManager.CurrentTeamSize(teamId);
		}

		public int CurrentSoloScore(MIVAREXNetID playerNetId)
		{
			if (!playerNetId.IsValid())
			{
				return 0;
			}

			return _soloScoreManager.GetSoloScore(playerNetId);
		}

		public SortedList<int, SoloScoreManager.SoloScoreEntryUI> GetSoloScoresOrderedAroundLocalPlayer(MIVAREXNetID netId)
		{
			return _soloScoreManager.GetSoloScoresOrderedAroundLocalPlayer(_soloScoreManager.GetAllSoloScoresForUI(), netId);
		}

		public SoloScoreManager.SoloScoreEntryUI GetSoloScoreEntryUI(MIVAREXNetID netId)
		{
			return _soloScoreManager.GetSoloScoreEntryUI(netId);
		}

		public void GetBestAndWorstScores(IEnumerable<Entity> entities, out int worstScore, out int bestScore)
		{
			_soloScoreManager.GetBestAndWorstScores(entities, out worstScore, out bestScore);
		}

		public int NumberOfPlayers()
		{
			return _soloScoreManager.PlayerCount;
		}

		public void SetSoloScoreManagerLocalisedStrings(LocalisedStrings localisedStrings)
		{
			_soloScoreManager.SetLocalisedStrings(localisedStrings);
		}

		public void SetTimeAttackManagerLocalisedStrings(LocalisedStrings localisedStrings)
		{
			_timeAttackScoreManager.SetLocalisedStrings(localisedStrings);
		}
		
		public SortedList<int, TimeAttackUI.TimeAttackEntryUI> GetTimeAttackFilteredScores(uint remoteId)
		{
			return _timeAttackScoreManager.GetTimeAttackFilteredScores(_timeAttackScoreManager.GetAllTimeAttackScoresForUI(), remoteId);
		}

		public TimeAttackUI.TimeAttackEntryUI GetTimeAttackScoreEntryUI(uint remoteId) 
		{
			return _timeAttackScoreManager.GetTimeAttackScoreEntryUI(remoteId);
		}

		public TimeAttackUI.TimeAttackEntryUI GetFocusedTimeAttackScoreEntryUI()
		{
			return _timeAttackScoreManager.GetTimeAttackScoreEntryUI(GetFocusedRemoteId());
		}

		public TimeAttackPlayerStats GetFocusedTimeAttackStats()
		{
			return _timeAttackScoreManager.GetPlayerStats(GetFocusedRemoteId());
		}

		public void Update(float deltaTime)
		{
			GDbg.assert(!IsShutdown, "Update called after shutdown");

			if (_gameLevelHasLoaded)
			{
				ProcessNetObjectSpawnQueue();
			}

			GDbg.assert(_gameSession != null);

			_gameSession.UpdateClientGameSession(deltaTime);

			if (_gameSession.IsInResultsState && _gameSession.TimeInState > 30.0f)
			{
				GDbg.DebugLogWarning($"Timed out waiting for results from server, waited for {_gameSession.TimeInState} seconds");
				GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.InvalidResultsServerResponse, 2);
			}

			if (_gameSession.IsGamePlaying)
			{
                const float xSecondFade = 1f;
                if (_gameSession.TimeInState <= xSecondFade)
                {
                    float s = xSecondFade - _gameSession.TimeInState;
                    _clientPlayerManager.RequestAllPlayersPadVibration(0.5f*s);
                }

				var fgcc = _clientPlayerManager.LocalPlayer_ReadOnly?.fgcc;
				if (SystemInfo.deviceType == DeviceType.Desktop && fgcc != null)
				{
					bool valid = _characterDataMonitor.UpdateCheck(fgcc);
					if (!valid)
					{
						Debug.LogError("Character Controller Data has been tampered with! This would constitute a kick if it happened in live! If this message still appears after you've saved the asset, seek a programmer's help.");
						if (!Application.isEditor)
						{
							GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.TamperedWithCharacterData);
						}
					}
				}
				
				PhysicsVisualization.UpdateMarkers();
			}

			UpdateMessageTimeLimits();

			CheckPossiblyBadSnapshots();
		}
		
		public void FixedUpdate(float fixedDeltaTime)
		{
			_gameSession.FixedUpdateState(fixedDeltaTime);
		}

		public void UpdateMessageTimeLimits()
		{
			if (_gameSession.IsGamePlaying)
			{
				if (_showStartMessage && _gameSession.TimeInState > GameRules.StartGameMessageWaitTime)
				{
					_showStartMessage = false;
					Broadcaster.Instance.Broadcast(new TryShowStartGameTextEvent());
				}
			}
		}

		public void GotoResultState()
		{
			_gameSession.SwitchToResultsState();
		}

		public void HandlePlayerExitGame()
		{
			if (_gameSession.IsGameOver)
			{
				GotoResultState();
			}
			else if (!IsSpectatorMode)
			{
				GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.Disconnected, 0.0f, PostDisconnectState.WaitingForRewards);
			}
		}

		public void HandlePlayerStopSpectatingGame()
		{
			IsSpectatorMode = false;
		}

		internal void CreateTeams(int numTeams)
		{
			GDbg.assert(_playerTeamManager.TeamCount == 0);

			_playerTeamManager.CreateTeams(numTeams);
		}

		private void AddPlayerToSoloScoreManager(NetworkPlayerDataCommon player)
		{
			Debug.Log("[ClientGameManager] AddPlayerToSoloScoreManager");
			_soloScoreManager.CreatePlayer(player);
		}

		List<T> GetAllComponentsInScene<T>() where T : Component
		{
			List <GameObject> rootObjects = new List<GameObject>(200);
			SceneManager.GetActiveScene().GetRootGameObjects(rootObjects);

			List<T> found = new List<T>(200);
			foreach (GameObject go in rootObjects)
			{
				T[] results = go.GetComponentsInChildren<T>(true);
				found.AddRange(results);
			}

			return found;
		}

		void ProcessNetObjectSpawnQueue()
		{
			while (_delayedSpawnNetObjectMessages.Count > 0)
			{
				GameMessageServerSpawnObject msg = _delayedSpawnNetObjectMessages.Dequeue();

				if (_blockSpawningNetId.Contains(msg.NetId))
				{
					GDbg.DebugLog("[ClientGameManager] ProcessNetObjectSpawnQueue - NetID: " + msg.NetId + " blocked from being spawned from queue due to already received despawn message");
					_blockSpawningNetId.Remove(msg.NetId);
					GameMessageFactory.Deallocate(msg);
					return;
				}

				if ( msg.NetObjectSpawnData.CreationMode == NetObjectCreationMode.Possess)
				{
					GDbg.Ensure(msg.NetObjectSpawnData.SpawnObjectType != EnumSpawnObjectType.Player, "[ClientGameManager].ProcessSpawnQueue, PLAYER being spawned using POSSESS creation mode ILLEGALLY!!!");
					GDbg.Ensure(msg.NetObjectSpawnData.SpawnObjectType != EnumSpawnObjectType.NPC, "[ClientGameManager].ProcessSpawnQueue, NPC being spawned using POSSESS creation mode ILLEGALLY!!!");
				}

				if (_isInServerProcess)
				{
					List<MIVAREXNetObject> found = GetAllComponentsInScene<MIVAREXNetObject>();
					MIVAREXNetObject mivarexNetObject = found.FirstOrDefault(mivarexNetObject => mivarexNetObject.NetID == msg.NetId);
					GameObject go = mivarexNetObject?.CachedGameObject;
					if (go != null)
					{
						Debug.Log($"[ClientGameManager] Pretending to spawn net object {msg.NetId}, type {msg.NetObjectSpawnData.SpawnObjectType}, creation mode {msg.NetObjectSpawnData.CreationMode}," +
							$" prefab ID {msg.NetObjectSpawnData.PrefabHash}, which server already created as game object {go.name}");

						_netObjectManager.RegisterNetObject(mivarexNetObject);

						AdditionalSpawnData additionalSpawnData = msg.NetObjectSpawnData.AdditionalSpawnData;
						switch (msg.NetObjectSpawnData.SpawnObjectType)
						{
							case EnumSpawnObjectType.Player:
								_netObjectManager.SetupPlayerObject(mivarexNetObject, additionalSpawnData as PlayerSpawnData);
								break;
							case EnumSpawnObjectType.NPC:
								_netObjectManager.SetupNPCObject(mivarexNetObject, additionalSpawnData as NPCSpawnData);
								break;
							case EnumSpawnObjectType.GameObject:
								GameObjectSpawnData gameObjectSpawnData = additionalSpawnData as GameObjectSpawnData;
								gameObjectSpawnData.ToGameObject(mivarexNetObject.CachedGameObject, true);
								break;
						}

						_netObjectManager.ForceClientSpawnEventInvocation(mivarexNetObject);
					}
					else
					{
						GDbg.DebugLogWarning($"[ClientGameManager] Pretending to spawn net object {msg.NetId}, type {msg.NetObjectSpawnData.SpawnObjectType}, creation mode {msg.NetObjectSpawnData.CreationMode}," +
							$" but failed because we couldn't find the instance the server should have created earlier");
					}
				}
				else {
					GameObject netObject = null;
					switch (msg.NetObjectSpawnData.CreationMode)
					{
						// Possessable object - This is for a special case of modifiers where the modifier object
						// is already in the level but isn't automatically loaded as a network object like other modifiers
						case NetObjectCreationMode.Possess:
							uint hash = (uint)msg.NetObjectSpawnData.PrefabHash;
							if( msg.NetObjectSpawnData.UseUnifiedSetup)
							{
								netObject = GetGameObjectForNetObjectHashId(hash);
							}
							else
							{
								netObject = GetGameObjectForPossessableNetworkObjectHashId(hash);
							}
				
							if (netObject != null)
							{
								_netObjectManager.PossessGameObject(netObject, msg);
							}
							else
							{
								Debug.LogError($"[ClientGameManager] failed to find game object with hash {hash} to possess it with Net ID {msg.NetId}, type {msg.NetObjectSpawnData.SpawnObjectType}, creation mode {msg.NetObjectSpawnData.CreationMode}");
							}
				
							break;
				
						// This is for standard net objects.
						case NetObjectCreationMode.Real:
							netObject = _netObjectManager.SpawnNetObject(msg);
							break;
				
						default:
							Debug.LogError($"[ClientGameManager].ProcessSpawnQueue passed invalid creation mode for net object {msg.NetId}, type {msg.NetObjectSpawnData.SpawnObjectType}, creation mode {msg.NetObjectSpawnData.CreationMode}");
							break;
					}
					GDbg.assert(netObject != null, "[ClientGameManager] NetObject's Gameobject should have been created by MIVAREXNetObjectManager..");

					if( msg.NetObjectSpawnData.RmiIdentifier.IsValid())
					{
						RMIBehaviour rmiBehaviour = netObject.GetComponentInChildren<RMIBehaviour>();
						if( rmiBehaviour != null )
						{
							RMIBehaviourManager.RegisterRMIBehaviour( rmiBehaviour, msg.NetObjectSpawnData.RmiIdentifier );
							RMIBehaviourManager.StoreNetIDReference(msg.NetObjectSpawnData.NetID, msg.NetObjectSpawnData.RmiIdentifier);
						}
						else
						{
							GDbg.DebugLogError("[ClientGameManager] Could not find RMIBehaviour that was supposed to exist on NetObject. " +
								$"RMI Id was {msg.NetObjectSpawnData.RmiIdentifier}.");
						}
					}
				}


				GDbg.assert(_netObjectManager.TryGetNetObject(msg.NetId, out _), $"NetObject {msg.NetId} was not found in the NetObjectManager after spawning");

				GameMessageFactory.Deallocate(msg);
			}
		}

		public IEnumerator SetupGameplayCameras()
		{
			yield return CoroutineUtils.WaitUntil(() => _gameSession.IsCountdownOrPlaying);

			_cameraDirector.SetCurrentPartyID(PartyStateManager.Instance.CurrentGameServerPartyId);

			switch (_permission)
			{
				case GamePermission.Participant when _clientPlayerManager.LocalPlayer_ReadOnly is not null && _clientPlayerManager.LocalPlayer_ReadOnly.fgcc != null:
					SetXRay(_clientPlayerManager.LocalPlayer_ReadOnly.fgcc);
					_cameraDirector.SetDesiredCloseTarget(_clientPlayerManager.LocalPlayer_ReadOnly.fgcc.CachedGameObject);
					_cameraDirector.UseCloseShot();
					break;

				case GamePermission.Spectator:
					_cameraDirector.UseSpectatingPlayersShotWhenPlayersExist();
					break;
			}
		}

		void ConsiderCameraCut(Vector3 newPos, Quaternion newRot)
		{
			const float CameraCutThresholdM = 20.0f;
			if (_clientPlayerManager.LocalPlayer_ReadOnly != null && _clientPlayerManager.LocalPlayer_ReadOnly.fgcc != null)
			{
				GameObject target = _clientPlayerManager.LocalPlayer_ReadOnly.fgcc.CachedGameObject;
				if (_cameraDirector != null && Vector3.Distance(target.transform.position, newPos) > CameraCutThresholdM)
				{
					Debug.Log($"[ClientGameManager] Trying a camera cut next frame as target "
						+ $"{target.name} has moved over {CameraCutThresholdM}m from {target.transform.position} to {newPos}");
					_cameraDirector.SnapCameraNextFrame();
				}
			}
		}

		void ConsiderCameraCutAndRecenter(FallGuysCharacterController fgcc)
		{
			if (_clientPlayerManager.IsLocallyControlledPlayer(fgcc.NetObject.NetID))
			{
				Debug.Log($"[ClientGameManager] Forcing a camera cut next frame");
				_cameraDirector?.SnapCameraNextFrame();
				_cameraDirector.ForceRecenterToHeading();
			}
		}

		void _handleClientSpawnNetObject(MIVAREXNetObject pNetObject)
		{
			GDbg.assert(!IsShutdown, "_handleClientSpawnNetObject called after shutdown");

			if (_verboseMessageLogging)
			{
				Debug.Log("[ClientGameManager] Received ClientSpawnNetObject.  NetObjectID=" + pNetObject.NetID.ToString() + " Type=" + pNetObject.spawnObjectType().ToString() + " HasAuth=" + pNetObject.IsAuthoritative().ToString());
			}

			GDbg.assert(pNetObject != null);
			
			FallGuysCharacterController fgcc = pNetObject.FGCharacterController;
			switch (pNetObject.spawnObjectType())
			{
				case EnumSpawnObjectType.Player:
					_trackPlayerSpawn(pNetObject);
					break;
				case EnumSpawnObjectType.NPC:
					_trackPlayerSpawn(pNetObject);
					fgcc.CacheSkinnedMeshRenderers();
					FallGuysCharacterControllerInput input = pNetObject.GetComponent<FallGuysCharacterControllerInput>();
					if (input != null)
					{
						input.enabled = false;
					}
					
					fgcc.IsLocalPlayer = false;
					break;
			}

			if (fgcc != null)
			{
				fgcc.SetupOnClient(_netObjectManager, pNetObject);
			}
		}

		void _handleClientUnspawnNetObject(MIVAREXNetObject pNetObject)
		{
			GDbg.assert(!IsShutdown, "_handleClientUnspawnNetObject called after shutdown");

			if (_verboseMessageLogging)
			{
				Debug.Log("[ClientGameManager] Received ClientUnspawnNetObject.  NetObjectID=" + pNetObject.NetID.ToString() + " Type=" + pNetObject.spawnObjectType().ToString() + " HasAuth=" + pNetObject.IsAuthoritative().ToString());
			}

			GDbg.assert(pNetObject != null, "Unspawned a null/dead object!");

			if (pNetObject.spawnObjectType().IsPlayer())
			{
				_untrackPlayerSpawn(pNetObject);
			}
		}

		protected void SetupPlayerUpdateManager()
		{
			if (_playerUpdateManager == null)
			{
				//We want to temporarily create an instance of AutomatedClientPlayerUpdateManager to generate randomised player input, pretending to be a real client by calling EnableCharacterControllerInput on FGCC.
				//See AutomatedClientPlayerUpdateManager for pure simulation
				if (IsStressTesting)
				{
					_playerUpdateManager = new GameObject("_AutomatedClientPlayerUpdateManager").AddComponent<AutomatedClientPlayerUpdateManager>();
				}
				else
				{
					_playerUpdateManager = new GameObject("_ClientPlayerUpdateManager").AddComponent<ClientPlayerUpdateManager>();
				}
				_playerUpdateManager.enabled = false;
			}
		}

		private void SetupPlayerUpdateManagerAndRegister(FallGuysCharacterController fgcc, bool isLocalPlayer)
		{
			SetupPlayerUpdateManager();
			_playerUpdateManager.RegisterPlayer(fgcc, isLocalPlayer);
		}

		private void HandlePlayerBeingSpawned(MIVAREXNetObject pNetObject, uint playerID, FG_NetworkID playerNetworkID,
			string accountId, string platformId, string platformAccountName, string playerGeneratedName, uint squadId, int teamId, string partyId, int vsGroupId, bool accessoryEnabled,
			CustomisationSelections customisationSelections)
		{
			GDbg.assert(!IsShutdown, "HandlePlayerBeingSpawned called after shutdown");

			FallGuysCharacterController fgcc = pNetObject.FGCharacterController;

			bool isLocalPlayer = playerNetworkID == GlobalGameStateClient.Instance.GetLocalClientNetworkID();

			// Store RPC player ID if player is registered in this client
			if (isLocalPlayer)
			{
				_myPlayerID = playerID;

				_entityVsGroupManager.PlayerNetId = pNetObject.NetID;
				_entityVsGroupManager.PlayerVsGroupId = vsGroupId;
				LocalPlayerTeamId = teamId;
				// Store the squad ID of the local player so ClientSquadManager can use it to properly update the local UI
				global::ClientSquadManager.Instance.LocalPlayerSquadId = squadId;

				if(_cameraDirector != null)
				{
					_cameraDirector.SetCurrentSquadID(squadId);
				}

				if (_collectableManager != null)
				{
					_collectableManager.LocalPlayer = pNetObject;
				}
			}

			Debug.Log($"[ClientGameManager] Handling bootstrap for {(isLocalPlayer ? "local" : "remote")} player {pNetObject}, playerID = {playerID}, squadID = {squadId}");

			if (IsSquadShow && !global::ClientSquadManager.Instance.IsValidSquad(squadId))
			{
				Debug.LogError($"HandlePlayerBeingSpawned: invalid squad id received for player:{playerID}");
			}

			bool isCrossplayMatch = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
			string nameString = PlayerNameManager.Instance.GetNameToDisplayForPlayer(platformAccountName, playerGeneratedName, platformId,
				isCrossplayMatch, isLocalPlayer, playerNetworkID.ToString());

			DoCharacterObjectSpawnPreparations(pNetObject, accountId, platformId, playerID, nameString, 
				playerGeneratedName, teamId, squadId, partyId, vsGroupId, customisationSelections, accessoryEnabled, isLocalPlayer, false);

			if (SROptions.Current.SquadDebug)
			{
				nameString += " sqId:" + squadId.ToString();
			}
		}

		void DoCharacterObjectSpawnPreparations(MIVAREXNetObject pNetObject, string accountId, string platformId, uint playerID, string playerName, string playerGeneratedName, 
				int teamId, uint squadId, string partyId, int vsGroupId, CustomisationSelections customisationSelections, 
				bool accessoryEnabled, bool isLocalPlayer, bool isNPC)
		{
			FallGuysCharacterController fgcc = pNetObject.FGCharacterController;
			SetupPlayerUpdateManagerAndRegister(fgcc, isLocalPlayer);

			fgcc.SetTeamID(teamId);
			
			fgcc.SetCharacterModifierParent(_levelModifierManager);
			fgcc.SpeedBoostManager.SetAuthority(GameStateView.Instance.IsGameServer);
			fgcc.SpeedBoostManager.SetCharacterController(fgcc);

			Singleton<CustomisationManager>.Instance.ApplyCustomisationsToFallGuy(pNetObject.CachedGameObject, customisationSelections, teamId);

			// Setup player
			NetworkPlayerDataClient pdc = new NetworkPlayerDataClient();
			pdc.fgcc = pNetObject.FGCharacterController;
			pdc.remotePlayerID = playerID;
			pdc.isLocalPlayer = isLocalPlayer;
			pdc.completedLevel = false;
			pdc.partyId = partyId;
			pdc.accountID = accountId;
			pdc.platformID = platformId;
			
			// Set via RPC, we don't set this client side because the player isn't necessarily a participant yet
			pdc.isParticipant = true;

			// Set from net message
			pdc.objectNetID = pNetObject.NetID;

			pdc.playerNetworkID_ = FG_NetworkID.Invalid;

			pdc.TeamID = teamId;
			pdc.SquadID = squadId;
			pdc.VsGroupID = vsGroupId;

			pdc.realPlayer = pNetObject.spawnObjectType() == EnumSpawnObjectType.Player;

			pdc.isBot = isNPC;

			string key = "";
			if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
			{

				key = PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayer(
					PlayerDetailsService.NameSource.InGame,
					platformId,
					playerName,
					playerGeneratedName,
					pdc.isLocalPlayer);
			}
			else
			{
				key = playerName;
			}

			pdc.playerKey = key;

			AddPlayerIdentification(key, platformId, fgcc, isLocalPlayer, partyId, squadId);

			if (GameRules != null && GameRules.IsSoloOrVsScoringGameMode)
			{
				AddPlayerToSoloScoreManager(pdc);
			}

			if (GameRules != null && GameRules.IsTimeAttackGameMode)
			{
				_timeAttackScoreManager.CreatePlayer(pNetObject, pdc);
			}

			_clientPlayerManager.AddPlayer(pNetObject, pdc, customisationSelections);

			AddPlayerCollidersToMap(fgcc);

			_cameraDirector?.AddSpectatorCameraTarget(pNetObject.CachedGameObject, key, platformId, partyId, squadId, isNPC, playerID);

			if (accessoryEnabled)
			{
				Broadcaster.Instance.Broadcast(new OnPlayerSpawnedWithAccessoryEnabled() { PlayerNetId = pNetObject.NetID });
			}
		}

		private void HandleNPCBeingSpawned(MIVAREXNetObject pNetObject, uint playerId, string npcName, bool accessoryEnabled, int teamId, uint squadId, CustomisationSelections customisationSelections)
		{
			GDbg.assert(!IsShutdown, "HandleNPCBeingSpawned called after shutdown");				

			DoCharacterObjectSpawnPreparations(pNetObject, "", "bots", playerId, npcName, npcName, teamId, squadId,
												string.Empty, -1, customisationSelections, accessoryEnabled, false, true);
		}

		private void HandleServerSpawnNetObject(GameMessageServerSpawnObject spawnMessage)
		{
			GDbg.assert(!IsShutdown, "HandleServerSpawnObject called after shutdown");
			
			GDbg.assert(!_netObjectManager.TryGetNetObject(spawnMessage.NetId, out _), $"We got a spawn message for MIVAREXNetObject {spawnMessage.NetId} that already existed");

			if (spawnMessage.NetObjectSpawnData.CreationMode == NetObjectCreationMode.Possess)
			{
				GDbg.Ensure(spawnMessage.NetObjectSpawnData.SpawnObjectType != EnumSpawnObjectType.Player, "[ClientGameManager].ProcessSpawnQueue, PLAYER being spawned using POSSESS creation mode ILLEGALLY!!!");
				GDbg.Ensure(spawnMessage.NetObjectSpawnData.SpawnObjectType != EnumSpawnObjectType.NPC, "[ClientGameManager].ProcessSpawnQueue, NPC being spawned using POSSESS creation mode ILLEGALLY!!!");
			}

			GameMessageServerSpawnObject messageCopy = GameMessageFactory.AllocateMessageCopy(spawnMessage);
			_delayedSpawnNetObjectMessages.Enqueue(messageCopy);

			if (_gameLevelHasLoaded)
			{
				ProcessNetObjectSpawnQueue();
			}
		}

		public CustomisationSelections GetPlayerCustomisationSelection(uint playerID)
		{
			return _clientPlayerManager.GetPlayerCustomisationSelection(playerID);
		}

		internal void AssignPlayerToTeam(MIVAREXNetID newTeamMember, int teamToJoin)
		{
			GDbg.assert(newTeamMember.IsValid(), "[ClientGameManager] Bad MIVAREXNetID passed to OnTeamChanged");
			GDbg.assert(teamToJoin >= 0 && teamToJoin < _playerTeamManager.TeamCount, $"[ClientGameManager] Bad teamToJoin ({teamToJoin}) passed to OnTeamChanged");

			if (!_netObjectManager.TryGetNetObject(newTeamMember, out MIVAREXNetObject newTeamMemberNetObject))
			{
				GDbg.assert(false, $"[ClientGameManager] No net object with ID {newTeamMember} found for TeamChanged message");
				return;
			}

			NetworkPlayerDataCommon playerToAssign = _clientPlayerManager.GetClientPlayerDataForNetId(newTeamMember);
			GDbg.assert(playerToAssign != null, $"[ClientGameManager] Player with net ID {newTeamMember} wasn't found for TeamChanged message");
			
			if (playerToAssign == null)
			{
				return;
			}

			GDbg.assert(_playerTeamManager != null, "[ClientGameManager] _playerTeamManager was null");
			
			playerToAssign.TeamID = teamToJoin;

			FallGuysCharacterController fgcc = newTeamMemberNetObject.GetComponent<FallGuysCharacterController>();
			if (fgcc != null)
			{
				if (fgcc.IsControlledLocally)
				{
					LocalPlayerTeamId = teamToJoin;
				}
				fgcc.SetTeamID(teamToJoin);
			}

			if (_playerTeamManager.FindTeamForPlayer(playerToAssign) == -1)
			{
				_playerTeamManager.AssignPlayerToTeam(playerToAssign, teamToJoin);
			}
			else
			{
				_playerTeamManager.MovePlayerToNewTeam(playerToAssign, teamToJoin);
			}
			
			UpdateCharacterIdentification(newTeamMemberNetObject);
		}

		internal void UpdateTeamScore(int teamId, int score)
		{
			Debug.Log($"Team {teamId} score = {score}");
			_playerTeamManager.SetTeamScore(teamId, score);
		}

		internal void SetTeamScores(List<int> teamScores)
		{
			for (int i = 0; i < teamScores.Count; ++i)
			{
				UpdateTeamScore(i, teamScores[i]);
			}
		}

		public void AssignEntitiesToVsGroups(Dictionary<int, int> vsGroupAssignments, Dictionary<MIVAREXNetID, int> entityAssignments)
		{
			Dictionary<int, Entity> entities = new Dictionary<int, Entity>();
			foreach (var assignment in entityAssignments)
			{
				Entity entity;
				if (!entities.ContainsKey(assignment.Value))
				{
					entity = new Entity();
					entity.Id = assignment.Value;
					entities.Add(assignment.Value, entity);
				}
				else
				{
					entity = entities[assignment.Value];
				}

				GDbg.assert(assignment.Key.IsValid(), "[ClientGameManager] Bad MIVAREXNetID in AssignEntityToVsGroup");

				NetworkPlayerDataCommon player = _clientPlayerManager.GetClientPlayerDataForNetId(assignment.Key);
				if (player != null)
				{
					player.EntityID = assignment.Value;
					entity.Players.Add(player);
				}
			}

			foreach (KeyValuePair<int, int> pair in vsGroupAssignments)
			{
				if (pair.Value < 0 || pair.Value >= _entityVsGroupManager.Groups.Count)
				{
					GDbg.DebugLogError($"[ClientGameManager] Bad VsGroupId ({pair.Value}) in AssignEntityToVsGroup");
					continue;
				}

				_entityVsGroupManager.AssignEntityToGroup(entities[pair.Key], pair.Value);

				foreach (NetworkPlayerDataCommon playerData in entities[pair.Key].Players)
				{
					playerData.VsGroupID = pair.Value;
					bool isLocalPlayer = playerData.playerNetworkID_ == GlobalGameStateClient.Instance.GetLocalClientNetworkID();
					if (isLocalPlayer)
					{
						_entityVsGroupManager.PlayerNetId = playerData.objectNetID;
						_entityVsGroupManager.PlayerVsGroupId = pair.Value;
					}
				}
			}
		}

		public void AssignEntityIdsToPlayers(Dictionary<MIVAREXNetID, int> entityAssignments)
		{
			foreach (var assignment in entityAssignments)
			{
				GDbg.assert(assignment.Key.IsValid(), "[ClientGameManager] Bad MIVAREXNetID in AssignEntityIdsToPlayers");

				NetworkPlayerDataCommon player = _clientPlayerManager.GetClientPlayerDataForNetId(assignment.Key);
				if (player != null)
				{
					player.EntityID = assignment.Value;
				}
			}
		}

		internal void UpdateSoloScore(MIVAREXNetID playerNetId, int score)
		{
			if (!playerNetId.IsValid())
			{
				return;
			}

			TryUpdateSquadScore(playerNetId, score);

			Debug.Log($"Player {playerNetId} score = {score}");
			_soloScoreManager.SetSoloScore(playerNetId, score);
		}

		internal void TryUpdateSquadScore(MIVAREXNetID playerNetId, int score)
		{
			if (IsSquadShow && GameRules.IsSoloOrVsScoringGameMode)
			{
				NetworkPlayerDataCommon player = SoloScoreManagerGetPlayerData(playerNetId);
				if (player != null)
				{
					int currentScore = global::SquadManager.Instance.GetSquadPlayerScore(player);
					bool scoreChanged = (score != currentScore);
					if (scoreChanged)
					{
						PlayerScore playerScorePair = new PlayerScore(player, score);
						global::ClientSquadManager.Instance.UpdateSquadScores(playerScorePair, 0);
					}
				}
			}
		}

		public NetworkPlayerDataCommon SoloScoreManagerGetPlayerData(MIVAREXNetID netId)
		{
			return _soloScoreManager.GetPlayerData(netId);
		}

		internal void HandleLocalPlayerLapComplete(LocalPlayerLapCompleteEvent evt)
		{
			//Validate
			if(evt.Fgcc == null || evt.Fgcc.NetObject == null || !evt.Fgcc.NetObject.IsValidNetObject())
			{
				return;
			}

			//if last lap just completed show the confetti effect to visualise that the race is won
			if (_soloScoreManager.GetSoloScore(evt.Fgcc.NetObject.NetID) == GameRules.GetScoreTarget(0)-1)
			{
				FallGuysCharacterControllerInput.RequestVibration(evt.Fgcc, 1.0f);

				evt.Fgcc.VFXController.OnLocalPlayerQualified(evt.Fgcc.transform.position);
				ActionsUtils.PerformAction(CoroutineRunner.Instance, 0.5f, () => Broadcaster.Instance.Broadcast(new CameraDirector.ConfettiTimeEvent()));
			}
			
			AudioManager.PlayOneShot(AudioManager.EventMasterData.CheckpointLap);
		}

		private void HandleGaveUpTryingToReconnect(GaveUpTryingToReconnectEvent evt)
		{
			HandleDisconnectedFromLastMatch();
		}

		private void HandleUnexpectedDisconnectEvent(GlobalGameStateClient.UnexpectedDisconnectEvent evt)
		{
			HandleDisconnectedFromLastMatch();
		}

		private void HandleDisconnectedFromLastMatch()
		{
			// We're going to store a preference for reconnecting when launching the game, for situations where the player
			//	accidentally leaves without reporting back to the server, or their game crashes. Specifically not when they
			//	leave via the results screen.

			// We won't do it if we're in the lobby and searching, as the game haven't officiall left yet.

			if (IsSpectatorMode)
			{
				return;
			}

			if (_gameSession.CurrentSessionState < GameSession.SessionState.GameLoaded)
			{
				return;
			}

			if (_gameSession.CurrentSessionState > GameSession.SessionState.GameResults)
			{
				return;
			}

			PlayerPrefsUtils.SetBool(PrefsIdDisconnectedFromLastMatch, true);
			PlayerPrefsWrapper.SetString(PrefsIdLastMatchEpisodeId, GlobalGameStateClient.Instance.CachedEpisodeGuid);
		}

		private void FindAndInvokeRMIOnObject(RMIIdentifier rmiId, int methodIndex, object[] parameters)
		{
			if( _isInServerProcess )
			{
				return;
			}

			RMIBehaviourManager.InvokeRMIBehaviour( rmiId, methodIndex, parameters );
		}

		IRPCCallable RPCSubjectFinder( RPCSubjectId subjectid )
		{
			if (_isInServerProcess)
			{
				// The server will receive chat messages but we don't want to do anything with them
				return null;
			}
			else
			{
				IRPCCallable subject = GetRPCSubjectById( subjectid );
				if( subject != null )
				{
					return subject;
				}
				else
				{
					throw new RPCNoSuchObjectException( subjectid );
				}
			}
		}

		private void OnGameMessageServerExecuteRPC( GameMessageServerExecuteRPC rpcMsg )
		{
			// Unpacks the payload, works out to which object the message should be sent
			_rpcReceiver.HandleRPCMessage( rpcMsg );
		}

		private void DeliverRPCMessages( ref GameMessageServerExecuteRPC rpcMessage )
		{
			// This would only happen if there's a programming error, since this relayer should only be used by server RPCReceivers
			Debug.LogError("[ClientGameManager] Trying to send RPC from client to server! Ignoring.");

			// Return the message to its allocator
			GameMessageFactory.Deallocate(rpcMessage);
			rpcMessage = null;
		}

		private void HandleServerUnspawnNetObject(GameMessageServerUnspawnObject spawnMessage)
		{
			GDbg.assert(!IsShutdown, "HandleServerUnspawnObject called after shutdown");

			MIVAREXNetID objectId = spawnMessage.m_netID;
			MIVAREXNetObject netObject;

			if (!_isInServerProcess)
			{
				if(!_netObjectManager.TryGetNetObject(objectId, out _))
				{
					_blockSpawningNetId.Add(objectId);
				}
				else
				{
					_netObjectManager.UnspawnNetObject(objectId, MIVAREXNetObjectManager.UnspawnGameObjectPolicy.Destroy);

					RMIBehaviourManager.DeregisterRMIBehaviour(objectId);
				}
			}
			else
			{
				_netObjectManager.TryGetNetObject(objectId, out var mivarexNetObject);
				if (mivarexNetObject != null && mivarexNetObject.IsValidNetObject() && mivarexNetObject.NetID.Equals(objectId))
				{
					_netObjectManager.UnregisterNetObject(mivarexNetObject);
				}
				else
				{
					// On the first level in the game, there's always a dangling NetID which was created in mivarexNetObject.Awake()
					//	which we are trying to remove here. All we care about is that we don't try to remove it later
					//	when the bot has been destroyed.
					_netObjectManager.RemoveDanglingMIVAREXNetId(objectId);
				}
			}

			GDbg.assert(!_netObjectManager.TryGetNetObject(objectId, out netObject), "HandleServerUnspawnObject failed to remove object {} from NetObjectManager");
		}

		internal void OnTimeAttackTimeRegistered(GameMessageServerTimeAttackRegistered msg)
		{
			if (!GameRules.IsTimeAttackGameMode)
			{
				return;
			}
			_timeAttackScoreManager.RegisterTime(GetFocusedRemoteId(), msg.RemoteId, msg.LapState, msg.MessageType, msg.LapCount, msg.ElapsedTimes, msg.Deductions, msg.PauseTime);

			bool isLocalPlayer = _timeAttackScoreManager.LocalPlayer == msg.RemoteId;

			if (msg.LapState == TimeAttackLapState.Finished && isLocalPlayer)
			{
				Broadcaster.Instance.Broadcast(new TimeAttackShowEndOfRunEvent());
			}
		}

		[System.Diagnostics.Conditional("FMOD_ENABLED")]
		void StopAudioOnRoundEnd()
		{
			AudioManager.StopAudioEvent(ref _musicInstance);

			for (int i = 0; i < _ambienceInstances.Length; ++i)
			{
				AudioManager.StopAudioEvent(ref _ambienceInstances[i]);
			}
		}

		public void SwitchToSpectatorMode()
		{
			if (_gameSession.IsGameOver)
			{
				return;
			}

			if (AudioManager.HasInstance && _musicInstance.isValid() && AudioManager.Instance.SpectatorMusic)
			{
				_musicInstance.setParameterByName(AudioManager.EventMasterData.SpectatorMusicParam, 1);
			}
			
			AudioMixing audioMix = AudioMixing.Instance;
			if (audioMix != null)
			{
				audioMix.ResetAllSnapshotParams();
			}
			
			IsSpectatorMode = true;

			if (_cameraDirector.TryUseSpectatingPlayersShot())
			{
				Broadcaster.Instance.Broadcast(new OnSpectatingPlayer());
			}
			else
			{
				Debug.Log("Cant SwitchToSpectatorMode");
			}
		}

		private void HandleServerEndRound(GameMessageServerEndRound msg)
		{
			GDbg.assert(!IsShutdown, "HandleServerEndRound called after shutdown");

			Debug.Log("[ClientGameManager] Server notifying that the round is over.");

			_clientPlayerManager.SwitchPlayerControllerInputsOff();

			//from gameSession
			_gameSession.SwitchToGameOverState(msg);
			_gameSession.OnCountdownChanged -= GameSessionOnCountdownChanged;

			HandlePlayerFinished(msg);
			if (NetworkGameData.currentGameOptions_.IsInitialised)
			{
				NetworkGameData.previousGameOptions_ = NetworkGameData.currentGameOptions_;
				NetworkGameData.currentGameOptions_ = NetworkGameOptions.CreateDefault();
			}
			
			_noNewTeamsCanQualify = msg.noNewTeamsCouldQualify;

			_inGameUiManager.RoundEnded();
			
			NetworkPlayerDataClient localPlayerData = _clientPlayerManager.LocalPlayer_ReadOnly;

			if (localPlayerData.fgcc)
			{
				localPlayerData.fgcc.CharacterEventSystem.RaiseEvent(FGEventFactory.GetGameEndedEvent());
			}

			ServerEndRoundEvent serverEndRoundEvent = new ServerEndRoundEvent(localPlayerData);
			Broadcaster.Instance.Broadcast(serverEndRoundEvent);

			StopAudioOnRoundEnd();

			Broadcaster.Instance.RaiseEvent(new SetAFKToolActiveEvent(false));

			UpdatePlayerResultInEpisode(localPlayerData, msg);
		}

		void HandlePlayerFinished(GameMessageServerEndRound msg)
		{
			bool pure = _permission == GamePermission.Participant;

			PlayerProgressState progressState = PlayerProgressState.Unknown;
			uint myId = _clientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID;

			foreach (var message in msg.progressStatePerPlayer)
			{
				if (message.remotePlayerId == myId)
				{
					progressState = message.progressState;
					break;
				}
			}

			if (pure)
			{
				if (!GameRules.IsPlayerSucceeded(myId) && !GameRules.IsPlayerEliminated(myId))
				{
					bool success = progressState == PlayerProgressState.Succeeded;
					Broadcaster.Instance.Broadcast(new OnLocalPlayersFinished() { PlayerWasSuccessful = success });
				}

				if (progressState != PlayerProgressState.Succeeded)
				{
					if (!PartyStateManager.Instance.IsLocalPlayerJoining())
					{
						PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.Eliminated);
					}
				}

				//Reset the snapshots in case they are still running on client
				AudioMixing.Instance.ResetAllSnapshotParams();
			}
		}

		void UpdatePlayerResultInEpisode(NetworkPlayerDataClient localPlayerData, GameMessageServerEndRound msg)
		{
			if (localPlayerData == null || msg.progressStatePerPlayer == null)
			{
				return;
			}

			for (int i = 0; i < msg.progressStatePerPlayer.Count; i++)
			{
				if (msg.progressStatePerPlayer[i].remotePlayerId == localPlayerData.remotePlayerID)
				{
					bool success = msg.progressStatePerPlayer[i].progressState == PlayerProgressState.Succeeded;

					// if the current player is not succeeded (eliminated or disconnected) then we will notify the client that the player is eliminated
					if (!success)
					{
						_clientPlayerManager.IsPlayerEliminatedInEpisode = true;
					}

					return;
				}
			}
		}

		private T GetGameSystem<T>() where T : GameSystem
		{
			foreach (var system in _gameSystems)
			{
				T match = system as T;
				if (match != null)
				{
					return match;
				}
			}

			return null;
		}

		private void HandleServerPlayerProgress(GameMessageServerPlayerProgress progressMessage)
		{
			Debug.Log($"ClientGameManager::HandleServerPlayerProgress PlayerId={progressMessage.playerId} is succeeded={progressMessage.succeeded}");

			bool succeeded = progressMessage.succeeded;

			NetworkPlayerDataClient playerProgressData = _clientPlayerManager.GetClientPlayerDataForPlayerId(progressMessage.playerId);
			if (playerProgressData == null)
			{
				GDbg.DebugLogWarning("[ClientGameManager] HandleServerPlayerProgress we cannot get playerProgressData");
				return;
			}

			if (playerProgressData.isLocalPlayer)
			{
				if (succeeded)
				{
					Broadcaster.Instance.Broadcast(new OnPlayerQualify() { qualifyTime = progressMessage.qualifyTime });

					if (progressMessage.carryType != LiveOps.Challenges.CarryType.None)
					{
						Broadcaster.Instance.Broadcast(new OnPlayerQualifiedCarrying() {carryType = progressMessage.carryType});
					}
				}

				if (progressMessage.fellInSlime)
				{
					Broadcaster.Instance.Broadcast(new OnPlayerFellInSlime() {fellInSlime = progressMessage.fellInSlime});
				}

				if (progressMessage.playerRespawnCount > 0)
				{
					Broadcaster.Instance.Broadcast(new HandlePlayerRespawnCount() {playerRespawnCount = progressMessage.playerRespawnCount});
				}

				if (progressMessage.teamGoalsScored > 0)
				{
					Broadcaster.Instance.Broadcast(new HandlePlayerTeamGoalsScored() { teamGoalsScored = progressMessage.teamGoalsScored });
				}

				if (progressMessage.hoopsDivedThrough > 0)
				{
					Broadcaster.Instance.Broadcast(new HandlePlayerHoopsDivedThrough() { hoopsDivedThrough = progressMessage.hoopsDivedThrough });
				}
				
				if(progressMessage.timeSurvived > 0)
				{
					Broadcaster.Instance.Broadcast(new HandlePlayerTimeSurvived(){timeSurvived = progressMessage.timeSurvived});
				}

				if (progressMessage.playerManualRestartCount > 0)
				{
					Broadcaster.Instance.Broadcast(new HandlePlayerManualRestartCount(){restartCount = progressMessage.playerManualRestartCount});
				}

				if (!GlobalGameStateClient.Instance.IsSquadShow)
				{
					_gameSession.ReportPlayerStats(succeeded);
				}

				if (_gameSession.IsGamePlaying)
				{
					Broadcaster.Instance.Broadcast(new OnLocalPlayersFinished() { PlayerWasSuccessful = succeeded });
				}

				Broadcaster.Instance.RaiseEvent(new SetAFKToolActiveEvent(false));

				if (!succeeded && !GlobalGameStateClient.Instance.IsSquadShow)
				{
					_clientPlayerManager.IsPlayerEliminatedInEpisode = true;
				}
			}

			if (succeeded)
			{
				_clientPlayerManager.RecordPlayerSuccess(progressMessage.playerId);
				_gameSession.HandlePlayerObjectiveAchieved(progressMessage.playerId);
				GameRules.RecordSuccessfulPlayer(playerProgressData, global::ClientSquadManager.Instance, _gameSession.SimulationTime, GlobalGameStateClient.Instance.IsSquadShow);

				if (GameRules.IsVsGameMode)
				{
					GameRules.MarkEntityAsSuccessful(playerProgressData.EntityID);
				}
			}
			else
			{
				GameRules.RecordEliminatedPlayer(playerProgressData, global::ClientSquadManager.Instance, _gameSession.SimulationTime, GlobalGameStateClient.Instance.IsSquadShow);

				if (GameRules.IsTimeAttackGameMode && progressMessage.isDisconnected)
				{
					_timeAttackScoreManager.RemovePlayer(playerProgressData.remotePlayerID);
				}

				if (GlobalGameStateClient.Instance.IsSquadShow && global::ClientSquadManager.Instance.IsSquadEliminated(global::ClientSquadManager.Instance.LocalPlayerSquadId))
				{
					_clientPlayerManager.IsPlayerEliminatedInEpisode = true;
				}
			}

			bool isLocalPlayer = (progressMessage.playerId == _myPlayerID);
			Broadcaster.Instance.Broadcast(new ServerPlayerProgressedEvent(playerProgressData, succeeded, IsFinalRound, isLocalPlayer));

			if (isLocalPlayer)
			{
				_inGameUiManager.LocalPlayerProgressed();
				AudioMixing.Instance.ResetAllSnapshotParams();

				var popup = Singleton<LeaveMatchPopupManager>.Instance;
				popup.CloseScreen();
			}
		}

		private int _initialNumParticipants;

		private void HandleServerStartGame(GameMessageServerStartGame msg)
		{
			_initialNumParticipants = msg.InitialNumParticipants;
			GameRules.ParticipantsThatStartedTheRound = _initialNumParticipants;						
			
			GDbg.DebugLog("[Marker-NewSession]"); //Not to be removed, for tooling use for map generating
		}

		int _qualifiedPlayerCount;               // the count that came from the server recently
		int _eliminatedPlayerCount;
		int _requiredQualifiedPlayerCount = 1;   // the required qualifier count as known by the client 
		private bool _noNewTeamsCanQualify = false;

		void HandleRequiredQualificationProgressUpdate(int updatedRequiredQualifierCount, int updatedInitialPlayerCount)
		{
			_requiredQualifiedPlayerCount = updatedRequiredQualifierCount;

			if (GameRules.IsTimeAttackGameMode)
			{
				_timeAttackScoreManager.UpdateQualificationCount(updatedRequiredQualifierCount);
			}

			Broadcaster.Instance.Broadcast(new OnRequiredQualificationProgressUpdated());
		}

		void ShowEliminatedVFX(Vector3 pos)
		{
			const float DestroyVfxInSeconds = 2.5f;
			
			if (_VFXPrefabs.PlayerEliminatedPrefab != null)
			{
				GameObject vfxInstance = GameObject.Instantiate(_VFXPrefabs.PlayerEliminatedPrefab);
				vfxInstance.transform.SetPositionAndRotation(pos, Quaternion.identity);
				vfxInstance.transform.localScale = Vector3.one;

				GameObject.Destroy(vfxInstance, DestroyVfxInSeconds);
			}
		}

		void HandleServerQualificationProgressUpdated(GameMessageServerQualificationProgressUpdated message)
		{
			_qualifiedPlayerCount = (int)message.NumQualifiedPlayers;
			_eliminatedPlayerCount = (int)message.NumEliminatedPlayers;

			_gameSession.HandleNumPlayersAchievingObjective(_qualifiedPlayerCount);
		}

		private void HandleGameServerObjectTransform(MIVAREXNetTransformSnapshot transformSnapshot)
		{
			if (_isInServerProcess)
			{
				return;
			}

			if (!_netObjectManager.TryGetNetObject(transformSnapshot._netID, out MIVAREXNetObject netObject))
			{
				_possiblyBadTransformSnapshots.Add(new TimestampedMIVAREXNetTransformSnapshot()
				{
					realTimeOfReceipt = Time.realtimeSinceStartup,
					receivedSnapshot = transformSnapshot
				});
				return;
			}

			if (netObject.spawnObjectType() == EnumSpawnObjectType.Player || netObject.spawnObjectType() == EnumSpawnObjectType.NPC)
			{
				// Ideally, we wouldn't receive these at all, but we're not sure that the quantizer is allowing
				//	player transforms to get through to CMSGlobalSettings.MinimumTransformRefreshCount, meaning we never
				//	see the object flag that tells us we should clear the things. As a general rule, though, we shouldn't
				//	be getting transform messages for players and npcs.
				GDbg.DebugLogWarning($"[ClientGameManager] Ignoring transform message for object {transformSnapshot._netID} who should get transforms via MotorAgent");
				return;
			}

			//we've just joined the level so old transform will be outdated and wrong
			if (((int)transformSnapshot._flags & 16) != 0
			|| ((int)transformSnapshot._flags & 8) != 0 
			|| ((int)transformSnapshot._flags & 4) != 0)
			{
				transformSnapshot._transformData.position = netObject.GetNetTransform().CurrentTransformData.position;
				transformSnapshot._transformData.velocity = Vector3.zero;
			}
			
			netObject.ReceiveSnapshot(transformSnapshot._transformData, transformSnapshot._flags, (Timestamp)transformSnapshot._timestamp._timestamp);
		}

		readonly List<TimestampedMIVAREXNetTransformSnapshot> _possiblyBadTransformSnapshots = new List<TimestampedMIVAREXNetTransformSnapshot>(100);
		
		void CheckPossiblyBadSnapshots()
		{
			float now = Time.realtimeSinceStartup;
			foreach (TimestampedMIVAREXNetTransformSnapshot badTransformSnapshot in _possiblyBadTransformSnapshots)
			{
				
				if (badTransformSnapshot.realTimeOfReceipt < now - WaitBeforeSnapshotError)
				{
					MIVAREXNetID netId = badTransformSnapshot.receivedSnapshot._netID;

					// Just ignore if it is dead now, probably a despawn race condition.
					if (_netObjectManager.IsDeadNetId(netId))
					{
						continue;
					}
					
					if (!_netObjectManager.TryGetNetObject(netId, out _))
					{
						GDbg.DebugLogWarning("[ClientGameManager] GameServerObjectTransform sent for "
							+ $"object {netId} which was not found - did client miss a spawn message?");
					}
				}
			}

			//Remove backwards so removal doesn't shift the remaining indices
			for (int i = _possiblyBadTransformSnapshots.Count-1; i >= 0 ; i--)
			{
				if (_possiblyBadTransformSnapshots[i].realTimeOfReceipt < (Time.realtimeSinceStartup - WaitBeforeSnapshotError))
				{
					_possiblyBadTransformSnapshots.RemoveAt(i);
				}
			}
		}

		void HandleServerTagPlayer(GameMessageServerTagPlayer msg)
		{
			//Validate both exist, we'll log an error
			FallGuysCharacterController fgccTagged = _clientPlayerManager.GetFGCCForNetId(msg.TaggedNetObjectId);

			FallGuysCharacterController fgccTagging = _clientPlayerManager.GetFGCCForNetId(msg.TaggingNetObjectId);

			if (fgccTagged != null && fgccTagging != null)
			{
				if (_tagManager == null)
				{
					Debug.LogError("[ClientGameManager] TagManager was null when client tried to perform a tag player action. Was the client loading the level slowly?");
				}
				else
				{
					_tagManager.ExecuteTag(fgccTagged, fgccTagging);

					FallGuysCharacterController localPlayer = _clientPlayerManager.LocalPlayer_ReadOnly.fgcc;

					if (localPlayer != null)
					{
						if (localPlayer.NetObject == null)
						{
							Debug.LogError("[ClientGameManager] The local players NetObject was null when the client received a message to perform a player tag action. Was the client loading the level slowly and/or performing poorly (low FPS)?");
						}
						else
						{
							MIVAREXNetObject netObj = localPlayer.NetObject;

							// Show message for tagging player
							if (netObj == fgccTagging.NetObject && !string.IsNullOrEmpty(_tagManager.taggedText))
							{
								Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(_tagManager.taggedText));
							}
							// Show message for tagged player
							else if (netObj == fgccTagged.NetObject && !string.IsNullOrEmpty(_tagManager.untaggedText))
							{
								Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(_tagManager.untaggedText));
							}
						}
					}
					else
					{
						GDbg.DebugLogWarning("[ClientGameManager] No local player character controller found. Player could be spectating in debug mode");
					}
				}
			}
			else
			{
				GDbg.DebugLogWarning("[ClientGameManager] Received TagPlayer but no Character exists for either Tagging NetObjectID: " +
				$"{msg.TaggingNetObjectId}, or Tagged NetObjectID: + {msg.TaggedNetObjectId}!");
			}

		}
		 
		void HandleServerUntagPlayer(GameMessageServerUntagPlayer msg)
		{
			//Validate both exist, we'll log an error
			FallGuysCharacterController fgccMain = _clientPlayerManager.GetFGCCForNetId(msg.m_mainNetObjectID);
			FallGuysCharacterController fgccOther = _clientPlayerManager.GetFGCCForNetId(msg.m_otherNetObjectID);
			if (fgccMain != null && fgccOther != null)
			{
				if (_verboseMessageLogging)
				{
					//Character Controller and NetObject will exist, not returning ourselves
					Debug.Log("[ClientGameManager] Received UntagPlayer for NetObjectID=" + fgccMain.NetObject.NetID.ToString());
				}

				if (_tagManager == null)
				{
					Debug.LogError("[ClientGameManager] TagManager was null when client tried to perform a tag player action. Was the client loading the level slowly?");
				}
				else
				{
					_tagManager.ExecuteTag(fgccOther, fgccMain);
				}
			}
			else
			{
				Debug.LogError("[ClientGameManager] Received UntagPlayer but no Character exists for either NetObjectID: " +
				$"{msg.m_mainNetObjectID}, or NetObjectID: {msg.m_otherNetObjectID}!");
			}
		}

		void HandleServerEnableTagAccessory(GameMessageServerEnableTagAccessory msg)
		{
			FallGuysCharacterController activePlayer = _clientPlayerManager.GetFGCCForNetId(msg.NetObjectId);

			if (activePlayer != null)
			{
				if (_tagManager == null)
				{
					Debug.LogError("[ClientGameManager] TagManager was null when client tried to perform a tag player action. Was the client loading the level slowly?");
				}
				else
				{
					_tagManager.EnableAccessory(activePlayer, msg.ScoreValue);
				}
			}
		}

		void HandleServerTeamDynamicScoreTargetsSet(GameMessageServerTeamDynamicScoreTargetsSet msg)
		{
			Debug.Log($"[ClientGameManager] HandleServerTeamDynamicScoreTargetsSet");
			GameRules.SetTeamDynamicScoreTargets(msg.DynamicScoreTargets);
			GameRules.SetTeamDynamicScoreTargetDangerThresholds();

			Broadcaster.Instance.Broadcast(new OnTeamDynamicScoreTargetsSet());
		}

		public void HandleMessage<T>(T msg) where T : GameMessageBase
		{
			foreach (var system in _gameSystems)
			{
				IGameMessageHandler<T> handler = system as IGameMessageHandler<T>;
				if (handler == null)
				{
					continue;
				}

				handler.Handle(msg);
			}
		}

		void HandleServerForceClientDisconnect(EnumDisconnectReasonForced disconnectParam)
		{
			switch (disconnectParam)
			{
				case EnumDisconnectReasonForced.GameStarting:
					GDbg.DebugLogWarning("[ClientGameManager].HandleServerForceClientDisconnect, "
						+ "we've been forcefully disconnected by the server because: The game is starting and you are not ready to play.");
					break;
				case EnumDisconnectReasonForced.MaxLagExceeded:
					GDbg.DebugLogWarning("[ClientGameManager].HandleServerForceClientDisconnect, "
						+ "we've been forcefully disconnected by the server because: You have exceeded the maximum allowed lag for too long.");
					break;
			}
		}

		private void SetClockPaused(bool bParam1)
		{
			_gameSession.ClockPaused = bParam1;
		}

		private void SetPhysicsPaused(bool doPause)
		{
			_gameSession.SetGameSessionPaused(doPause);
		}

		private void StepPhysics(int numSteps, float duration)
		{
			if (numSteps > 0)
			{
				_gameSession.StepPhysics(numSteps);
			}
			else
			{
				_gameSession.StepPhysicsDuration(duration);
			}
		}

		internal void HandleGameTimeSynchronise(float endRoundTime)
		{
			_gameSession.SetEndRoundTime(endRoundTime);
		}

		internal void HandleGameTimeAddOvertime(float endRoundTime)
		{
			Debug.Log($"[ClientGameManager] overtime added, end round time is changed from {_gameSession.EndRoundTime} to {endRoundTime}");
			GDbg.assert(GameRules.AllowOvertime, "[ClientGameManager] Overtime correction being applied but GameRules do not allow overtime on the client!");
			_gameSession.SetEndRoundTime(endRoundTime);
			_gameSession.SetIsOvertime(true);
			_gameSession.SetIsSuddenDeath(GameRules.SuddenDeathOvertime);
		}

		void SetXRay(FallGuysCharacterController fgcc)
		{
			fgcc.OnCachedSkinnedMeshRenderers += HandleCharacterSkinnedMeshRenderersCached;
		}

		private void _trackPlayerSpawn(MIVAREXNetObject pNetObject)
		{
			GDbg.assert(!IsShutdown, "_trackPlayerSpawn called after shutdown");

			Debug.Log("[ClientGameManager] Finalising spawn for player " + pNetObject.NetID.ToString());

			GDbg.assert(pNetObject != null);
			GDbg.assert(pNetObject.spawnObjectType().IsPlayer());

			_clientPlayerManager.OnPlayerSpawned(pNetObject);

			bool isLocallyControlledPlayer = _clientPlayerManager.IsLocallyControlledPlayer(pNetObject.NetID);
			if (isLocallyControlledPlayer)
			{
				Debug.Log("[ClientGameManager] Handling spawn for locally-controlled player");

				if (_isInServerProcess)
				{
					pNetObject.GetNetTransform().SetSnapshotSenders(null, null);
				}

				if (IsStressTesting)
				{
					pNetObject.CachedGameObject.AddComponent<StressTestCharacterController>();
				}
			}
			else
			{
				Debug.Log("[ClientGameManager] Handling spawn for remotely-controlled player, " + pNetObject.NetID.ToString());
			}


			FallGuysCharacterController fgcc = pNetObject.FGCharacterController;

			GDbg.assert(fgcc != null);
			GlobalGameStateClient client = GlobalGameStateClient.Instance;
			if (client != null)
			{
				fgcc.ConnectionToServer = client.NetworkManager?.ConnectionToServer;
			}

			_cameraDirector?.AddCloseCameraTarget(pNetObject.CachedGameObject, false);

			fgcc.OnTeleport += ConsiderCameraCutAndRecenter;

			if (IsStressTesting)
			{
				// Debug force point visuals aren't needed for stress testing
				Transform tf = pNetObject.CachedTransform.Find("VelocityDebugParent");
				if (tf != null)
				{
					tf.gameObject.SetActive(false);
				}
			}
			
			if (isLocallyControlledPlayer)
			{
				fgcc.IsLocalPlayer = true;
				fgcc.InitLocalPlayerControlledCharacter();

				if (fgcc.SkinnedMeshRenderers != null)
				{
					XRayUtils.SetupCharacter(fgcc.SkinnedMeshRenderers);
				}
				else
				{
					fgcc.OnCachedSkinnedMeshRenderers += HandleCharacterSkinnedMeshRenderersCached;
				}
				
				Broadcaster.Instance.Broadcast(new OnLocalPlayerInitialized(fgcc, _myPlayerID));
			}
			else
			{
				FallGuysCharacterControllerInput input = pNetObject.GetComponent<FallGuysCharacterControllerInput>();
				if (input != null)
				{
					input.enabled = false;
				}
				
				fgcc.IsLocalPlayer = false;
			}

			GDbg.assert(_clientPlayerManager.PlayerExistsForNetId(pNetObject.NetID), "Spawned player NetID missing from _players Dictionary!");
		}

		private void _untrackPlayerSpawn(MIVAREXNetObject pNetObject)
		{
			MIVAREXNetID netId = pNetObject.NetID;
			GDbg.assert(!IsShutdown, "_untrackPlayerSpawn called after shutdown");

			Debug.Log("[ClientGameManager] Handling unspawn for player " + pNetObject.NetID.ToString());

			GDbg.assert(pNetObject != null, "Unspawned a null/dead player");
			GDbg.assert(pNetObject.spawnObjectType().IsPlayer(), "_untrackPlayerSpawn called on non-player");

			if (!_isInServerProcess)
			{
				GDbg.assert(_clientPlayerManager.PlayerExistsForNetId(netId), "Unspawning player whose MIVAREXNetID wasn't found in _players");
			}

			FallGuysCharacterController fgComponent = _clientPlayerManager.GetFGCCForNetId(netId);
			GDbg.assert(fgComponent, "Unspawning player whose MIVAREXNetObject wasn't found in _players");

			GameObject pGO = null;

			if (fgComponent != null)
			{
				pGO = fgComponent.CachedGameObject;

				if (fgComponent.IsControlledLocally)
				{
					if (GlobalGameStateClient.Instance != null && GlobalGameStateClient.Instance.NetworkManager != null)
					{
						GlobalGameStateClient.Instance.NetworkManager.PingPeriod = 0.5f;
					}
				}

				fgComponent.OnTeleport -= ConsiderCameraCutAndRecenter;

				// Note: Don't bother with error checking here, because if the game doesn't progress a client a waiting in the
				// search loop on the lobby screen - another message will end this session and take the users back to the menu(?)

				// Fix for FGC-1410.  Reset the MotorAgent _before_ the player object gets unregistered from the _playerUpdateManager.
				// This is because unregistering resets the _position on for the stateMachine data in the FGCC.
				// By moving this ResetToDefaultState call here, we have a "dead" cycle of the MotorAgent so that when the client starts
				// processing the snapshots it sees the dead state and raises the correct events, which means objects like bunting nets
				// will see the event and unsubscribe from the networked FallGuySpawned event - therefore they wont try to access the
				// invalid FGCC data after they receive the event.
				fgComponent.MotorAgent.ResetToDefaultState();
				
				if (PlatformManager.LodCharacterAnimationUpdates())
				{
					if (fgComponent.IsRemoteCharacterOnClient)
					{
						PlatformManager.UnregisterCharacterAnimator(fgComponent.Animator);
					}
				}
			}

			_playerUpdateManager.UnregisterPlayer(fgComponent);

			//This is not server
			if (netId.IsValid())
			{
				_clientPlayerManager.RegisterPlayerUnspawn(netId);
			}
			else
			{
				// Must be the server
				GDbg.assert(_isInServerProcess, "No netID found when despawning a player on a regular client!");

				//Ty fall back to going off of the net object
				_clientPlayerManager.RegisterPlayerUnspawnByNetObject(pNetObject);
			}

			if (_clientPlayerManager.PlayersInSceneCount > 0 && pGO != null)
			{
				if (_cameraDirector != null)
				{
					_cameraDirector.RemoveSpectatorCameraTarget(pGO);
				}
			}

			GDbg.assert(!_clientPlayerManager.PlayerExistsForNetId(netId));
		}

		void AddPlayerIdentification(string nameKey, string platformId, FallGuysCharacterController fgcc, bool isLocalPlayer, string partyId, uint squadId)
		{
			Broadcaster.Instance.Broadcast(new SpawnPlayerTagEvent(nameKey, platformId, fgcc, isLocalPlayer, partyId, squadId));
		}

		void UpdateCharacterIdentification(MIVAREXNetObject netObject)
		{
		}

		private void _handleServerMotorTasks(GameMessageServerMotorTasks msg)
		{
			if (_netObjectManager.TryGetNetObject(msg._netObjectID, out MIVAREXNetObject netObject))
			{
				if (netObject.spawnObjectType() == EnumSpawnObjectType.Player)
				{
					FallGuysCharacterController fgcc = netObject.FGCharacterController;

					GDbg.assert(fgcc != null);
					GDbg.assert(msg.NumSnapshots > 0, "Expecting at least one motor task snapshot on GameMessageMotorTasks message");

					var motorAgent = fgcc.MotorAgent;
					SnapshotChange unusedChangeParam = default;

					for (int i = 0; i < msg.NumSnapshots; i++)
					{
						var snapshot = msg.GetSnapShot(i);
						snapshot.ToMotorAgent(motorAgent, out unusedChangeParam);
						
						snapshot.QueueActivationRequests(fgcc);
					}
				}
				else
				{
					Debug.LogError("[ClientGameManager] Received MotorTasks for NetObjectID=" + netObject.NetID.ToString() + " Type=" + netObject.spawnObjectType().ToString() + " - NOT SUPPORTED!");
				}
			}
		}

		void HandleServerMotorAgentState(GameMessageServerMotorAgentState msg)
		{
			if (_isInServerProcess)
			{
				return;
			}
			
			if (_netObjectManager == null)
			{
				return;
			}
			MIVAREXNetObject netObject;
			if (_netObjectManager.TryGetNetObject(msg._netObjectID, out netObject))
			{
				GDbg.assert(msg.NumSnapshots > 0, "Expecting at least one motor state snapshot on GameMessageServerMotorAgentState message");

				FallGuysCharacterController fgcc = netObject.FGCharacterController;
				GDbg.assert(fgcc != null, "GameMessageServerMotorAgentState messages only apply to characters!");

				if (fgcc.IsInitialized)
				{
					fgcc.NetMotorAgentStateReceiver.ReceiveStateMessage(msg, _showDetailedSnapshotLogs && fgcc.IsRemoteCharacterOnClient, _gameSession.SimulationFixedTime, fgcc);
				}
			}
		}

		public void GameLevelLoaded(string ugcLevelHash)
		{
			Debug.Log("[ClientGameManager] GameLevelLoaded");

			if (IsShutdown)
			{
				Debug.Log("[ClientGameManager] Level loaded after shutdown - client may have disconnected while loading the level");
				return;
			}

			if (_physicsSimulator == null)
			{
				var simulatorObj = new GameObject("PhysicsSimulator");
				_physicsSimulator = simulatorObj.AddComponent<PhysicsSimulator>();
			}

			_gameSession.SetPhysicsSimulator(_physicsSimulator);
			_physicsSimulator.RunAutomatically = false;

			_gameLevelHasLoaded = true;

			SetupSquadSizeActivationManager();
			SetupLevelSwitchablesManager();

			Singleton<LeaveMatchPopupManager>.Instance.Init(this);
			SetupLevelCollectables();
			
			if (GameStateView.Instance.IsLocalGameClient)
			{
				SetupSeededRandomisables();
			}

			// NOTE: This will register all the level-local possessable net objects in the scene
			RegisterPossessableNetworkObjectHashesInScene();

			RegisterNetObjectHashesInScene();
			
			CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out _round);

			GameRules = new GameRules(NetworkGameData.currentGameOptions_);
			GameRules.SetClientOnlyData(_round.GameRules);

			if (IsSquadShow)
			{
				global::ClientSquadManager.Instance.GameRules = GameRules;
			}

			_entityVsGroupManager.GameRules = GameRules;

			// Find the game manager prefab and instantiate it. We're doing this just after loading the level now, because
			//	it makes a lot of sense to have our game manger initialised before everything else in the level actually
			//	starts working. We should do this on all clients - even if they're not a server.

			SpawnGameManagerPrefabForGameManagerSpawnType(GameRules.GameManagerSpawnType);

			// Initialise all GameSystems
			//
			// NOTE: We want the CMS to also be involved in this process, because it is now the source of information
			//	for doors, switches, any other level-local settings that need to happen before we start.
			_gameSystems = Object.FindObjectsOfType<GameSystem>();
			_gameModeLevelManagers = Object.FindObjectsOfType<GameModeLevelManager>();

			_tagManager = GetGameSystem<TagManager>();
			
			_timeAttackScoreManager.SetTimeAttackManager(GetGameSystem<TimeAttackManager>(), GameRules);

			_simpleNetworkedEvents = Object.FindObjectsOfType<SimpleNetworkedEvent>();
			
			_showStartMessage = ((GameRules != null && _round.GameRules.StartGameMessage != null && HasStartGameMessage()) || HasTeamStartGameMessage())
				|| HasTagGameStartMessage();

			// Make count down timer hook into countdown display
			_gameSession.OnCountdownChanged += GameSessionOnCountdownChanged;
			
			Broadcaster.Instance.Broadcast(
				new InitialiseClientOverlayEvent(
					this,																   
					_tagManager,													   
					new System.Action<InGameUiManager>((uiManager) => {
						_inGameUiManager = uiManager;
					} )
				)
			);

			if (!GlobalGameStateClient.Instance.IsInServerProcess)
			{
				foreach (var system in _gameSystems)
				{
					Debug.Log("[ClientGameManager] Initialising GameSystem: " + system);
					system.Init(_netObjectManager, _entityVsGroupManager, GameRules, GlobalGameStateClient.Instance.CommonConfig);
				}
			}

			SetupGameModeLevelManagers();

			SetReady(PlayerReadinessState.GameLevelPrefabsLoaded, levelHash: ugcLevelHash);

			// Hook in debug commands
			Broadcaster.Instance.Register<DebugTeleportPlayerAbsolute>(DebugTeleportPlayer);
			Broadcaster.Instance.Register<DebugTeleportPlayerRelative>(DebugTeleportPlayer);
			Broadcaster.Instance.Register<DebugMakePlayerFast>(DebugMakePlayerFast);
			Broadcaster.Instance.Register<DebugMakePlayerSlow>(DebugMakePlayerSlow);
			Broadcaster.Instance.Register<DebugEnableZeroGravity>(DebugSetZeroGravity);

			CoroutineRunner.Begin(SetupGameplayCameras());

			FGReporting.AddLevelDataForReport(GameRules.GetGameModeTypeStr(),
				NetworkGameData.currentGameOptions_._roundID,
				_clientPlayerManager.AllPlayersCount);
		}

		void SetupSquadSizeActivationManager()
		{
			SquadSizeActivationManager squadSizeActivationManager = Object.FindObjectOfType<SquadSizeActivationManager>();

			if (squadSizeActivationManager != null)
			{
				squadSizeActivationManager.Init(GameStateView.Instance.SquadSize);
			}
		}

		void SetupLevelSwitchablesManager()
		{
			CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out var round);

			if (_levelSwitchablesManager == null)
			{
				_levelSwitchablesManager = Object.FindObjectOfType<LevelSwitchablesManager>();
			}

			if (_levelSwitchablesManager != null)
			{
				var defaultSetting = CMSLoader.Instance.CMSData.LevelVariationAdjustments["default_settings"];

				if (!string.IsNullOrEmpty(NetworkGameData.currentGameOptions_._matchmakingBucketId))
				{
					var bucket = CMSLoader.Instance.CMSData.MatchmakingBuckets[NetworkGameData.currentGameOptions_._matchmakingBucketId];
					round.ModifySetWeightingsForMatchmakingBucket(defaultSetting, bucket);
				}

				// Variations are only used when bots are absent, forced, or supported by the round
				bool useVariations = NetworkGameData.currentGameOptions_._forceVariantsWithBots || round.BotLevelVariationSupported || !NetworkGameData.currentGameOptions_._botsPresent;
				_levelSwitchablesManager.Init(round.SetSwitchers, useVariations, NetworkGameData.currentGameOptions_._debugSetSwitcherOverrides);
			}
		}

		void SetupLevelCollectables()
		{
			CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out var round);
			
			if (_collectableManager == null)
			{
				_collectableManager = GameObject.FindObjectOfType<CollectableManager>();
			}

			if (_collectableManager != null)
			{
				_collectableManager.Init(PlayerTargetSettings.CollectionsEnabled, round.CollectableSpawnData);
			}
		}
		
		public TimeAttackDifficulty GetTimeAttackItemDifficulty(float value)
		{
			if (_timeAttackScoreManager != null)
			{
				return _timeAttackScoreManager.GetTimeAttackItemDifficulty(value);
			}

			return TimeAttackDifficulty.Low;
		}

		void SetupGameModeLevelManagers()
		{
			if(_gameModeLevelManagers != null)
			{
				foreach(var manager in _gameModeLevelManagers)
				{
					manager.Init(GameRules);
				}
			}
		}

		[System.Diagnostics.Conditional("FMOD_ENABLED")]
		public void StartPreparationPhase()
		{
			AudioManager.StopAudioEvent(ref _musicInstance);

			if(AudioManager.HasInstance)
			{
				var prepMusicEventName = AudioManager.Instance.GetPreparationMusicForLevel(NetworkGameData.currentGameOptions_._roundID);
				AudioManager.PlayOneShot(prepMusicEventName);

				AudioConsts.IngameMainAmbienceState mainAmbienceState = AudioManager.Instance.GetMainAmbienceStateForLevel(NetworkGameData.currentGameOptions_._roundID);

				if (mainAmbienceState != AudioConsts.IngameMainAmbienceState.Silent)
				{
					EventInstance? ambiencesLoopEvent = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.AmbiencesLoopEvent);

					if (ambiencesLoopEvent != null)
					{
						_ambienceInstances[kFirstAmbienceIndex] = (EventInstance)ambiencesLoopEvent;
						_ambienceInstances[kFirstAmbienceIndex].start();
					}
				}

				if (mainAmbienceState == AudioConsts.IngameMainAmbienceState.LowerVolume)
				{
					AudioManager.SetGlobalParam(AudioManager.EventMasterData.LowerMainAmbienceVolumeParam, 1);
				}

				string extraAmbienceEvent = AudioManager.Instance.GetExtraAmbienceEventForLevel(NetworkGameData.currentGameOptions_._roundID);
				if (!string.IsNullOrEmpty(extraAmbienceEvent))
				{
					EventInstance? extraAmbience = AudioManager.CreateAudioEvent(extraAmbienceEvent);

					if (extraAmbience != null)
					{
						_ambienceInstances[kSecondAmbienceIndex] = (EventInstance)extraAmbience;
						_ambienceInstances[kSecondAmbienceIndex].start();
					}
				}
			}
		}

		[System.Diagnostics.Conditional("FMOD_ENABLED")]
		public void FinishPreparationPhase()
		{
			AudioManager.StopAudioEvent(ref _musicInstance);
			AudioManager.SetGlobalParam(AudioManager.EventMasterData.FoleyIdleParam, 0);			
		}

		[System.Diagnostics.Conditional("FMOD_ENABLED")]
		void CountdownEnds()
		{
            if (GameRules.IsTimeAttackGameMode)
            {
                AudioMixing.Instance.StartTimeAttackSnapshot();
            }

			if (AudioManager.HasInstance)
			{
				string musicToStart = _musicEventName;
				EventInstance? music = AudioManager.CreateAudioEvent(musicToStart);

				if (music != null)
				{
					_musicInstance = (EventInstance)music;
					_musicInstance.start();
					if(IsSpectatorMode && AudioManager.Instance.SpectatorMusic)
					{
						_musicInstance.setParameterByName(AudioManager.EventMasterData.SpectatorMusicParam, 1);
					}
				}
			}			
			else
			{
				Debug.LogError("[ClientGameManager.CountdownEnds] ERROR. No valid AudioManager instance found. Check Music archetype for this level");
			}
		}

		bool HasStartGameMessage()
		{
			return _round.GameRules.StartGameMessage != null && !string.IsNullOrEmpty(_round.GameRules.StartGameMessage.Title);
		}

		bool HasTeamStartGameMessage()
		{
			return _round.GameRules.AsymmetricTeamGameRules != null && !_round.GameRules.AsymmetricTeamGameRules.TeamStartGameMessages.IsNullOrEmpty();
		}

		bool HasTagGameStartMessage()
		{
			return _tagManager != null && (!string.IsNullOrEmpty(_tagManager.startTaggedText) || !string.IsNullOrEmpty(_tagManager.startUntaggedText));
		}

		private void GameSessionOnCountdownChanged(int counter)
		{
			// params at end of count down
			const int ShakeTime = 3;
			const float ShakeValue = 0.7f;

			if (counter < ShakeTime)
			{
				_clientPlayerManager.RequestAllPlayersPadVibration(ShakeValue);
			}
		}

		private void HandlePongMessage(GameMessagePong msg)
		{
			_gameSession.RegisterRemoteTimestamp(msg.SimulationTime, msg.SimulationFixedTime);

			float seconds = msg.RoundTripDurationSeconds;

			if (seconds*1000 >= 200)
			{
				GDbg.DebugLogWarning("RTT >= 200: " + (seconds * 1000).ToString());
			}

			float timeSincePing = Time.realtimeSinceStartup - msg.TimeUnityTimePingCreated;

			_gameSession.RegisterRoundTripTime(seconds);

			Broadcaster.Instance.Broadcast(new global::GvrFPS.SetApplicationLevelRTT()
			{
				applicationLevelRttS = seconds,
				applicationLevelInclusiveRttS = timeSincePing
			});
		}

		public bool IsMyLocalPlayer(uint playerId)
		{
			return (_clientPlayerManager.LocalPlayer_ReadOnly != null && _clientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID == playerId);
		}

		private void DebugTeleportPlayer(DebugTeleportPlayerAbsolute obj)
		{
			GameObject pPlayerGameObject = _clientPlayerManager.LocalPlayer_ReadOnly.fgcc.gameObject;
			pPlayerGameObject.transform.position = obj.destination;
		}

		private void DebugTeleportPlayer(DebugTeleportPlayerRelative obj)
		{
			GameObject pPlayerGameObject = _clientPlayerManager.LocalPlayer_ReadOnly.fgcc.gameObject;
			pPlayerGameObject.transform.Translate(obj.offset);
		}

		private void DebugMakePlayerSlow(DebugMakePlayerSlow obj)
		{
			GameObject pPlayerGameObject = _clientPlayerManager.LocalPlayer_ReadOnly.fgcc.gameObject;
			FallGuysCharacterController fgcc = pPlayerGameObject.GetComponent<FallGuysCharacterController>();
			fgcc.Data.normalMaxSpeed *= 0.5f;
		}

		private void DebugMakePlayerFast(DebugMakePlayerFast obj)
		{
			GameObject pPlayerGameObject = _clientPlayerManager.LocalPlayer_ReadOnly.fgcc.gameObject;
			FallGuysCharacterController fgcc = pPlayerGameObject.GetComponent<FallGuysCharacterController>();
			fgcc.Data.normalMaxSpeed *= 2.0f;
		}

		private void DebugSetZeroGravity(DebugEnableZeroGravity obj)
		{
			FallGuysCharacterController fgcc = _clientPlayerManager.LocalPlayer_ReadOnly?.fgcc;
			if (fgcc != null)
			{
				fgcc.DebugZeroGravity = true;
			}
		}

		void BroadcastJumbotronClientUpdateEvent(JumbotronDisplayNetworkData data)
		{
			Broadcaster.Instance.Broadcast(new JumbotronController.JumbotronClientUpdateEvent(data));
		}

		void BroadcastStartSubRound(int subRoundIndex)
		{
			Broadcaster.Instance.Broadcast(new CommonEvents.StartSubRoundEvent(subRoundIndex));
		}

		void HandleUIOverlayMessage(ShowLocalUIOverlayMessageEvent data)
		{
			Broadcaster.Instance.Broadcast(data);
		}

		void HandleUICountdownMessage(UICountdownMessageNetworkData data)
		{
			Broadcaster.Instance.Broadcast(data);
		}

		void HandleSquadsLevelMessage(SquadsLevelMessageEvent data)
		{
			Broadcaster.Instance.Broadcast(data);
		}

		void HandleCharacterSkinnedMeshRenderersCached(FallGuysCharacterController characterController)
		{
			if (characterController != null)
			{
				XRayUtils.SetupCharacter(characterController.SkinnedMeshRenderers);
				characterController.OnCachedSkinnedMeshRenderers -= HandleCharacterSkinnedMeshRenderersCached;
			}
		}

		public bool IsTimerEnded()
		{
			return _gameSession.GamePlayingTimeRemaining < 0.1f;
		}

		public bool CanShowQualifiedCountUI()
		{
			return GameRules.HasToShowQualifiedCountUIForRoundType(_round.IsUGC());
		}

		private void OnDevToggleRoundTimerPause_Received(bool paused)
		{
			GlobalGameStateClient.Instance.OnDevToggleRoundTimerPause_Received(paused);
		}

		void HandleServerErrorMessage(ServerErrorMessageData msg)
		{
			Debug.Log($"Server is informing client that it has had an error: {msg.MessageString}");
			ServerErrorMessageDisplay.ShowMessage(msg.MessageString);
		}

		bool DidAnyPlayerSucceed(GameMessageServerEndRound msg)
		{
			for (int i = 0; i < msg.progressStatePerPlayer.Count; i++)
			{
				if (msg.progressStatePerPlayer[i].progressState == PlayerProgressState.Succeeded)
				{
					return true;
				}
			}
			return false;
		}
		
		struct TimestampedMIVAREXNetTransformSnapshot
		{
			public float realTimeOfReceipt;
			public MIVAREXNetTransformSnapshot receivedSnapshot;
		}

		public bool IsStressTesting = false;
		bool _showDetailedSnapshotLogs = false;

		private readonly ClientPlayerManager _clientPlayerManager;
		private uint _myPlayerID;
		private Round _round;
		private EventInstance _musicInstance;
		private int _requiredEliminationCount;

		private readonly PlayerTeamManager _playerTeamManager = new PlayerTeamManager();
		private readonly SoloScoreManager _soloScoreManager = new SoloScoreManager();
		private readonly TimeAttackScoreManager _timeAttackScoreManager = new TimeAttackScoreManager();
		GamePermission _permission = GamePermission.Participant;
		PlayerReadinessState _readinessState = PlayerReadinessState.StartingGameLevelLoad;

		//See GameLevelLoaded
		bool _gameLevelHasLoaded = false;

		string _musicEventName = null;
		string _musicSoundBankName = null;
		string[] _levelSoundBanks = new string[AudioManager.EventMasterData.CommonLevelSoundBanks.Length + 3];

		const int kFirstAmbienceIndex = 0;
		const int kSecondAmbienceIndex = 1;
		EventInstance[] _ambienceInstances = new EventInstance[2];

		InGameUiManager _inGameUiManager = null;

		private TagManager _tagManager;

		private ILobbyService _lobbyService;
		private bool _notifiedLobbyServiceEpisodeFinished;

		ClientGameSession _gameSession = null;

		// Delayed spawning queue for net objects
		private Queue<GameMessageServerSpawnObject> _delayedSpawnNetObjectMessages = new Queue<GameMessageServerSpawnObject>();

		// Extra safety blocking mechanism, a list of net ID's to ignore from spawning
	 	// in the delayed spawning queue, so that a message queue cannot be received
		// where out of order, object is despawn and then another message to spawn it
		// is pushed onto remote client. This list will be cleared every level.
		private List<MIVAREXNetID> _blockSpawningNetId = new List<MIVAREXNetID>();

		GameObject _nameAboveHeadPrefab = null;

		CharacterVfxSO _VFXPrefabs = null;

		GameSystem[] _gameSystems = Array.Empty<GameSystem>();
		GameModeLevelManager[] _gameModeLevelManagers = Array.Empty<GameModeLevelManager>();

		Object[] _simpleNetworkedEvents = Array.Empty<Object>();
		bool _isSpectatingPlayerMessage = false;
		bool _playerSeenProgressMessageBox = false;		

		SpawnedComponentTracker<Animator> _animatorComponentTracker;
		
		readonly RPCReceiver _rpcReceiver;

		bool _verboseMessageLogging = false;

		bool _showStartMessage = true;

		readonly CharacterDataMonitor _characterDataMonitor = new CharacterDataMonitor();

		bool _isSpectatorMode = false;
		bool _isInServerProcess = false;

		const float WaitBeforeSnapshotError = 2.0f;
	}
}
