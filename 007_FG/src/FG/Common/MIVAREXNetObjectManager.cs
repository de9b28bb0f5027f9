/*
 * Keeps the registry of live networked objects keyed by net ID and turns server spawn messages
 * into configured GameObjects, which are instantiated from a prefab table keyed by name hash,
 * taken from a pool, or possessed from objects already in the scene. Spawning runs SpawnNetObject
 * or PossessGameObject, then SetupNetObjectOnGameObject, then AddNetworkAwareness, which registers
 * the object. It then fires the player, NPC or object setup, OnSpawnNetObject and the post-spawn
 * listeners, and may cache the spawn data. Unspawning raises events and pre-unspawn listeners,
 * then either only drops registry entries (ComboClient) or unregisters the object, clears its ID
 * and destroys or pools it. The prefab table and the transform relays must be supplied before
 * objects are spawned, because spawning reads both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common.Network;
using FG.Common.LODs;
using JetBrains.Annotations;
using Rennelor.Strings;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Central owner of the net ID registry, the player lookup by GameObject, the dead-ID set and
    /// the optional spawn-data cache; each spawn and unspawn path below keeps these collections in
    /// step.
    /// </summary>
    public class MIVAREXNetObjectManager : ISpawnNotifier
    {
        /// <summary>
        /// Server modes run transform replication in UpdateAllDuringPlay and apply object spawn
        /// data as server. StandaloneClient turns spawn-data caching off, and ComboClient unspawns
        /// by only dropping registry entries.
        /// </summary>
        public enum NetworkMode
        {
            StandaloneServer,
            ComboServer,
            ComboClient,
            StandaloneClient
        }

        /// <summary>
        /// Only read by the non-ComboClient unspawn path: Destroy deletes players and NPCs or
        /// returns other objects to the pool, while LeaveInScene keeps the GameObject after its
        /// network awareness is removed.
        /// </summary>
        public enum UnspawnGameObjectPolicy
        {
            Destroy,
            LeaveInScene,
        }

        // Used for tracking state during spawn, avoids repeatedly resizing these Dictionaries and Lists every spawn
        public const int MaxNetObjects = 256;
        /// <summary>
        /// Authoritative registry used by every lookup, update loop and unspawn; an object normally
        /// sits under its own NetID, though RemoveNetObject also handles one object stored under
        /// several keys.
        /// </summary>
        private Dictionary<MIVAREXNetID, MIVAREXNetObject> _netObjects = new Dictionary<MIVAREXNetID, MIVAREXNetObject>(MaxNetObjects); 
        /// <summary>
        /// Subset of the registry holding only objects whose type passes IsPlayer(), keyed by their
        /// GameObject; RegisterNetObject, UnregisterNetObject and RemoveNetObject add and remove
        /// entries here together with _netObjects.
        /// </summary>
        private Dictionary<GameObject, MIVAREXNetObject> _playerNetObjectsByGO = new(60);
        /// <summary>
        /// Filled only by UnregisterNetObject; ResetAll does not clear it, so an ID stays reported
        /// as dead across resets.
        /// </summary>
        private HashSet<MIVAREXNetID> _deadNetObjects = new();
        private bool _cachePreviouslySpawnedObjects { get; set; } = true;
        /// <summary>
        /// Created only in the constructor, and only when caching starts enabled, so in
        /// StandaloneClient mode it stays null and PreviouslySpawnedObjects returns null.
        /// </summary>
        private readonly Dictionary<MIVAREXNetID, NetObjectSpawnData> _previouslySpawnedObjects;

        private readonly NetworkMode _networkMode;
        private MIVAREXNetTransform.SendTransformSnapshot _transformSnapshotRelay;
        private MIVAREXNetTransform.SendFullTransformSnapshot _fullTransformSnapshotRelay;
        private MIVAREXNetTransform.GetNetworkExclusionArray _getNetworkExclusionArray;

        /// <summary>
        /// Public switch for spawn-data caching; ResetAll sets it back to the mode's default,
        /// undoing any value set here.
        /// </summary>
        public bool CachePreviouslySpawnedObjects
        {
            get => _cachePreviouslySpawnedObjects;
            set => _cachePreviouslySpawnedObjects = value;
        }
        
        // Very useful for the editor
        private readonly Dictionary<int, GameObject> _networkedObjectPrefabsDict = new();

        public event System.Action<MIVAREXNetObject> OnSpawnNetObject;
        public event System.Action<MIVAREXNetObject> OnUnspawnNetObject;
        public delegate void HandlePlayerBootstrapped(MIVAREXNetObject pNetObject,
            uint playerID,
            FG_NetworkID playerNetworkID,
            string accountId,
            string platformId,
            string platformAccountName,
            string playerGeneratedName,
            uint squadId,
            int teamId,
            string partyId,
            int vsGroupId,
            bool accessoryEnabled,
            CustomisationSelections customisationSelections);
        public event HandlePlayerBootstrapped OnPlayerSpawned;
        public event System.Action<FallGuysCharacterController> OnPlayerUnspawned;
        
        public delegate void HandleNPCBootstrapped(MIVAREXNetObject pNetObject,
            uint playerID,
            string npcName,
            bool accessoryEnabled,
            int teamID,
            uint squadID, CustomisationSelections customisationSelections);
        public event HandleNPCBootstrapped OnNPCSpawned;

        /// <summary>
        /// Rebuilds the table from scratch; Dictionary.Add throws on a repeated key, so two prefabs
        /// whose names hash alike stop the loop with only the earlier prefabs added.
        /// </summary>
        public void SetNetworkedObjectPrefabs(List<GameObject> networkedPrefabs)
        {
            _networkedObjectPrefabsDict.Clear();

            foreach (var prefab in networkedPrefabs)
            {
                _networkedObjectPrefabsDict.Add(prefab.name.GetHashCode(), prefab);
                
                GDbg.DebugLog($"[NetObjectList] {prefab.name} {prefab.name.GetHashCode()}");
            }
        }

        public void ClearNetworkObjectPrefabs()
        {
            _networkedObjectPrefabsDict.Clear();
        }

        /// <summary>
        /// Unpacks the spawn data into the OnPlayerSpawned arguments; because of the
        /// null-conditional call the arguments are only evaluated when someone subscribes, so a
        /// null spawnData is only read, and fails, when there is a listener.
        /// </summary>
        public void SetupPlayerObject(MIVAREXNetObject pNetObject, PlayerSpawnData spawnData)
        {
            OnPlayerSpawned?.Invoke(pNetObject,
                spawnData.PlayerId,
                spawnData.PlayerNetworkId,
                spawnData.AccountId,
                spawnData.PlatformId,
                spawnData.PlatformAccountName,
                spawnData.PlayerGeneratedName,
                spawnData.SquadId,
                spawnData.TeamId,
                spawnData.PartyId, 
                spawnData.VsGroupId,
                spawnData.AccessoryEnabled,
                spawnData.CustomisationSelections);
        }

        /// <summary>
        /// Same forwarding as SetupPlayerObject for NPCs, with the shorter argument list of
        /// HandleNPCBootstrapped and the same rule that spawnData is only read when a listener
        /// exists.
        /// </summary>
        public void SetupNPCObject(MIVAREXNetObject pNetObject, NPCSpawnData spawnData)
        {
            // net id set the same as player id for NPCs.
            OnNPCSpawned?.Invoke(pNetObject,
                spawnData.PlayerId,
                spawnData.NpcName, 
                spawnData.AccessoryEnabled, 
                spawnData.TeamId, 
                spawnData.SquadId,
                spawnData.CustomisationSelections);
        }

        public int ObjectCount => _netObjects.Count;
        public IEnumerable<MIVAREXNetObject> PlayerNetObjects => _playerNetObjectsByGO.Values;

        /// <summary>
        /// Walks the whole registry on each read and counts only entries whose type is exactly
        /// PLAYER, so NPCs and other objects add nothing.
        /// </summary>
        public int NumberRealPlayers
        {
            get
            {
                int result = 0;
                foreach (MIVAREXNetObject nob in _netObjects.Values)
                {
                    result += nob.spawnObjectType() == EnumSpawnObjectType.PLAYER ? 1 : 0;
                }

                return result;
            }
        }
        /// <summary>
        /// Returns the struct enumerator so callers can loop without allocating; adding or removing
        /// registry entries during that loop makes the enumerator throw.
        /// </summary>
        public Dictionary<MIVAREXNetID, MIVAREXNetObject>.ValueCollection.Enumerator NetObjects => _netObjects.Values.GetEnumerator();

        // Don't use these unless you know what you're doing, this is caching object spawn data that may or may not
        // still be relevant to the current objects in the scene
        public Dictionary<MIVAREXNetID, NetObjectSpawnData> PreviouslySpawnedObjects => _previouslySpawnedObjects;

        /// <summary>
        /// Post-incremented by GetNextNetID, so the first ID handed out is 1 and the next is 2;
        /// ResetAll does not reset it.
        /// </summary>
        private uint _nextNetID = 1;
        /// <summary>
        /// Starts at -1 so that the first UpdateAllDuringPlay call, even with frame count 0, passes
        /// the "new fixed frame" check.
        /// </summary>
        private int _lastFixedFrameCount = -1;
        /// <summary>
        /// Scratch list reused by RemoveNetObject so that removal does not allocate a new list each
        /// time.
        /// </summary>
        private readonly List<MIVAREXNetID> _keysToRemove = new List<MIVAREXNetID>(10);

        public MIVAREXNetObjectManager(NetworkMode networkMode)
        {
            _networkMode = networkMode;
            
            // Placeholder relays that assert if an object is set up before AssignTransformSenders
            // supplies the real ones; the exclusion-array callback stays null until
            // AssignNetworkLODCalls.
            _transformSnapshotRelay = (snapshot, _, _) => GDbg.assert(false, "[MIVAREXNetObjectManager] Transform snapshot sent too early!");
            _fullTransformSnapshotRelay = (snapshot, _) => GDbg.assert(false, "[MIVAREXNetObjectManager] Transform snapshot sent too early!");

            // Caching is decided once here from the mode, and ResetAll repeats the same rule.
            _cachePreviouslySpawnedObjects = (_networkMode != NetworkMode.StandaloneClient);    // if only the client, do not store items, so that actions from the game itself do not get stored
            if (_cachePreviouslySpawnedObjects)
            {
                _previouslySpawnedObjects = new Dictionary<MIVAREXNetID, NetObjectSpawnData>(MaxNetObjects);
            }
        }

        /// <summary>
        /// AddNetworkAwareness hands the relays current at that moment to CreateTransform, so a new
        /// assignment only reaches objects set up afterwards.
        /// </summary>
        public void AssignTransformSenders(MIVAREXNetTransform.SendTransformSnapshot transformSnapshotRelay, MIVAREXNetTransform.SendFullTransformSnapshot fullTransformSnapshotRelay)
        {
            _transformSnapshotRelay = transformSnapshotRelay;
            _fullTransformSnapshotRelay = fullTransformSnapshotRelay;
        }

        /// <summary>
        /// Like the transform relays, this callback is passed into CreateTransform when each object
        /// is set up, so objects created earlier are not affected.
        /// </summary>
        public void AssignNetworkLODCalls(MIVAREXNetTransform.GetNetworkExclusionArray getNetworkExclusionArray)
        {
            _getNetworkExclusionArray = getNetworkExclusionArray;
        }

        // Returns true if we ever had a gameobject with the specified netid
        public bool IsDeadNetId(MIVAREXNetID id)
        {
            // Only IDs that went through UnregisterNetObject are recorded, so IDs dropped by the
            // ComboClient path in RemoveNetObject or by RemoveDanglingMIVAREXNetId do not count as
            // dead.
            return _deadNetObjects.Contains(id);
        }

        public void FixedUpdateOneNetObject(MIVAREXNetObject mivarexNetObject)
        {
            // The catch logs with the object as context and swallows the error, so one failing
            // object does not stop the loop in FixedUpdateAll.
            try
            {
                mivarexNetObject.DoFixedUpdate(_networkMode);
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex, mivarexNetObject);
            }
        }

        public void UpdateAllDuringPlay(int fixedFrameCount)
        {
            // Check if we should run Replication update from inside our Update
            if ((_networkMode == NetworkMode.StandaloneServer || _networkMode == NetworkMode.ComboServer) && fixedFrameCount > _lastFixedFrameCount)
            {
                foreach (var netObj in _netObjects)
                {
                    MIVAREXNetObject mivarexNetObject = netObj.Value;
        
                    // Each object is guarded on its own so an exception in one object's
                    // replication does not skip the rest.
                    try
                    {
                        mivarexNetObject.ConsiderTransformReplication();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogException(ex, mivarexNetObject);
                    }
                }
            }

            //Transforms get regular old updates:
            foreach (var netObj in _netObjects.Values)
            {
                netObj.pNetTX_.Update();
            }
            // Stored after both loops so the next call can tell whether a new fixed frame has
            // started.
            _lastFixedFrameCount = fixedFrameCount;
        }

        public void FixedUpdateAll()
        {
            // DoFixedUpdate must not register or unregister objects, since changing _netObjects
            // mid-loop makes the next step of this foreach throw outside the per-object catch.
            foreach (var netObj in _netObjects)
            {
                MIVAREXNetObject mivarexNetObject = netObj.Value;
                FixedUpdateOneNetObject(mivarexNetObject);
            }
        }

        public MIVAREXNetID GetNextNetID()
        {
            return new MIVAREXNetID(_nextNetID++);
        }
        
        /// <summary>
        /// Adds the object to the registry and, for player types, to the GameObject lookup;
        /// Dictionary.Add throws on a repeated NetID or a repeated player GameObject even if the
        /// asserts let execution continue.
        /// </summary>
        public void RegisterNetObject(MIVAREXNetObject netObj)
        {
            GDbg.assert(netObj != null, "netObj was null");
            GDbg.assert(netObj.IsValidNetObject(), "NetObject had invalid ID");
            GDbg.assert(!_netObjects.ContainsKey(netObj.NetID), string.Format("NetObject {0} already registered", netObj.NetID));
            
            _netObjects.Add(netObj.NetID, netObj);
            if (netObj.spawnObjectType().IsPlayer())
            {
                _playerNetObjectsByGO.Add(netObj.gameObject, netObj);
            }
        }
        
        /// <summary>
        /// Removes the object under its current NetID and marks that ID dead; it must run while the
        /// NetID is still set, which is why RemoveNetworkAwareness clears the ID only afterwards.
        /// </summary>
        public void UnregisterNetObject(MIVAREXNetObject netObj)
        {
            GDbg.assert(netObj != null, "netObj was null");
            GDbg.assert(netObj.IsValidNetObject(), "NetObject had invalid ID");

            var id = netObj.NetID;
            GDbg.assert(_netObjects.ContainsKey(id), string.Format("NetObject {0} wasn't registered", id));

            _netObjects.Remove(id);
            _deadNetObjects.Add(id);
            if (netObj.spawnObjectType().IsPlayer())
            {
                _playerNetObjectsByGO.Remove(netObj.gameObject);
            }
        }

        [CanBeNull]
        public bool TryGetNetObject(MIVAREXNetID netID, out MIVAREXNetObject result)
        {
            GDbg.assert(netID.IsValid(), "netID was invalid");
            // Plain dictionary lookup; on a miss it returns false with result set to null.
            return _netObjects.TryGetValue(netID, out result);
        }

        public bool TryGetPlayerNetObjectByGO(GameObject targetGameobject, out MIVAREXNetObject result)
        {
            return _playerNetObjectsByGO.TryGetValue(targetGameobject, out result);
        }

        /// <summary>
        /// Unspawns every registered object, then empties the registry and the spawn-data cache and
        /// restores the caching default; it does not clear the dead-ID set or reset the ID counter.
        /// </summary>
        public void ResetAll(UnspawnGameObjectPolicy unspawnGameObjectPolicy)
        {
            // Keys are copied to an array first because UnspawnNetObject removes entries from
            // _netObjects, which would break a loop over the live key collection.
            MIVAREXNetID[] keys = _netObjects.Keys.ToArray();
            if (keys != null)
            {
                for (uint i = 0; i < keys.Length; i++)
                {
                    UnspawnNetObject(keys[i], unspawnGameObjectPolicy);
                }
            }

            // Catches any entries the per-key unspawn left in place, so the registry is empty
            // afterwards whatever each unspawn did.
            _netObjects.Clear();
            _previouslySpawnedObjects?.Clear();
            _cachePreviouslySpawnedObjects = (_networkMode != NetworkMode.StandaloneClient);    // if only the client, do not store items, so that actions from the game itself do not get stored
            GDbg.assert(_netObjects.Count == 0, string.Format("_netObjects.Count expected to be zero, was {0}", _netObjects.Count));

            Debug.Log("[MIVAREXNetObjectManager] All network objects cleared");
        }

        /// <summary>
        /// Creates a GameObject for a spawn message and sets it up; on failure it logs and returns
        /// null, including when setup throws.
        /// </summary>
        public GameObject SpawnNetObject(GameMessageServerSpawnObject msg)
        {
            GDbg.assert(msg != null);
            GDbg.assert(msg.NetObjectSpawnData.NetID.IsValid());

            GameObject spawnedObj = null;
            
            try
            {
                // Players and NPCs always dynamically created for now
                if (msg.NetObjectSpawnData.SpawnObjectType.Equals(EnumSpawnObjectType.PLAYER) || 
                    msg.NetObjectSpawnData.SpawnObjectType.Equals(EnumSpawnObjectType.NPC)   ||
                    !MIVAREXNetObjectPool.TryGetObject(msg.NetObjectSpawnData.PrefabHash, out spawnedObj))
                {
                    spawnedObj = InstantiateNetObject(msg.NetObjectSpawnData.UseUnifiedSetup, msg.NetObjectSpawnData.PrefabHash, _networkedObjectPrefabsDict);
                }
            
                if (spawnedObj != null)
                {
                    SetupNetObjectOnGameObject(spawnedObj, msg);
                }
                else
                {
                    Debug.LogError(string.Format("[MIVAREXNetObject] Failed to spawn object. NetID = {0}, ObjectType = {1}, Name Hash = {2}, Position = {3}",
                        msg.NetObjectSpawnData.NetID,
                        msg.NetObjectSpawnData.SpawnObjectType,
                        msg.NetObjectSpawnData.PrefabHash,
                        msg.NetObjectSpawnData.Position));
                }

                return spawnedObj;
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
                Debug.LogError(string.Format("[MIVAREXNetObject] Failed to spawn object due to exception. NetID = {0}, ObjectType = {1}, Name Hash = {2}, Position = {3}",
                    msg.NetObjectSpawnData.NetID,
                    msg.NetObjectSpawnData.SpawnObjectType,
                    msg.NetObjectSpawnData.PrefabHash,
                    msg.NetObjectSpawnData.Position));
                return null;
            }
        }
        
        /// <summary>
        /// Turns an object already in the scene into a networked object instead of creating one; a
        /// null object is logged and returned as null without setup.
        /// </summary>
        public GameObject PossessGameObject(GameObject go, GameMessageServerSpawnObject msg)
        {
            GDbg.assert(go != null, $"[MIVAREXNetObject] passed null GameObject for possession! ObjectType={msg.NetObjectSpawnData.SpawnObjectType}");
            GDbg.assert(msg != null);
            GDbg.assert(msg.NetObjectSpawnData.NetID.IsValid());

            try
            {
                if (go != null)
                {
                    SetupNetObjectOnGameObject(go, msg);
                    
                    // Without unified setup, the possessable marker component is removed once
                    // setup is done.
                    if (!msg.NetObjectSpawnData.UseUnifiedSetup)
                    {
                        RemovePossessibleComponent(go);
                    }
                }
                else
                {
                    Debug.LogError(string.Format("[MIVAREXNetObject] no valid GameObject passed to method. NetID = {0}, ObjectType = {1}, Name Hash = {2}, Position = {3}",
                        msg.NetObjectSpawnData.NetID,
                        msg.NetObjectSpawnData.SpawnObjectType,
                        msg.NetObjectSpawnData.PrefabHash,
                        msg.NetObjectSpawnData.Position));
                }

                return go;
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
                Debug.LogError(string.Format("[MIVAREXNetObject] Failed to possess GameObject due to exception. NetID = {0}, ObjectType = {1}, Name Hash = {2}, Position = {3}",
                    msg.NetObjectSpawnData.NetID,
                    msg.NetObjectSpawnData.SpawnObjectType,
                    msg.NetObjectSpawnData.PrefabHash,
                    msg.NetObjectSpawnData.Position));
                return null;
            }
        }
        
        /// <summary>
        /// Shared setup for spawned and possessed objects: it names, places and activates the
        /// GameObject, attaches the network component, runs type-specific setup and events, and
        /// caches the spawn data.
        /// </summary>
        private void SetupNetObjectOnGameObject(GameObject go, GameMessageServerSpawnObject msg)
        {
            GDbg.assert(go != null, $"[MIVAREXNetObject] passed null GameObject! ObjectType={msg.NetObjectSpawnData.SpawnObjectType}");
            GDbg.assert(msg != null);
            GDbg.assert(msg.NetObjectSpawnData.NetID.IsValid());

            // Possess appends the ID to the existing name, so "Door" with NetId 12 becomes "Door
            // [12]". Spawn replaces the instantiated clone name with the prefab's name, so the
            // result is "Crate [12]". Any other creation mode leaves the name alone.
            switch (msg.NetObjectSpawnData.CreationMode)
            {
                case NetObjectCreationMode.Possess:
                    go.name = $"{go.name} [{msg.NetId}]";
                    break;
                case NetObjectCreationMode.Spawn:
                    // Use hash to get name of object
                    string prefabName = GetPrefabNameFromHash(msg.NetObjectSpawnData.PrefabHash, _networkedObjectPrefabsDict);
                    go.name = $"{prefabName} [{msg.NetId}]";
                    break;
            }
            
            // Always instantiated with identity transform, so we need to set the transform right away
            Transform t = go.transform;
            // Placement happens before activation so the object is already at its network position
            // when its enable callbacks run.
            t.SetPositionAndRotation(msg.NetObjectSpawnData.Position, msg.NetObjectSpawnData.Rotation);
            t.localScale = msg.NetObjectSpawnData.Scale;

            // re-enable the gameobject, they are disabled by default
            // we always instantiate them turned off so that:
            // 1. they're out of view til they're ready to be used
            // 2. we don't run into issues with awake/on enabled happening when we're changing the position and rotation, unless we really need to!
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
            
            NetObjectSpawnData nodata = msg.NetObjectSpawnData;
            bool isAuth = msg.IsAuth;
            // Network awareness is added only after activation; AddNetworkAwareness also registers
            // the object, so it can be found by NetID from here on.
            MIVAREXNetObject mivarexNetObject = AddNetworkAwareness(go, nodata.NetID, isAuth, msg.NetObjectSpawnData.SpawnObjectType, nodata.LodControllerBehaviour, nodata.SyncTransform, nodata.SyncScale, msg.NetObjectSpawnData.PrefabHash);
            
            mivarexNetObject.UseUnifiedSetup = msg.NetObjectSpawnData.UseUnifiedSetup;
            mivarexNetObject.HasBeenSetup = true;

            // Only with unified setup are the creation mode, sync flags, LOD behaviour and type
            // copied from the message onto the component.
            if (mivarexNetObject.UseUnifiedSetup)
            {
                mivarexNetObject.CreationMode = msg.NetObjectSpawnData.CreationMode;
                mivarexNetObject.SyncTransform = msg.NetObjectSpawnData.SyncTransform;
                mivarexNetObject.SyncScale = msg.NetObjectSpawnData.SyncScale;
                mivarexNetObject.LodControllerBehaviour = msg.NetObjectSpawnData.LodControllerBehaviour;
                mivarexNetObject.SpawnObjectType = msg.NetObjectSpawnData.SpawnObjectType;
            }

            AdditionalSpawnData netObjSpawnData = msg.NetObjectSpawnData.AdditionalSpawnData;

            // The `as` casts give null when the extra data does not match the type. For OBJECT the
            // null value is then dereferenced and throws, which the callers' catch blocks log. The
            // flag passed to ToGameObject is true only in the two server modes.
            switch (msg.NetObjectSpawnData.SpawnObjectType)
            {
                case EnumSpawnObjectType.PLAYER:
                    PlayerSpawnData psd = netObjSpawnData as PlayerSpawnData;
                    SetupPlayerObject(mivarexNetObject, psd);
                    break;
                case EnumSpawnObjectType.NPC:
                    NPCSpawnData npcs = netObjSpawnData as NPCSpawnData;
                    SetupNPCObject(mivarexNetObject, npcs);
                    break;
                case EnumSpawnObjectType.OBJECT:
                    GameObjectSpawnData gosd = netObjSpawnData as GameObjectSpawnData;
                    gosd.ToGameObject(mivarexNetObject.CachedGameObject, _networkMode is NetworkMode.StandaloneServer or NetworkMode.ComboServer);
                    break;
            }

            // The general spawn event fires after the type-specific setup, so its listeners see an
            // object already set up as a player, NPC or object.
            OnSpawnNetObject?.Invoke(mivarexNetObject);

            // GetComponentsInChildren without arguments skips inactive children, so only active
            // listeners in the hierarchy receive OnSpawnFinished.
            IPostSpawnListener[] listeners = go.GetComponentsInChildren<IPostSpawnListener>();
            foreach (IPostSpawnListener postSpawnListener in listeners)
            {
                postSpawnListener.OnSpawnFinished(mivarexNetObject);
            }

            // Stores a new NetObjectSpawnData built from the message data; entries leave the cache
            // only in ResetAll, so a NetID set up twice between resets makes this Add throw.
            if (_cachePreviouslySpawnedObjects)
            {
                _previouslySpawnedObjects.Add(msg.NetObjectSpawnData.NetID, new NetObjectSpawnData(msg.NetObjectSpawnData));
            }
        }
        
        // soft internal, used by the NetObjectRMIReferenceSpawner, it's only being set on server atm
        public void SetRMIIdentifierInCachedSpawnData(MIVAREXNetID netID, RMIIdentifier rmiIdentifier)
        {
            // Does nothing when caching is off or the NetID has no cached entry.
            if (_cachePreviouslySpawnedObjects && _previouslySpawnedObjects.TryGetValue(netID, out var netObjectSpawnData))
            {
                netObjectSpawnData.RmiIdentifier = rmiIdentifier;
            }
        }

        /// <summary>
        /// Tears down the object registered under netID; events and pre-unspawn listeners run first
        /// while the object is still registered and still holds its NetID.
        /// </summary>
        public void UnspawnNetObject(MIVAREXNetID netID, UnspawnGameObjectPolicy unspawnGameObjectPolicy)
        {
            GDbg.assert(netID.IsValid(), "Attempting to unspawn invalid MIVAREXNetID");
            
            if (_netObjects.TryGetValue(netID, out MIVAREXNetObject me))
            {
                bool meNetIdValid = me.NetID.IsValid();
                if (!meNetIdValid && _networkMode != NetworkMode.ComboClient)
                {
                    GDbg.assert(meNetIdValid || _networkMode == NetworkMode.ComboClient, $"MIVAREXNetObject found for {netID} already had invalid MIVAREXNetID");
                }

                // The player-specific event fires before the general unspawn event.
                if (me.spawnObjectType_ == EnumSpawnObjectType.PLAYER)
                {
                    OnPlayerUnspawned?.Invoke(me.FGCharacterController);
                }
                OnUnspawnNetObject?.Invoke(me);

                IPreUnspawnListener[] listeners = me.GetComponentsInChildren<IPreUnspawnListener>();
                foreach (IPreUnspawnListener preUnspawnListener in listeners)
                {
                    preUnspawnListener.OnUnspawnBegin(me);
                }

                // Don't unregister netid if we're in ComboClient mode as sometimes we get mutliple messages from the server
                // The server will typically send a RMIMessageRequestDestroy (now deprecated) AND a serverunspawn
                // ComboClientmode is the only mode in which we plan to use this functionality for now
                switch (_networkMode)
                {
                    // ComboClient only drops registry entries: the NetID is not cleared or marked
                    // dead, and the GameObject is neither destroyed nor pooled, whatever the
                    // policy.
                    case NetworkMode.ComboClient:
                        RemoveNetObject(me);
                        break;
                    case NetworkMode.StandaloneServer:
                    case NetworkMode.ComboServer:
                    case NetworkMode.StandaloneClient:
                        // Other modes unregister the object, mark its ID dead and clear it before
                        // the policy decides what happens to the GameObject.
                        RemoveNetworkAwareness(me);
                        if (unspawnGameObjectPolicy == UnspawnGameObjectPolicy.Destroy)
                        {    
                            // Players and NPCs are deleted rather than pooled, matching
                            // SpawnNetObject, which never takes those types from the pool.
                            if (me.spawnObjectType_.Equals(EnumSpawnObjectType.PLAYER) ||  me.spawnObjectType_.Equals(EnumSpawnObjectType.NPC))
                            {
                                PlatformManager.SafeDeleteAnimationObject(me.gameObject);
                            }
                            else
                            {
                                // Return object to pool. They will remain parented (?) and disabled
                                MIVAREXNetObjectPool.ReturnObject(me.gameObject, me.GameObjectHash);
                            }
                        }
                        break;
                    default:
                        // Reached only for a value outside the four declared modes.
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // It's possible that we are a ComboClient and the netId has not been removed by the RMIMessageRequestDestroy (now deprecated) 
                if (_networkMode == NetworkMode.ComboClient)
                {
                    if (_netObjects.ContainsKey(netID))
                    {
                        _netObjects.Remove(netID);
                        Debug.LogWarning($"[MIVAREXNetObject] Removing dangling NetID {netID} from collection");
                    }
                }
                else
                {
                    // Outside ComboClient, an unknown NetID is not an error: nothing is unspawned
                    // and only this warning is logged.
                    Debug.LogWarning($"[MIVAREXNetObject] Failed to find NetObject with NetID={netID}");
                }
            }
            
            // After either branch the ID is expected to be gone from the registry.
            if (_netObjects.ContainsKey(netID))
            {
                GDbg.assert(!_netObjects.ContainsKey(netID),$"[MIVAREXNetObject] NetID {netID} still in collection after UnspawnNetObject!");
            }
        }

        /// <summary>
        /// ComboClient-only removal by key; it touches neither the player lookup nor the dead-ID
        /// set.
        /// </summary>
        public void RemoveDanglingMIVAREXNetId(MIVAREXNetID danglingMivarexNetId)
        {
            GDbg.assert(_networkMode == NetworkMode.ComboClient);
            GDbg.assert(_netObjects.ContainsKey(danglingMivarexNetId));

            _netObjects.Remove(danglingMivarexNetId);
        }

        /// <summary>
        /// Re-raises OnSpawnNetObject for an object already set up, without running post-spawn
        /// listeners or caching.
        /// </summary>
        public void ForceClientSpawnEventInvocation(MIVAREXNetObject existingMivarexNetObject)
        {
            GDbg.assert(_networkMode == NetworkMode.ComboClient, "ForceClientSpawnEventInvocation called in wrong process");

            OnSpawnNetObject?.Invoke(existingMivarexNetObject);
        }

        /// <summary>
        /// Overwrites the caller's spawn data with the live object's position, rotation and local
        /// scale and returns true. It returns false when the NetID is not registered or its
        /// transform has been destroyed.
        /// </summary>
        public bool UpdateSpawnDataForLiveObject(NetObjectSpawnData netObjectSpawnData)
        {
            UnityEngine.Debug.Assert(netObjectSpawnData.NetID.IsValid(), "[MIVAREXNetObjectManager] UpdateSpawnDataForLiveObject - NetID is invalid");

            if (_netObjects.TryGetValue(netObjectSpawnData.NetID, out var mivarexNetObject))
            {
                var objectTransform = mivarexNetObject.CachedTransform;
                
                // network object got destroyed but the client still tried to spawn it - no point in spawning it, it'll be despawned soon..
                if (objectTransform == null)
                {
                    Debug.Log(MTString.Format("[MIVAREXNetObjectManager] NetObject destroyed but still trying to spawn on the client. NetID: {0} & PrefabHash: {1}", netObjectSpawnData.NetID, netObjectSpawnData.PrefabHash));
                    return false;
                }
                
                // Set position, rotation and scale
                netObjectSpawnData.Position = objectTransform.position;
                netObjectSpawnData.Rotation = objectTransform.rotation;
                netObjectSpawnData.Scale = objectTransform.localScale;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Attaches or reuses the network component, fills in its identity and authority, builds
        /// its transform sync and registers it. The default hash int.MinValue matches the value
        /// InstantiateNetObject treats as "no prefab".
        /// </summary>
        private MIVAREXNetObject AddNetworkAwareness(GameObject go, MIVAREXNetID netID, bool isAuth, EnumSpawnObjectType sot, LodController.LodControllerBehaviour lodControllerSetting, bool syncTransforms, bool syncScale, int hash = int.MinValue)
        {
            // The component is added only when the object does not already have one. A pooled
            // object keeps its component and is reset by Refurbish.
            if (!go.TryGetComponent(out MIVAREXNetObject me))
            {
                me = go.AddComponent<MIVAREXNetObject>();
            }
            // Refurbish runs before the fields below are set, so they are not lost to the reset.
            me.Refurbish();

            GDbg.assert(go != null);
            GDbg.assert(netID.IsValid());
            GDbg.assert(me != null);

            me.GameObjectHash = hash;
            me.NetID = netID;
            // Authority and remote control are always set as opposites from the one flag.
            me.isAuthoritative_ = isAuth;
            me.IsRemotelyControlledObject = !isAuth;
            me.spawnObjectType_ = sot;
            // Run after authority and type are set, since both are assigned just above it.
            me.DetermineInterpolationState();
            // This method only ever turns positional bypass on; it never sets it back to false.
            if (syncTransforms == false)
            {
                me.BypassPositionalUpdates = true;
            }
            me.CreateTransform(_transformSnapshotRelay, _fullTransformSnapshotRelay, _getNetworkExclusionArray, lodControllerSetting, syncScale, 0f);
            me.Initialize();

            // Registration comes last so the registry never holds an object whose transform and
            // initialization are not yet done.
            RegisterNetObject(me);
            return me;
        }

        /// <summary>
        /// Used by every mode except ComboClient; the ID is cleared only after unregistering,
        /// because UnregisterNetObject needs the NetID as its key.
        /// </summary>
        private void RemoveNetworkAwareness(MIVAREXNetObject me)
        {
            GDbg.DebugLog(MTString.Format("[MIVAREXNetObjectManager] Removing network awareness from object {0}", me.name));
            GDbg.assert(me != null);
            GDbg.assert(me.NetID.IsValid());

            UnregisterNetObject(me);
            me.ClearNetID();
        }

        /// <summary>
        /// Returns null for the int.MinValue hash. Otherwise it instantiates the prefab registered
        /// under the hash; a missing prefab asserts and then makes Instantiate fail.
        /// </summary>
        private static GameObject InstantiateNetObject(bool usingUnifiedCreation, int prefabNameHash, Dictionary<int, GameObject> prefabDict)
        {
            GameObject spawnedObj = null;

            if (prefabNameHash != int.MinValue)
            {
                prefabDict.TryGetValue(prefabNameHash, out GameObject prefab);
                GDbg.assert(prefab != null, $"Couldn't find {prefabNameHash} in networked prefabs. Find the configuration (CommonConfig.Default?) and add it to the list in there.");

                spawnedObj = UnityEngine.Object.Instantiate(prefab);
                // Started getting null spawns, might as well check
                GDbg.assert(spawnedObj != null, "Failed to instantiate Object from Prefab = " + prefab.name);
                
                // Without unified creation, every bootstrapper on the new instance is removed;
                // Unity's Destroy takes effect at the end of the frame, not at once.
                if (!usingUnifiedCreation)
                {
                    // get rid of any of these components that shouldn't exist anyway
                    spawnedObj.GetComponents<MIVAREXNetObjectBootstrapper>(_bootstrappersTemp);

                    foreach (var possibleBootstrap in _bootstrappersTemp)
                    {
                        UnityEngine.Object.Destroy(possibleBootstrap);
                    }
                }
            }
            
            return spawnedObj;
        }

        /// <summary>
        /// Static scratch list filled by GetComponents, shared by every manager instance to avoid
        /// allocating on each instantiation.
        /// </summary>
        private static readonly List<MIVAREXNetObjectBootstrapper> _bootstrappersTemp = new(5);
        /// <summary>
        /// Destroys the possessable component if present, otherwise only logs a warning; like any
        /// Unity Destroy, the removal is deferred to the end of the frame.
        /// </summary>
        private static void RemovePossessibleComponent(GameObject go)
        {
            GDbg.assert(go != null, "[MIVAREXNetObjectManager] Cannot remove possessible component from null gameobject");
            
            // only remove the possessable component if it is on the network object prefab
            if (go.TryGetComponent(out MIVAREXNetObjectPossessable possesComponent))
            {
                UnityEngine.Object.Destroy(possesComponent);
            }
            else
            {
                GDbg.DebugLogWarning($"[MIVAREXNetObjectManager] Tried to remove a possessible component on gameobject ({go.name}) but could not find component on object..");
            }
        }

        /// <summary>
        /// An unknown hash leaves prefab null, so reading its name throws; SpawnNetObject and
        /// PossessGameObject catch and log that.
        /// </summary>
        private static string GetPrefabNameFromHash(int hash, Dictionary<int, GameObject> prefabDict)
        {
            prefabDict.TryGetValue(hash, out GameObject prefab);
            GDbg.assert(prefab != null, string.Format("Couldn't find {0} in networked prefabs", hash));
            return prefab.name;
        }

        private void RemoveNetObject(MIVAREXNetObject me)
        {
            // We can't use Linq here because it allocates. Use a helper list to keep things clean
            _keysToRemove.Clear();
            // Searches by value, not by key, so every key under which this object is stored is
            // found; matches are collected first because removing during the foreach would break
            // the enumerator.
            foreach (KeyValuePair<MIVAREXNetID, MIVAREXNetObject> kvp in _netObjects)
            {
                if (ReferenceEquals(kvp.Value, me))
                {
                    _keysToRemove.Add(kvp.Key);
                }
            }

            foreach (MIVAREXNetID mivarexNetId in _keysToRemove)
            {
                _netObjects.Remove(mivarexNetId);
            }

            // Keeps the player lookup in step; unlike UnregisterNetObject, this path adds nothing
            // to the dead-ID set and leaves the NetID on the object.
            if (me.spawnObjectType().IsPlayer())
            {
                _playerNetObjectsByGO.Remove(me.gameObject);
            }
            
            GDbg.assert(!_netObjects.Values.Contains(me),"Failed to remove MIVAREXNetObject by value");
        }

        // This should be called AFTER the common data is ready (typically the AssetCacheService)
        public void PreallocateNetObjects(GameObject prefab, int numToHaveInPool)
        {
            if (MIVAREXNetObjectPool.IsActive)
            {
                bool bootstrapOnly = false;
                int prefabHash = int.MinValue;
                
                // The hash comes from the network component or, failing that, the bootstrapper;
                // InstantiateNetObject looks the prefab up by this hash, so the prefab table must
                // hold it under the same value.
                if (prefab.TryGetComponent(out MIVAREXNetObject netObject))
                {
                    prefabHash = netObject.GenerateGameObjectHash(NetObjectCreationMode.Spawn);
                    // This value is passed as the unified-creation flag, so when it is true the
                    // bootstrappers on the new instances are kept.
                    bootstrapOnly = netObject.UseUnifiedSetup;
                }
                else if (prefab.TryGetComponent(out MIVAREXNetObjectBootstrapper bootstrapper))
                {
                        prefabHash = bootstrapper.IdentifyingHash();
                }
                else
                {
                    GDbg.DebugLogWarning($"[MIVAREXNetObjectManager] Can't preallocate non-NetObjects (prefab: {prefab})", prefab);
                    return;
                }
                
                int numExistingInstances = MIVAREXNetObjectPool.GetNumExistingInstances(prefabHash);
                for (int i = numExistingInstances; i < numToHaveInPool; i++)
                {
                    GameObject go = InstantiateNetObject(bootstrapOnly, prefabHash, _networkedObjectPrefabsDict);
                    // Unity's bool conversion is false for a null or destroyed object, so a failed
                    // instantiation is not pooled.
                    if (go)
                    {
                        MIVAREXNetObjectPool.ReturnObject(go, prefabHash);
                    }
                }
            }
            else
            {
                GDbg.DebugLogWarning($"[MIVAREXNetObjectManager] Can't preallocate {prefab.name} objects yet, not ready");
            }
        }
    }
}
