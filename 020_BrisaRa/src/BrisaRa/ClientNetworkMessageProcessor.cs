/*
 * Routes each game message a client connection receives to its handler, and reports disconnections
 * to a callback. processMessage switches on the message's type tag, casts the message to the class
 * for that tag, and passes it to the matching CGMDespatcher method. handleDisconnection ignores
 * both of its arguments and calls the callback supplied at construction. Message types with no
 * case here are logged as errors, trip a debug assert and are then dropped.
 */
using FG.Common;
using FG.Common.Messages;
using FG.Common.RPC;
using MIVAREX.Utility;
using UnityEngine;


namespace BrisaRa
{
  public class ClientNetworkMessageProcessor : INetworkMessageProcessor
  {
    /// <summary>
    /// The callback is invoked without a null check, so the constructor needs a non-null delegate
    /// or handleDisconnection will throw.
    /// </summary>
    System.Action _disconnectionCallback;

    public ClientNetworkMessageProcessor(System.Action disconnectionCallback)
    {
      _disconnectionCallback = disconnectionCallback;
    }

    /// <summary>
    /// Both parameters are ignored, so a disconnect with an internal error is handled the same as a
    /// normal one.
    /// </summary>
    public void handleDisconnection(GameConnection netConn, bool hasInternalError)
    {
      _disconnectionCallback();
    }

    public void processMessage(GameConnection sender, GameMessageBase msg)
    {
      // The assert states the precondition that msg is non-null; the switch dereferences it
      // straight away.
      GDbg.assert(msg != null);
      // Each case casts with "as", so a message whose class did not match its type tag would reach
      // the handler as null; every case relies on the tag and the class agreeing.
      switch (msg.getGameMessageType())
      {
        case EnumGameMessageType.GMT_PONG:
          CGMDespatcher.process(msg as GameMessagePong);
          break;
        case EnumGameMessageType.GMT_SET_DEBUG_OPTIONS:
          CGMDespatcher.process(msg as GameMessageSetDebugOptions);
          break;
        case EnumGameMessageType.GMT_SERVER_EVENT_GENERIC:
          CGMDespatcher.process(msg as GameMessageServerEventGeneric);
          break;
        case EnumGameMessageType.GMT_SERVER_CONNECT_INITIAL:
          CGMDespatcher.process(msg as GameMessageServerConnectInitial);
          break;
        case EnumGameMessageType.GMT_SERVER_CONNECTED_CLIENT:
          CGMDespatcher.process(msg as GameMessageServerConnectedClient);
          break;
        case EnumGameMessageType.GMT_SERVER_GAME_DATA_OPTIONS:
          // This is the only case that also passes the sender, so that handler can tell which
          // connection delivered the options.
          CGMDespatcher.process(msg as GameMessageServerGameDataOptions, sender);
          break;
        case EnumGameMessageType.GMT_SERVER_START_LOADING_LEVEL:
          CGMDespatcher.process(msg as GameMessageServerStartLoadingLevel);
          break;
        case EnumGameMessageType.GMT_SERVER_READY_ROUND_RESPONSE:
          CGMDespatcher.process(msg as GameMessageServerReadyRoundResponse);
          break;
        case EnumGameMessageType.GMT_SERVER_SPAWN_OBJECT:
          CGMDespatcher.process(msg as GameMessageServerSpawnObject);
          break;
        case EnumGameMessageType.GMT_SERVER_UNSPAWN_OBJECT:
          CGMDespatcher.process(msg as GameMessageServerUnspawnObject);
          break;
        case EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM:
          CGMDespatcher.process(msg as GameMessageServerObjectTransform);
          break;
        case EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM_COMPACT:
          CGMDespatcher.process(msg as GameMessageServerObjectTransformCompact);
          break;
        case EnumGameMessageType.GMT_SERVER_START_GAME:
          CGMDespatcher.process(msg as GameMessageServerStartGame);
          break;
        case EnumGameMessageType.GMT_SERVER_END_ROUND:
          CGMDespatcher.process(msg as GameMessageServerEndRound);
          break;
        case EnumGameMessageType.GMT_SERVER_PLAYER_PROGRESS:
          CGMDespatcher.process(msg as GameMessageServerPlayerProgress);
          break;
        case EnumGameMessageType.GMT_SERVER_ROUND_RESULTS:
          CGMDespatcher.process(msg as GameMessageServerRoundResults);
          break;
        case EnumGameMessageType.GMT_SERVER_QUALIFICATION_PROGRESS_UPDATED:
          CGMDespatcher.process(msg as GameMessageServerQualificationProgressUpdated);
          break;
        case EnumGameMessageType.GMT_SERVER_TEAM_DYNAMIC_SCORE_TARGETS_SET:
          CGMDespatcher.process(msg as GameMessageServerTeamDynamicScoreTargetsSet);
          break;
        case EnumGameMessageType.GMT_SERVER_TAG_PLAYER:
          CGMDespatcher.process(msg as GameMessageServerTagPlayer);
          break;
        case EnumGameMessageType.GMT_SERVER_UNTAG_PLAYER:
          CGMDespatcher.process(msg as GameMessageServerUntagPlayer);
          break;
        case EnumGameMessageType.GMT_SERVER_ENABLE_TAG_ACCESSORY:
          CGMDespatcher.process(msg as GameMessageServerEnableTagAccessory);
          break;
        case EnumGameMessageType.GMT_SERVER_EXECUTE_RPC:
          CGMDespatcher.process(msg as GameMessageServerExecuteRPC);
          break;
        case EnumGameMessageType.GMT_SERVER_DEBUG_INSTRUCTION:
          CGMDespatcher.process(msg as GameMessageServerDebugInstruction);
          break;
        case EnumGameMessageType.GMT_SERVER_AUTOMATION_PROFILE_STATS:
          CGMDespatcher.process(msg as GameMessageServerAutomationProfileStats);
          break;
        case EnumGameMessageType.GMT_SERVER_AUTOMATION_LEVEL_LOADING_STATS:
          CGMDespatcher.process(msg as GameMessageServerAutomationLevelLoadingStats);
          break;
        case EnumGameMessageType.GMT_SERVER_MINESWEEPER_UPDATE:
          // These two message types go through processGeneric rather than a type-specific process
          // overload.
          CGMDespatcher.processGeneric(msg as GameMessageServerMinesweeperUpdate);
          break;
        case EnumGameMessageType.GMT_SERVER_SCHEDULE_EXPLOSION:
          CGMDespatcher.processGeneric(msg as GameMessageServerScheduleExplosion);
          break;
        case EnumGameMessageType.GMT_SERVER_MOTORTASKS:
          CGMDespatcher.process(msg as GameMessageServerMotorTasks);
          break;
        case EnumGameMessageType.GMT_SERVER_MOTORAGENT_STATE:
          CGMDespatcher.process(msg as GameMessageServerMotorAgentState);
          break;
        case EnumGameMessageType.GMT_SERVER_EAC_MESSAGE:
          CGMDespatcher.process(msg as GameMessageEACServer);
          break;
        case EnumGameMessageType.GMT_SERVER_TIMEATTACK_REGISTERED:
          CGMDespatcher.process(msg as GameMessageServerTimeAttackRegistered);
          break;
        case EnumGameMessageType.GMT_SERVER_UPDATE_SPECTATE_COUNTER:
          CGMDespatcher.process(msg as GameMessageServerUpdateSpectateCounter);
          break;
        // Any type not listed above, including an enum member added later without a case here, is
        // logged with its type, asserted against and otherwise ignored.
        default:
          Debug.LogError("ClientNetworkMessageProcessor Unhandled message type: " + msg.getGameMessageType());
          GDbg.assert(false);
          break;
      }
    }
  }
}
