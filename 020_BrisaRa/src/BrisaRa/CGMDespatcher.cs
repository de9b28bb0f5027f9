/*
 * Routes each incoming server game message to client code. Every process overload takes one
 * message type, may assert or log, and raises the matching static event, so the network layer only
 * passes the received message and subscribers attach to these events. All state is static and
 * shared across the client, so a subscriber stays attached across rounds until it unsubscribes. A
 * few messages also act directly: the initial connect sends a login request, game options
 * overwrite NetworkGameData.currentGameOptions_, end round calls GlobalGameStateClient before
 * notifying listeners, and a timescale debug instruction writes Time.timeScale. Generic server
 * events are decoded by type into typed events and then passed to every handler in
 * m_onMessageGeneric.
 */
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.RPC;
using FG.Common.Messages;
using FG.Common.Network;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;

using UnityEngine;

namespace BrisaRa
{
	/// <summary>
	/// Being static, there is one set of subscriber lists for the whole process; an event holds a
	/// reference to each subscriber's delegate target until it is removed with -=.
	/// </summary>
	public static class CGMDespatcher
	{
		public delegate void HandleDisconnection();
		/// <summary>
		/// Raised only from disconnect().
		/// </summary>
		public static event HandleDisconnection m_onDisconnection;
		
		public delegate void HandleGameServerConnectedClientResponse(FG.Common.GameMessageServerConnectedClient msg);
		public static event HandleGameServerConnectedClientResponse m_onGameServerConnectedClient;

		public delegate void HandleGameMessageServerObjectTransformResponse(FG.Common.MIVAREXNetTransformSnapshot snapshot);
		/// <summary>
		/// Fed by both the single-object and the compact transform messages, so subscribers get one
		/// call per snapshot without knowing which message carried it.
		/// </summary>
		public static event HandleGameMessageServerObjectTransformResponse m_onGameServerObjectTransform;

		public static event Action<GameMessageServerReadyRoundResponse> HandleReadyRoundResponse;
		public static event Action HandleStartLoadingLevel;
		public static event Action<GameMessagePong> HandlePongMessage;
		public static event Action<GameMessageSetDebugOptions> OnSetServerDebugOptions;
		public static event Action<GameMessageServerSpawnObject> OnGameServerSpawnNetObject;
		public static event Action<GameMessageServerUnspawnObject> OnGameServerUnspawnNetObject;
		public static event Action OnQueuedObjectsSpawned;
		public static event Action OnAllPlayersSpawned;
		public static event Action OnStartIntroCameras;
		public static event Action<int, int> OnTeamScoreUpdated;
		public static event Action<MIVAREXNetID, int> OnSoloScoreUpdated;
		public static event Action<EnumDisconnectReasonForced> OnForceClientDisconnect;
		public static event Action<FG.Common.GameMessageServerStartGame> m_onGameServerStartGame;
		public static event Action<bool> HandleServerPhysicsPause;
		public static event Action<int, float> HandleServerPhysicsStep;
		public static event Action<bool> HandleServerClockPause;
		public static event Action<float> HandleServerGameTimeSynchronise;
		public static event Action<float> HandleServerGameTimeAddOvertime;
		public static event Action<MIVAREXNetID, int> OnTeamChanged;
		public static event Action<string> OnAutomationProfileStats;
		public static event Action<string> OnAutomationLevelLoadingStats;
		public static event Action<RMIIdentifier, int, object[]> HandleRMIOnObject;
		public static event Action<string> HandleServerEndingRound;
		public static event Action<int, int> HandleRequiredQualificationProgressUpdate;
		public static event Action<ServerErrorMessageData> HandleServerErrorMessage;

		public delegate void HandleGameServerEndRound(FG.Common.GameMessageServerEndRound msg);
		public static event HandleGameServerEndRound m_onGameServerEndRound;

		public delegate void HandleObjectiveAchieved(FG.Common.GameMessageServerPlayerProgress progressMessage);
		public static event HandleObjectiveAchieved m_onGameServerPlayerProgress;

		public delegate void HandleQualificationProgressUpdated(FG.Common.GameMessageServerQualificationProgressUpdated progressMessage);
		public static event HandleQualificationProgressUpdated m_onGameServerQualificationProgressUpdated;
		
		public delegate void HandleRoundResults(FG.Common.GameMessageServerRoundResults msg);
		public static event HandleRoundResults m_onGameServerRoundResults;

		public static event Action<FG.Common.RPC.GameMessageServerExecuteRPC> OnGameMessageServerExecuteRPC;

		public delegate void HandleServerTagPlayer(FG.Common.GameMessageServerTagPlayer msg);
		public static event HandleServerTagPlayer m_onGameServerTagPlayer;

		public delegate void HandleServerUntagPlayer(FG.Common.GameMessageServerUntagPlayer msg);
		public static event HandleServerUntagPlayer m_onGameServerUntagPlayer;
		
		public delegate void HandleServerEnableTagAccessory(GameMessageServerEnableTagAccessory msg);
		public static event HandleServerEnableTagAccessory m_onGameServerEnableTagAccessory;

		public delegate void HandleServerTeamDynamicScoreTargetsSet(FG.Common.GameMessageServerTeamDynamicScoreTargetsSet msg);
		public static event HandleServerTeamDynamicScoreTargetsSet m_onGameServerTeamDynamicScoreTargetsSet;
		
		public delegate void HandleNetworkGameDataChanged(FG.Common.NetworkGameOptions opts);
		public static event HandleNetworkGameDataChanged m_onNetworkGameDataChanged;

		public delegate void HandleServerMotorTasks(FG.Common.GameMessageServerMotorTasks msg);
		public static event HandleServerMotorTasks m_onGameServerMotorTasks;

		public delegate void HandleServerMotorAgentState(FG.Common.GameMessageServerMotorAgentState msg);
		public static event HandleServerMotorAgentState _onGameServerMotorAgentState;

		public delegate void HandleEACServerMessage(FG.Common.GameMessageEACServer msg);
		public static event HandleEACServerMessage m_onGameServerEACMessage;

		public static event Action<JumbotronDisplayNetworkData> HandleJumbotronUpdate;

		public static event Action<int> StartSubRound;

		public static event Action<ShowLocalUIOverlayMessageEvent> HandleUIOverlayMessage;

		public static event Action<UICountdownMessageNetworkData> HandleUICountdownMessage;

		public static event Action<GameMessageServerUpdateSpectateCounter> HandleUpdateSpectateCounter;

		public static event Action<SquadsLevelMessageEvent> HandleSquadsLevelMessage;

		public static event Action<GameMessageServerTimeAttackRegistered> OnTimeAttackTimeRegistered;

		/// <summary>
		/// Receives every message passed to processGeneric and, after the typed dispatch, every
		/// GameMessageServerEventGeneric. Entries are called in list order.
		/// </summary>
		public static List<IGenericHandler> m_onMessageGeneric = new List<IGenericHandler>(1);

		/// <summary>
		/// Raises m_onDisconnection if anything is subscribed; otherwise does nothing.
		/// </summary>
		public static void disconnect()
		{
			if (m_onDisconnection != null)
			{
				m_onDisconnection();
			}
		}

		/// <summary>
		/// Answers the server's first message by sending a login request with the server key it
		/// carried; no event is raised.
		/// </summary>
		public static void process(FG.Common.GameMessageServerConnectInitial msg)
		{
			// And reply
			MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SendLoginRequest(msg.ServerKey);
		}

		public static void process(FG.Common.GameMessageServerConnectedClient msg)
		{
			Debug.Log("Client Received Client Connected playerIDs: " + msg.PlayerIds + " Response:" + msg.ResponseCode);
			if (!string.IsNullOrEmpty(msg.ClientRemoteAddress))
				Debug.LogFormat("[UserInfo] Client remote address: {0}", msg.ClientRemoteAddress);
			
			// The assert only reports a missing subscriber; the null-conditional invoke below
			// still tolerates none, in which case the message is dropped after logging.
			GDbg.assert(m_onGameServerConnectedClient != null);
			
			m_onGameServerConnectedClient?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessageServerGameDataOptions msg, FG.Common.GameConnection sender)
		{
			// The options are stored globally before notifying, so subscribers and any later
			// reader of currentGameOptions_ see the same new value.
			FG.Common.NetworkGameData.currentGameOptions_ = msg._gameOptions;
			GDbg.DebugLog($"Received NetworkGameOptions from {sender.RemoteAddress}: {NetworkGameData.currentGameOptions_}");

			if (m_onNetworkGameDataChanged != null)
			{
				m_onNetworkGameDataChanged(NetworkGameData.currentGameOptions_);
			}
			// Only RoundIndex 1 records the analytics flow step; any other index, such as 2,
			// records nothing.
			if (msg._gameOptions.RoundIndex == 1)
			{
				AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "all_players_connected", "loading_screen");
			}
		}

		public static void process(FG.Common.GameMessageServerStartLoadingLevel msg)
		{
			Debug.Log("GameMessageServerStartLoadingLevel received");
			HandleStartLoadingLevel?.Invoke();
		}

		public static void process(FG.Common.GameMessageServerReadyRoundResponse msg)
		{
			Debug.Log("GameMessageServerReadyRoundResponse received");
			HandleReadyRoundResponse?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessagePong msg)
		{
			HandlePongMessage?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessageSetDebugOptions msg)
		{
			OnSetServerDebugOptions?.Invoke(msg);
		}

		public static void process( FG.Common.GameMessageServerSpawnObject msg )
		{
			GDbg.assert( msg != null );
			// A spawn or unspawn is expected to name a valid net id; subscribers receive the whole
			// message.
			GDbg.assert( msg.NetId.IsValid() );
			
			OnGameServerSpawnNetObject?.Invoke(msg);
		}
		
		public static void process( FG.Common.GameMessageServerUnspawnObject msg )
		{
			GDbg.assert( msg != null );
			GDbg.assert( msg.m_netID.IsValid() );
			
			OnGameServerUnspawnNetObject?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessageServerObjectTransform msg)
		{
			GDbg.assert(msg != null);

			GDbg.assert(msg.Snapshot._netID.IsValid());

			m_onGameServerObjectTransform?.Invoke(msg.Snapshot);
		}
		
		public static void process(FG.Common.GameMessageServerStartGame msg)
		{
			GDbg.assert(msg != null);

			// Start game is expected only after some client state has subscribed; the LogError
			// records the missing-handler case next to the assert, and the message is then dropped
			// because nothing is invoked.
			GDbg.assert(m_onGameServerStartGame != null, "Expected to have a handler for Start Game! Wrong client game state?");
			if (m_onGameServerStartGame == null)
				Debug.LogError("[CGMDespatcher] StartGame came in before we assigned a handler for it.  Wrong client game state?");

			m_onGameServerStartGame?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessageServerEndRound msg)
		{
			Debug.Log("GameMessageServerEndRound received");

			GDbg.assert(msg != null);

			GDbg.assert(m_onGameServerEndRound != null, "Expected to have a handler for EndRound!");
			if (m_onGameServerEndRound == null)
				Debug.LogError("[CGMDespatcher] EndRound message came in before we assigned a handler for it");
			
			// GlobalGameStateClient handles the end round first and unconditionally, so its state
			// changes even with no subscriber and before any subscriber runs.
			MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.HandleEndRound(msg);

			m_onGameServerEndRound?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessageServerObjectTransformCompact msg)
		{
			GDbg.assert(msg != null);
			// At least one entry is expected, and only entry 0's net id is checked; later entries
			// are passed on as they are.
			GDbg.assert(msg.ValidObjectTransforms > 0);

			GDbg.assert(msg[0]._netID.IsValid());
			
			// Only the first ValidObjectTransforms entries are dispatched, one event call each;
			// with a count of 3, indexes 0, 1 and 2 are raised in that order.
			for (int i = 0; i < msg.ValidObjectTransforms; ++i)
			{
				m_onGameServerObjectTransform?.Invoke(msg[i]);
			}
		}

		public static void process(FG.Common.GameMessageServerPlayerProgress msg)
		{
			GDbg.assert(msg != null);

			GDbg.assert(m_onGameServerPlayerProgress != null, "Expected to have a handler for Player Progress Message");
			
			m_onGameServerPlayerProgress?.Invoke(msg);
		}

		public static void process(FG.Common.GameMessageServerRoundResults msg)
		{
			Debug.Log("GameMessageServerRoundResults received");

			GDbg.assert(msg != null);
			
			m_onGameServerRoundResults?.Invoke(msg);
		}

		public static void process(GameMessageServerQualificationProgressUpdated msg)
		{
			GDbg.assert(msg != null);

			m_onGameServerQualificationProgressUpdated?.Invoke(msg);
		}
		
		public static void process(GameMessageServerTeamDynamicScoreTargetsSet msg)
		{
			GDbg.assert(msg != null);

			m_onGameServerTeamDynamicScoreTargetsSet?.Invoke(msg);
		}

		public static void process(GameMessageServerTagPlayer msg)
		{
			GDbg.assert(msg != null);

			GDbg.assert(m_onGameServerTagPlayer != null, "Expected to have a handler for Tag Player!");

			// Same effect as a null-conditional invoke: without a subscriber the message is
			// dropped after the assert.
			if (m_onGameServerTagPlayer != null)
			{
				m_onGameServerTagPlayer(msg);
			}
		}

		public static void process(GameMessageServerUntagPlayer msg)
		{
			GDbg.assert(msg != null);

			GDbg.assert(m_onGameServerUntagPlayer != null, "Expected to have a handler for Untag Player!");

			if (m_onGameServerUntagPlayer != null)
			{
				m_onGameServerUntagPlayer(msg);
			}
		}

		public static void process(GameMessageServerEnableTagAccessory msg)
		{
			GDbg.assert(msg != null);

			GDbg.assert(m_onGameServerEnableTagAccessory != null, "Expected to have a handler for Untag Player!");

			m_onGameServerEnableTagAccessory?.Invoke(msg);
		}

		public static void process(FG.Common.RPC.GameMessageServerExecuteRPC msg)
		{
			// No assert here, so whatever msg is passed reaches the subscribers unchanged.
			OnGameMessageServerExecuteRPC?.Invoke(msg);
		}

		public static void process(GameMessageServerMotorTasks msg)
		{
			GDbg.assert(msg != null);

			GDbg.assert(m_onGameServerMotorTasks != null, "Expected to have a handler for MotorTasks message!");

			if (m_onGameServerMotorTasks != null)
			{
				m_onGameServerMotorTasks(msg);
			}
		}

		public static void process(GameMessageServerMotorAgentState msg)
		{
			GDbg.assert(msg != null);

			_onGameServerMotorAgentState?.Invoke(msg);
		}

		public static void process( GameMessageEACServer msg )
		{
			GDbg.assert(msg != null);

			m_onGameServerEACMessage?.Invoke(msg);
		}
		
		public static void process(GameMessageServerTimeAttackRegistered msg)
		{
			GDbg.assert(msg != null);

			OnTimeAttackTimeRegistered?.Invoke(msg);
		}

		public static void process(GameMessageServerUpdateSpectateCounter msg)
		{
			GDbg.assert(msg != null);

			HandleUpdateSpectateCounter?.Invoke(msg);
		}

		/// <summary>
		/// Fans any GameMessageBase subtype out to every registered generic handler, keeping T so
		/// HandleMessage&lt;T&gt; sees the concrete type. The list is walked with foreach, so a
		/// handler that adds or removes generic handlers during the call makes List throw
		/// InvalidOperationException.
		/// </summary>
		public static void processGeneric<T>( T msg ) where T : FG.Common.GameMessageBase
		{
			GDbg.assert(msg != null);
			GDbg.assert(m_onMessageGeneric != null && m_onMessageGeneric.Count > 0, "Expected to have a generic message handler");

			foreach (IGenericHandler handler in m_onMessageGeneric)
			{
				handler.HandleMessage(msg);
			}
		}
	
		public static void process( FG.Common.GameMessageServerDebugInstruction msg )
		{
			Debug.Log("Received GameMessageServerDebugInstruction: " + msg);

			// Only four instructions are acted on; any other value is logged above and otherwise
			// ignored, as the switch has no default.
			switch (msg._instruction)
			{
				case FG.Common.GameMessageServerDebugInstruction.Instruction.PAUSE_PHYSICS:
					HandleServerPhysicsPause?.Invoke(msg._bParam1);
					break;
				case FG.Common.GameMessageServerDebugInstruction.Instruction.STEP_PHYSICS:
					HandleServerPhysicsStep?.Invoke(msg._iParam1, msg._fParam1);
					break;
				case FG.Common.GameMessageServerDebugInstruction.Instruction.SET_TIMESCALE:
					// Writes Unity's global Time.timeScale directly instead of raising an event,
					// so all scaled time on this client changes; 0.5 runs it at half speed.
					Time.timeScale = msg._fParam1;
					break;
				case FG.Common.GameMessageServerDebugInstruction.Instruction.PAUSE_GAME_TIMER:
					HandleServerClockPause?.Invoke(msg._bParam1);
					break;
			}
		}

		public static void process(GameMessageServerAutomationProfileStats msg)
		{
			Debug.Log("Received GameMessageServerAutomationProfileStats: " + msg);
			// Only the JSON payload is forwarded, not the message itself.
			OnAutomationProfileStats?.Invoke(msg.JsonMessage);
		}

		public static void process(GameMessageServerAutomationLevelLoadingStats msg)
		{
			Debug.Log("Received GameMessageServerAutomationLevelLoadingStats: " + msg);
			OnAutomationLevelLoadingStats?.Invoke(msg.JsonMessage);
		}

		public static void process(GameMessageServerEventGeneric msg)
		{
			// Each event type reads its own fields from msg.Data, so the same field means
			// different things per case: TeamScoreUpdate passes IntParam1 and IntParam2, while
			// SoloScoreUpdate pairs the net id with IntParam2.
			switch (msg.Type)
			{
				// NullEvent raises nothing and logs no warning, but still reaches the generic
				// handlers after the switch.
				case GameMessageServerEventGeneric.EventType.NullEvent: break;
				case GameMessageServerEventGeneric.EventType.GameTimeSynchronisation:
					HandleServerGameTimeSynchronise?.Invoke(msg.Data.FloatParam1);
					break;
				case GameMessageServerEventGeneric.EventType.GameTimeAddOvertime:
					HandleServerGameTimeAddOvertime?.Invoke(msg.Data.FloatParam1);
					break;
				case GameMessageServerEventGeneric.EventType.TeamChanged:
					OnTeamChanged?.Invoke(msg.Data.MivarexNetId, msg.Data.IntParam1);
					break;
				case GameMessageServerEventGeneric.EventType.QueuedObjectsSpawned:
					OnQueuedObjectsSpawned?.Invoke();
					break;
				case GameMessageServerEventGeneric.EventType.AllPlayersSpawned:
					OnAllPlayersSpawned?.Invoke();
					break;
				case GameMessageServerEventGeneric.EventType.StartIntroCameras:
					OnStartIntroCameras?.Invoke();
					break;
				case GameMessageServerEventGeneric.EventType.TeamScoreUpdate:
					OnTeamScoreUpdated?.Invoke(msg.Data.IntParam1, msg.Data.IntParam2);
					break;
				case GameMessageServerEventGeneric.EventType.SoloScoreUpdate:
					OnSoloScoreUpdated?.Invoke(msg.Data.MivarexNetId, msg.Data.IntParam2);
					break;
				case GameMessageServerEventGeneric.EventType.ForceClientDisconnect:
					// IntParam1 is cut to its low byte before becoming the enum, so 257 gives the
					// reason whose value is 1.
					OnForceClientDisconnect?.Invoke((EnumDisconnectReasonForced)(int)(byte)msg.Data.IntParam1);
					break;
				case GameMessageServerEventGeneric.EventType.InvokeRMIOnObject:
					// IntParam1 is reinterpreted as uint for the identifier in the default
					// unchecked context, so -1 becomes 4294967295; IntParam2 and the object array
					// are passed on as they are.
					HandleRMIOnObject?.Invoke(new RMIIdentifier((uint)msg.Data.IntParam1), msg.Data.IntParam2, (object[])msg.Data.ObjectArray);
					break;
				case GameMessageServerEventGeneric.EventType.ServerEndingRound:
					HandleServerEndingRound?.Invoke(msg.Data.StrParam1);
					break;
				case GameMessageServerEventGeneric.EventType.RequiredQualifierCountUpdate:
					HandleRequiredQualificationProgressUpdate?.Invoke(msg.Data.IntParam1, msg.Data.IntParam2);
					break;
				case GameMessageServerEventGeneric.EventType.JumbotronDisplay:
					// These cases wrap the whole message, so each wrapper's constructor decides
					// which fields are read.
					HandleJumbotronUpdate?.Invoke(new JumbotronDisplayNetworkData(msg));
					break;
				case GameMessageServerEventGeneric.EventType.StartSubRound:
					StartSubRound?.Invoke(msg.Data.IntParam1);
					break;
				case GameMessageServerEventGeneric.EventType.UIOverlayAlertMessage:
					HandleUIOverlayMessage?.Invoke(new ShowLocalUIOverlayMessageEvent(msg));
					break;
				case GameMessageServerEventGeneric.EventType.UICountdownMessage:
					HandleUICountdownMessage?.Invoke(new UICountdownMessageNetworkData(msg));
					break;
				case GameMessageServerEventGeneric.EventType.SquadsLevelMessage:
					HandleSquadsLevelMessage?.Invoke(new SquadsLevelMessageEvent(msg));
					break;
				case GameMessageServerEventGeneric.EventType.DevToggleTimerPauseOn:
					// Only IntParam1 equal to 1 gives true; any other value, including 2, gives
					// false.
					DevToggleRoundTimerPause_Received?.Invoke(msg.Data.IntParam1 == 1);
					break;
				case GameMessageServerEventGeneric.EventType.ServerErrorMessage:
					HandleServerErrorMessage?.Invoke(new ServerErrorMessageData(msg));
					break;
				default:
					// Unknown types are only warned about here; they are still forwarded to
					// generic handlers below.
					Debug.LogWarningFormat("Unhandled generic event with type={0}", msg.Type);
					break;
			}

			// Runs for every event type after the typed dispatch and skips null entries, so typed
			// subscribers see an event before generic handlers do.
			foreach (IGenericHandler handler in m_onMessageGeneric)
			{
				if (handler != null)
					handler.HandleMessage(msg);
			}
		}

		public static event Action<bool> DevToggleRoundTimerPause_Received;

		/// <summary>
		/// Lets one listener receive any GameMessageBase subtype through a single generic method
		/// instead of one overload per message type.
		/// </summary>
		public interface IGenericHandler
		{
			void HandleMessage<T>(T msg) where T : GameMessageBase;
		}
	} // End - CGMDespatcher
} // End - Namespace
