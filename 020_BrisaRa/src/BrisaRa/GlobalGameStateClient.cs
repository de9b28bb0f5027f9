/*
 * Runs the client side of a networked match as one singleton: the constructor registers event
 * handlers with Broadcaster, PreStart builds the net object manager, state machine, loading screen
 * and QoS manager, and OnDestroy removes many of those handlers again. Each frame, Update and
 * FixedUpdate do nothing until PreStart sets _ready; after that they read inbound messages, tick
 * the state machine and net objects, and send pings. Login takes three calls in order:
 * SetNetworkManager stores the connection, InitializeConnectionToServer sends the first message
 * and keeps LoginDetails, and SendLoginRequest uses those details once a server key arrives. A
 * successful login caches the episode guid, show and session id, which later filter episode
 * results and tag uploaded logs. The disconnect paths shut the network manager down and move the
 * state machine to a disconnecting, waiting or reloading state, while many debug handlers forward
 * options to the server as generic request messages.
 */
using FallGuys.Player.Protocol.Client.Episodes;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using Rewired;
using Rewired.Data.Mapping;
using SRDebugger.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Linq;
using Catapult;
using Catapult.Network.Gateway;
using Catapult.Network.RemoteServices;
using FallGuys.Common.Targeting.Protocol.Client;
using BrisaRa.Qos;
using System.Security.Cryptography;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Character;
using static FG.Common.CommonEvents;
using FG.Common.Logging;
using FG.Common.Messages;
using FGDebug;
using static FGDebug.GlobalDebug;
using Debug = UnityEngine.Debug;
using Definition = FG.Common.Definition;
using Broadcaster = Events.Broadcaster;
using FG.Common.Fraggle;
using Rennelor.Tools;
using FallGuys.Lobby.Protocol.Client;
using Rennelor.Strings;

namespace BrisaRa
{
	/// <summary>
	/// Manages the game state from the perspective of a client - both actions to perform locally
	/// and requests that are sent to the game server.
	/// </summary>
	public partial class GlobalGameStateClient : Singleton<GlobalGameStateClient>, IGameStateClientRequests
	{
		/// <summary>
		/// Native queries bound through P/Invoke to a library named RuntimeMetrics; the library is
		/// only resolved on the first call, which throws DllNotFoundException or
		/// EntryPointNotFoundException if it cannot be loaded.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("RuntimeMetrics")]
		static extern double GetCpuUsage();
		[System.Runtime.InteropServices.DllImport("RuntimeMetrics")]
		static extern uint GetCpuId();
		[System.Runtime.InteropServices.DllImport("RuntimeMetrics")]
		static extern UInt64 GetTotalMemory();
		[System.Runtime.InteropServices.DllImport("RuntimeMetrics")]
		static extern UInt64 GetMemoryUsed();

		public struct OnRoundOver : Events.IEvent
		{
			public bool WasFinalRound { get; set; }
		}

		public struct ForceUnloadAllSingletonScriptableObjectsEvent : Events.IEvent { }

		/// <summary>
		/// InitializeConnectionToServer fills these connection parameters and SendLoginRequest
		/// reads them back later, when the server key is known. HandleDisconnection resets them to
		/// the default struct, so a login request sent after that would carry zeroed values.
		/// </summary>
		public struct LoginDetails
		{
			public bool wantsToSpectate;
			public GameMessageClientConnectClient.ClientType clientType;
			public ClientGameStateData gameStateData;
			public int numLocalPlayers;
			public string entryToken;
		}

		/// <summary>
		/// The constructor calls ClearCachedPartyIdForEpisode, so this holds an empty string rather
		/// than null until CachePartyIdForEpisode sets it.
		/// </summary>
		public string CachedPartyIdForEpisode { get; private set; }

		/// <summary>
		/// Seconds between network metric logs; PreStart passes it as both the first delay and the
		/// repeat period of LogNetworkMetrics, so the first log comes 15 seconds after start and
		/// one follows every 15 seconds.
		/// </summary>
		float NetworkMetricsLoggingPeriod = 15.0f;
		float CpuMetricsLoggingPeriod = 1.0f;

		internal bool IsAutomatedClient = false;
		/// <summary>
		/// GetFakeClientsCount sets this when the -fakeClientsCount argument asks for more than one
		/// client.
		/// </summary>
		internal bool _IsUsingInstancedAutomatedClients = false;
		/// <summary>
		/// True when PreStart receives ComboClient mode; it decides which mode the net object
		/// manager is built with.
		/// </summary>
		bool _isInServerProcess = false;
		/// <summary>
		/// Real-time second at which the process quits. Infinity turns CheckSelfDestructTimer off,
		/// and only the -selfdestructtimer argument gives it a finite value.
		/// </summary>
		float _selfDestructTimer = float.PositiveInfinity;
		/// <summary>
		/// Ensures the graceful disconnect sent just before self-destruction goes out once rather
		/// than every frame.
		/// </summary>
		bool _haveAttemptedDisconnection = false;

		/// <summary>
		/// HandleUnsuccessfulLogin increments this and HandleSuccessfulLogin resets it, so it
		/// counts failures since the last success.
		/// </summary>
		public int UnsuccessfulLoginCount { get; private set; } = 0;

		/// <summary>
		/// Static, so the value is shared across the process and survives the singleton instance
		/// being replaced; the property below only wraps it.
		/// </summary>
		private static bool _isInQuickPlay = false;
		public static bool IsInQuickPlay
		{
			get => _isInQuickPlay;
			set => _isInQuickPlay = value;
		}

		internal bool SkipSplashScreen;
		internal bool ForceMainMenuSceneReload;
		internal CustomisationSelections CustomisationSelections;

		/// <summary>
		/// Created in the constructor and added to the debug console in PreStart, so console
		/// commands reach it only after PreStart has run.
		/// </summary>
		private readonly ClientDebugCommandHandler _clientDebugCommandHandler;
		private LoadingScreenManager _loadingScreenManager;
		private MainMenuManager _mainMenuManager;

		/// <summary>
		/// Not readonly because PreStart assigns these two handles after construction; OnDestroy
		/// deregisters both.
		/// </summary>
		private Events.EventSystem.Handle? _reloadGameEventHandler;
		private Events.EventSystem.Handle? _completeEpisodeReceivedEventHandler;
		/// <summary>
		/// Handles kept from the constructor's registrations so OnDestroy can deregister by handle;
		/// handlers registered without a handle are removed there by type and delegate instead.
		/// </summary>
		private readonly Events.EventSystem.Handle? _successfulGameServicesLogin;
		private readonly Events.EventSystem.Handle? _successfulLoginHandle;
		private readonly Events.EventSystem.Handle? _unsuccessfulLoginHandle;
		private readonly Events.EventSystem.Handle? _disconnectFromServerHandle;
		private readonly Events.EventSystem.Handle? _leaveLobbySilentlyHandle;
		private readonly Events.EventSystem.Handle? _setNetworkTransportTypeHandle;
		private readonly Events.EventSystem.Handle? _debugTogglePauseMenuHandle;
		private readonly Events.EventSystem.Handle? _debugToggleDeveloperMenuHandle;
		private readonly Events.EventSystem.Handle? _debugChangeChanceEvolvingCostumeSwitch;
		private readonly Events.EventSystem.Handle? _debugDisconnectWithReason;
		private readonly Events.EventSystem.Handle? _debugSelectedBadgeChanged;
		private readonly Events.EventSystem.Handle? _debugProcessRaceCompletedRound;

		private string _SceneToLoad;

		/// <summary>
		/// Stays false before PreStart has found the LoadingScreenManager, rather than throwing on
		/// the null reference.
		/// </summary>
		public bool IsShowingLoadingScreen => _loadingScreenManager != null && _loadingScreenManager.IsShowingLoadingScreen;

		private BootTimeLogger _bootTimeLogger = new BootTimeLogger();
		public BootTimeLogger BootTimeLogger { get { return _bootTimeLogger; } }

		private EndOfRoundFlowOrchestrator _endOfRoundFlowOrchestrator = new EndOfRoundFlowOrchestrator();

		/// <summary>
		/// Only SetNetworkManager writes these, and no disconnect path clears them, so they keep
		/// describing the last server reached after the connection is gone.
		/// </summary>
		public string LastConnectedServerAddress { get; private set; } = null;
		public int LastConnectedServerPort { get; private set; } = 0;
		public string LastConnectedEntryToken { get; private set; } = null;

		public GameObject CurrentMenuFallGuy { get; set; } = null;

		public ServiceDataSnapshot ServiceDataSnapshot { get; private set; } = null;

		/// <summary>
		/// Stores the EpisodeGuid from the original GameMessageServerConnectedClient message.
		/// As this is persisted across scene loads, we can then use it to filter CompleteEpisodeReceivedEvents
		/// relevant to us specifically where there can be multiple, including those from a previous game session
		/// </summary>
		public string CachedEpisodeGuid { get; private set; } = null;

		/// <summary>
		/// Combination of - CachedEpisodeGuid & Connection \ Spectator Id
		/// </summary>
		public string GameSessionId { get; private set; } = null;


		/// <summary>
		/// Stores the CompletedEpisodeDto we initially get when we receive a CompleteEpisodeReceivedEvent.
		/// This carries through the rewards from the episode that we may
		/// want to handle after the end of the round, like displaying them on the reward screen.
		///
		///  Also checks that the EpisodeId within matches the CachedEpisodeGuid to be sure that these
		/// rewards are from the appropriate session (and not one for a previous session)
		/// </summary>
		public CompletedEpisodeDto CachedCompleteEpisodeDto { get; private set; } = null;

		/// <summary>
		/// Update and FixedUpdate fill this view's cached values each frame, so readers see values
		/// as of the latest tick rather than live state.
		/// </summary>
		public ClientGameStateView GameStateView { get; } = new();

		private CommonConfig _configuration = null;
		private PlayerProfile _playerProfile = null;
		private MIVAREXNetObjectManager _netObjectManager = null;
		private readonly ClientPlayerManager _clientPlayerManager = new ClientPlayerManager();
		private GameStateMachine _gameStateMachine = null;
		/// <summary>
		/// Replaced wholesale by InitializeConnectionToServer and reset to default by
		/// HandleDisconnection.
		/// </summary>
		private LoginDetails _loginDetails;
		private EventSystem _eventSystem = null;
		/// <summary>
		/// Generated once in PreStart from a fresh GUID and sent in the login, ready-round and
		/// disconnect messages.
		/// </summary>
		private FG_NetworkID _localClientNetworkID;
		private string _platformAccountID;
		private FG_NetworkManager _networkManager = null;
		/// <summary>
		/// ResetGame empties this list along with the player manager.
		/// </summary>
		private List<LocalPlayer> _localPlayers = new List<LocalPlayer>();

		private DevMenuManager _devMenuManager = null;

		private Definition.EpisodesSO _episodesSO;
		private Definition.ShowsSO _showsSO;
		private Definition.RoundsSO _roundsSO;
		private Definition.RewardsSO _rewardsSO;
		private Definition.MatchmakingBucketsSO _matchmakingBucketsSO;
		private SimpleErrorCodeMapSO _simpleErrorCodeMapSO;
		/// <summary>
		/// PreStart sets this once and asserts it was false, which catches a second call.
		/// -quicktestplay clears it again, and while it is false Update and FixedUpdate skip all
		/// work except ticking the fixed frame count.
		/// </summary>
		private bool _ready = false;
		/// <summary>
		/// Kept even while simulation is off; DevEnableSimulatedLatency and DevSetSimulatedLatency
		/// only copy it onto the network manager while _extraLatencySimulationEnabled is true.
		/// </summary>
		private float SimulatedExtraLatency { get; set; } = 0f;
		private bool _extraLatencySimulationEnabled = false;
		private LogTags _logTags = new LogTags();
		/// <summary>
		/// HandleEndRound adds to this for automated clients, GetFakeClientsCount subtracts it from
		/// the requested count, and HandleDisconnectFromServer resets it to zero.
		/// </summary>
		private int _eliminatedFakeClientsCount;
		
		/// <summary>
		/// Set only as the last step of PreStart, so it stays false when command-line handling
		/// makes PreStart return early.
		/// </summary>
		public bool PreStartComplete = false;

		public bool AttemptingToMatchMakeIntoEpisode { get; set; } = false;
		public string MatchmakingAttemptId { get; private set; } = string.Empty;
		public string MatchmakingRegionId { get; private set; } = string.Empty;
		/// <summary>
		/// CMS round key that DebugProcessRaceCompletedRound looks up to score a badge.
		/// </summary>
		private const string DebugTypeOfRound = "round_door_dash";
		/// <summary>
		/// Sentinel written into BadgeSelectedString when no badge matches;
		/// DebugProcessRaceCompletedRound compares against it to refuse the request.
		/// </summary>
		private const string InvalidBadge = "- INVALID BADGE INDEX -";
		/// <summary>
		/// Local copy of the server's round timer state; only OnDevToggleRoundTimerPause_Received
		/// changes it after PreStart.
		/// </summary>
		private bool _roundTimerPaused = false;

		/// <summary>
		/// Registration happens at construction, before PreStart, so events raised early already
		/// reach these handlers. Handles are kept for some of them so OnDestroy can deregister
		/// them.
		/// </summary>
		public GlobalGameStateClient()
		{
			_clientDebugCommandHandler = new ClientDebugCommandHandler(this);
			CGMDespatcher.HandleServerEndingRound += HandleServerEndingRound;
			CGMDespatcher.OnSetServerDebugOptions += HandleSetServerDebugOptions;
			Broadcaster.Instance.Register<PlatformManager.OnGetCharacterCullingModeCalled>(SetPlatformManagerOnVictoryScreenFlag);
			_successfulGameServicesLogin = Broadcaster.Instance.Register<LoginSuccessfulEvent>(HandleSuccessfulGameServicesLogin);
			_successfulLoginHandle = Broadcaster.Instance.Register<OnSuccessfulLogin>(HandleSuccessfulLogin);
			_unsuccessfulLoginHandle = Broadcaster.Instance.Register<OnUnsuccessfulLogin>(HandleUnsuccessfulLogin);
			_disconnectFromServerHandle = Broadcaster.Instance.Register<OnDisconnectFromServer>(HandleDisconnectFromServer);
			_leaveLobbySilentlyHandle = Broadcaster.Instance.Register<LeaveLobbySilentlyIfNecessaryEvent>(HandleLeaveLobbySilently);
			_setNetworkTransportTypeHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(evt => FG_UnityInternetNetworkManager.SetNetworkTransportType());
			Broadcaster.Instance.Register<DebugKillNetworkConnectionEvent>(OnDebugKillNetworkConnection);
			Broadcaster.Instance.Register<InstantlyQualifySomeAutomatedClients>(DebugInstantlyQualifySomeAutomatedClients);
			Broadcaster.Instance.Register<InstantlyQualifySomeRegularClients>(DebugInstantlyQualifySomeRegularClients);
			Broadcaster.Instance.Register<InstantlyQualifyCurrentPlayer>(DebugInstantlyQualifyCurrentPlayer);
			Broadcaster.Instance.Register<DebugEndRound>(round => DevEndRoundEarly());
			Broadcaster.Instance.Register<DebugEndEpisode>(round => DevEndEpisodeEarly());
			Broadcaster.Instance.Register<DebugAwardTeamScore>(DevAwardTeamScore);
			Broadcaster.Instance.Register<DebugAwardWildcardsToAutomatedClients>(DevAwardWildcardsToAutomatedClients);
			Broadcaster.Instance.Register<DebugAwardWildcardsToRegularClients>(DevAwardWildcardsToRegularClients);
			Broadcaster.Instance.Register<DebugEnableSimulatedLatency>(DevEnableSimulatedLatency);
			Broadcaster.Instance.Register<DebugRequestSimulatedLatency>(DevRequestSimulatedLatency);
			Broadcaster.Instance.Register<DebugSetSimulatedLatency>(DevSetSimulatedLatency);
			Broadcaster.Instance.Register<DebugFloodNetworkConnection>(DebugFloodConnectionWithPings);
			Broadcaster.Instance.Register<DebugFluctuatedFloodNetworkConnection>(DebugFluctuatedFloodingOfServer);
			Broadcaster.Instance.Register<DebugChangeServerDebugOptions>(DevChangeServerDebugOptions);
			Broadcaster.Instance.Register<DebugSetConnectionQualityExtraPing>(DebugSetConnectionQualityExtraPing);
			Broadcaster.Instance.Register<DebugSetConnectionQualityExtraPktLoss>(DebugSetConnectionQualityExtraPktLoss);
			Broadcaster.Instance.Register<DebugToggleConnectionQualityShowLogs>(DebugToggleConnectionQualityShowLogs);
			Broadcaster.Instance.Register<DebugShowRewardSequence>(evt => SwitchToRewardSequence(true));
			_debugTogglePauseMenuHandle = Broadcaster.Instance.Register<SROptions.DebugToggleRoundTimerPause>(DevToggleRoundTimerPause);
			_debugToggleDeveloperMenuHandle = Broadcaster.Instance.Register<SROptions.SwitchDeveloperMenu>(DebugToggleDeveloperMenu);
			_debugChangeChanceEvolvingCostumeSwitch = Broadcaster.Instance.Register<SROptions.DebugChangeChanceEvolvingCostumeSwitch>(DevChangeChanceEvolvingCostumeSwitch);
			_debugDisconnectWithReason = Broadcaster.Instance.Register<DebugDisconnectWithReason>(DevDisconnectWithReason);
			_debugSelectedBadgeChanged = Broadcaster.Instance.Register<SROptions.SelectedBadgeChangedEvent>(DebugSelectedBadgeChanged);
			_debugProcessRaceCompletedRound = Broadcaster.Instance.Register<SROptions.ProcessRaceCompletedRoundEvent>(DebugProcessRaceCompletedRound);
			// Starts the party id as an empty string rather than null.
			ClearCachedPartyIdForEpisode();
		}

		public void CachePartyIdForEpisode(string partyId)
		{
			CachedPartyIdForEpisode = partyId;
		}

		public void ClearCachedPartyIdForEpisode()
		{
			CachedPartyIdForEpisode = "";
		}

		public void ResetUnsuccessfulLoginCount()
		{
			UnsuccessfulLoginCount = 0;
		}

		public CommonConfig CommonConfig => _configuration;
		public Definition.RewardsSO RewardsSO => _rewardsSO;
		public SimpleErrorCodeMapSO SimpleErrorCodeMapSO => _simpleErrorCodeMapSO;
		
		public bool PartyJoinedWhilstLoadingIntoGameOrBetweenRounds { get; private set; }
		/// <summary>
		/// Estimates one-way latency as half the round trip, so an RTT of 80 gives 40. With no
		/// connected manager it returns positive infinity, so any "latency below limit" test fails.
		/// </summary>
		public float CurrentEstimatedLatency { get {
				return (_networkManager != null && _networkManager.IsConnected) ? _networkManager.RTT / 2.0f : Single.PositiveInfinity;
			} }

		/// <summary>
		/// Int32.MaxValue stands for "no connection" here and in CurrentPacketSent, so callers
		/// cannot tell it apart from a real count by the value's range alone.
		/// </summary>
		public int CurrentPacketLost {
			get {
				return (_networkManager != null && _networkManager.IsConnected) ? _networkManager.PacketLost : Int32.MaxValue;
			}
		}
		

		public int CurrentPacketSent { get {
				return (_networkManager != null && _networkManager.IsConnected) ? _networkManager.PacketSent : Int32.MaxValue;
			} }
	
		public PlayerProfile PlayerProfile => _playerProfile;

		public FG.Common.CMS.Show SelectedShow { get; private set; }

		public bool IsSquadShow => SelectedShow != null && SelectedShow.IsSquadShow;
		
		/// <summary>
		/// The property pattern checks null first: it is true only when Rules is non-null and its
		/// AsymmetricTeamGameRules is non-null. IsTimeAttackGameMode applies the same null check
		/// before comparing the spawn type.
		/// </summary>
		public bool IsAsymmetricTeamGame => Rules is { AsymmetricTeamGameRules: not null };
		
		public bool IsTimeAttackGameMode => Rules is { GameManagerSpawnType: GameManagerSpawnTypes.Timed };
		
		public GameRulesSchema Rules
		{
			get
			{
				// Uses the current round when its options are initialised and falls back to the
				// previous round's id, so between rounds the rules of the round just played are
				// returned. An unknown id or a round without rules gives null, and the cast throws
				// InvalidCastException if CMSData has another type.
				var roundId = NetworkGameData.currentGameOptions_.IsInitialised
					? NetworkGameData.currentGameOptions_._roundID
					: NetworkGameData.previousGameOptions_._roundID;

				((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).Rounds.TryGetValue(roundId, out var round);
				
				if (round != null && round.GameRules != null)
				{
					return round.GameRules;
				}

				return null;
			}
		}
		
		/// <summary>
		/// Falls back to 1 until the current game options are initialised.
		/// </summary>
		public uint InitialRoundPlayerCount => (uint)(NetworkGameData.currentGameOptions_.IsInitialised
			? NetworkGameData.currentGameOptions_.InitialRoundPlayerCount
			: 1);

		public bool ShowTeamWinVictoryScreen => IsAsymmetricTeamGame; 

		/// <summary>
		/// Called by game owner when a player has succeeded by completing the round.
		/// </summary>
		public void MarkPlayerAsSuccessful(MIVAREXNetObject playerNetObject)
		{
			// Part of IGameStateClientRequests but only meaningful on the owning side; the client
			// fails a debug assertion and does nothing else. The members below follow the same
			// pattern.
			GDbg.assert(false, $"[{nameof(GlobalGameStateClient)}.{nameof(MarkPlayerAsSuccessful)}] This cannot be called from the Client side.");
		}

		public void EliminatePlayer(MIVAREXNetObject playerNetObject)
		{
			GDbg.assert(false, $"[{nameof(GlobalGameStateClient)}.{nameof(EliminatePlayer)}] This cannot be called from the Client side.");
		}

		public void RequestDestroy(MIVAREXNetObject go)
		{
			GDbg.assert(false, $"[{nameof(GlobalGameStateClient)}.{nameof(RequestDestroy)}] This cannot be called from the Client side.");
		}

		public void PlayNetworkedEvent(string eventName)
		{
			GDbg.assert(false, $"[{nameof(GlobalGameStateClient)}.{nameof(PlayNetworkedEvent)}] This cannot be called from the Client side.");
		}

		/// <summary>
		/// Does nothing on the client and never invokes fixupNewObject.
		/// </summary>
		public void BootstrapNetworkObject(MIVAREXNetObjectBootstrapper bootstrapper, Action<GameObject> fixupNewObject)
		{
		}

		public void PossessNetworkObject(MIVAREXNetObjectPossessable possessable)
		{
			GDbg.assert(false, $"[{nameof(GlobalGameStateClient)}.{nameof(PossessNetworkObject)}] This cannot be called from the Client side.");
		}

		public void DoRelinquishTail(MIVAREXNetID victimNetId, MIVAREXNetID thiefNetId)
		{
			GDbg.assert(false, $"[{nameof(GlobalGameStateClient)}.{nameof(RequestDestroy)}] This cannot be called from the Client side.");
		}

		public FG_NetworkID GetLocalClientNetworkID()
		{
			return _localClientNetworkID;
		}

		public string GetLocalClientAccountID()
		{
			string localClientAccountId = string.Empty;
			// On failure it logs an error and still returns whatever the call left in the out
			// variable.
			if (!CatapultGatewayConnection.Instance.TryGetAccountId(out localClientAccountId))
			{
				Debug.LogError("[GlobalGameStateClient] Failed to retrieve account id for local player");
			}

			return localClientAccountId;
		}

		public string GetLocalClientSupportId()
		{
			// Returns an empty string when there is no gateway connection at all.
			if (CatapultGatewayConnection.Instance == null)
			{
				return string.Empty;
			}

			var supportId = string.Empty;
			Catapult.UserInfo.ExtraIdentity extraIdentity = default;
			// Prefers the "CatapultSupport" extra identity. If that is missing or only whitespace,
			// it falls back to the account id, and the result of that second lookup is not
			// checked.
			if (CatapultGatewayConnection.Instance.TryGetExtraIdentity("CatapultSupport", out extraIdentity))
			{
				supportId = extraIdentity.Value;
			}
			
			if (string.IsNullOrWhiteSpace(supportId))
			{
				CatapultGatewayConnection.Instance.TryGetAccountId(out supportId);
			}
			
			return supportId;
		}

		public EventSystem GetEventSystem()
		{
			return _eventSystem;
		}

		public FG_NetworkManager NetworkManager
		{
			get
			{
				return _networkManager;
			}
		}

		public MIVAREXNetObjectManager NetObjectManager
		{
			get
			{
				return _netObjectManager;
			}
		}

		public QosManager QosManager { get; private set; }

		/// <summary>
		/// Each of these is false before PreStart creates the state machine, rather than throwing.
		/// </summary>
		public bool IsInMainMenu => _gameStateMachine?.IsInState<StateMainMenu>() ?? false;
		public bool IsInGameplay => _gameStateMachine?.IsInState<StateGameInProgress>() ?? false;
		public bool IsInCreativeEditor => _gameStateMachine?.IsInState<StateLevelEditor>() ?? false;

		public ClientPlayerManager ClientPlayerManager
		{
			get
			{
				return _clientPlayerManager;
			}
		}

		public event Action<GameStateMachine.IGameState> OnStateChanged;

		protected virtual void SetNetworkedObjectPrefabs(MIVAREXNetObjectManager netObjectManager, List<GameObject> networkedPrefabs)
		{
			netObjectManager.SetNetworkedObjectPrefabs(networkedPrefabs);
		}

		/// <summary>
		/// Virtual so a derived class can choose the starting state. Without a saved server
		/// environment the client opens on environment selection; otherwise it opens on the main
		/// menu.
		/// </summary>
		protected virtual void GameStateMachineSetStartingState(GameStateMachine gameStateMachine, ClientGameStateData clientGameStateData)
		{
			GameStateMachine.IGameState startingGameState = null;
			if (!ServerSettings.HasSavedEnvironment())
			{
				startingGameState = new StateDebugEnvSelection(gameStateMachine, clientGameStateData);
			}
			
			if (startingGameState == null)
			{
				startingGameState = new StateMainMenu(gameStateMachine, clientGameStateData, true);
			}
			
			gameStateMachine.ReplaceCurrentState(startingGameState);
		}

		protected virtual void GameStateMachineUpdate(GameStateMachine gameStateMachine)
		{
			gameStateMachine.Update(Time.deltaTime);
		}

		protected virtual void GameStateMachineFixedUpdate(GameStateMachine gameStateMachine)
		{
			gameStateMachine.FixedUpdate(Time.fixedDeltaTime);
		}

		/// <summary>
		/// One-time client setup called before the first Update does any work. Configuration and
		/// profile are stored before command-line parsing, and the managers are created after it,
		/// so arguments can cut setup short. The order below also keeps the loading screen and
		/// event system in place before the state machine gets its first state.
		/// </summary>
		public void PreStart(
			CommonConfig configuration,
			PlayerProfile playerProfile,
			Definition.EpisodesSO episodesSO,
			Definition.ShowsSO showsSO,
			Definition.RoundsSO roundsSO,
			Definition.RewardsSO rewardsSO,
			Definition.MatchmakingBucketsSO matchmakingBucketsSO,
			SimpleErrorCodeMapSO simpleErrorCodeMapSO,
			MIVAREXNetObjectManager.NetworkMode clientNetworkMode)
		{
			// Turns off stack traces for LogType.Log messages; warnings and errors keep their
			// existing setting.
			Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);
			Debug.Log($"[{nameof(GlobalGameStateClient)}].{nameof(PreStart)} called at {DateTime.UtcNow:s}  UTC");
			GDbg.assert(!_ready);
			_ready = true;

			_configuration = configuration;
			
			_playerProfile = playerProfile;
			
			// True only for -quicktestplay, which has already cleared _ready and loaded another
			// scene. Everything after this, including the network id, state machine and
			// PreStartComplete, is then skipped.
			if (_checkCommandLineArguments())
			{
				return;
			}

			_localClientNetworkID = _generateNetworkID();

			// Allow network transmission when the player is out of focus
			Application.runInBackground = true;

			// Reuses an EventSystem already in the scene; only when none exists is a backup built
			// with a StandaloneInputModule.
			_eventSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
			if (_eventSystem == null)
			{
				CreateBackupEventSystem();
			}

			GDbg.assert(_eventSystem);

			// Init LoadingScreenManager. This needs to persist across scenes anyway, hence the manual search
			_loadingScreenManager = UnityEngine.Object.FindObjectOfType<LoadingScreenManager>();
			// The loading screen manager must already be in a loaded scene; the assertion reports
			// it if not, and Init follows on the same reference.
			GDbg.assert(_loadingScreenManager);
			_loadingScreenManager.Init();

			_reloadGameEventHandler = Broadcaster.Instance.Register<ReloadGameEvent>(HandleReloadGameEvent);
			_completeEpisodeReceivedEventHandler = Broadcaster.Instance.Register<CompleteEpisodeReceivedEvent>(HandleCompleteEpisodeReceivedEvent);
			_roundTimerPaused = false;
			Broadcaster.Instance.Register<SROptions.DebugReloadGameEvent>(Debug_HandleReloadGameEvent);

			GDbg.assert(clientNetworkMode == MIVAREXNetObjectManager.NetworkMode.ComboClient || clientNetworkMode == MIVAREXNetObjectManager.NetworkMode.StandaloneClient, "Attempted to start a Client with an invalid network mode!");
			// The assertion allows only the two client modes; ComboClient marks a client hosted
			// inside the server process.
			_isInServerProcess = clientNetworkMode == MIVAREXNetObjectManager.NetworkMode.ComboClient;

			// Create our net object manager
			var networkMode = _isInServerProcess ? MIVAREXNetObjectManager.NetworkMode.ComboClient : MIVAREXNetObjectManager.NetworkMode.StandaloneClient;
			_netObjectManager = new MIVAREXNetObjectManager(networkMode);

			// Passes null for both transform senders.
			_netObjectManager.AssignTransformSenders(null, null);
			
			_gameStateMachine = new GameStateMachine();
			// Subscribing before the starting state is set lets that first transition reach
			// CallOnStateChanged, if the machine raises the event on replacement.
			_gameStateMachine.OnStateChanged += CallOnStateChanged;

			var clientGameStateData = CreateClientGameStateData();
			
			GameStateMachineSetStartingState(_gameStateMachine, clientGameStateData);
			
			FG.Common.Character.CharacterModifierInstancePool.Init(30, true);

			var debugConsole = Singleton<DebugConsole>.Instance;
			
			debugConsole.AddCommandHandler(_clientDebugCommandHandler);

			QosManager = new(_playerProfile);

			_episodesSO = episodesSO;
			_showsSO = showsSO;
			_roundsSO = roundsSO;
			_rewardsSO = rewardsSO;
			_matchmakingBucketsSO = matchmakingBucketsSO;
			_simpleErrorCodeMapSO = simpleErrorCodeMapSO;

			GameMessageBase.Init();

			// Repeats on real time, using the period above as both the initial delay and the
			// interval.
			InvokeRepeatingRealtime(LogNetworkMetrics, NetworkMetricsLoggingPeriod, NetworkMetricsLoggingPeriod);

			Singleton<FraggleCommonManager>.Instance.InjectFraggleLevelDataRepository(new FraggleLevelDataRepository());

			// Skipped when -stresstest already started automated clients during command-line
			// parsing, so the build settings asset cannot start a second set.
			if (!IsAutomatedClient)
			{
				var fakeClientSettings = Resources.Load<FakeClientBuildSettings>("Fake Client Build Settings");
				if (fakeClientSettings != null && fakeClientSettings.StartOnLaunch)
				{
					InitAutomatedClients();
				}
			}
			
			// OnDestroy removes this subscription, and only when PartyStateManager still exists
			// then.
			PartyStateManager.Instance.OnPartyJoined += HandlePartyJoined;

			BootTimeLogger.InitComplete();
			PreStartComplete = true;
		}

		/// <summary>
		/// Sets the matchmaking environment for the next server we connect to
		/// and saves the change in the debug settings.
		/// </summary>
		public void SetMatchmakingEnvironment(MatchmakingEnvironment env)
		{
			Debug.Log($"Selected Environment: {env.ToString()}");
			_playerProfile.serverSettings.MatchmakingEnv = env;
			_playerProfile.serverSettings.SaveDebugSettings();
			
			// Broadcast environment select event...
			Broadcaster.Instance.Broadcast(new EnvironmentSelectEvent());
		}

		/// <summary>
		/// Raises the change twice: once as a broadcast OnGameStateChanged event, then on the C#
		/// OnStateChanged event for direct subscribers.
		/// </summary>
		private void CallOnStateChanged(GameStateMachine.IGameState newGameState)
		{
			Broadcaster.Instance.Broadcast(new OnGameStateChanged(){
				NewState = newGameState
			});
			OnStateChanged?.Invoke(newGameState);
		}

		public void ShutdownNetworkManager()
		{
			Debug.Log("[ClientGlobalGameState] ShutdownNetworkManager");

			_networkManager?.Shutdown();
			// Clearing the reference makes connection-based properties such as
			// CurrentEstimatedLatency return their "not connected" values.
			_networkManager = null;
			
			if (PlatformServices.Current != null)
			{
				PlatformServices.Current.AntiCheatClient?.OnDisconnectFromGameServer();
			}
		}

		/// <summary>
		/// Destroys networked objects and clears player lists. SendLoginRequest, unexpected
		/// disconnects and application quit all call it so no players or objects carry over into
		/// another session.
		/// </summary>
		public void ResetGame()
		{
			_netObjectManager?.ResetAll(MIVAREXNetObjectManager.UnspawnGameObjectPolicy.Destroy);

			_clientPlayerManager.ClearAllPlayers();
			_localPlayers.Clear();
			_endOfRoundFlowOrchestrator.ResetToRoundStart();
		}

		/// <summary>
		/// Returns false only when PreStart has not yet created the state machine.
		/// </summary>
		public bool TryLaunchAutomationTest()
		{
			var testLaunched = false;
			if (_gameStateMachine != null)
			{
				_gameStateMachine.ReplaceCurrentState(new AutomationTestState(_gameStateMachine, CreateClientGameStateData()));
				testLaunched = true;
			}
			
			return testLaunched;
		}

		public void LaunchAutomationNetworkTest(PlayerProfile profile, int playerNumber = 1, string ip = "localhost", int port = 15099)
		{
			if (_gameStateMachine != null)
			{
				_gameStateMachine.ReplaceCurrentState(new AutomationNetworkTestState(_gameStateMachine, CreateClientGameStateData(), playerNumber, profile, ip, port));
			}
		}

		/// <summary>
		/// The override delegate runs before the orchestrator is told to go to the menu, and its
		/// result picks the state after disconnecting. The int reason is cast straight to
		/// EnumDisconnectReasonGraceful, and no reconnect wait is used.
		/// </summary>
		public void ReturnToMainLobby(int reason, Func<PostDisconnectState?> tryToOverrideNextStateOverride)
		{
			var postDisconnectStateOverride = tryToOverrideNextStateOverride.Invoke();
			_endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
			SwitchToDisconnectingState((EnumDisconnectReasonGraceful)reason, 0, postDisconnectStateOverride);
		}

		/// <summary>
		/// Goes through ReloadGameEvent rather than changing state directly. ReloadGame then sees a
		/// reason other than Client_Exited, so it takes the disconnecting path even when no
		/// connection exists.
		/// </summary>
		public void DisconnectDueToUserOrNetStateChange(string reason)
		{
			Debug.LogFormat("[GlobalGameStateClient] DisconnectDueToUserOrNetStateChange with reason {0}", reason);
            _endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
			Events.Broadcaster.Instance.Broadcast(new ReloadGameEvent(true) { DisconnectReason = EnumDisconnectReasonGraceful.Client_NetworkFailed });
		}

		public bool IsInState<T>() where T : GameStateMachine.IGameState
		{
			if (_gameStateMachine == null)
			{
				return false;
			}

			return _gameStateMachine.IsInState<T>();
		}

		/// <summary>
		/// Also true while disconnecting if that state will proceed to the reward screen. The state
		/// machine must exist, since it is dereferenced without a check.
		/// </summary>
		public bool IsInOrTransitioningToRewardScreen()
		{
			if (_gameStateMachine.IsInState<StateRewardScreen>())
			{
				return true;
			}
			else
			{
				var stateDisconnecting = _gameStateMachine.CurrentState as StateDisconnectingFromServer;
				return stateDisconnecting?.NextStateIsRewardScreen ?? false;
			}
		}

		/// <summary>
		/// Returns null outside the main menu. Inside it, the manager is looked up first through
		/// the service locator and then by scene search, and kept in _mainMenuManager for later
		/// calls.
		/// </summary>
		public MainMenuManager TryFindMainMenuManager()
		{
			if (!IsInMainMenu)
			{
				return null;
			}
			else
			{
				if (_mainMenuManager == null)
				{
					_mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
				}

				if (_mainMenuManager == null)
				{
					_mainMenuManager = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
				}

				return _mainMenuManager;
			}
		}

		public string GetLocalPlayerName()
		{
			var automationPlayerName = PlayerGeneratedNameManager.Instance.GeneratedName;

			// Automated runs replace only the generated fallback name; a real external or platform
			// account name still comes first below.
			if (AutomatedTestUtils.IsAutomatedPerformanceTest || AutomatedTestUtils.IsAutomatedTest || IsAutomatedClient)
			{
				automationPlayerName = "AutomatedClient";
			}

			var playerProfile = CatapultServices.CatapultServices.Instance.PlayerProfileService?.Profile;

			var isCrossPlayEnabled = IsCrossplayMatchmakingEnabled();

			// Cabin mode returns the raw platform account name without PlayerNameManager.
			// Otherwise the profile service's external account name is used when present, and the
			// platform name when not.
			if (CabinModeStatusHelper.IsUserInCabinMode() == true)
			{
				return _playerProfile.PlatformAccountName;
			}
			else if (playerProfile?.ExternalAccountName != null)
			{
				return PlayerNameManager.Instance.GetNameToDisplayForPlayer(playerProfile.ExternalAccountName, automationPlayerName, ClientBuildDetails.Platform,
					isCrossPlayEnabled, isLocalPlayer: true, _localClientNetworkID.ToString());
			}
			else
			{
				return PlayerNameManager.Instance.GetNameToDisplayForPlayer(_playerProfile.PlatformAccountName, automationPlayerName, ClientBuildDetails.Platform,
					isCrossPlayEnabled, isLocalPlayer: true, _localClientNetworkID.ToString());
			}
		}


		/// <summary>
		/// The key is built from the display name, so anything that changes GetLocalPlayerName also
		/// changes the key that CreateLocalPlayerInstances registers.
		/// </summary>
		public string GetLocalPlayerKey()
		{
			return PlayerDetailsService.MakePlayerKey(ClientBuildDetails.Platform, GetLocalPlayerName());
		}

		public NetworkPlayerDataClient GetClientPlayerDataForPlayerId(uint playerID)
		{
			return _clientPlayerManager.GetClientPlayerDataForPlayerId(playerID);
		}

		public NetworkPlayerDataClient GetClientPlayerDataForNetId(MIVAREXNetID netID)
		{
			return _clientPlayerManager.GetClientPlayerDataForNetId(netID);
		}

		// get the current crossplay matchmaking setting value.
		public bool IsCrossplayMatchmakingEnabled()
		{
			// Both the global target setting and the user's own toggle must be on.
			return PlayerTargetSettings.CrossplayMatchmakingEnabled && IsUserCrossplayMatchmakingEnabled();
		}

		// the player specific toggle value for crossplay matchmaking
		public bool IsUserCrossplayMatchmakingEnabled()
		{
			// Prevent crossplatform matchmaking if the user lacks the crossplatform permission.
			var canCrossplatform = PlatformServices.Current?.PlatformInterfaceProvider.CheckUserPermission(PlatformPermissions.Crossplatform) ?? false;
			return (_playerProfile.GraphicsSettings?.CrossplayMatchmaking ?? false) && canCrossplatform; 
		}
		
		// the player specific toggle value for squad leaderboard
		public bool IsUserSquadLeaderboardEnabled()
		{
			return _playerProfile.GraphicsSettings?.SquadLeaderboard ?? false; 
		}
		
		// the player specific toggle value for crown prompt
		public bool IsUserCrownPromptEnabled()
		{
			return _playerProfile.GraphicsSettings?.CrownPrompt ?? false; 
		}
		
		// the player specific toggle value for spectator count
		public bool IsUserSpectatorCountEnabled()
		{
			return _playerProfile.GraphicsSettings?.SpectatorCount ?? false; 
		}

		/// <summary>
		/// This gets the existing RoundRevealScreen from the @Default stack.
		/// </summary>
		/// <returns>The round reveal screen from the @Default stack</returns>
		public RoundRevealCarouselViewModel GetRoundRevealFromExistingScreen()
		{
			var roundReveal = UIManager.Instance.GetScreen<RoundRevealCarouselViewModel>(ScreenStackType.Default);
			if (roundReveal != null)
			{
				return roundReveal.GetComponent<RoundRevealCarouselViewModel>();
			}
			return null;
		}

		/// <summary>
		/// Returns the id of the bucket whose MaxBotsToQueue equals count; if several match, the
		/// last one enumerated wins. The fallback starts as the first bucket seen and is replaced
		/// by any bucket matching fallbackCount. Example: buckets A(0), B(10), C(20) with count 15
		/// and fallbackCount 0 find no match, so A is returned; count 10 returns B. With no buckets
		/// the result is an empty string.
		/// </summary>
		public string FindMatchmakingBucketByBotCount(int count, int fallbackCount = 0)
		{
			var selectedBucketId = "";
			var fallbackBucket = "";
			if (_matchmakingBucketsSO != null && _matchmakingBucketsSO.MatchmakingBuckets.Count > 0)
			{
				foreach (var matchmakingBucket in _matchmakingBucketsSO.MatchmakingBuckets.Values)
				{
					if (fallbackBucket.IsNullOrEmpty())
					{
						fallbackBucket =  matchmakingBucket.Id;
					}
					if (matchmakingBucket.BotsPaddingRules.MaxBotsToQueue == count)
					{
						selectedBucketId = matchmakingBucket.Id;
					}
					if (matchmakingBucket.BotsPaddingRules.MaxBotsToQueue == fallbackCount)
					{
						fallbackBucket = matchmakingBucket.Id;
					}
				}

				if(selectedBucketId.IsNullOrEmpty())
				{
					Debug.Log($"No matching bucket with {count} found, using default bucket {fallbackBucket} with {fallbackCount} bots");
					selectedBucketId = fallbackBucket;
				}
			}
			return selectedBucketId;
		}
		
		public IEnumerator TransitionSceneCleanupRoutine()
		{
			// Raises the events that make singletons drop scriptable objects and debug arrays
			// before the scene switch.
			Broadcaster.Instance.RaiseEvent<ForceUnloadAllSingletonScriptableObjectsEvent>();
			Broadcaster.Instance.RaiseEvent<FGDebug.GlobalDebug.DebugForceClearArrays>();

			// LoadSceneAsync defaults to single mode, so loading "Transition" unloads the scenes
			// now open. The yield waits on the operation, and the loop re-checks isDone before
			// going on.
			AsyncOperation asyncOp = SceneManager.LoadSceneAsync("Transition");
			yield return asyncOp;
			while (!asyncOp.isDone)
			{
				yield return null;
			}

			// VFX pools are unloaded only after the transition scene has finished loading,
			// followed by a GC cleanup pass.
			if (_configuration != null && _configuration.VFXPrefabs != null)
			{
				_configuration.VFXPrefabs.UnloadSceneVfxPools();
			}

			// Finally, clear any GC references so we not only here load in the transition scene, but we also flush out leftovers
			yield return GCUtils.CleanUpRoutine();
		}


		/// <summary>
		/// Handles the server accepting the connection. It rebuilds the local players, then caches
		/// the episode guid, show and session id, tags the logs, and submits the developer key.
		/// </summary>
		private void HandleSuccessfulLogin(OnSuccessfulLogin evt)
		{
			// reset here, so we don't keep re-trying to match make into
			// a crossplay server if we failed to get into our first choice
			ResetUnsuccessfulLoginCount();
			
			var isParticipant = evt.successMessage.ResponseCode == GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT;

			// Registers local players before the rest of login handling, as participants only for
			// ECT_SUCCESSFUL_PARTICIPANT.
			CreateLocalPlayerInstances(isParticipant, evt.successMessage.PlayerIds);

			// Both success codes set a half-second ping period, and any other code leaves it
			// unchanged. NetworkManager must already have been set through SetNetworkManager.
			switch (evt.successMessage.ResponseCode)
			{
				case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT:
					NetworkManager.PingPeriod = .5f;
					break;
				case GameMessageServerConnectedClient.EnumConnectionResponse.ECT_SUCCESSFUL_SPECTATOR:
					NetworkManager.PingPeriod = .5f;
					break;
			}

			var episodeGuidFromMsg = evt.successMessage.EpisodeGuid;
			// An empty guid is stored as null, and HandleCompleteEpisodeReceivedEvent compares
			// against this value to accept or drop episode results.
			if (episodeGuidFromMsg != Guid.Empty)
			{
				CachedEpisodeGuid = evt.successMessage.EpisodeGuid.ToString();
			}
			else
			{
				CachedEpisodeGuid = null;
			}
			
			// A missing or unknown show id leaves SelectedShow null, which makes IsSquadShow
			// false.
			if (evt.successMessage.ShowId != null && _showsSO.Shows.TryGetValue(evt.successMessage.ShowId, out var show))
			{
				SelectedShow = show;
				Debug.LogFormat("[{0}] Selected show is {1}", nameof(HandleSuccessfulLogin), SelectedShow.Id);
			}
			else
			{
				SelectedShow = null;
			}

			FGReporting.SetServerId((int)evt.successMessage.ServerId);
			// The same session id is used for the property and the SessionId log tag.
			GameSessionId = GameMessageServerConnectedClientExtensions.GetSessionIdWithoutExtension(evt.successMessage);
			Debug.LogFormat("[{0}] Session: {1}", nameof(HandleSuccessfulLogin), GameSessionId);

			_logTags.AddTag(LogTags.TagType.ServerId, evt.successMessage.ServerId.ToString());
			_logTags.AddTag(LogTags.TagType.SessionId, GameMessageServerConnectedClientExtensions.GetSessionIdWithoutExtension(evt.successMessage));
			_logTags.AddTag(LogTags.TagType.Environment, MatchmakingEnv.ToString());
			_logTags.AddTag(LogTags.TagType.Platform, ClientBuildDetails.Platform);
			
			// Sends a key built from the server id, build info and a fresh nonce, as a generic
			// request to the connected server.
			DevSubmitKey(evt.successMessage.ServerId, evt.successMessage.ServerBuildInfo);
		}

		private void HandleSuccessfulGameServicesLogin(LoginSuccessfulEvent evt)
		{
		}

		internal void CreateLocalPlayerInstances(bool isParticipant, uint[] playerIDs)
		{
			_clientPlayerManager.ClearAllPlayers();

			var playerPrefix = GetLocalPlayerKey();
			foreach (var id in playerIDs)
			{
				var playerKey = playerPrefix;
				// Ids get a suffix only when there are several local players: ids 3 and 4 give
				// "key:3" and "key:4", while a single id keeps the plain key.
				if(playerIDs.Length > 1)
					playerKey += ":" + id.ToString();

				_clientPlayerManager.RegisterLocalPlayer(id, GetLocalClientAccountID(), playerKey, isParticipant);
				Debug.LogFormat("[{0}] Added new player as {1}, player ID = {2}", nameof(CreateLocalPlayerInstances), isParticipant ? "Participant" : "Spectator", id);
			}
			// Checks that every id became exactly one local player after the earlier clear.
			GDbg.assert(_clientPlayerManager.LocalPlayerCount == playerIDs.Length, "Local player count doesn't match players in login message");
		}

		private void HandleUnsuccessfulLogin(OnUnsuccessfulLogin evt)
		{			
			// Counts failures until the next successful login resets the count.
			++UnsuccessfulLoginCount;
			// Make sure to clear serverId on login fail
			FGReporting.ClearServerId();
		}

		private void HandleDisconnectFromServer(OnDisconnectFromServer evt)
		{
			// Clear the cached serverId so we don't pollute our reports
			FGReporting.ClearServerId();

			if (PlatformServices.Current != null)
			{
				PlatformServices.Current.AntiCheatClient?.OnDisconnectFromGameServer();
			}

			// Forgets the show and the eliminated automated client count so the next session
			// starts fresh.
			SelectedShow = null;
			_eliminatedFakeClientsCount = 0;
		}

		private void HandleLeaveLobbySilently(LeaveLobbySilentlyIfNecessaryEvent evt)
		{
			var lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
			// Acts only when the lobby service exists and reports being in a lobby. Errors are
			// reported with evt.Area as the tag, and success is not handled.
			if (lobbyService?.IsInLobby == true)
			{
				Debug.Log($"[GlobalGameStateClient] Attempting to leave lobby. Area: {evt.Area}, Reason: {evt.Reason}");
				lobbyService
					.LeaveLobby(evt.Reason)
					.SubscribeWithOnError(
						onError: error =>
						{
							HandleLeaveLobbyFailed(evt.Area, error);
						}
					);
			}
		}

		private void HandleLeaveLobbyFailed(string tag, Exception error)
		{
			FGReporting.SendReportForFailedRequest(tag, error);
		}

		private void HandlePartyJoined()
		{
			// If we're loading into the game, we may need to review our party membership upon completion of loading
			if (IsInState<StateGameLoading>() || IsInState<StateQualificationScreen>() || IsInState<StateRoundReadyUp>())
			{
				// The flag stays set until ClearPartyJoinedWhilstLoadingIntoGameOrBetweenRounds is
				// called; joins in other states do not touch it.
				GDbg.DebugLog($"[{nameof(GlobalGameStateClient)}] Party was joined while in state {_gameStateMachine?.CurrentState}, keeping track of this for later");
				PartyJoinedWhilstLoadingIntoGameOrBetweenRounds = true;
			}
		}

		private void LogNetworkMetrics()
		{
			_networkManager?.LogMetrics();
		}

		private ClientGameStateData CreateClientGameStateData()
		{
			// Each state receives a new data object, but it wraps the same shared configuration,
			// net object manager, orchestrator and player manager.
			var data = new ClientGameStateData(_configuration, _netObjectManager, _endOfRoundFlowOrchestrator, _clientPlayerManager);
			return data;
		}

		/// <summary>
		/// Automated clients request the fake client count from GetFakeClientsCount; others request
		/// one player.
		/// </summary>
		internal int NumberLocalPlayersToRequest()
		{
			if (IsAutomatedClient)
			{
				return GetFakeClientsCount(); 
			}
			else
			{
				return 1;
			}
		}

		public void GenerateMatchmakingAttemptId()
		{
			MatchmakingAttemptId = Guid.NewGuid().ToString();
		}

		public void ResetMatchmakingAttemptId()
		{
			MatchmakingAttemptId = string.Empty;
		}
		
		public void CacheMatchmakingRegion(string matchmakiongRegion)
		{
			MatchmakingRegionId = matchmakiongRegion;
		}

		public void ClearCachedMatchmakingRegion()
		{
			MatchmakingRegionId = string.Empty;
		}

		/// <summary>
		/// Takes over the connection the connect state opened to the game server, and keeps where it
		/// went and the entry token used, so a reconnect goes back to the same server.
		/// </summary>
		public void SetNetworkManager(FG_NetworkManager networkManager, string entryToken)
		{
			_networkManager = networkManager;
			LastConnectedServerAddress = networkManager.HostIPAddr;
			LastConnectedServerPort = networkManager.HostPortNo;
			LastConnectedEntryToken = entryToken;
		}

		public void InitializeConnectionToServer(bool wantsToSpectate, GameMessageClientConnectClient.ClientType clientType, ClientGameStateData gameStateData, int numLocalPlayers, string entryToken)
		{
			// Keeps these details for SendLoginRequest, then sends only the initial message
			// carrying build number and support id. _networkManager must already be set through
			// SetNetworkManager.
			_loginDetails = new LoginDetails()
			{
				wantsToSpectate = wantsToSpectate,
				clientType = clientType,
				gameStateData = gameStateData,
				numLocalPlayers = numLocalPlayers,
				entryToken = entryToken
			};

			var initial = GameMessageFactory.AllocateMessage<GameMessageClientConnectInitial>();
			// Falls back to "unknown" when configuration or build info is missing.
			initial.BuildNumber = gameStateData.configuration?.buildInfo?.buildNumber ?? "unknown";
		    initial.SupportId = GetLocalClientSupportId();
			
			_networkManager.SendMessageToServer(initial, FG_NetworkManager.DeliveryType.Reliable);
		}

		public void SendLoginRequest(ulong serverKey)
		{
		    // Clears players and networked objects from any earlier session before the new login.
		    ResetGame();

			var netID = GetLocalClientNetworkID();

			Debug.LogFormat("[ClientGlobalGameState] Sending login request for player. networkID {0}, num local players: {1}", netID, _loginDetails.numLocalPlayers);
			
			var msg = GameMessageFactory.AllocateMessage<GameMessageClientConnectClient>();
	        msg.serverKey = serverKey;
	        msg.clientType = _loginDetails.clientType;
			msg.playerNetworkID = netID;
	        // Truncated to a byte, so the message carries values 0 to 255.
	        msg.numLocalPlayers = (byte)_loginDetails.numLocalPlayers;
	        msg.wantsToSpectate = _loginDetails.wantsToSpectate;
		    msg.commitHash = _loginDetails.gameStateData.configuration?.buildInfo?.commit;
			msg.entryToken = _loginDetails.entryToken;
			// Reports not being the lobby host when services or the lobby service are missing.
			msg.isLobbyHost = CatapultServices.CatapultServices.Instance?.LobbyService?.IsLobbyHost ?? false;
			_networkManager.SendMessageToServer(msg, FG_NetworkManager.DeliveryType.Reliable);
		}

		internal void SendReadyForNextRound()
		{
			var msg = GameMessageFactory.AllocateMessage<GameMessageClientReadyRound>();
			msg.playerNetworkID = GetLocalClientNetworkID();
			_networkManager.SendMessageToServer(msg, FG_NetworkManager.DeliveryType.Reliable);
		}

		internal void SendGracefulDisconnectToServer(EnumDisconnectReasonGraceful reason)
		{
			Debug.LogFormat("[ClientGlobalGameState] sending graceful disconnect message");
			// The message is sent only while a server connection exists, but the connection info
			// display is cleared either way.
			if (_networkManager != null && _networkManager.ConnectionToServer != null)
			{
				var msg = GameMessageFactory.AllocateMessage<GameMessageClientDisconnectPlayer>();
				msg.clientNetworkID = GetLocalClientNetworkID();
				msg.reason = reason;
				_networkManager.SendMessageToServer(msg, FG_NetworkManager.DeliveryType.Reliable);
			}

			Events.Broadcaster.Instance.Broadcast(new GvrFPS.SetConnectionInfoEvent(null));
		}

		/// <summary>
		/// Call this after requesting a disconnect from the server.
		/// </summary>
		public void HandleDisconnection()
		{
			Debug.Log("[ClientGlobalGameState] Client has been disconnected");

			// Runs after a requested disconnect: login details are reset, the state machine and
			// RMIBehaviourManager are notified, and the network manager is shut down last.
			_loginDetails = new LoginDetails();

			Events.Broadcaster.Instance.Broadcast(new GvrFPS.SetConnectionInfoEvent(null));

			_gameStateMachine.OnDisconnect();

			FG.Common.Network.RMIBehaviourManager.ResetAll();

			ShutdownNetworkManager();
		}

		/// <summary>
		/// Handles a disconnection that was due to an error (network communication failure or kicked from server),
		/// rather than a graceful disconnection where the client requested it.
		/// Requests a transition to the title screen state.
		/// </summary>
		internal void HandleUnexpectedDisconnection()
		{
			Events.Broadcaster.Instance.Broadcast(new GvrFPS.SetConnectionInfoEvent(null));
			Broadcaster.Instance.RaiseEvent<UnexpectedDisconnectEvent>();
			
			// The network manager is shut down and dropped before ResetGame and the despatcher
			// disconnect, so no later step can send on the broken connection.
			if(_networkManager != null)
			{
				_networkManager.Shutdown();				
			}
			_networkManager = null;

			ResetGame();

			CGMDespatcher.disconnect();

			var isInAnyParty = PartyStateManager.Instance.IsInPartyWithOthers();
			
			// A solo player who was matchmaking goes straight to the disconnecting state with a
			// 1-second wait. Anyone in a party with others, or not matchmaking, waits for the
			// user, and closing the popup then disconnects with a 2-second wait and the splash
			// screen shown.
			if(AttemptingToMatchMakeIntoEpisode && isInAnyParty == false)
			{
				SwitchToDisconnectingState(EnumDisconnectReasonGraceful.Client_MatchMakingDisconnectError, 1.0f);
			}
			else
			{
				AttemptingToMatchMakeIntoEpisode = false;
				_endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
				SkipSplashScreen = true;
				_gameStateMachine.ReplaceCurrentState(new StateWaitingForUser(_gameStateMachine, CreateClientGameStateData()));
				PopupManager.Instance.Show(PopupInteractionType.Error, new ModalMessageData
				{
					Title = "disconnected",
					Message = "disconnected_from_server",
					ModalType = UI.UIModalMessage.ModalType.MT_OK,
					OnCloseButtonPressed = (p) => { SwitchToDisconnectingState(EnumDisconnectReasonGraceful.Client_MatchMakingDisconnectError, 2.0f, skipSplashScreen: false); },
					Priority = PopupMessagePriority.ReturnToMainMenu
				});
			}
			FG.Common.AnalyticsEventTimeTracker.AnalyticsEventTimeTracker.TrackFlowUpdateEvent(
				"show_start_flow",
				"game_server_connection_error", 
				null,
				true, 
				FG.Common.AnalyticsEventTimeTracker.FinalState.Failure,
				"unexpected_server_disconnection");
			CatapultAnalyticsClient.Networking.DisconnectedFromServerEvent.TrackEvent();
		}
		
		internal StateDisconnectingFromServer SwitchToDisconnectingState(EnumDisconnectReasonGraceful reason, float reconnectWaitPeriod = 0f, PostDisconnectState? nextStateOverride = null, bool autoProceedToNextState = true, bool skipSplashScreen = true, Action onReadyToProceedToNextState = null)
		{
			// A gateway in the NoNetwork state counts as cabin mode and forces the splash screen
			// to show regardless of the argument.
			bool isCabinMode = CatapultGatewayConnection.Instance != null && CatapultGatewayConnection.Instance.CurrentState == CatapultGatewayConnection.State.NoNetwork;
			
			if (isCabinMode)
			{
				skipSplashScreen = false;
			}
			
			Debug.LogFormat($"[{nameof(GlobalGameStateClient)}] SwitchToDisconnectingState called with reason {reason}");
			
			var state = new StateDisconnectingFromServer(_gameStateMachine, CreateClientGameStateData(), reason, reconnectWaitPeriod, nextStateOverride, autoProceedToNextState, skipSplashScreen, onReadyToProceedToNextState);
			_gameStateMachine.ReplaceCurrentState(state);

			// Uses the same current-then-previous round fallback as Rules, so the uploaded log is
			// tagged with the round just played even between rounds.
			var levelId = NetworkGameData.currentGameOptions_.IsInitialised ? NetworkGameData.currentGameOptions_._roundID : NetworkGameData.previousGameOptions_._roundID;

			_logTags.AddTag(LogTags.TagType.Round, levelId);
			
			// Every call to this method uploads logs with a marker, except for automated clients,
			// where UploadToAzure does nothing.
			UploadToAzure(levelId, true);
			Broadcaster.Instance.RaiseEvent<SetAFKToolActiveEvent>(new SetAFKToolActiveEvent(false,false));
			
			return state;
		}

		internal void SwitchToVictoryScreen(uint winnerPlayerId, string winningTime = null)
		{
			_gameStateMachine.ReplaceCurrentState(new StateVictoryScreen(_gameStateMachine, CreateClientGameStateData(), winnerPlayerId, winningTime));
		}

		internal void SwitchToQualificationScreen(IReadOnlyDictionary<uint, PlayerMetadata> playerMetadata, List<RoundResult> roundResults, uint playerID, int activeSquadsCount, PhysicsSimulator physicsSimulator, SpawnedComponentTracker<Animator> animatorComponentTracker)
		{
			_gameStateMachine.ReplaceCurrentState(new StateQualificationScreen(_gameStateMachine, CreateClientGameStateData(), playerMetadata, roundResults, playerID, activeSquadsCount, physicsSimulator, animatorComponentTracker));
		}

		internal void SwitchToRewardScreen(CompletedEpisodeDto completedEpisodeDtoOverride = null, bool isDebug = false)
		{
			// A null override falls back to the DTO cached for this episode, which may itself be
			// null.
			completedEpisodeDtoOverride ??= CachedCompleteEpisodeDto;
			_gameStateMachine.ReplaceCurrentState(new StateRewardScreen(_gameStateMachine, CreateClientGameStateData(), completedEpisodeDtoOverride, isDebug));
		}

		internal void SwitchToTutorial()
		{
			_gameStateMachine.ReplaceCurrentState(new StateGameTutorial(_gameStateMachine, CreateClientGameStateData()));
		}

		internal void SwitchToRewardSequence(bool isDebug = false)
		{
			Broadcaster.Instance.Broadcast(new OnRewardsSequence(true));
		}

		internal bool IsInServerProcess => _isInServerProcess;
		public MatchmakingEnvironment MatchmakingEnv { get; set; }
		public bool IsInAnyMatchmakingState => _gameStateMachine != null && _gameStateMachine.IsInState<ClientMatchmakingGameState>();

		/// <summary>
		/// True only on the victory or qualification screen, and false before the state machine
		/// exists.
		/// </summary>
		public bool IsInPostRoundState => _gameStateMachine != null
		                                  && (_gameStateMachine.IsInState<StateVictoryScreen>()
		                                   || _gameStateMachine.IsInState<StateQualificationScreen>());

		private void DevSubmitKey(uint serverId, string serverBuildInfo)
		{
			// Each call makes a new nonce, so each submission carries a different key, and the
			// nonce travels beside it in StrParam2.
			using var crypto = SHA256.Create();
			var nonce = Guid.NewGuid().ToString();
			var input = GameMessageClientRequestGeneric.GenerateDeveloperKey(serverId, serverBuildInfo, nonce);
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.SubmitDebugKey,
				new GameMessageGenericPayload() { StrParam1 = input, StrParam2 = nonce });
		}

		private void DevSendClientRequest(GameMessageClientRequestGeneric.RequestType type,
			GameMessageGenericPayload data = default)
		{
			// Every developer request goes through here as a reliable generic message. It uses
			// NetworkManager directly, so it needs a live network manager, and a request without
			// data sends the default payload.
			var msg = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
			msg.Type = type;
			msg.Data = data;
			NetworkManager.SendMessageToServer(msg, FG_NetworkManager.DeliveryType.Reliable);
		}

		private void DevRequestEpisode(Episode episode, string matchmakingBucketId, bool botsAllowed, int minPlayers, int playerCountMultiplier)
		{
			GDbg.assert(episode != null, "episode argument was null");
			// Booleans travel as 1 or 0 ints, and playerCountMultiplier is sent in the float slot.
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.RequestEpisode, new GameMessageGenericPayload
			{
				StrParam1 = episode.Id,
				StrParam2 = matchmakingBucketId,
				IntParam1 = botsAllowed ? 1 : 0,
				IntParam2 = minPlayers,
				FloatParam1 = playerCountMultiplier
			});
		}

		private void DevRequestGeneratedEpisode(string roundId, string matchmakingBucketId, bool botsAllowed, int minPlayers, object[] setSwitcherOverrides)
		{
			GDbg.assert(roundId != null, "round argument was null");
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.RequestGeneratedEpisode, new GameMessageGenericPayload
			{
				StrParam1 = roundId,
				StrParam2 = matchmakingBucketId,
				IntParam1 = botsAllowed ? 1 : 0,
				IntParam2 = minPlayers,
				ObjectArray = setSwitcherOverrides
			});
		}

		private void DevRequestServerProfiler(bool requestEnabled)
		{
			var type = requestEnabled
				? GameMessageClientRequestGeneric.RequestType.EnableProfiling
				: GameMessageClientRequestGeneric.RequestType.DisableProfiling;

			DevSendClientRequest(type);
		}

		private void DevForceGameStart()
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.DevForceGameStart);
		}

		private void DevApplyMirrorClientsSettings(bool enabled, bool onlyMe, byte count, byte formation, bool useRandomCostumes)
		{
			// Flags travel as 1 or 0 floats, and the costume choice as the strings "True" or
			// "False".
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.SetMirrorClientsSettings, new GameMessageGenericPayload
			{
				FloatParam1 = enabled ? 1 : 0,
				FloatParam2 = onlyMe ? 1 : 0,
				IntParam1 = count,
				IntParam2 = formation,
				StrParam1 = useRandomCostumes ? "True" : "False"
			});
		}

		private void DevRequestToggleBotPadding(bool enableBots)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.ToggleBotPadding, new GameMessageGenericPayload
			{
				FloatParam1 = enableBots ? 1 : 0
			});
		}

		private void DevSetBlockInstantQualifications(bool enableBlockInstantQualifications)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.SetBlockInstantQualifications, new GameMessageGenericPayload
			{
				IntParam1 = enableBlockInstantQualifications ? 1 : 0
			});
		}

		/// <summary>
		/// Request to the server that the current Rounds timer pauses
		/// </summary>
		public void DevToggleRoundTimerPause(SROptions.DebugToggleRoundTimerPause evt)
		{
			// The log shows the state the request would produce from the local copy. The message
			// carries no payload, and _roundTimerPaused changes only when
			// OnDevToggleRoundTimerPause_Received is called.
			Debug.Log($"Request the server to set the <color=#00FFFF>ROUND TIMER</color> to {(!_roundTimerPaused ? "<color=yellow>PAUSED</color>" : "<color=green>PLAYING</color>")}");
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.DevTogglePauseMenu);
		}

		private void DebugToggleDeveloperMenu(global::SROptions.SwitchDeveloperMenu evt)
		{
			ToggleDeveloperMenu();
		}

		/// <summary>
		/// Stores the round timer pause state set by the server.
		/// </summary>
		public void OnDevToggleRoundTimerPause_Received(bool paused)
		{
			_roundTimerPaused = paused;
			Debug.Log($"The server set the <color=#00FFFF>ROUND TIMER</color> to {(_roundTimerPaused ? "<color=yellow>PAUSED</color>" : "<color=green>PLAYING</color>")}");
		}

		/// <summary>
		/// Request to the server to override environment parameters and force a specific chance for story character switching.
		/// </summary>
		public void DevChangeChanceEvolvingCostumeSwitch(global::SROptions.DebugChangeChanceEvolvingCostumeSwitch evt)
		{
			Debug.Log($"Request the server to set the <color=#00FFFF>SWITCH TO SPECIAL CHANCE</color> to {evt.ChancePercentage}");
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.ChanceEvolvingCostumeSwitch, new GameMessageGenericPayload
			{
				IntParam1 = evt.ChancePercentage,
				StrParam1 = evt.Codename
			});
		}

		/// <summary>
		/// Request to the server to gracefully disconnect with the passed reason
		/// </summary>
		public void DevDisconnectWithReason(DebugDisconnectWithReason evt)
		{
			// The reason code is cast to the forced-reason enum only for the log, and sent to the
			// server as a raw int.
			Debug.Log($"Request the server to Disconnect with reason {(EnumDisconnectReasonForced)evt.DisconnectReasonCode}");
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.DevGracefulDisconnect, new GameMessageGenericPayload
			{
				IntParam1 = evt.DisconnectReasonCode
			});
		}

		internal void DevEndRoundEarly()
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.DevEndRoundEarly, new GameMessageGenericPayload
			{
				FloatParam1 = .001f
			});
		}

		internal void DevEndEpisodeEarly()
		{
			// Requests the episode end first, then a round end request, so the current round also
			// stops.
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.DevEndEpisodeEarly);
			DevEndRoundEarly();
		}

		private void OnDebugKillNetworkConnection(DebugKillNetworkConnectionEvent disconnectNowEvent)
		{
			// Shuts the manager down but keeps the reference, unlike ShutdownNetworkManager, so
			// later code still sees a non-null manager.
			if (_networkManager != null)
			{
				Debug.LogFormat("[{0}] Disconnecting network in response to debug commamd", nameof(GlobalGameStateClient));
				_networkManager.Shutdown();
				if (PlatformServices.Current != null)
				{
					PlatformServices.Current.AntiCheatClient?.OnDisconnectFromGameServer();
				}
			}
		}
		
		private void DevAwardWildcardsToAutomatedClients(DebugAwardWildcardsToAutomatedClients debugProperties)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.SpecialAwardWildcardAutomatedClients);
		}

		private void DevAwardWildcardsToRegularClients(DebugAwardWildcardsToRegularClients debugProperties)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.SpecialAwardWildcardRegularClients);
		}

		private void DevEnableSimulatedLatency(DebugEnableSimulatedLatency evt)
		{
			_extraLatencySimulationEnabled = evt.Enabled;
			if (_networkManager != null)
			{
				// Enabling applies the stored latency and disabling applies 0; without a network
				// manager only the flag changes.
				_networkManager.SimulatedExtraLatency = _extraLatencySimulationEnabled ? SimulatedExtraLatency : 0;
			}
			Debug.Log($"[{nameof(GlobalGameStateClient)}] Simulated Latency {(_extraLatencySimulationEnabled ? "enabled" : "disabled")}");
		}

		private void DevRequestSimulatedLatency(DebugRequestSimulatedLatency evt)
		{
			// Answers the query through the event's result with the stored value, whether or not
			// simulation is enabled.
			evt.SetResult(SimulatedExtraLatency);
		}
		
		private void DevSetSimulatedLatency(DebugSetSimulatedLatency evt)
		{
			SimulatedExtraLatency = evt.Latency;
			// The new value is stored and applied at once only while simulation is enabled and a
			// manager exists.
			if (_networkManager != null && _extraLatencySimulationEnabled)
			{
				_networkManager.SimulatedExtraLatency = SimulatedExtraLatency;
			}
		}

		private void DevAwardTeamScore(DebugAwardTeamScore debugProperties)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.DevAwardTeamScore, new GameMessageGenericPayload { IntParam1 = debugProperties.teamId, IntParam2 = debugProperties.amountToAward });
		}

		public int GetFirstLocalPlayerId
		{
			get
			{
				// This may happen when a client player leaves and late deliveries of the point multipliers are  processed
				// Therefore it is a valid possible scenario, but should be handled by the caller for when there are no local players
				if (_clientPlayerManager.LocalPlayerCount == 0)
				{
					return -1;
				}
				return (int)_clientPlayerManager.GetFirstLocalPlayerId;
			}
		}

		private Canvas CreateBackupCanvas()
		{
			Debug.LogWarning("[ClientGlobalGameState] Creating a backup canvas as one was not found in the scene.");
			var go = new GameObject("Canvas");
			var canvas = go.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			return canvas;
		}

		private void CreateBackupEventSystem()
		{
			Debug.LogWarning("[ClientGlobalGameState] Creating a backup event system as one was not found in the scene.");
			var go = new GameObject("EventSystem");
			_eventSystem = go.AddComponent<EventSystem>();
			// The input module is needed for the backup event system to receive pointer and
			// navigation input.
			go.AddComponent<StandaloneInputModule>();
		}

		private void HandleReloadGameEvent(ReloadGameEvent evt)
		{
			ReloadGame(evt.SkipSplashScreen, evt.DisconnectReason);
		}

		private void ReloadGame(bool skipSplashScreen, EnumDisconnectReasonGraceful reason = EnumDisconnectReasonGraceful.Client_Exited)
		{
			TrackMatchmakingExperienceV1Error();
			FG.Common.AnalyticsEventTimeTracker.AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "flow_error", null, true, FG.Common.AnalyticsEventTimeTracker.FinalState.Failure, "game_reloaded");
			// A live connection, or any reason other than Client_Exited, goes through the
			// disconnecting state and cancels the matchmaking flag. Only a plain exit without a
			// connection reloads straight to the main menu, unless a disconnect is already under
			// way.
			if (NetworkManager?.ConnectionToServer != null || reason != EnumDisconnectReasonGraceful.Client_Exited)
			{
				AttemptingToMatchMakeIntoEpisode = false;
				SwitchToDisconnectingState(reason, 0, skipSplashScreen: skipSplashScreen);
			}
			else
			{
				if (!_gameStateMachine.IsInState<StateDisconnectingFromServer>())
				{
					_gameStateMachine.ReplaceCurrentState(new StateReloadingToMainMenu(_gameStateMachine, CreateClientGameStateData(), skipSplashScreen));
				}
				else
				{
					Debug.LogWarning("[ClientGlobalGameState] Reload Game Stopped: cannot reload game from disconnecting from server state");
				}
			}
		}

		public void TrackMatchmakingExperienceV1Error()
		{
			// Reports a cancel only when a matchmaking attempt id exists: a matchmaking cancel
			// while matchmaking, and a session cancel otherwise.
			if (!MatchmakingAttemptId.IsNullOrEmpty())
			{
				if (IsInAnyMatchmakingState)
				{
					Broadcaster.Instance.Broadcast(new MatchmakingStatusUpdateEvent(MatchmakingStatusUpdateEvent.Status.Cancel));
				}
				else
				{
					Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Cancel));
				} 
			}
		}

		private void Debug_HandleReloadGameEvent(SROptions.DebugReloadGameEvent evt)
		{
			// Re-broadcasts as a ReloadGameEvent so the debug option runs the same
			// HandleReloadGameEvent path as a normal reload.
			var skipSplashScreen = new ReloadGameEvent(evt.SkipSplashScreen);
			Broadcaster.Instance.Broadcast(skipSplashScreen);
		}

		/// <summary>
		/// Because of the string comparison, a null cached guid only accepts a DTO whose EpisodeId
		/// is also null.
		/// </summary>
		private void HandleCompleteEpisodeReceivedEvent(CompleteEpisodeReceivedEvent evt)
		{
			// If the EpisodeId is different than what we have cached, this is from a previous session where we didn't clear this
			// We want to safeguard against potentially receiving and claiming rewards from a previous round - so ignore. Will logging instead
			if (evt.CompleteEpisodeDto.EpisodeId != CachedEpisodeGuid)
			{
				Catapult.Logging.NetworkLogger.Warning($"Ignoring incoming {nameof(CompletedEpisodeDto)} with an EpisodeId ({{CompletedId:l}}) which didn't match the one in our {nameof(CachedEpisodeGuid)} ({{CachedId:l}}), presuming this is from an old session", evt.CompleteEpisodeDto.EpisodeId, CachedEpisodeGuid);
			}
			else
				CachedCompleteEpisodeDto = evt.CompleteEpisodeDto;			
		}

		internal void ClearEpisodeGuid()
		{
			// Clears the session id together with the guid, since the session id was taken from
			// the same login message.
			CachedEpisodeGuid = null;
			GameSessionId = null;
		}

		internal void ClearCompleteEpisodeDto()
		{
			CachedCompleteEpisodeDto = null;
		}

		public void ClearPartyJoinedWhilstLoadingIntoGameOrBetweenRounds()
		{
			PartyJoinedWhilstLoadingIntoGameOrBetweenRounds = false;
		}

		private void HandleServerEndingRound(string newHost)
		{
			Debug.LogFormat("[{0}] Received instruction that server is ending a round, and to begin ready-up for next round", nameof(GlobalGameStateClient));
			// Only stamps the readiness time on the orchestrator; the host argument is not used
			// here.
			_endOfRoundFlowOrchestrator.SetServerReadinessTime();
		}

		/// <summary>
		/// Frame order matters here: inbound messages are processed before the state machine
		/// update, so states act on this frame's messages, and pings are sent after net objects
		/// have been updated.
		/// </summary>
		private void Update()
		{
			if (!_ready)
			{
				return;
			}

			if (PlatformServices.Current != null && PlatformServices.Current.SanitiserService != null)
			{
				PlatformServices.Current.SanitiserService.Update();
			}

			// The cached view values are refreshed before anything that reads them this frame.
			GameStateView.CacheSimulationTime();
			GameStateView.CacheIsGamePlaying();
			GameStateView.CacheIsGameAlive();
			GameStateView.CacheCaptureMode(Singleton<CaptureToolsManager>.Instance.CanUseCaptureTools);

			if (_networkManager != null && _networkManager.IsConnected)
			{
				_networkManager.ProcessDueInboundMessages();
			}

			CheckSelfDestructTimer();

			// The state machine runs even while disconnected; only networked object updates and
			// pings need a live connection.
			GameStateMachineUpdate(_gameStateMachine);
			if (_networkManager != null && _networkManager.IsConnected)
			{
				if (GameStateView.IsGamePlaying)
				{
					// Networked objects are updated only while the game is playing, with the fixed
					// frame count from the view.
					_netObjectManager.UpdateAllDuringPlay(GameStateView.FixedFrameCount);
				}
			}

			QosManager?.Update();

			if (_networkManager != null && _networkManager.IsConnected)
			{
				_networkManager.SendPingIfDue();
			}

			UpdateDevMenu();
		}

		/// <summary>
		/// Example: a timer of 600 sends the graceful disconnect once at 598 real seconds and quits
		/// at 600.
		/// </summary>
		private void CheckSelfDestructTimer()
		{
			if (!Single.IsInfinity(_selfDestructTimer))
			{
				// Sends the graceful disconnect two seconds before quitting so the server can
				// process it.
				if (!_haveAttemptedDisconnection && Time.realtimeSinceStartup >= _selfDestructTimer - 2)
				{
					Debug.Log($"[{nameof(GlobalGameStateClient)}] Client disconnecting from server pending imminent self-destruction.");
					SendGracefulDisconnectToServer(EnumDisconnectReasonGraceful.Client_SelfDestructTimerElapsed);
					_haveAttemptedDisconnection = true;
				}
				
				if (Time.realtimeSinceStartup >= _selfDestructTimer)
				{
					Debug.Log($"[{nameof(GlobalGameStateClient)}] Client shutting down after {Time.realtimeSinceStartup}s of operation.");
					ApplicationUtils.Quit();
				}
			}
		}

		private void ToggleDeveloperMenu()
		{
		}

		private void UpdateDevMenu()
		{
			if (!CMSLoader.Instance || CMSLoader.Instance.State != CMSLoaderState.Loaded)
				return;
			
			// Built lazily once CMS data has loaded, because its inputs come from the definition
			// assets and the dev request methods.
			if (_devMenuManager == null)
			{
				_devMenuManager = new DevMenuManager(_episodesSO, _roundsSO, _matchmakingBucketsSO, DevRequestEpisode, DevRequestGeneratedEpisode, DevForceGameStart, DevApplyMirrorClientsSettings, DevRequestServerProfiler, DevRequestToggleBotPadding, DevSetBlockInstantQualifications);
			}

			// Dev menus are hidden and locked unless connected and outside countdown, play and end
			// of game.
			var allowDevelopmentMenus = _networkManager != null && _networkManager.IsConnected && !GameStateView.IsGameCountingDown && !GameStateView.IsGamePlaying && !GameStateView.IsGameEnded;
			if (!allowDevelopmentMenus)
			{
				_devMenuManager.ShowDeveloperMenu = false;
				return;
			}
			
			var keyboard = ReInput.controllers.Keyboard;
			// F8 or a double press of the debug action toggles the menu.
			if (keyboard.GetKeyDown(KeyCode.F8) || ReInput.players.GetPlayer(0).GetButtonDoublePressDown(RewiredConsts.Action.Debug_DebugMenuToggle))
			{
				_devMenuManager.ShowDeveloperMenu = !_devMenuManager.ShowDeveloperMenu;
			}
		}

		private void FixedUpdate()
		{
			// The fixed frame count ticks before the _ready check, so it also counts frames before
			// PreStart.
			GameStateView.TickFixedFrameCount();

			if (!_ready)
			{
				return;
			}

			if (_networkManager != null && _networkManager.IsConnected)
			{
				if (GameStateView.IsGamePlaying)
				{
					_netObjectManager.FixedUpdateAll();
				}
			}

			// The state machine is ticked after net objects, and the fixed time is cached after
			// both.
			GameStateMachineFixedUpdate(_gameStateMachine);

			GameStateView.CacheSimulationFixedTime();
		}

		private void OnDestroy()
		{
			Debug.Log($"[{nameof(GlobalGameStateClient)}] OnDestroy called");
			// Calls the base singleton teardown first, then unloads the common VFX pools and
			// removes event handlers.
			base.OnDestroy();

			if (CommonConfig != null && CommonConfig.VFXPrefabs != null)
			{
				CommonConfig.VFXPrefabs.UnloadCommonVfxPools();
			}
			
			// Handles from both the constructor and PreStart are removed here. Some handlers are
			// removed by type and delegate, and QosManager is disposed last.
			Broadcaster.Instance.Deregister(_successfulGameServicesLogin);
			Broadcaster.Instance.Deregister(_reloadGameEventHandler);
			Broadcaster.Instance.Deregister(_completeEpisodeReceivedEventHandler);
			
			Broadcaster.Instance.Deregister(_successfulLoginHandle);
			Broadcaster.Instance.Deregister(_unsuccessfulLoginHandle);
			Broadcaster.Instance.Deregister(_disconnectFromServerHandle);
			Broadcaster.Instance.Deregister(_leaveLobbySilentlyHandle);
			Broadcaster.Instance.Deregister(_setNetworkTransportTypeHandle);

			if (PartyStateManager.Instance != null)
			{
				PartyStateManager.Instance.OnPartyJoined -= HandlePartyJoined;
			}

			Broadcaster.Instance.Deregister<DebugKillNetworkConnectionEvent>(OnDebugKillNetworkConnection);
			Broadcaster.Instance.Deregister<InstantlyQualifySomeAutomatedClients>(DebugInstantlyQualifySomeAutomatedClients);
			Broadcaster.Instance.Deregister<InstantlyQualifySomeRegularClients>(DebugInstantlyQualifySomeRegularClients);
			Broadcaster.Instance.Deregister<InstantlyQualifyCurrentPlayer>(DebugInstantlyQualifyCurrentPlayer);
			Broadcaster.Instance.Deregister<DebugAwardTeamScore>(DevAwardTeamScore);
			Broadcaster.Instance.Deregister<DebugAwardWildcardsToAutomatedClients>(DevAwardWildcardsToAutomatedClients);
			Broadcaster.Instance.Deregister<DebugAwardWildcardsToRegularClients>(DevAwardWildcardsToRegularClients);
			Broadcaster.Instance.Deregister<DebugEnableSimulatedLatency>(DevEnableSimulatedLatency);
			Broadcaster.Instance.Deregister<DebugRequestSimulatedLatency>(DevRequestSimulatedLatency);
			Broadcaster.Instance.Deregister<DebugSetSimulatedLatency>(DevSetSimulatedLatency);
			Broadcaster.Instance.Deregister<DebugFloodNetworkConnection>(DebugFloodConnectionWithPings);
			Broadcaster.Instance.Deregister<DebugFluctuatedFloodNetworkConnection>(DebugFluctuatedFloodingOfServer);
			Broadcaster.Instance.Deregister<DebugChangeServerDebugOptions>(DevChangeServerDebugOptions);
			Broadcaster.Instance.Deregister<DebugSetConnectionQualityExtraPing>(DebugSetConnectionQualityExtraPing);
			Broadcaster.Instance.Deregister<DebugSetConnectionQualityExtraPktLoss>(DebugSetConnectionQualityExtraPktLoss);
			Broadcaster.Instance.Deregister<DebugToggleConnectionQualityShowLogs>(DebugToggleConnectionQualityShowLogs);
			Broadcaster.Instance.Deregister(_debugTogglePauseMenuHandle);
			Broadcaster.Instance.Deregister(_debugToggleDeveloperMenuHandle);
			Broadcaster.Instance.Deregister(_debugChangeChanceEvolvingCostumeSwitch);
			Broadcaster.Instance.Deregister(_debugDisconnectWithReason);
			Broadcaster.Instance.Deregister(_debugSelectedBadgeChanged);
			Broadcaster.Instance.Deregister(_debugProcessRaceCompletedRound);

			QosManager?.Dispose();
		}

		/// <summary>
		/// Quit sequence: disconnect if the game had ended, tear down the current state, reset,
		/// shut down the network, notify platform services, upload logs, and unsubscribe. Teardown
		/// and shutdown are each wrapped in try/catch so one failure cannot skip the later steps.
		/// </summary>
		protected override void OnApplicationQuit()
		{
			Debug.Log($"[{nameof(GlobalGameStateClient)}] OnApplicationQuit called");

			_networkManager?.LogMetrics();

			// Only an ended game triggers the disconnecting state here, which also uploads the
			// round's logs.
			if (GameStateView.IsGameEnded)
			{
				Debug.Log($"[{nameof(GlobalGameStateClient)}] OnApplicationQuit -> Disconnect player by force closing the game");
				SwitchToDisconnectingState(EnumDisconnectReasonGraceful.Client_ExitedGame, 0);
			}

			if (_gameStateMachine != null && _gameStateMachine.CurrentState != null)
			{
				try
				{
					_gameStateMachine.CurrentState.Teardown();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}

			ResetGame();

			try
			{
				_networkManager?.Shutdown();				
			}
			catch (Exception e)
			{
				Debug.LogWarningFormat("[{0}] Error while shutting down network manager: '{1}'", nameof(GlobalGameStateClient), e.Message);
			}
			_networkManager = null;

			if (PlatformServices.Current != null)
			{
				PlatformServices.Current.OnApplicationQuit();
			}

			// The round tag is cleared so this final upload, without a marker, is not tagged with
			// the last round.
			_logTags.ClearTag(LogTags.TagType.Round);
			UploadToAzure("", false);

			if (_gameStateMachine != null)
			{
				_gameStateMachine.OnStateChanged -= OnStateChanged;
			}

			base.OnApplicationQuit();
		}

		/// <summary>
		/// Returns true only for -quicktestplay, which makes PreStart stop. Every argument is
		/// logged, and value arguments read the next entry without skipping it in the loop.
		/// </summary>
		private bool _checkCommandLineArguments()
		{
			var quit = false;

			var args = CommandLineUtils.GetCommandLineArgs();
			string output = "";

			for (int i = 0; i < args.Length; ++i)
			{
				output += "ARG " + i + ": " + args[i] + "\n";

				// -host and -port are recognised but handled elsewhere.
				if (args[i] == "-host" || args[i] == "-port")
				{
				}
				else if (args[i] == "-selfdestructtimer")
				{
					if (args.Length > i + 1)
					{
						var inputString = args[i + 1];

						// A value that does not parse as a float is logged, and the timer stays
						// infinite.
						if (Single.TryParse(inputString, out var selfDestructTimer))
						{
							_selfDestructTimer = selfDestructTimer;
						}
						else
						{
							Debug.LogErrorFormat("[{0}] Invalid argument for -selfdestructtimer '{1}'", nameof(GlobalGameStateClient), inputString);
						}
					}
				}
				else if (args[i] == "-quicktestplay")
				{
					// Clears _ready so Update stops, loads the quick test scene, and tears down
					// any current state before telling PreStart to stop.
					_ready = false;
					SceneManager.LoadScene("QuickTestPlay");
					_gameStateMachine?.CurrentState?.Teardown();
					quit = true;
				}
				else if (args[i] == "-unlinkaccount")
				{
					StartCoroutine(DeleteCatapultAccount());
				}
				else if (args[i] == "-stresstest")
				{
					InitAutomatedClients();
				}
				else if (args[i] == "-performancecapture")
				{
					var captureGameObject = new GameObject("AutomatedPerformanceCapture");
					captureGameObject.AddComponent<AutomatedPerformanceCapture>();
				}
				else if (args[i] == "-language")
				{
					if (args.Length > i + 1)
						_language = args[i + 1];
				}
				else if (args[i] == "-locale")
				{
					if (args.Length > i + 1)
						_locale = args[i + 1];
				}
			}

			// Applies an override when either option was given, defaulting the missing one: only
			// "-language fr" gives ("fr", "en-US").
			if (!string.IsNullOrEmpty(_language) || !string.IsNullOrEmpty(_locale))
			{
				Localisation.LocalisationUtils.OverrideDeviceLanguage(_language ?? "en", _locale ?? "en-US", true);
			}

			Debug.Log(output);

			return quit;
		}

		private string _language;
		private string _locale;

		/// <summary>
		/// Polls every half second until the main menu is reached, then waits one more second
		/// before broadcasting the deletion event and deleting local player data.
		/// </summary>
		private IEnumerator DeleteCatapultAccount()
		{
			while (_gameStateMachine == null || !IsInMainMenu)
			{
				yield return CoroutineUtils.WaitForSeconds.Get(0.5f);
			}
			yield return CoroutineUtils.WaitForSeconds.Get(1.0f);
			Debug.Log("Account deleted");
			Broadcaster.Instance.Broadcast(new SROptions.DebugDeleteCatapultAccountEvent());
			GlobalDebug.DeletePlayerData();
		}

		/// <summary>
		/// Player 0 is always a PlayerOneAutomatedClient, and players 1 to N-1 are secondary. Since
		/// the first call sets IsAutomatedClient, N comes from GetFakeClientsCount:
		/// "-fakeClientsCount 4" with none eliminated creates players 0 to 3.
		/// </summary>
		private void InitAutomatedClients()
		{
			InitPlayerOneAutomatedClient();
			for (int i = 1; i < NumberLocalPlayersToRequest(); i++)
			{
				InitSecondaryAutomatedClient(i);
			}
		}

		private void InitPlayerOneAutomatedClient() => InitAutomatedClient<PlayerOneAutomatedClient>(0);

		private void InitSecondaryAutomatedClient(int playerNumber) => InitAutomatedClient<SecondaryAutomatedClient>(playerNumber);

		private void InitAutomatedClient<TAutomatedClient>(int playerNumber)
			where TAutomatedClient : AutomatedClient
		{
			IsAutomatedClient = true;

			// Create the gameObject to be added to.
			var clientObject = new GameObject($"AUTOMATED CLIENT {playerNumber}");
			// The object is kept inactive while the component is added and given its number, so
			// its enable callbacks run only on reactivation, after SetPlayerNumber.
			clientObject.SetActive(false);

			// Add the generic type as a component and set it's prefs
			var automatedClient = clientObject.AddComponent<TAutomatedClient>();
			automatedClient.SetPlayerNumber(playerNumber);

			// Reactivate it so the component is onEnabled
			clientObject.SetActive(true);
		}

		private static FG_NetworkID _generateNetworkID()
		{
			// Get a new GUID
			var guid = Guid.NewGuid();

			// The id is the GUID's 32-bit hash code reinterpreted as unsigned, so negative hash
			// codes become large values.
			var guidHashCode = (uint)guid.GetHashCode();

			// Generate a new network ID
			return new FG_NetworkID(guidHashCode);
		}

		private void UploadToAzure(string title, bool useMarker)
		{
			// Automated clients never upload. Other clients add a date tag and upload under the
			// platform account name.
			if (!IsAutomatedClient)
			{
				_logTags.AddFormattedDateTag();
				AzureLoggingServices.UploadLogToAzure(ProcessRole.Client, PlayerProfile.PlatformAccountName, _logTags, title, useMarker);
			}
		}

		private void DebugInstantlyQualifySomeAutomatedClients(InstantlyQualifySomeAutomatedClients obj)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.InstantlyQualifyAutomatedClients);
		}

		private void DebugInstantlyQualifySomeRegularClients(InstantlyQualifySomeRegularClients evt)
		{
			DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.InstantlyQualifyRegularClients);
		}

		private void DebugInstantlyQualifyCurrentPlayer(InstantlyQualifyCurrentPlayer evt)
		{
			// Only sent while a round is in progress.
			if (_gameStateMachine.IsInState<StateGameInProgress>())
			{
				DevSendClientRequest(GameMessageClientRequestGeneric.RequestType.InstantlyQualifyCurrentPlayer);
			}
		}

		private void DebugSelectedBadgeChanged(SROptions.SelectedBadgeChangedEvent evt)
		{
			if (CMSLoader.Instance.CMSData.Badges != null)
			{
				foreach (var badge in CMSLoader.Instance.CMSData.Badges)
				{
					// Matches the badge whose numeric value equals the selected index and stores
					// its Id. With no match it stores InvalidBadge, and with no badge data it
					// changes nothing.
					if (badge.Value.Value == (long)evt.BadgeSelected)
					{
						SROptions.Current.BadgeSelectedString = badge.Value.Id;
						return;
					}
				}

				SROptions.Current.BadgeSelectedString = InvalidBadge;
			}
		}

		private void DebugProcessRaceCompletedRound(SROptions.ProcessRaceCompletedRoundEvent evt)
		{
			if (((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).Rounds != null)
			{
				if (evt.BadgeId.Equals(InvalidBadge))
				{
					GDbg.DebugLogWarning("[SRDebugger][Rounds] The ProcessCompletedRound command couldn't be resolved. The badge selected index is not valid");
					return;
				}

				Round round = null;
				if (((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).Rounds.TryGetValue(DebugTypeOfRound, out round))
				{
					// A negative percentage means the badge is absent from the round's bonus data.
					// Otherwise the score is sent with the CMS content version, and errors are
					// only logged.
					var score = round.Bonus.GetBadgePositionPercentage(evt.BadgeId);
					if (score >= 0)
					{
						var version = ((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).ContentVersion;
						CatapultServices.CatapultServices.Instance.EpisodeService.SendProcessCompletedRound(DebugTypeOfRound, score, version)
							.SubscribeWithOnError(
								HandleProcessCompletedRound
							);
					}
					else
					{
						GDbg.DebugLogWarning("[SRDebugger][Rounds] The ProcessCompletedRound command couldn't be resolved. The badgeId " + evt.BadgeId + " couldn'tbe found in the levels_round round_door_dash");
					}
				}
			}
		}

		private void HandleProcessCompletedRound(Exception error)
		{
			GDbg.DebugLogWarning($"[SRDebugger][CompletedRound] Error executing ProcessCompletedRound option: {error.Message}");
		}

		private void DebugSetConnectionQualityExtraPing(DebugSetConnectionQualityExtraPing evt)
		{
			FG_UnityInternetNetworkManager.DebugExtraPing = evt.ExtraPing;
		}

		private void DebugSetConnectionQualityExtraPktLoss(DebugSetConnectionQualityExtraPktLoss evt)
		{
			FG_UnityInternetNetworkManager.DebugExtraPktLoss = evt.ExtraPktLoss;
		}

		private void DebugToggleConnectionQualityShowLogs(DebugToggleConnectionQualityShowLogs evt)
		{
			// Each event flips the static flag.
			FG_UnityInternetNetworkManager.DebugShowConnectionQualityLogs = !FG_UnityInternetNetworkManager.DebugShowConnectionQualityLogs;
		}

		private void DebugFloodConnectionWithPings(DebugFloodNetworkConnection evt)
		{
			if (_networkManager != null)
			{
				// Sends all evt.amount messages in one call, and only when a network manager
				// exists.
				Debug.LogWarning($"FloodServerWithMessages DoS'ing server with {evt.amount} messages of type {evt.messageType}");
				DebugSendMessages(evt.amount, evt.messageType);
			}
		}

		private void DebugFluctuatedFloodingOfServer(DebugFluctuatedFloodNetworkConnection evt)
		{
			if (_networkManager != null)
			{
				Debug.LogWarning($"FluctuatedFloodingOfServer DoS'ing server with {evt.amount} messages of type {evt.messageType}, seperated by {evt.delay}");
				StartCoroutine(Countdown(evt));
			}
		}

		private void HandleSetServerDebugOptions(GameMessageSetDebugOptions message)
		{
			// The server pushes its debug options, and the client stores them globally.
			GlobalDebug._serverDebugOptions = message.ServerDebugOptions;
		}

		private void DevChangeServerDebugOptions(DebugChangeServerDebugOptions evt)
		{
			var options = evt.serverDebugOptions;
			var message = GameMessageFactory.AllocateMessage<GameMessageSetDebugOptions>();
			message.ServerDebugOptions = options;
			// Requires a network manager, as _networkManager is used without a null check.
			_networkManager.SendMessageToServer(message, FG_NetworkManager.DeliveryType.Reliable);
		}

		IEnumerator Countdown(DebugFluctuatedFloodNetworkConnection evt)
		{
			float msDelay = evt.delay / 1000f;
			var amount = evt.amount;
			while (amount > 0)
			{
				//wait till frame ends so we do not go over our deltaTime
				yield return CoroutineUtils.WaitForEndOfFrame;
				// Messages per frame are the frame time divided by the delay. Example: a 5 ms
				// delay and a 0.016 s frame send floor(3.2) = 3 messages, and amount drops by 3.
				var count = Mathf.FloorToInt(Time.deltaTime / msDelay);
				DebugSendMessages(count, evt.messageType);
				amount -= count;
			}
		}

		void DebugSendMessages(int count, GlobalDebug.EnumFloodMessageType msgType)
		{
			if (msgType == GlobalDebug.EnumFloodMessageType.FMT_ALL)
			{
				for (var i = 0; i < count; ++i)
				{
					// Random.Range with int bounds excludes the upper bound, so each message takes
					// one of the enum values 0 to 6.
					var type = (GlobalDebug.EnumFloodMessageType)UnityEngine.Random.Range(0, 7);
					DebugSendMessage(type);
				}
			}
			else
			{
				for (var i = 0; i < count; ++i)
				{
					DebugSendMessage(msgType);
				}
			}
		}

		void DebugSendMessage(GlobalDebug.EnumFloodMessageType msgType)
		{
			GameMessageBase msg;

			// Allocates an empty message of the chosen kind and sends it unreliably. An unknown
			// type logs an error and sends nothing.
			switch (msgType)
			{
				case GlobalDebug.EnumFloodMessageType.FMT_PING:
					msg = GameMessageFactory.AllocateMessage<GameMessagePing>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_REQUEST_GENERIC:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientRequestGeneric>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_CONNECT_CLIENT:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientConnectClient>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_SET_READY:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientSetReady>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_REQUEST_SPAWN_PLAYER:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientRequestSpawnPlayer>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_DISCONNECT_PLAYER:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientDisconnectPlayer>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_OBJECT_TRANSFORM:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientObjectTransform>();
					break;
				case GlobalDebug.EnumFloodMessageType.FMT_MOTORTASKS:
					msg = GameMessageFactory.AllocateMessage<GameMessageClientMotorTasks>();
					break;
				default:
					Debug.LogError($"[{nameof(GlobalGameStateClient)}].{nameof(DebugSendMessage)}, passed invalid {nameof(GlobalDebug.EnumFloodMessageType)} : {msgType}");
					return;
			}

			Debug.Assert(msg != null, $"[{nameof(GlobalGameStateClient)}].{nameof(DebugSendMessage)}, variable `msg` is null and has not been assigned a value");

			_networkManager.SendMessageToServer(msg, FG_NetworkManager.DeliveryType.Unreliable);
		}

		public void HandleEndRound(GameMessageServerEndRound msg)
		{
			if (IsAutomatedClient)
			{
				// Automated clients count every entry not in the Alive state, so two eliminations
				// in each of two rounds add 4 in total. GetFakeClientsCount later subtracts that
				// total.
				for (int i = 0; i < msg.progressStatePerPlayer.Count; i++)
				{
					if (msg.progressStatePerPlayer[i].progressState != PlayerProgressState.Alive)
					{
						_eliminatedFakeClientsCount++;
					}
				}
			}
			// Continuing the episode arms the next-round connect timer; any other progress status
			// returns to the menu when the round ends.
			if (msg.episodeProgress == EpisodeProgressStatus.ContinueToNextRoundInCurrentEpisode)
			{
				_endOfRoundFlowOrchestrator.SetWaitingForNextRoundConnectTime();
			}
			else
			{
				_endOfRoundFlowOrchestrator.ReturnToMenuAtRoundEnd();
			}
		}

		public void StoreServiceDataSnapshot()
		{
			Debug.Log($"[{nameof(GlobalGameStateClient)}] Storing service data snapshot");
			// Replaces any earlier snapshot; ClearServiceDataSnapshot sets it back to null.
			ServiceDataSnapshot = BrisaRa.ServiceDataSnapshot.CreateSnapshot();
		}

		public void ClearServiceDataSnapshot()
		{
			Debug.Log($"[{nameof(GlobalGameStateClient)}] Clearing service data snapshot");
			ServiceDataSnapshot = null;
		}

		public void SetPlatformManagerOnVictoryScreenFlag(PlatformManager.OnGetCharacterCullingModeCalled evt)
		{
			if(_gameStateMachine == null)
			{
				return;
			}

			// Answers PlatformManager's query by setting its flag from the current state. Before
			// the state machine exists the flag is left untouched.
			var isOnVictoryScreen = (_gameStateMachine.CurrentState as StateVictoryScreen) != null;
			Singleton<PlatformManager>.Instance.IsOnVictoryScreen = isOnVictoryScreen;
		}

		private int GetFakeClientsCount()
		{
			if (!CommandLineUtils.TryGetCommandLineValueInt("-fakeClientsCount", out var outInt))
			{
				outInt = 1;
			}

			if (outInt > 1)
			{
				_IsUsingInstancedAutomatedClients = true;
			}

			// Defaults to 1 without the argument, and 0 also means 1. Otherwise eliminated clients
			// are subtracted: "-fakeClientsCount 8" with 3 eliminated gives 5.
			return outInt == 0 ? 1 : outInt - _eliminatedFakeClientsCount;
		}
	}
}
