/*
 * Keeps a static registry that maps RMI identifiers to RMIBehaviour objects and routes method
 * calls to them by numeric method index. Ordinary and singleton behaviours live in separate
 * dictionaries, and lookups check the ordinary one first. Calls that arrive for an identifier
 * before its behaviour registers are queued for that identifier. They are replayed in arrival
 * order right after registration and Setup. Identifiers come from an incrementing counter, from a
 * behaviour's existing UniqueId, or from one random generator per seed that is kept between calls.
 * Network IDs are linked to RMI identifiers so behaviours can be deregistered by network ID, and
 * ResetAll clears the per-session state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using FG.Common;
using FG.Common.Utils;
using Rennelor;
using UniRx;
using MIVAREX.Utility;
using Rennelor.Strings;

namespace FG.Common.Network
{
    public static class RMIBehaviourManager
    {
        // RMIIdentifiers are uint slicable by any other datatype, 65,535 will stay within the limits of a ushort
        private const int MAX_SEED = 65535;
        /// <summary>
        /// Equal to int.MaxValue and used as the upper bound for seeded IDs, so those stay below
        /// every RMISingletonID value.
        /// </summary>
        public const int IndexSerialisableRMI = 2147483647;

        /// <summary>
        /// Fixed singleton identifiers sit just under uint.MaxValue, above every seeded ID.
        /// </summary>
        public enum RMISingletonID : uint
        {
            SelfRespawnerRMI = 4294967294,                  // 4 294 967 294
            BlastBallManagerRMI = 4294967293,               // 4 294 967 293
            BlastBallExplosionEventRMI = 4294967292,        // 4 294 967 292
            WaterBalloonExplosionEventRMI = 4294967291,     // 4 294 967 291
        }

        /// <summary>
        /// The writer and reader are shared, and the properties below rewind them on every access,
        /// so a caller must finish with one before anything else fetches it again.
        /// </summary>
        static readonly NetworkWriter _networkWriter = new NetworkWriter();

        static readonly NetworkReader _networkReader = new NetworkReader();

        public static event Action HandleRMIManagerActive; // Invoked when RMIBehaviourManager is ready, and all players are connected to invokee ready actions pending
        public static bool AllClientsConnected = false;

        /// <summary>
        /// Singletons are kept apart from ordinary behaviours, so deregistering by network ID
        /// touches only ordinary ones and ResetAll leaves singletons registered.
        /// </summary>
        static readonly Dictionary<RMIIdentifier, RMIBehaviour> _singletonRMIs = new Dictionary<RMIIdentifier, RMIBehaviour>();
        static readonly Dictionary<RMIIdentifier, RMIBehaviour> _rmiBehaviours = new Dictionary<RMIIdentifier, RMIBehaviour>();

        /// <summary>
        /// Filled only by StoreNetIDReference and read by DeregisterRMIBehaviour.
        /// </summary>
        static readonly Dictionary<MIVAREXNetID, RMIIdentifier> _netIDCollection = new Dictionary<MIVAREXNetID, RMIIdentifier>();

        /// <summary>
        /// Holds calls for identifiers that have no registered behaviour yet, each queue in arrival
        /// order.
        /// </summary>
        static readonly Dictionary<RMIIdentifier, Queue<CachedRMIData>> _cachedIncomingRMIs = new Dictionary<RMIIdentifier, Queue<CachedRMIData>>();

        /// <summary>
        /// Each generator is created on first use in GetNextSeededID and kept until ResetAll, so
        /// later calls with the same seed continue from where the last one stopped.
        /// </summary>
        private static readonly Dictionary<int, FGRandom> _seededRandomizers = new Dictionary<int, FGRandom>();

        /// <summary>
        /// Next value handed out by GetNextID, starting at 1. It only moves up, through
        /// UpdateNextId.
        /// </summary>
        private static uint _nextId = 1;

        /// <summary>
        /// A deferred call: the method index and the arguments to pass to InvokeMethodLocally once
        /// the target registers.
        /// </summary>
        public struct CachedRMIData
        {
            public int index;
            public object[] parameters;
        }

        public static NetworkWriter NetworkWriter
        {
            get
            {
                _networkWriter.SeekZero();
                return _networkWriter;
            }
        }

        public static NetworkReader NetworkReader
        {
            get
            {
                _networkReader.SeekZero();
                return _networkReader;
            }
        }

        /// <summary>
        /// Hands out the current counter value and advances it: with _nextId at 5 this returns 5
        /// and leaves 6 for the next caller.
        /// </summary>
        public static RMIIdentifier GetNextID()
        {
            RMIIdentifier nextId = new RMIIdentifier(_nextId);
            UpdateNextId(nextId);
            return nextId;
        }

        /// <summary>
        /// Draws an ID between MAX_SEED and IndexSerialisableRMI from this seed's generator and
        /// redraws while an ordinary behaviour already holds that value. Unlike GetNextID it
        /// reserves nothing; the ID counts as taken only once it is registered.
        /// </summary>
        public static uint GetNextSeededID(int seed)
        {
            if (!_seededRandomizers.TryGetValue(seed, out FGRandom random))
            {
                random = FGRandom.Create((uint)seed, 0);
                _seededRandomizers.Add(seed, random);
            }

            uint uintId = (uint)random.Range(MAX_SEED, IndexSerialisableRMI);
            while (_rmiBehaviours.ContainsKey((RMIIdentifier)uintId))
            {
                GDbg.DebugLog($"[RMIBehaviourManager] GetNextSeededID for seed {seed} randomized an invalid ID: {uintId}");
                uintId = (uint)random.Range(MAX_SEED, IndexSerialisableRMI);
            }
            // Writing the generator back keeps the entry holding its state after these draws,
            // which matters if FGRandom is a value type.
            _seededRandomizers[seed] = random;

            return uintId;
        }

        public static bool DoesRMIObjectExist(RMIIdentifier id)
        {
            return _rmiBehaviours.TryGetValue(id, out _) || _singletonRMIs.TryGetValue(id, out _);
        }

        public static RMIBehaviour GetRMIBehaviour(RMIIdentifier id)
        {
            GDbg.assert(id.IsValid(), MTString.Format("[RMIBehaviourManager] Can't find RMIBehaviour for invalid RMI ID"), null);

            // Ordinary behaviours are checked first, then singletons. A null result makes
            // InvokeRMIBehaviour cache the call.
            if (!(_rmiBehaviours.TryGetValue(id, out RMIBehaviour behaviour) || _singletonRMIs.TryGetValue(id, out behaviour)))
                return null;

            return behaviour;
        }

        public static RMIIdentifier RegisterRMIBehaviour(RMIBehaviour behaviour)
        {
            RMIIdentifier id = default;
            // A behaviour that already carries a valid UniqueId keeps it; otherwise the counter
            // supplies a fresh ID.
            if (!behaviour.IsIdValid)
            {
                id = GetNextID();
            }
            else
            {
                id = (RMIIdentifier)behaviour.UniqueId;
            }

            RegisterRMIBehaviour(behaviour, id);
            return id;
        }

        public static void RegisterRMIBehaviour(RMIBehaviour behaviour, RMIIdentifier id)
        {
            GDbg.assert(!DoesRMIObjectExist(id), MTString.Format($"[RMIBehaviourManager] Can't register id {id}, RMIBehaviour with that id has already been registered!"), null);
            GDbg.assert(behaviour != null, MTString.Format($"[RMIBehaviourManager] Cannot register a null RMIBehaviour with id {id}"), null);

            // A duplicate singleton throws here, and a duplicate ordinary ID makes Dictionary.Add
            // throw an ArgumentException.
            if (behaviour.IsSingletonRMI)
            {
                if (!_singletonRMIs.TryGetValue(id, out _))
                {
                    _singletonRMIs.Add(id, behaviour);
                }
                else
                {
                    throw new Exception($"SingletonRMI with ID {id} is already registered, there can't be two singletonRMIs");
                }
            }
            else
            { 
                _rmiBehaviours.Add(id, behaviour);
            }

            // The behaviour gets its ID before Setup, and Setup runs before cached calls replay,
            // so replayed methods reach a registered, set-up object.
            behaviour.UniqueId = id.ToUint();
            behaviour.Registered = true;

            behaviour.Setup();

            // Handle known incoming RMI calls that occurred before this RMIBehaviour was registered
            if (_cachedIncomingRMIs.TryGetValue(id, out Queue<CachedRMIData> callsForThisIndex))
            {
                // Each replay goes through InvokeRMIBehaviour, which now finds this behaviour. The
                // emptied queue stays in _cachedIncomingRMIs until ResetAll.
                while (callsForThisIndex.Count > 0)
                {
                    var currentCachedCall = callsForThisIndex.Dequeue();
                    GDbg.DebugLog(MTString.Format($"[RMIBehaviourManager] Playing Cached RMI methodIndex: {currentCachedCall.index} on object with id {id}"));
                    InvokeRMIBehaviour(id, currentCachedCall.index, currentCachedCall.parameters);
                }
            }

            // Moving the counter past an explicit ordinary ID stops GetNextID from reissuing it:
            // registering ID 100000 makes the next generated ID 100001. Singleton IDs are skipped
            // so the counter does not jump to the top of the uint range.
            if (!behaviour.IsSingletonRMI)
                UpdateNextId(id);

            GDbg.assert(DoesRMIObjectExist(id), MTString.Format($"[RMIBehaviourManager] RMI Id {id} should have been added to RMI object collection"), null);
            GDbg.DebugLog(MTString.Format($"[RMIBehaviourManager] Assigned RMI id {id} to {behaviour.CachedGameObject.name}"));
        }

        /// <summary>
        /// Must be called for a behaviour before DeregisterRMIBehaviour can find it by network ID;
        /// a repeated network ID makes Add throw.
        /// </summary>
        public static void StoreNetIDReference(MIVAREXNetID netID, RMIIdentifier id)
        {
            _netIDCollection.Add(netID, id);
        }

        /// <summary>
        /// The params array is stored as it is if the call has to be cached.
        /// </summary>
        public static void InvokeRMIBehaviour(RMIIdentifier id, int index, params object[] parameters)
        {
            RMIBehaviour behaviour = GetRMIBehaviour(id);

            if (behaviour != null)
            {
                behaviour.InvokeMethodLocally(index, parameters);
            }
            else
            {
                // If InvokeRMIBehaviour was called for an ID with no RMIBehaviour associated,
                // then we need to cache this call & re-try it when/if a new RMIBehaviour registers.
                CachedRMIData newCachedData = new CachedRMIData();
                {
                    newCachedData.index = index;
                    newCachedData.parameters = parameters;
                }

                // Get or create queue of cached calls, add to that queue within the list of RMIs.
                if (_cachedIncomingRMIs.TryGetValue(id, out Queue<CachedRMIData> callsForThisIndex))
                {
                    callsForThisIndex.Enqueue(newCachedData);
                }
                else
                {
                    Queue<CachedRMIData> newCachedCallQueue = new Queue<CachedRMIData>();
                    newCachedCallQueue.Enqueue(newCachedData);

                    _cachedIncomingRMIs.Add(id, newCachedCallQueue);
                }

                GDbg.DebugLog(MTString.Format($"[RMIBehaviourManager] Cannot find RMIBehaviour ({id}) to invoke method index {index} on, caching RMI to apply when the RMIBehaviour register itself"));
            }
        }

        public static void SetActive()
        {
            Debug.Log(MTString.Format($"[RMIBehaviourManager] SetActive"));
            // Only the game server marks all clients connected and raises HandleRMIManagerActive;
            // on other peers this method only logs.
            if(GameStateView.Instance.IsGameServer)
            {
                AllClientsConnected = true;
                HandleRMIManagerActive?.Invoke();
            }
        }

        public static void DeregisterRMIBehaviour(MIVAREXNetID netID)
        {
            // Does nothing unless the network ID was stored and maps to an ordinary behaviour;
            // singletons are removed through DeregisterSingletonRMI instead. Cached calls for the
            // ID stay in place.
            if (_netIDCollection.TryGetValue(netID, out var id) && _rmiBehaviours.TryGetValue(id, out var behaviour))
            {
                GDbg.DebugLog(MTString.Format($"[RMIBehaviourManager] Deregistered RMI id {behaviour.UniqueId} to {behaviour.CachedGameObject.name}"));
                _netIDCollection.Remove(netID);
                _rmiBehaviours.Remove(id);
                
                behaviour.Registered = false;
                behaviour.UniqueId = 0;
            }
        }

        public static void DeregisterSingletonRMI(RMIIdentifier id)
        {
            _singletonRMIs.Remove(id);
        }

        /// <summary>
        /// Clears ordinary behaviours, network ID links, cached calls and seeded generators.
        /// Singleton registrations, _nextId and AllClientsConnected keep their values.
        /// </summary>
        public static void ResetAll()
        {
            GDbg.DebugLog(MTString.Format($"[RMIBehaviourManager] ResetAll"));
            _rmiBehaviours.Clear();
            _netIDCollection.Clear();
            _cachedIncomingRMIs.Clear();
            _seededRandomizers.Clear();

            GDbg.assert(_rmiBehaviours.Count == 0, MTString.Format($"[RMIBehaviourManager] Expected there to be no RMI behaviours left after reset, still {_rmiBehaviours.Count} left in _rmiBehaviours."), null);
            GDbg.assert(_netIDCollection.Count == 0, MTString.Format($"[RMIBehaviourManager] Expected there to be no references left after reset, still {_netIDCollection.Count} left in _netIDCollection."), null);
            GDbg.assert(_cachedIncomingRMIs.Count == 0, MTString.Format($"[RMIBehaviourManager] Expected there to be no references left after reset, still {_cachedIncomingRMIs.Count} left in _cachedIncomingRMIs."), null);
            GDbg.assert(_seededRandomizers.Count == 0, MTString.Format($"[RMIBehaviourManager] Expected there to be no references left after reset, still {_seededRandomizers.Count} left in _seededRandomizers."), null);
        }

        /// <summary>
        /// Raises the counter to one past the given ID and never lowers it, so an ID below _nextId
        /// leaves it unchanged.
        /// </summary>
        private static void UpdateNextId(RMIIdentifier id)
        {
            if (id.ToUint() >= _nextId)
                _nextId = id.ToUint() + 1;
        }
    }
}
