using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    /// <summary>
    /// Holds GameConnections (UnityNetworkingGameConnections) which are clients where their input is mirrored
    /// of that of a single 'owner' GameConnection's input. These clients are not real connections to the server and are purely client side.
    /// They use the 'owner' connection's ConnectionID and are stored with a map to the owner's ConnectionID in this class.
    /// Mirrored clients will automatically spawn when their 'owner' client has connected. Remember to match the ObjectPartition of all mirrored objects to
    /// that you expect to recieve in each mirrored client. Each mirrored client is sent a serialized GameMessageClientConnectClient message that is
    /// modified to pretend that the client connected, and this message is processed internally into another GameMessageClientConnectClient message created for the mirror. This all
    /// happens in FG_UnityInternetNetworkManager.CheckForNewConnections().
    /// 
    /// Rules for mirror clients: Do not attempt to call any of UnityEngine.Networking.ClientScene methods like ClientScene.Update() becaues mirrors don't use Unity's
    /// default handling of the ClientScene which is for a single client and UnityNetworkingGameConnections do not use UnityEngine.Networking.NetworkClient because mirror clients share the
    /// same connection Id with their owner's.
    /// </summary>
    public static class MirrorConnectionManager
    {
        /// <summary>
        /// Only None turns off repositioning of mirrored motor tasks. With it, those messages are
        /// not mirrored.
        /// </summary>
        public enum MirrorFormationType : byte
        {
            Spiral,
            Line,
            Row,
            Arrow,
            None
        }

        /// <summary>
        /// A struct held by value in a dictionary, so changes must be written back. Its list and
        /// dictionary fields are shared references.
        /// </summary>
        public struct MirroredUniqueData // Holds unique data for each mirrored client
        {
            public int connectionID;
            public List<uint> playerIds;
            public FG_NetworkID networkID;
            public Dictionary<MIVAREXNetID, MIVAREXNetID> objectNetIdByMirroredObjectNetId;
            public byte mirrorIndex;
        }

        private static FG_UnityInternetNetworkManager _networkManager = null;
        public static GameConnection MirrorOwnerConnection { get; set; } = null;
        /// <summary>
        /// Int32.MinValue marks that no exclusive owner is set.
        /// </summary>
        public static int ExclusiveOwnerConnectionID { get; set; } = Int32.MinValue;
        private static Dictionary<int, GameMessageClientConnectClient> _connectMessages = new Dictionary<int, GameMessageClientConnectClient>();
        private static Dictionary<int, List<GameConnection>> _connectionMirror = new Dictionary<int, List<GameConnection>>();
        private static Dictionary<GameConnection, MirroredUniqueData> _connectionData = new Dictionary<GameConnection, MirroredUniqueData>();
        private static ulong _nextMirrorNetworkID = 1;

        private static bool _useMirrorClients = false;
        public static bool UseMirrorClients
        {
            get { return _useMirrorClients; }
            set { _useMirrorClients = value; }
        }
        public static byte MirrorsPerClient {
            get;
            set;
        } = 8;
        public static MirrorFormationType MirrorFormation
        {
            get;
            set;
        } = MirrorFormationType.Spiral;
        public static bool MirrorUseRandomCostumes { get; set; } = false;

        public static void SetNetworkManager(FG_UnityInternetNetworkManager netManager)
        {
            // Only the first manager is kept, and later calls are ignored.
            if (_networkManager == null)
            {
                _networkManager = netManager;
            }
        }

        #region Connect Messages

        /// <summary>
        /// Stores its own pooled copy, so the caller's message can be deallocated. A copy stored
        /// earlier for the same ID is overwritten without being deallocated.
        /// </summary>
        public static void StoreConnectMessage(int connectionID, GameMessageClientConnectClient message)
        {
            GameMessageClientConnectClient storedMessage = GameMessageFactory.AllocateMessageCopy<GameMessageClientConnectClient>(message);
            _connectMessages[connectionID] = storedMessage;
        }

        public static void RemoveConnectMessage(int connectionID)
        {
            if (_connectMessages.ContainsKey(connectionID))
            {
                // Deallocates before removing, so the pooled copy is handed back to the factory
                // before its reference is dropped.
                GameMessageFactory.Deallocate(_connectMessages[connectionID]);
                _connectMessages.Remove(connectionID);
            }
        }

        public static void RemoveAllConnectMessages()
        {
            foreach (GameMessageClientConnectClient cachedConnectMessage in _connectMessages.Values)
            {
                GameMessageFactory.Deallocate(cachedConnectMessage);
            }

            _connectMessages.Clear();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers a mirror under its owner. Its network ID is one more than the last network ID
        /// given to a mirror. Its mirrorIndex is its 1-based position in the owner's list.
        /// </summary>
        private static void AddMirror(int ownerConnectionID, GameConnection mirror)
        {
            if (!_connectionMirror.ContainsKey(ownerConnectionID))
            {
                _connectionMirror.Add(ownerConnectionID, new List<GameConnection>());
            }

            _connectionMirror[ownerConnectionID].Add(mirror);

            if (!_connectionData.ContainsKey(mirror))
            {
                MirroredUniqueData newData = new MirroredUniqueData
                {
                    networkID = new FG_NetworkID(_nextMirrorNetworkID++),
                    mirrorIndex = (byte)_connectionMirror[ownerConnectionID].Count,
                    playerIds = new List<uint>(),
                    objectNetIdByMirroredObjectNetId = new Dictionary<MIVAREXNetID, MIVAREXNetID>()
                };
                _connectionData.Add(mirror, newData);
            }
        }

        public static void SetMirrorData(GameConnection mirror, MIVAREXNetID objectNetID, MIVAREXNetID mirroredObjectNetID)
        {
            if (!_connectionData.ContainsKey(mirror))
            {
                GDbg.assert(false, "Failed to set MIVAREXNetID on mirrored client");
            }
            else
            {
                var data = _connectionData[mirror];
                // Keyed by the mirrored object's ID so that incoming motor tasks can be
                // redirected. A duplicate key throws.
                data.objectNetIdByMirroredObjectNetId.Add(mirroredObjectNetID, objectNetID);
                _connectionData[mirror] = data;
            }
        }

        public static bool SetMirrorData(GameConnection mirror, uint playerID)
        {
            if (!_connectionData.ContainsKey(mirror))
            {
                GDbg.assert(false, "Failed to set playerID on mirrored client");
                return false;
            }

            var data = _connectionData[mirror];
            data.playerIds.Add(playerID);
            _connectionData[mirror] = data;
            return true;
        }

        public static void SetMirrorData(GameConnection mirror, int connectionID)
        {
            if (!_connectionData.ContainsKey(mirror))
            {
                GDbg.assert(false, "Failed to set connectionID on mirrored client");
            }
            else
            {
                var data = _connectionData[mirror];
                data.connectionID = connectionID;
                _connectionData[mirror] = data;
            }
        }

        public static bool IsMirror(GameConnection gameConn)
        {
            return _connectionData.ContainsKey(gameConn);
        }

        public static void CreateMirrorClients(int connectionID, int hostID, NetworkMessageStats networkMessageStats, HostTopology hostTopology)
        {
            // Mirrors are numbered from 1, so index 0 stays with the owner.
            for (int i = 1; i <= MirrorsPerClient; ++i)
            {
                MirrorNetworkConnection mirrorConnection = new MirrorNetworkConnection();

                string networkAddress = string.Format("10.{0}.3.{1}", _connectionMirror.Count, i);
                int networkHostId = hostID;

                // Offset the IDs so they don't collide with the object partition mask of real connections.
                int networkConnectionId = connectionID + i * 5000;

                mirrorConnection.Initialize(networkAddress, networkHostId, networkConnectionId, hostTopology);

                UnityNetworkingGameConnection mirrorGameConn = new UnityNetworkingGameConnection(mirrorConnection, GameConnection.ConnectionState.Unauthenticated, networkMessageStats);

                AddMirror(connectionID, mirrorGameConn);
                // Must run after AddMirror, because SetMirrorData only writes to connections
                // already registered.
                SetMirrorData(mirrorGameConn, mirrorConnection.connectionId);
            }
        }

        public static void SendConnectMessage(int ownerConnectionID)
        {
            if (!_connectMessages.ContainsKey(ownerConnectionID))
            {
                // Without a stored connect message the mirrors cannot log in, so they are dropped
                // before the assert.
                RemoveMirrors(ownerConnectionID);
                GDbg.assert(false, string.Format("Trying to connect mirrored clients for an owner who is already connected but there is no GameMessageClientConnectClient message stored for that owner wiith connectionID: {0}", ownerConnectionID));
                return;
            }

            var ownerConnectMessage = _connectMessages[ownerConnectionID];

            var mirrored = GetMirrorClients(ownerConnectionID);
            foreach (GameConnection mirrorConn in mirrored)
            {
                if (MirrorMessage(ownerConnectMessage, mirrorConn, out var connectMessage))
                {
                    _networkManager.HandleMirrorClientMessage(mirrorConn, connectMessage);
                    // HandleMirrorClientMessage runs before the mirror copy goes back to the pool.
                    GameMessageFactory.Deallocate(connectMessage);
                }
                else
                {
                    GDbg.assert(false, string.Format("MirrorMessage() returned false when trying to get the mirrored message GameMessageClientConnectClient, while trying to connect all mirrors for owner with connectionID: {0}", ownerConnectionID));
                }
            }
        }

        /// <summary>
        /// Clears mirror data and the owner's entry. Nothing is disconnected here.
        /// </summary>
        public static void RemoveMirrors(int ownerConnectionID)
        {
            if (_connectionMirror.ContainsKey(ownerConnectionID))
            {
                var mirroredConnections = GetMirrorClients(ownerConnectionID);
                foreach(var mirroredConnection in mirroredConnections)
                {
                    _connectionData.Remove(mirroredConnection);
                }

                _connectionMirror.Remove(ownerConnectionID);
            }
        }

        public static void RemoveMirror(UnityNetworkingGameConnection mirror)
        {
            // Data is removed before the owner lookup. The lookup uses the owner lists, so the
            // order does not affect it.
            _connectionData.Remove(mirror);

            int? ownerConnectionID = FindMirrorOwnerConnectionId(mirror);
            if (ownerConnectionID.HasValue)
            {
                _connectionMirror[ownerConnectionID.Value].Remove(mirror);
            }
        }

        public static List<GameConnection> GetMirrorClients(int ownerConnectionID)
        {
            if (_connectionMirror.ContainsKey(ownerConnectionID))
            {
                return _connectionMirror[ownerConnectionID];
            }

            // A new empty list each time, so adding to it has no effect.
            return new List<GameConnection>(0);
        }

        // Return value means success of converting the message to the mirror version.
        // Success does not mean that the message returned will be relevant to send to the mirror, nor does it mean it is a valid message, it just is able to be converted to the mirror version.
        // If the mirror veriosn is not relevant to the mirror (or the message in general) the message will be set to out and it will also be returned to make mirroring multiple messages simple.
        // If the mirror version of the message is not valid it will return false, while the message might be set, make sure to check the return value before using it where possible.
        public static bool MirrorMessage(GameMessageBase msg, GameConnection gameConn, out GameMessageBase msgMirror) // Return value means success
        {
            msgMirror = null;
            bool requestSuccess = false;
           
            if (!_connectionData.ContainsKey(gameConn))
            {
                return requestSuccess;
            }

            MirroredUniqueData uniqueData = _connectionData[gameConn];
            GameMessageBase msgCopy = GameMessageFactory.AllocateMessageCopy(msg);
            switch (msgCopy.getGameMessageType())
            {
                case EnumGameMessageType.GMT_CLIENT_REQUEST_GENERIC:
                    requestSuccess = false;
                    break;

                case EnumGameMessageType.GMT_CLIENT_CONNECT_CLIENT:
                    GameMessageClientConnectClient gameMsgClientConnect = msgCopy as GameMessageClientConnectClient;
                    gameMsgClientConnect.playerNetworkID = uniqueData.networkID;

                    msgMirror = gameMsgClientConnect;
                    requestSuccess = true;
                    break;

                case EnumGameMessageType.GMT_CLIENT_SET_READY:
                    GameMessageClientSetReady gameMsgClientSetReady = msgCopy as GameMessageClientSetReady;
                    gameMsgClientSetReady.playerNetworkID = uniqueData.networkID;

                    msgMirror = gameMsgClientSetReady;
                    requestSuccess = true;
                    break;

                case EnumGameMessageType.GMT_CLIENT_REQUEST_SPAWN_PLAYER:
                    GameMessageClientRequestSpawnPlayer gameMsgClientSpawnPlayer = msgCopy as GameMessageClientRequestSpawnPlayer;
                    // The owner's local player index selects this mirror's player ID. It throws if
                    // SetMirrorData has not yet added that many IDs.
                    gameMsgClientSpawnPlayer._playerID = uniqueData.playerIds[gameMsgClientSpawnPlayer._localPlayerIndex];
                    gameMsgClientSpawnPlayer._networkID = uniqueData.networkID;

                    msgMirror = gameMsgClientSpawnPlayer;
                    requestSuccess = true;
                    break;

                case EnumGameMessageType.GMT_CLIENT_DISCONNECT_PLAYER:
                    GameMessageClientDisconnectPlayer gameMsgClientDisconnectPlayer = msgCopy as GameMessageClientDisconnectPlayer;

                    msgMirror = gameMsgClientDisconnectPlayer;
                    requestSuccess = true;
                    break;

                case EnumGameMessageType.GMT_CLIENT_OBJECT_TRANSFORM:
                    requestSuccess = false;
                    break;

                case EnumGameMessageType.GMT_PING:
                    requestSuccess = false;
                    break;

                case EnumGameMessageType.GMT_SET_DEBUG_OPTIONS:
                    requestSuccess = false;
                    break;

                case EnumGameMessageType.GMT_CLIENT_MOTORTASKS:
                    if (MirrorFormation != MirrorFormationType.None)
                    {
                        GameMessageClientMotorTasks gameMsgClientMotorTasks = msgCopy as GameMessageClientMotorTasks;
                        // Only objects that have a mirror mapping are redirected. Any other
                        // object's motor tasks are not mirrored.
                        if (uniqueData.objectNetIdByMirroredObjectNetId.TryGetValue(gameMsgClientMotorTasks._netObjectID, out var objectNetId))
                        {
                            gameMsgClientMotorTasks._netObjectID = objectNetId;
                            Vector3 offset = SetOffsetPosition(uniqueData, out var outLocalRotation);
                            for (int j = 0; j < gameMsgClientMotorTasks.NumSnapshots; j++)
                            {
                                NetMotorTasksSnapshot snapshot = gameMsgClientMotorTasks.GetSnapShot(j);
                                snapshot.UpdateFromMirrorConnection(offset, outLocalRotation);
                            }

                            msgMirror = gameMsgClientMotorTasks;
                            requestSuccess = true;
                        }
                        else
                        {
                            requestSuccess = false;
                        }
                    }
                    else
                    {
                        requestSuccess = false;
                    }

                    break;

                case EnumGameMessageType.GMT_CLIENT_EAC_MESSAGE:
                    requestSuccess = false; //Do not mirror EAC messages
                    break;

                case EnumGameMessageType.GMT_CLIENT_TIMEATTACK_RESPAWN:
                    requestSuccess = false; //Time Attack cannot be mirrored
                    break;

                // Leaves requestSuccess false, so the copy is deallocated and no message is
                // returned.
                case EnumGameMessageType.GMT_CLIENT_READY_ROUND:
                    // We don't send this to net just to aggregate.
                    break;

                case EnumGameMessageType.GMT_CLIENT_SPECTATE_PLAYER:
                    // We don't send this to net just to aggregate.
                    break;
            }

            // A case that reports success without setting msgMirror is turned into a failure.
            if (requestSuccess && msgMirror == null)
            {
                // Case GMT_... was set to true but the message was not set in a GMT_ case and therefore request success is not correct.
                // This is just a safeguard incase a new GMT is added and the we're not sure if it is valid to mirror.
                requestSuccess = false;
                GDbg.assert(false, string.Format("Mirrored message was null after MirrorMessage() method tried to setup the message of type {0}. Either the type-cast for the message failed or the message was never setup.", msgCopy.getGameMessageType()));
            }

            if (!requestSuccess)
            {
                // if we aren't going to use this message don't waste allocations!
                GameMessageFactory.Deallocate(msgCopy);
            }
            
            return requestSuccess;
        }

        /// <summary>
        /// Computes the mirror's position offset for the current formation. localRotation tells the
        /// snapshot whether the offset is meant to follow the owner's rotation.
        /// </summary>
        private static Vector3 SetOffsetPosition(MirroredUniqueData data, out bool localRotation)
        {
            Vector3 offset = Vector3.left * 2;
            localRotation = false;
            switch (MirrorFormation)
            {
                case MirrorFormationType.Spiral:
                    offset = Vector3.left;
                    int spaceOnCircle = 8;
                    int cirleSize = 360 / spaceOnCircle;
                    int circleLevel = 1;
                    // Rings hold 8, 16, 32 and so on. Index 12 skips the first ring and sits at
                    // position 4 of the second.
                    int level = data.mirrorIndex;
                    int spaceTaken = 0;
                    while (level > spaceOnCircle)
                    {
                        level -= spaceOnCircle;
                        spaceTaken += spaceOnCircle;
                        spaceOnCircle *= 2;
                        ++circleLevel;
                    }

                    // Calculate which number in the circle this client is below when subtracting by spaceTaken and then by cirleSize/circleLevel to find the angle
                    Quaternion rot = Quaternion.AngleAxis(cirleSize / circleLevel * (data.mirrorIndex - spaceTaken), Vector3.up);
                    offset = rot * offset;
                    offset = offset.normalized * (1.85f + 0.1f * data.mirrorIndex);
                    break;

                case MirrorFormationType.Line:
                    offset = Vector3.left;
                    // Odd indices go to the opposite side. Distances are 0.85 * (index + 1), so
                    // index 1 is 1.7 and index 2 is 2.55.
                    if (data.mirrorIndex % 2 > 0)
                    {
                        offset = -offset;
                    }
                    offset = offset.normalized * (0.85f + 0.85f * data.mirrorIndex);
                    localRotation = true;
                    break;

                case MirrorFormationType.Row:
                    offset = Vector3.back;
                    offset = offset.normalized * 1.7f * data.mirrorIndex;
                    localRotation = true;
                    break;

                case MirrorFormationType.Arrow:
                    offset = Vector3.back;
                    offset = offset.normalized * (0.85f + 0.85f * data.mirrorIndex);
                    // Overrides x, so index 3 sits 3.4 behind and 1.05 to the negative x side.
                    offset.x = 0.35f * data.mirrorIndex;
                    if (data.mirrorIndex % 2 > 0)
                    {
                        offset.x = (offset.x) * -1;
                    }
                    localRotation = true;
                    break;
            }
            
            return offset;
        }

        public static void DisconnectAllMirrors()
        {
            // Keys are copied because DisconnectMirrorClients may change the map during the loop.
            int[] allIds = _connectionMirror.Keys.ToArray();
            foreach (var ownerConnId in allIds)
            {
                foreach (var mirror in GetMirrorClients(ownerConnId))
                {
                    GameMessageClientDisconnectPlayer disconnectMessage =
                        GameMessageFactory.AllocateMessage<GameMessageClientDisconnectPlayer>();
                    // The player disconnect is handled before the connections are dropped, so
                    // mirrors leave as players first.
                    _networkManager.HandleMirrorClientMessage(mirror, disconnectMessage);
                }

                _networkManager.DisconnectMirrorClients(ownerConnId);
            }
        }

        public static void DisconnectMirror(UnityNetworkingGameConnection mirror)
        {
            GameMessageClientDisconnectPlayer disconnectMessage =
                GameMessageFactory.AllocateMessage<GameMessageClientDisconnectPlayer>();
            _networkManager.HandleMirrorClientMessage(mirror, disconnectMessage);
            _networkManager.DisconnectMirrorClient(mirror);
            RemoveMirror(mirror);
        }

        public static int? FindMirrorOwnerConnectionId(GameConnection mirror)
        {
            foreach (int ownerConnId in _connectionMirror.Keys)
            {
                if (_connectionMirror[ownerConnId].Contains(mirror))
                {
                    return ownerConnId;
                }
            }

            return null;
        }
        #endregion
    }
}
