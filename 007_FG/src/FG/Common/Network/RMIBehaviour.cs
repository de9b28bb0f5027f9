/*
 * Base class for scene components whose methods the server can invoke on clients by numeric index.
 * A component is registered with RMIBehaviourManager under a non-zero uniqueId, from a scene
 * value, a singleton enum or a seed. Setup then has the subclass register its callable methods,
 * whose list positions become the indexes sent over the network. Server calls made before all
 * clients are connected are queued and replayed when the manager's HandleRMIManagerActive event
 * fires. Index int.MaxValue is reserved for a component that implements ISerialisableRMI, whose
 * state is serialised into a byte payload and deserialised on arrival.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using Rennelor.Strings;
using UnityEngine.Networking;

namespace FG.Common.Network {
    // This is a class, because it holds state per RMI call (stored on sender)
    // It saves it's state for reusability, rather than constantly creating new objects
    [Serializable]
    public class NamedMethod {
        /// <summary>
        /// Must be the name of an instance method on the owning RMIBehaviour, because
        /// RegisterRemoteMethod binds the delegate by this name.
        /// </summary>
        public string name;
        // The method to be executed
        public Delegate methodDelegate;
        public override string ToString() {
            return string.Format("<NamedMethod {0} => {1}>", name, methodDelegate);
        }
    }

    public abstract class RMIBehaviour : FGBehaviour, IUniqueSceneIdComponent {
        [ReadOnly]
        public uint uniqueId = 0; // needs to be public to be synced
        /// <summary>
        /// Changes are only accepted before registration. Once registered, a set is refused with an
        /// assert and the old id is kept.
        /// </summary>
        public uint UniqueId { 
            get => uniqueId;
            set {
                if (Registered == false) {
                    uniqueId = value;
                } else {
                    GDbg.assert(false, "Can't set a new uniqueID on an RMIBehaviour after it has been registered");
                }
            }
        }
        
        /// <summary>
        /// Becomes true only through SetSingletonID. It tells OnDestroy to deregister the id as a
        /// singleton.
        /// </summary>
        public bool IsSingletonRMI { get; private set; } = false;
        /// <summary>
        /// Zero means no id has been assigned yet. Such a component is not auto-registered in Awake
        /// and cannot send RMIs.
        /// </summary>
        public bool IsIdValid { get => (uniqueId != 0); }
        public bool Registered { get; set; } = false;
        public bool IsSetup { get => _isSetup; }
        
        /// <summary>
        /// Remembers a SendSerialisableRMI request made before registration, so that Setup sends it
        /// once the component is ready.
        /// </summary>
        private bool _serialisableRMIsInitializedRequested = false;
        // Should InitializeRMIAsSerialisable get called automatically on the server on connection?
        protected virtual bool AutoInitSerialisableRMIs => true;
        
        private bool _isSetup = false;
        /// <summary>
        /// The list position of each entry is the method index used on the wire. Server and clients
        /// must register methods in the same order for an index to reach the same method.
        /// </summary>
        private readonly List<NamedMethod> _networkedMethodDelegates = new List<NamedMethod>(5);
        /// <summary>
        /// Holds server calls made while not all clients are connected, in the order they were
        /// made.
        /// </summary>
        private readonly Queue<RMIBehaviourManager.CachedRMIData> _cachedOutgoingRMIs = new Queue<RMIBehaviourManager.CachedRMIData>();
        
      #region Registration Interface
        
        public RMIBehaviour() : base() { }
        /// <summary>
        /// Lets a subclass fix its id to a singleton enum value at construction, so Awake registers
        /// it under that id.
        /// </summary>
        public RMIBehaviour(RMIBehaviourManager.RMISingletonID singletonID) { SetSingletonID(singletonID); }

        /// <summary>
        /// Undoes what registration and Setup did: the singleton id is released, and the cached-RMI
        /// flush handler is removed so the manager's event no longer holds this object.
        /// </summary>
        private void OnDestroy() {
            if (IsSingletonRMI) RMIBehaviourManager.DeregisterSingletonRMI((RMIIdentifier)UniqueId);
            if (_isSetup) RMIBehaviourManager.HandleRMIManagerActive -= SendCachedRMIs;
        }
        
        protected virtual void Awake() {
            // registration is done here because any later and _networkedMethodDelegates won't be initialised
            // if it's done earlier, it won't be in the dictionary on clients
            if (!Registered && IsIdValid) {
                RMIBehaviourManager.RegisterRMIBehaviour(this, (RMIIdentifier)UniqueId);
            }
        }

        public void RegisterSeededID(int seed) {
            if (!Registered) {
                // The id comes from the manager's seeded sequence, so the same seed yields the
                // same id on every machine that calls this.
                RMIBehaviourManager.RegisterRMIBehaviour(this, (RMIIdentifier)RMIBehaviourManager.GetNextSeededID(seed));
            } else {
                GDbg.assert(false, "RegisterSeededID can't be done after an RMIBehaviour has been registered");
            }
        }
 
        protected void SetSingletonID(RMIBehaviourManager.RMISingletonID singletonID) {
            // Rejects values cast into the enum that do not name a member, so only declared
            // singleton ids can be used.
            if (Enum.IsDefined(typeof(RMIBehaviourManager.RMISingletonID), singletonID)) {
                uniqueId = (uint)singletonID;
                IsSingletonRMI = true;
            } else {
                throw new Exception("SingletonRMI ID was invalid");
            }
        }
        #endregion

        #region Function callbacks / named methods setup
        /// <summary>
        /// Idempotent: _isSetup is set last, so repeated calls after the first return immediately.
        /// </summary>
        public void Setup() {
            // setup should ONLY be called on initialisation, once registration is complete
            if (_isSetup) {
                return;
            }

            GDbg.assert(IsIdValid && Registered, MTString.Format("[RMIBehaviour] Trying to register RMI methods before the RMIBehaviour is ready"));

            // Methods are registered before the flush handler is subscribed and before any
            // serialisable send, because both paths validate indexes against this list.
            RegisterRemoteMethods();
            RMIBehaviourManager.HandleRMIManagerActive += SendCachedRMIs;

            // Sends the initial serialised state either automatically or because a manual request
            // arrived before registration.
            if (AutoInitSerialisableRMIs || _serialisableRMIsInitializedRequested) {
                SendSerialisableRMI(false); // false because this is an auto init
            }
            _isSetup = true;
        }

        /// <summary>
        /// Only the server sends. Before registration the request is only recorded. A manual call
        /// is refused while automatic sending is on, so the state is not sent twice.
        /// </summary>
        protected void SendSerialisableRMI(bool manualCall, bool invokeEverywhere = false) {
            if (!GameState.IsGameServer)
                return;
            
            if (!Registered) {
                _serialisableRMIsInitializedRequested = true;
                return;
            }
            
            if (manualCall && AutoInitSerialisableRMIs) {
                GDbg.assert(false, MTString.Format($"[RMIBehaviour] calling InitializeSerialisableRMI {((manualCall)?"manually":"automatically")} while AutoInitSerialisableRMIs is set to {AutoInitSerialisableRMIs}"));
                return;
            }
            
            SendISerialisableRMI(invokeEverywhere);
        }

        /// <summary>
        /// Replays queued calls in FIFO order through the same path used for a live call.
        /// </summary>
        private void SendCachedRMIs() {
            while (_cachedOutgoingRMIs.Count > 0) {
                RMIBehaviourManager.CachedRMIData cachedData = _cachedOutgoingRMIs.Dequeue();
                InvokeRemote(cachedData.index, cachedData.parameters);
            }
        }

        protected abstract void RegisterRemoteMethods();
        /// <summary>
        /// Delegate.CreateDelegate binds the instance method called name to the given delegate
        /// type, and throws if no matching method exists. The returned index is the entry's
        /// position: the first call returns 0, the second returns 1.
        /// </summary>
        protected int RegisterRemoteMethod(string name, Type action) {
            NamedMethod m = new NamedMethod() {
                name = name,
                methodDelegate = Delegate.CreateDelegate(action, this, name)
            };
            _networkedMethodDelegates.Add(m);
            int numDelegates = _networkedMethodDelegates.Count - 1;
                  
            Debug.Log(string.Format("[RMIBehaviour] Register networked method with name: {0} and methodIndex: {1}", name, numDelegates));
            return numDelegates;
        }

        /// <summary>
        /// Sends to clients before running locally with the same array. If the call is queued,
        /// InvokeRemote may swap parameters[0] for a byte[] copy, so the local call can receive
        /// either a byte[] or an ArraySegment.
        /// </summary>
        public void InvokeMethodEverywhere(int index, params System.Object[] parameters) {
            
            InvokeMethodRemotely(index, parameters);
            InvokeMethodLocally(index, parameters);
        }

        public void InvokeMethodLocally(int index, params System.Object[] parameters) {
            // int.MaxValue bypasses the registered-method list and carries serialised state
            // instead.
            if (index.Equals(int.MaxValue)) {
                ReceiveISerialisableRMI(parameters);
            } else {
                DoInvoke(index, parameters);
            }
        }
        
        public void InvokeMethodRemotely(int index, params System.Object[] parameters) {
            InvokeRemote(index, parameters);
        }

        private void DoInvoke(int index, System.Object[] parameters) {            
            // Indexes at or above the count throw with this message. DynamicInvoke requires the
            // parameters to match the bound method's signature, and a null delegate is skipped
            // silently.
            if (index >= _networkedMethodDelegates.Count) {
                throw new ArgumentOutOfRangeException(string.Format("Method with index {0} not found on RMIBehaviour {1}", index, name));
            }
            _networkedMethodDelegates[index].methodDelegate?.DynamicInvoke(parameters);
        }

        // this is the call executed on sender side, sends the request
        private void InvokeRemote(int index, params System.Object[] parameters) {
            if (GameState.IsGameServer) {
                // int.MaxValue is exempt from the range check because it is handled by the
                // serialisable path rather than by a registered method.
                if (!index.Equals(int.MaxValue) && index >= _networkedMethodDelegates.Count) {
                    throw new ArgumentOutOfRangeException(string.Format("Method with index {0} not found on RMIBehaviour {1}", index, name));
                }

                if (!IsIdValid) {
                    throw new NullReferenceException(
                        string.Format("Object triggering an RMI call doesn't have an id registered - you might need to re-save the scene to generate unique IDs."));
                }

                if (!RMIBehaviourManager.AllClientsConnected) {
                    ArraySegment<byte> serialisedData = default;
                    // A queued ArraySegment is copied to its own byte[] because its backing array
                    // can be a shared writer buffer that later writes would overwrite. The copy
                    // replaces the argument in the caller's parameters array.
                    if (parameters.Length > 0 && parameters[0] is ArraySegment<byte>) {
                        serialisedData = (ArraySegment<byte>)parameters[0];
                        byte[] segmentData = new byte[serialisedData.Count];
                        Array.Copy(serialisedData.Array, serialisedData.Offset, segmentData, 0, serialisedData.Count);

                        parameters[0] = segmentData;
                    }
                    _cachedOutgoingRMIs.Enqueue(new RMIBehaviourManager.CachedRMIData {
                        index = index,
                        parameters = parameters
                    });
                } else {
                    GDbg.DebugLog(MTString.Format($"[RMIBehaviour] Invoking RMI methodIndex: {index} on object with id {uniqueId}"));
                    // Once every client is connected, the call goes straight to the server
                    // actioner, keyed by this component's id and the method index.
                    GameStateServerActioner.PlayNamedMethodOnObject(new RMIIdentifier(uniqueId), index, parameters);
                }
            } else {
                GDbg.assert(false, MTString.Format($"[RMIBehaviour] Only the server can perform a remote method invokation (RMI) on clients."));
            }
        }

        private void SendISerialisableRMI(bool invokeEverywhere) {
            if (this is ISerialisableRMI) {
                ISerialisableRMI serialisableObj = (this) as ISerialisableRMI;
                // Serialises into the manager's shared NetworkWriter and sends a segment over that
                // writer's buffer. InvokeRemote copies the segment if the call has to be queued.
                NetworkWriter netWriter = RMIBehaviourManager.NetworkWriter;
                serialisableObj.NetSerialise(netWriter);
                // Oversized payloads only raise an assert. They are still sent.
                if (netWriter.AsArraySegment().Count > MaxSerialisedDataSize) {
                    GDbg.assert(false, MTString.Format($"[RMIBehaviour] ISerialisableRMI send data was too large ({netWriter.AsArraySegment().Count} bytes), on RMI with ID: {uniqueId}, name: {gameObject.name}"));
                }
                if (invokeEverywhere) {
                    InvokeMethodEverywhere(int.MaxValue, netWriter.AsArraySegment());
                } else {
                    InvokeMethodRemotely(int.MaxValue, netWriter.AsArraySegment());
                }
            }
        }

        const int MaxSerialisedDataSize = 512;
        /// <summary>
        /// Accepts either the byte[] copy made for queued calls or a live ArraySegment, copying the
        /// latter into its own array. The bytes then replace the contents of the manager's shared
        /// NetworkReader before NetDeserialise reads them.
        /// </summary>
        private void ReceiveISerialisableRMI(object[] parameters) {
            if (this is ISerialisableRMI) {
                ISerialisableRMI serialisableObj = (this) as ISerialisableRMI;
                byte[] arraySegment = (parameters[0] as byte[]);
                if (arraySegment == null && parameters[0] is ArraySegment<byte>) {
                    ArraySegment<byte> segment = (ArraySegment<byte>)parameters[0];
                    arraySegment = new byte[segment.Count];
                    Array.Copy(segment.Array, segment.Offset, arraySegment, 0, segment.Count);
                }
                if (arraySegment.Length > MaxSerialisedDataSize) {
                    GDbg.assert(false, MTString.Format($"[RMIBehaviour] ISerialisableRMI received data was too large ({arraySegment.Length} bytes), on RMI with ID: {uniqueId}, name: {gameObject.name}"));
                }
                
                NetworkReader reader = RMIBehaviourManager.NetworkReader;
                reader.Replace(arraySegment);

                serialisableObj.NetDeserialise(reader);
            } else {
                GDbg.assert(false, MTString.Format($"[RMIBehaviour] Trying to deserialise ISerialisableRMI but none was found on RMI with ID: {uniqueId}, name: {gameObject.name}"));
            }
        }
        #endregion
    }
}
