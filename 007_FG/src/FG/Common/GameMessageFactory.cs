/*
 * Builds, copies and recycles network game messages through one static message pool. Initialize
 * creates the pool once and caches the sub-pool for motor agent state messages, and every other
 * method reads those static fields, so Initialize must run first. Incoming bytes go through
 * TryCreateMessageFromReader, which picks a concrete message class from the type enum, takes an
 * instance from the pool and deserializes into it, turning any exception into a false result.
 * Copies are made the same way from an existing message, and Deallocate hands instances back to
 * the pool. HandleDeserializeErrorsInMessage decides whether a failed read may be tolerated for a
 * given sender.
 */
using System;
using FG.Common.Messages;
using FG.Common.RPC;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;


namespace FG.Common
{
   /// <summary>
   /// All state is held in static fields, so every caller in the process shares one pool and one
   /// cached sub-pool.
   /// </summary>
   public static class GameMessageFactory
   {
      /// <summary>
      /// Passed to the MessagePool constructor when Initialize runs with isServer true; it is the
      /// larger of the two counts.
      /// </summary>
      const int PreallocateCountServer = 62;
      /// <summary>
      /// Used instead of the server count when Initialize gets isServer false; only one of the two
      /// is ever applied, because Initialize returns early once the pool exists.
      /// </summary>
      const int PreallocateCountClient = 2;

      /// <summary>
      /// Null until Initialize runs; every allocate, copy and deallocate path dereferences it, so
      /// any of them called before Initialize throws a NullReferenceException.
      /// </summary>
      static MessagePool _messagePool;
      
      // Caching the pool for specific types to avoid dictionary lookups in the pool
      static RefurbishablePool<GameMessageServerMotorAgentState> _gameMessageMotorAgentStatePool;

      /// <summary>
      /// The first call fixes the pool size, and later calls return at once whatever isServer they
      /// pass, so a process that first initializes as a client keeps the client count.
      /// </summary>
      public static void Initialize(bool isServer = true)
      {
         if (_messagePool != null)
         {
            return;
         }

         if (isServer)
         {
            _messagePool = new MessagePool(PreallocateCountServer);
         }
         else
         {
            _messagePool = new MessagePool(PreallocateCountClient);
         }

         // Must follow the pool assignment, because CachePools asks the newly created pool for its
         // per-type sub-pool.
         CachePools();
      }

      static void CachePools()
      {
         // Stores the sub-pool that _messagePool returns for GameMessageServerMotorAgentState, so
         // the allocation paths for that type can draw from it directly.
         _gameMessageMotorAgentStatePool = _messagePool.GetPoolForType<GameMessageServerMotorAgentState>();
      }

      /// <summary>
      /// Maps a wire type id to its message class, takes a pooled instance and fills it from
      /// messageReader. On success it returns true with a non-null result. It returns false with
      /// result null for GMT_NUM_TYPES, for any value without a case, and for any exception thrown
      /// while allocating or deserializing. A successful result is a pool instance that Deallocate
      /// can later return.
      /// </summary>
      public static bool TryCreateMessageFromReader(EnumGameMessageType gmt, NetworkReader messageReader, out GameMessageBase result)
      {
         // Starts true and is cleared only by the failure branches, so every successful case
         // leaves it unchanged.
         bool messageDeserialised = true;

         try
         {
            // Each case must name the class that matches its enum value, because the wrong class's
            // Deserialize would read fields in a different layout from the one the sender wrote.
            switch (gmt)
            {
               case EnumGameMessageType.GMT_CLIENT_REQUEST_GENERIC:
                  result = ReadMessage<GameMessageClientRequestGeneric>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_CLIENT_CONNECT_INITIAL:
                  result = ReadMessage<GameMessageClientConnectInitial>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_CLIENT_CONNECT_CLIENT:
                  result = ReadMessage<GameMessageClientConnectClient>(messageReader);
                  break;

               case EnumGameMessageType.GMT_CLIENT_SET_READY:
                  result = ReadMessage<GameMessageClientSetReady>(messageReader);
                  break;

               case EnumGameMessageType.GMT_CLIENT_READY_ROUND:
                  result = ReadMessage<GameMessageClientReadyRound>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_CLIENT_REQUEST_SPAWN_PLAYER:
                  result = ReadMessage<GameMessageClientRequestSpawnPlayer>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_CLIENT_DISCONNECT_PLAYER:
                  result = ReadMessage<GameMessageClientDisconnectPlayer>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_CLIENT_OBJECT_TRANSFORM:
                  result = ReadMessage<GameMessageClientObjectTransform>(messageReader);
                  break;

               case EnumGameMessageType.GMT_CLIENT_MOTORTASKS:
                  result = ReadMessage<GameMessageClientMotorTasks>(messageReader);
                  break;

               case EnumGameMessageType.GMT_CLIENT_EAC_MESSAGE:
                  result = ReadMessage<GameMessageEACClient>(messageReader);
                  break;

               case EnumGameMessageType.GMT_CLIENT_TIMEATTACK_RESPAWN:
                  result = ReadMessage<GameMessageClientTimeAttackReset>(messageReader);
                  break;

               case EnumGameMessageType.GMT_CLIENT_SPECTATE_PLAYER:
                  result = ReadMessage<GameMessageSpectatePlayer>(messageReader);
                  break;


               case EnumGameMessageType.GMT_SERVER_EVENT_GENERIC:
                  result = ReadMessage<GameMessageServerEventGeneric>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_CONNECT_INITIAL:
                  result = ReadMessage<GameMessageServerConnectInitial>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_CONNECTED_CLIENT:
                  result = ReadMessage<GameMessageServerConnectedClient>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_GAME_DATA_OPTIONS:
                  result = ReadMessage<GameMessageServerGameDataOptions>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_START_LOADING_LEVEL:
                  result = ReadMessage<GameMessageServerStartLoadingLevel>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_READY_ROUND_RESPONSE:
                  result = ReadMessage<GameMessageServerReadyRoundResponse>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_SPAWN_OBJECT:
                  result = ReadMessage<GameMessageServerSpawnObject>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_UNSPAWN_OBJECT:
                  result = ReadMessage<GameMessageServerUnspawnObject>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM:
                  result = ReadMessage<GameMessageServerObjectTransform>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM_COMPACT:
                  result = ReadMessage<GameMessageServerObjectTransformCompact>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_START_GAME:
                  result = ReadMessage<GameMessageServerStartGame>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_END_ROUND:
                  result = ReadMessage<GameMessageServerEndRound>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_PLAYER_PROGRESS:
                  result = ReadMessage<GameMessageServerPlayerProgress>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_QUALIFICATION_PROGRESS_UPDATED:
                  result = ReadMessage<GameMessageServerQualificationProgressUpdated>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_TEAM_DYNAMIC_SCORE_TARGETS_SET:
                  result = ReadMessage<GameMessageServerTeamDynamicScoreTargetsSet>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_ROUND_RESULTS:
                  result = ReadMessage<GameMessageServerRoundResults>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_TAG_PLAYER:
                  result = ReadMessage<GameMessageServerTagPlayer>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_UNTAG_PLAYER:
                  result = ReadMessage<GameMessageServerUntagPlayer>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_ENABLE_TAG_ACCESSORY:
                  result = ReadMessage<GameMessageServerEnableTagAccessory>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_EXECUTE_RPC:
                  result = ReadMessage<GameMessageServerExecuteRPC>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_MINESWEEPER_UPDATE:
                  result = ReadMessage<GameMessageServerMinesweeperUpdate>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SERVER_SCHEDULE_EXPLOSION:
                  result = ReadMessage<GameMessageServerScheduleExplosion>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_DEBUG_INSTRUCTION:
                  result = ReadMessage<GameMessageServerDebugInstruction>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_AUTOMATION_PROFILE_STATS:
                  result = ReadMessage<GameMessageServerAutomationProfileStats>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_AUTOMATION_LEVEL_LOADING_STATS:
                  result = ReadMessage<GameMessageServerAutomationLevelLoadingStats>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_MOTORTASKS:
                  result = ReadMessage<GameMessageServerMotorTasks>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_EAC_MESSAGE:
                  result = ReadMessage<GameMessageEACServer>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_TIMEATTACK_REGISTERED:
                  result = ReadMessage<GameMessageServerTimeAttackRegistered>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_UPDATE_SPECTATE_COUNTER:
                  result = ReadMessage<GameMessageServerUpdateSpectateCounter>(messageReader);
                  break;

               case EnumGameMessageType.GMT_SERVER_MOTORAGENT_STATE:
                  // The flag is raised only around the direct sub-pool Allocate and lowered before
                  // Deserialize. IsInMessagePool is cleared by hand because this path skips
                  // AllocateMessage, and Deallocate later requires the flag to be false.
                  GameMessageBase.IsAllocatingThroughPool = true;
                  GameMessageServerMotorAgentState serverMotorAgentStateMessage = _gameMessageMotorAgentStatePool.Allocate();
                  serverMotorAgentStateMessage.IsInMessagePool = false;
                  GameMessageBase.IsAllocatingThroughPool = false;
                  // Deserialize runs after the flag has been lowered, so if it throws, the catch
                  // block is reached with the flag already reset.
                  serverMotorAgentStateMessage.Deserialize(messageReader);
                  result = serverMotorAgentStateMessage;
                  break;

               case EnumGameMessageType.GMT_PING:
                  result = ReadMessage<GameMessagePing>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_PONG:
                  result = ReadMessage<GameMessagePong>(messageReader);
                  break;
               
               case EnumGameMessageType.GMT_SET_DEBUG_OPTIONS:
                  result = ReadMessage<GameMessageSetDebugOptions>(messageReader);
                  break;
               
               // GMT_NUM_TYPES has its own assertion text but otherwise fails exactly like the
               // default branch.
               case EnumGameMessageType.GMT_NUM_TYPES:
                  GDbg.assert(false, "Received unhandled message with type=GMT_NUM_TYPES");
                  result = null;
                  messageDeserialised = false;
                  break;
               
               // Any enum value without a case ends here and returns false with result null
               // instead of throwing.
               default:
                  GDbg.assert(false, $"Received unhandled message with type={gmt}");
                  result = null;
                  messageDeserialised = false;
                  break;
            }
         }
         catch (Exception e)
         {
            // Catching every exception keeps a malformed payload from escaping to the caller. The
            // first log line names the message type, and the exception itself is logged separately
            // so its stack trace is kept.
            Debug.LogError($"[GameMessageFactory] Failed to create {gmt} message from NetworkReader");
            Debug.LogException(e);
            result = null;
            messageDeserialised = false;
         }



         // A false result can be passed on to HandleDeserializeErrorsInMessage, which decides
         // whether the sender's failure is tolerated.
         return messageDeserialised;
      }
      
      // Allow specification of message types, which will avoid any virtual function calls to get the message type
      public static TMsg AllocateMessage<TMsg>() where TMsg : GameMessageBase, new()
      {
         // Takes a TMsg instance from _messagePool. The Ensure requires that the instance handed
         // out is not still marked as being in the pool.
         TMsg message = _messagePool.Allocate<TMsg>();
         GDbg.Ensure(!message.IsInMessagePool);
         
         return message;
      }
      
      /// <summary>
      /// Makes a pooled copy of a typed message. The original must be live and not already returned
      /// through Deallocate. Motor agent state goes through its cached sub-pool, and every other
      /// type goes through AllocateMessage and its ICopyable CopyFrom.
      /// </summary>
      public static TMsg AllocateMessageCopy<TMsg>(TMsg original) where TMsg : GameMessageBase, ICopyable<TMsg>, new()
      {
         GDbg.Ensure(!original.IsInMessagePool);

         TMsg messageCopy;
         // The runtime type test is needed because TMsg may be that class at run time. The double
         // cast through object is required because C# does not allow a direct cast from that
         // concrete class to the generic parameter TMsg.
         if (original is GameMessageServerMotorAgentState originalMotorAgentMessageAsserting)
         {
            messageCopy = (TMsg)(object)AllocateMotorAgentStateMessageCopy(originalMotorAgentMessageAsserting);
         }
         else
         {
            // For every type except motor agent state, the copy comes from the shared pool, so it
            // passes the same Ensure as any other allocation before CopyFrom fills it.
            messageCopy = AllocateMessage<TMsg>();
            messageCopy.CopyFrom(original);
         }

         return messageCopy;
      }

      /// <summary>
      /// Uses the same allocation sequence as the motor agent case in TryCreateMessageFromReader,
      /// but fills the instance with CopyFrom instead of Deserialize. The flag is lowered before
      /// CopyFrom, so it covers only the Allocate call.
      /// </summary>
      static GameMessageServerMotorAgentState AllocateMotorAgentStateMessageCopy(GameMessageServerMotorAgentState original)
      {
         GameMessageBase.IsAllocatingThroughPool = true;
         GameMessageServerMotorAgentState copy = _gameMessageMotorAgentStatePool.Allocate();
         copy.IsInMessagePool = false;
         GameMessageBase.IsAllocatingThroughPool = false;
         copy.CopyFrom(original);
         return copy;
      }

      /// <summary>
      /// Untyped copy for when only GameMessageBase is known. The virtual getGameMessageType picks
      /// the case, and the cast in each case throws InvalidCastException, which is not caught here,
      /// if the object's class does not match the type it reports. GMT_NUM_TYPES and values without
      /// a case return null.
      /// </summary>
      public static GameMessageBase AllocateMessageCopy(GameMessageBase original)
      {
         GDbg.Ensure(!original.IsInMessagePool);

         // A type that TryCreateMessageFromReader can read but that has no case below falls to
         // default and yields null, so both switches need the same set of types.
         switch (original.getGameMessageType())
         {
            case EnumGameMessageType.GMT_CLIENT_REQUEST_GENERIC:
            {
               var clone = AllocateMessage<GameMessageClientRequestGeneric>();
               clone.CopyFrom((GameMessageClientRequestGeneric)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_CONNECT_INITIAL:
            {
               var clone = AllocateMessage<GameMessageClientConnectInitial>();
               clone.CopyFrom((GameMessageClientConnectInitial)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_CONNECT_CLIENT:
            {
               var clone = AllocateMessage<GameMessageClientConnectClient>();
               clone.CopyFrom((GameMessageClientConnectClient)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_SET_READY:
            {
               var clone = AllocateMessage<GameMessageClientSetReady>();
               clone.CopyFrom((GameMessageClientSetReady)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_READY_ROUND:
            {
               var clone = AllocateMessage<GameMessageClientReadyRound>();
               clone.CopyFrom((GameMessageClientReadyRound)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_REQUEST_SPAWN_PLAYER:
            {
               var clone = AllocateMessage<GameMessageClientRequestSpawnPlayer>();
               clone.CopyFrom((GameMessageClientRequestSpawnPlayer)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_DISCONNECT_PLAYER:
            {
               var clone = AllocateMessage<GameMessageClientDisconnectPlayer>();
               clone.CopyFrom((GameMessageClientDisconnectPlayer)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_OBJECT_TRANSFORM:
            {
               var clone = AllocateMessage<GameMessageClientObjectTransform>();
               clone.CopyFrom((GameMessageClientObjectTransform)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_MOTORTASKS:
            {
               var clone = AllocateMessage<GameMessageClientMotorTasks>();
               clone.CopyFrom((GameMessageClientMotorTasks)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_EAC_MESSAGE:
            {
               var clone = AllocateMessage<GameMessageEACClient>();
               clone.CopyFrom((GameMessageEACClient)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_SPECTATE_PLAYER:
            {
               var clone = AllocateMessage<GameMessageSpectatePlayer>();
               clone.CopyFrom((GameMessageSpectatePlayer)original);
               return clone;
            }
            case EnumGameMessageType.GMT_CLIENT_TIMEATTACK_RESPAWN:
            {
               var clone = AllocateMessage<GameMessageClientTimeAttackReset>();
               clone.CopyFrom((GameMessageClientTimeAttackReset)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_EVENT_GENERIC:
            {
               var clone = AllocateMessage<GameMessageServerEventGeneric>();
               clone.CopyFrom((GameMessageServerEventGeneric)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_CONNECT_INITIAL:
            {
               var clone = AllocateMessage<GameMessageServerConnectInitial>();
               clone.CopyFrom((GameMessageServerConnectInitial)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_CONNECTED_CLIENT:
            {
               var clone = AllocateMessage<GameMessageServerConnectedClient>();
               clone.CopyFrom((GameMessageServerConnectedClient)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_GAME_DATA_OPTIONS:
            {
               var clone = AllocateMessage<GameMessageServerGameDataOptions>();
               clone.CopyFrom((GameMessageServerGameDataOptions)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_START_LOADING_LEVEL:
            {
               var clone = AllocateMessage<GameMessageServerStartLoadingLevel>();
               clone.CopyFrom((GameMessageServerStartLoadingLevel)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_SPAWN_OBJECT:
            {
               var clone = AllocateMessage<GameMessageServerSpawnObject>();
               clone.CopyFrom((GameMessageServerSpawnObject)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_UNSPAWN_OBJECT:
            {
               var clone = AllocateMessage<GameMessageServerUnspawnObject>();
               clone.CopyFrom((GameMessageServerUnspawnObject)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM:
            {
               var clone = AllocateMessage<GameMessageServerObjectTransform>();
               clone.CopyFrom((GameMessageServerObjectTransform)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_OBJECT_TRANSFORM_COMPACT:
            {
               var clone = AllocateMessage<GameMessageServerObjectTransformCompact>();
               clone.CopyFrom((GameMessageServerObjectTransformCompact)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_START_GAME:
            {
               var clone = AllocateMessage<GameMessageServerStartGame>();
               clone.CopyFrom((GameMessageServerStartGame)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_END_ROUND:
            {
               var clone = AllocateMessage<GameMessageServerEndRound>();
               clone.CopyFrom((GameMessageServerEndRound)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_PLAYER_PROGRESS:
            {
               var clone = AllocateMessage<GameMessageServerPlayerProgress>();
               clone.CopyFrom((GameMessageServerPlayerProgress)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_QUALIFICATION_PROGRESS_UPDATED:
            {
               var clone = AllocateMessage<GameMessageServerQualificationProgressUpdated>();
               clone.CopyFrom((GameMessageServerQualificationProgressUpdated)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_ROUND_RESULTS:
            {
               var clone = AllocateMessage<GameMessageServerRoundResults>();
               clone.CopyFrom((GameMessageServerRoundResults)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_TAG_PLAYER:
            {
               var clone = AllocateMessage<GameMessageServerTagPlayer>();
               clone.CopyFrom((GameMessageServerTagPlayer)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_UNTAG_PLAYER:
            {
               var clone = AllocateMessage<GameMessageServerUntagPlayer>();
               clone.CopyFrom((GameMessageServerUntagPlayer)original);
               return clone;
            }   
            case EnumGameMessageType.GMT_SERVER_ENABLE_TAG_ACCESSORY:
            {
               var clone = AllocateMessage<GameMessageServerEnableTagAccessory>();
               clone.CopyFrom((GameMessageServerEnableTagAccessory)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_EXECUTE_RPC:
            {
               var clone = AllocateMessage<GameMessageServerExecuteRPC>();
               clone.CopyFrom((GameMessageServerExecuteRPC)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_MINESWEEPER_UPDATE:
            {
               var clone = AllocateMessage<GameMessageServerMinesweeperUpdate>();
               clone.CopyFrom((GameMessageServerMinesweeperUpdate)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_SCHEDULE_EXPLOSION:
            {
               var clone = AllocateMessage<GameMessageServerScheduleExplosion>();
               clone.CopyFrom((GameMessageServerScheduleExplosion)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_DEBUG_INSTRUCTION:
            {
               var clone = AllocateMessage<GameMessageServerDebugInstruction>();
               clone.CopyFrom((GameMessageServerDebugInstruction)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_READY_ROUND_RESPONSE:
            {
               var clone = AllocateMessage<GameMessageServerReadyRoundResponse>();
               clone.CopyFrom((GameMessageServerReadyRoundResponse)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_MOTORTASKS:
            {
               var clone = AllocateMessage<GameMessageServerMotorTasks>();
               clone.CopyFrom((GameMessageServerMotorTasks)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_TEAM_DYNAMIC_SCORE_TARGETS_SET:
            {
               var clone = AllocateMessage<GameMessageServerTeamDynamicScoreTargetsSet>();
               clone.CopyFrom((GameMessageServerTeamDynamicScoreTargetsSet)original);
               return clone;
            }

            // Inline version of AllocateMotorAgentStateMessageCopy. It uses the cached sub-pool
            // and clears IsInMessagePool by hand so that a later Deallocate passes its first
            // Ensure.
            case EnumGameMessageType.GMT_SERVER_MOTORAGENT_STATE:
               GameMessageBase.IsAllocatingThroughPool = true;
               GameMessageServerMotorAgentState motorAgentStateCopy = _gameMessageMotorAgentStatePool.Allocate();
               motorAgentStateCopy.IsInMessagePool = false;
               GameMessageBase.IsAllocatingThroughPool = false;
               motorAgentStateCopy.CopyFrom((GameMessageServerMotorAgentState)original);
               return motorAgentStateCopy;
            case EnumGameMessageType.GMT_SERVER_EAC_MESSAGE:
            {
               var clone = AllocateMessage<GameMessageEACServer>();
               clone.CopyFrom((GameMessageEACServer)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_TIMEATTACK_REGISTERED:
            {
               var clone = AllocateMessage<GameMessageServerTimeAttackRegistered>();
               clone.CopyFrom((GameMessageServerTimeAttackRegistered)original);
               return clone;
            }
            case EnumGameMessageType.GMT_SERVER_UPDATE_SPECTATE_COUNTER:
            {
               var clone = AllocateMessage<GameMessageServerUpdateSpectateCounter>();
               clone.CopyFrom((GameMessageServerUpdateSpectateCounter)original);
               return clone;
            }
            case EnumGameMessageType.GMT_PING:
            {
               var clone = AllocateMessage<GameMessagePing>();
               clone.CopyFrom((GameMessagePing)original);
               return clone;
            }
            
            case EnumGameMessageType.GMT_PONG:
            {
               var clone = AllocateMessage<GameMessagePong>();
               clone.CopyFrom((GameMessagePong)original);
               return clone;
            }

            case EnumGameMessageType.GMT_SET_DEBUG_OPTIONS:
            {
               var clone = AllocateMessage<GameMessageSetDebugOptions>();
               clone.CopyFrom((GameMessageSetDebugOptions)original);
               return clone;
            }

            case EnumGameMessageType.GMT_SERVER_AUTOMATION_PROFILE_STATS:
            {
               var clone = AllocateMessage<GameMessageServerAutomationProfileStats>();
               clone.CopyFrom((GameMessageServerAutomationProfileStats)original);
               return clone;
            }

            case EnumGameMessageType.GMT_SERVER_AUTOMATION_LEVEL_LOADING_STATS:
            {
               var clone = AllocateMessage<GameMessageServerAutomationLevelLoadingStats>();
               clone.CopyFrom((GameMessageServerAutomationLevelLoadingStats)original);
               return clone;
            }


            case EnumGameMessageType.GMT_NUM_TYPES:
            {
               GDbg.assert(false, "Received unhandled message with type=GMT_NUM_TYPES");
               return null;
            }

            // Returns null instead of throwing, so callers of the untyped copy have to check for
            // null.
            default:
            {
               GDbg.assert(false, $"Received unhandled message with type={original.getGameMessageType()}");
               return null;
            }
         }
      }
      
      /// <summary>
      /// Returns a message to the pool. The first Ensure catches a second Deallocate of the same
      /// instance, and the second confirms that MessagePool set IsInMessagePool. AllocateMessage
      /// and both copy methods check that same flag.
      /// </summary>
      public static void Deallocate(GameMessageBase msg)
      {
         GDbg.Ensure(!msg.IsInMessagePool, "Attempting to deallocate a message that was already in the message pool");
         _messagePool.Deallocate(msg);
         GDbg.Ensure(msg.IsInMessagePool, "Deallocated a message but somehow it did not make it into the message pool");
      }

      /// <summary>
      /// Forwards to MessagePool.AllocateTemporary without the Ensure that AllocateMessage applies.
      /// How the handle gives its instance back is decided by MessagePool.TemporaryMessageHandle.
      /// </summary>
      public static MessagePool.TemporaryMessageHandle<TMsg> AllocateTemporary<TMsg>() where TMsg : GameMessageBase, new()
      {
         return _messagePool.AllocateTemporary<TMsg>();
      }

      /// <summary>
      /// Shared by every case of TryCreateMessageFromReader except motor agent state. If
      /// Deserialize throws, the exception propagates to that method's catch, which logs it and
      /// reports false.
      /// </summary>
      static GameMessageBase ReadMessage<TMsg>(NetworkReader networkReader) where TMsg : GameMessageBase, new()
      {
         var message = AllocateMessage<TMsg>();
         message.Deserialize(networkReader);
         return message;
      }

      /// <summary>
      /// Called for a message that failed to read. sender.HandleSerialisationError is asked first;
      /// when it returns true, the log reports that the maximum number of errors was reached and
      /// false is returned regardless of the message type.
      /// </summary>
      public static bool HandleDeserializeErrorsInMessage(EnumGameMessageType gmt, GameConnection sender)
      {
         if (sender.HandleSerialisationError())
         {
            GDbg.DebugLog($"[GameMessageFactory] Max number of serialisation errors reached, network id {sender.RemoteNetworkID}");
            return false;
         }
            
         // Only the connection handshake messages may be tolerated when they fail to
         // read. Any other type returns false, and the caller is left to treat that failure as
         // fatal.
         switch (gmt)
         {
            case EnumGameMessageType.GMT_CLIENT_CONNECT_INITIAL:
            case EnumGameMessageType.GMT_SERVER_CONNECT_INITIAL:
               // Example: a GMT_CLIENT_CONNECT_INITIAL that fails to read while
               // HandleSerialisationError still returns false yields true; a GMT_PING in the same
               // state yields false.
               return true;
            default: return false;
         }
      }
   }
}
