using FG.Common;
using FG.Common.Messages;
using FG.Common.RPC;
using MIVAREX.Utility;
using UnityEngine;


namespace BrisaRa
{
  /// <summary>
  /// Routes each message from the game server connection to its CGMDespatcher handler, choosing the
  /// handler by the message's declared type.
  /// </summary>
  public class ClientNetworkMessageProcessor : INetworkMessageProcessor
  {
    /// <summary>
    /// Called on every disconnection, whatever the connection or error flag, so the owner decides
    /// how to react.
    /// </summary>
    System.Action _disconnectionCallback;

    public ClientNetworkMessageProcessor(System.Action disconnectionCallback)
    {
      _disconnectionCallback = disconnectionCallback;
    }

    public void handleDisconnection(GameConnection netConn, bool hasInternalError)
    {
      // The connection and the internal error flag are ignored here; the callback gets no
      // arguments, so it cannot tell these cases apart.
      _disconnectionCallback();
    }

    public void processMessage(GameConnection sender, GameMessageBase msg)
    {
      // The switch below calls a method on msg, so a null message would throw before any handler
      // runs.
      GDbg.assert(msg != null);
      // The "as" casts give null if a message's declared type and its class disagree, so each
      // handler may be passed null.
      switch (msg.getGameMessageType())
      {
        case EnumGameMessageType.Pong:
          CGMDespatcher.process(msg as GameMessagePong);
          break;
        case EnumGameMessageType.SetDebugOptions:
          CGMDespatcher.process(msg as GameMessageSetDebugOptions);
          break;
        case EnumGameMessageType.ServerEventGeneric:
          CGMDespatcher.process(msg as GameMessageServerEventGeneric);
          break;
        case EnumGameMessageType.ServerConnectInitial:
          CGMDespatcher.process(msg as GameMessageServerConnectInitial);
          break;
        case EnumGameMessageType.ServerConnectedClient:
          CGMDespatcher.process(msg as GameMessageServerConnectedClient);
          break;
        case EnumGameMessageType.ServerGameDataOptions:
          // This is the only handler that also gets the sending connection.
          CGMDespatcher.process(msg as GameMessageServerGameDataOptions, sender);
          break;
        case EnumGameMessageType.ServerStartLoadingLevel:
          CGMDespatcher.process(msg as GameMessageServerStartLoadingLevel);
          break;
        case EnumGameMessageType.ServerReadyRoundResponse:
          CGMDespatcher.process(msg as GameMessageServerReadyRoundResponse);
          break;
        case EnumGameMessageType.ServerSpawnObject:
          CGMDespatcher.process(msg as GameMessageServerSpawnObject);
          break;
        case EnumGameMessageType.ServerUnspawnObject:
          CGMDespatcher.process(msg as GameMessageServerUnspawnObject);
          break;
        case EnumGameMessageType.ServerObjectTransform:
          CGMDespatcher.process(msg as GameMessageServerObjectTransform);
          break;
        case EnumGameMessageType.ServerObjectTransformCompact:
          CGMDespatcher.process(msg as GameMessageServerObjectTransformCompact);
          break;
        case EnumGameMessageType.ServerStartGame:
          CGMDespatcher.process(msg as GameMessageServerStartGame);
          break;
        case EnumGameMessageType.ServerEndRound:
          CGMDespatcher.process(msg as GameMessageServerEndRound);
          break;
        case EnumGameMessageType.ServerPlayerProgress:
          CGMDespatcher.process(msg as GameMessageServerPlayerProgress);
          break;
        case EnumGameMessageType.ServerRoundResults:
          CGMDespatcher.process(msg as GameMessageServerRoundResults);
          break;
        case EnumGameMessageType.ServerQualificationProgressUpdated:
          CGMDespatcher.process(msg as GameMessageServerQualificationProgressUpdated);
          break;
        case EnumGameMessageType.ServerTeamDynamicScoreTargetsSet:
          CGMDespatcher.process(msg as GameMessageServerTeamDynamicScoreTargetsSet);
          break;
        case EnumGameMessageType.ServerTagPlayer:
          CGMDespatcher.process(msg as GameMessageServerTagPlayer);
          break;
        case EnumGameMessageType.ServerUntagPlayer:
          CGMDespatcher.process(msg as GameMessageServerUntagPlayer);
          break;
        case EnumGameMessageType.ServerEnableTagAccessory:
          CGMDespatcher.process(msg as GameMessageServerEnableTagAccessory);
          break;
        case EnumGameMessageType.ServerExecuteRPC:
          CGMDespatcher.process(msg as GameMessageServerExecuteRPC);
          break;
        case EnumGameMessageType.ServerDebugInstruction:
          CGMDespatcher.process(msg as GameMessageServerDebugInstruction);
          break;
        case EnumGameMessageType.ServerAutomationProfileStats:
          CGMDespatcher.process(msg as GameMessageServerAutomationProfileStats);
          break;
        case EnumGameMessageType.ServerAutomationLevelLoadingStats:
          CGMDespatcher.process(msg as GameMessageServerAutomationLevelLoadingStats);
          break;
        case EnumGameMessageType.ServerMinesweeperUpdate:
          // These two messages go through processGeneric rather than process, so a new case must
          // pick the matching entry point.
          CGMDespatcher.processGeneric(msg as GameMessageServerMinesweeperUpdate);
          break;
        case EnumGameMessageType.ServerScheduleExplosion:
          CGMDespatcher.processGeneric(msg as GameMessageServerScheduleExplosion);
          break;
        case EnumGameMessageType.ServerMotorTasks:
          CGMDespatcher.process(msg as GameMessageServerMotorTasks);
          break;
        case EnumGameMessageType.ServerMotorAgentState:
          CGMDespatcher.process(msg as GameMessageServerMotorAgentState);
          break;
        case EnumGameMessageType.ServerEAC:
          CGMDespatcher.process(msg as GameMessageEACServer);
          break;
        case EnumGameMessageType.ServerTimeAttackRegistered:
          CGMDespatcher.process(msg as GameMessageServerTimeAttackRegistered);
          break;
        case EnumGameMessageType.ServerUpdateSpectateCounter:
          CGMDespatcher.process(msg as GameMessageServerUpdateSpectateCounter);
          break;
        // An unlisted type is logged and asserted on but not thrown, so processing goes on with
        // later messages.
        default:
          Debug.LogError("ClientNetworkMessageProcessor Unhandled message type: " + msg.getGameMessageType());
          GDbg.assert(false);
          break;
      }
    }
  }
}
