using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace FG.Common.Character.MotorSystem
{
    /// <summary>
    /// A state machine for one movement ability. Its states compete for shared resources through
    /// the MotorAgent by Priority, and snapshots refer to them by ordered index.
    /// </summary>
    public abstract class MotorFunction
    {
        public delegate void OnServerMotorFunctionStateBeginDelegate(MotorAgent motorAgent, MotorFunctionState motorFunctionState);
        public Action ManagedFixedUpdateOnRemoteSpecialCase = null;

        public int ID { get; protected set; }
        protected MotorAgent MotorAgent;
        private int _priority;

        public int Priority { get { return _priority; } }

        private byte _index;
        public byte Index { get { return _index; } }

        private readonly List<MotorFunctionState> _orderedStates = new List<MotorFunctionState>();
        /// <summary>
        /// Maps ordered index to state ID for snapshot lookup. It has a fixed size of 10, so a
        /// motor function can hold at most 10 states before AddState writes past the end.
        /// </summary>
        private readonly int[] _orderedStateIDs = new int[10]; // it's just for matching ID with index

        public int CurrentID
        {
            get => _currentID;
        }

        private int _currentStateIndex = -1;
        public int CurrentStateIndex { get => _currentStateIndex; }

        private readonly Dictionary<int, MotorFunctionState> _states = new Dictionary<int, MotorFunctionState>();

        protected SnapshotChange _stateChangeImportance = SnapshotChange.Important;
        public SnapshotChange StateChangeImportance { get => _stateChangeImportance; }

        protected int _currentID = -1;
        /// <summary>
        /// The ID of the first state that is added to the motor function. Is matched with the hash of the type.
        /// </summary>
        private int _firstStateID = -1;
        public int InactiveStateID { get { return _firstStateID; } }
        private MotorFunctionState _currentState;

        /// <summary>
        /// Both -1 (not started) and the first, inactive state count as inactive.
        /// </summary>
        public bool IsActive { get { return _currentID != -1 && _currentID != InactiveStateID; } }

        protected List<MotorFunctionState> OrderedStates { get { return _orderedStates; } }
        protected abstract MotorFunctionState[] OriginalStates { get; }

        public OnServerMotorFunctionStateBeginDelegate OnServerMotorFunctionStateBeginCallback { get; set; } = null;

        /// <summary>
        /// Contains a shortened version of the name of the motor function. May return null, so use <see cref="ShortName"/>.
        /// </summary>
        private string _shortName;
        public string ShortName
        {
            get
            {
                // Strips the leading "MotorFunction" from the type name. For example, a type named
                // MotorFunctionJump gives "Jump". This assumes every subclass name starts with
                // that prefix and is at least as long.
                if (_shortName.IsNullOrEmpty())
                    _shortName = GetType().Name.Substring(_baseMotorFunctionNameLength);

                return _shortName;
            }
        }

        private bool _stateSubscribedToManagedUpdateRemote = false;
        private bool _stateSubscribedToManagedUpdateLocal = false;
        private bool _stateSubscribedToManagedFixedUpdateLocal = false;

        public bool DetailedLogs => FGDebug.GlobalDebug.DebugMotorFunctionDetailedLogsEnabled || (FGDebug.GlobalDebug.DebugMotorFunctionLocalDetailedLogsEnabled && MotorAgent.IsControlledLocally);

        /// <summary>
        /// From <see cref="MotorFunction"/> -> <see cref="MotorFunctionState"/> </br>
        /// Initialize the motor function from the array of <see cref="MotorFunctionState"/>.
        /// </summary>
        /// <param name="states">States</param>
        private void Init(MotorFunctionState[] states)
        {
            for (int i = 0; i < states.Length; i++)
            {
                MotorFunctionState state = states[i];
                AddState(state);

                // The first state in OriginalStates becomes the inactive state, so order in that
                // array matters.
                if (_firstStateID == -1)
                    _firstStateID = state.ID;
            }

            if (states.Length == 0)
                Debug.LogWarning(string.Format("State machine {0} does not have any states!", GetType()));

            OnPostInit();
        }

        protected virtual void OnPostInit()
        {

        }

        public virtual void OnDestroy()
        {

        }

        /// <summary>
        /// Starts the first motor function state. If none are set, does nothing
        /// </summary>
        public virtual void FirstStart()
        {
            if (_states.Count > 0)
                SetState(_firstStateID);
        }

        /// <summary>
        /// Result of <see cref=" RequestStateChange(int,FG.Common.Character.MotorSystem.MotorAgent.ResourceRequestMode) "/> 
        /// if the request was accepted, changes the state and updates the motor function state tracking.
        /// </summary>
        /// <param name="newStateID">New state ID</param>
        protected virtual void SetStateTo(int newStateID)
        {
            // Re-entering the current state does not run End/Begin again.
            if (_currentID == newStateID)
                return;

            MotorFunctionState state;
            if (_states.TryGetValue(newStateID, out state))
            {
                int prevStateID = -1;

                // End runs on the old state before _currentID changes, so End still sees itself as
                // current and gets the next ID.
                if (_currentID != -1)
                {
                    MotorFunctionState prevState = _states[_currentID];
                    prevState.End(newStateID);
                    OnStateEnd(prevState);
                }

                // set
                prevStateID = _currentID;
                _currentID = newStateID;

                if (_currentID != -1)
                {
                    _currentState = _states[_currentID];

                    // update motor agent subscribers
                    SubscribeStateToUpdates();
                }

                // Begin receives the previous ID, which is -1 on the very first start.
                state.Begin(prevStateID);
                OnStateBegin(state);
            }
            else
            {
                Debug.LogError(string.Format("State with id {0} does not exist in {1}!", newStateID, GetType()));
            }
        }

        public MotorFunctionState CurrentState()
        {
            if (_currentID == -1)
                return null;

            return _currentState;
        }

        public bool IsCurrentState(int stateID)
        {
            return _currentID == stateID;
        }

        public bool IsCurrentState<U>() where U : MotorFunctionState
        {
            return _currentID == MotorFunctionState.GetID<U>();
        }

        public void Init(MotorAgent motorAgent, int priority, byte index)
        {
            // Type hash codes are only stable within one process, so IDs are used to look states
            // up locally; snapshots carry the ordered index instead.
            ID = GetType().GetHashCode();
            MotorAgent = motorAgent;
            _priority = priority;
            _index = index;
            // MotorAgent must be assigned before the states are initialised, because state Init
            // reads it.
            Init(OriginalStates);
        }
        /// <summary>
        /// Assumes a state has been set (FirstStart ran); otherwise _currentState is null.
        /// </summary>
        public void UpdateTimeActive(float deltaTime)
        {
            _currentState.UpdateTimeActiveLocal(deltaTime);
        }
        public void UpdateState()
        {
            // A state waiting for resources, or a server-only state running on a client, does not
            // advance.
            if(_currentState.IsUpdateStateSuspendedDueToResources ||
               (_currentState.IsServerOnlyUpdateState && !MotorAgent.IsGameServer))
                return;

            int nextState = _currentState.UpdateState();
            if (nextState != -1)
                SetState(nextState);
        }

        public virtual void OnManagedUpdate_Local()
        {
        }

        public void OnManagedUpdateState_Local()
        {
            _currentState.OnManagedUpdate_Local();
        }

        public virtual void OnManagedUpdateState_Remote()
        {
            _currentState.OnManagedUpdate_Remote();
        }

        public virtual void OnManagedFixedUpdateState_Local()
        {
            _currentState.OnManagedFixedUpdate_Local();
        }

        /// <summary>
        /// From <see cref="MotorFunction"/> -> <see cref="MotorFunctionState"/> </br>
        /// Add a motor function state to the <see cref="MotorFunction"/>.
        /// </summary>
        /// <param name="state">MotorFunctionState to add.</param>
        private void AddState(MotorFunctionState state)
        {
            int id = state.ID;
            _states.Add(id, state);
            state.Init(MotorAgent, this);

            // The assert is only meaningful for the first added state, since _firstStateID is
            // still -1 while the first state is being added.
            if (state.ID == InactiveStateID)
            {
                GDbg.assert(state.RequiredResources.Length == 0, "The first state should be the Inactive state and can not use any resources");
            }

            // OrderedIndex is insertion order, which must match on every peer so snapshot indices
            // resolve to the same state.
            state.OrderedIndex = _orderedStates.Count;
            _orderedStateIDs[state.OrderedIndex] = state.ID;
            _orderedStates.Add(state);
        }

        public void SetState(int newStateID)
        {
            RequestStateChange(newStateID, MotorAgent.ResourceRequestMode.Default);
        }

        /// <summary>
        /// Internal resource request mode. Changes of the used resources are not notified to the character.
        /// </summary>
        public void SetStateInternal(int newStateID)
        {
            RequestStateChange(newStateID, MotorAgent.ResourceRequestMode.Internal);
        }

        /// <summary>
        /// Tries to change the state. Forced resource request mode. (Used by network transitions)
        /// If not all the required resources can be acquired, the <see cref="MotorFunction"/> that is using the resource will be interrupted.
        /// </summary>
        protected void ForceState(int newStateID)
        {
            RequestStateChange(newStateID, MotorAgent.ResourceRequestMode.Forced);
        }

        private void RequestStateChange(int newStateID, MotorAgent.ResourceRequestMode mode)
        {
            //Check if the state is the same
            bool alreadyInTargetState = _currentID == newStateID;
            if (alreadyInTargetState)
                return;

            bool contaisNewState = _states.ContainsKey(newStateID);
            if (!contaisNewState)
            {
                GDbg.assert(contaisNewState, $"Motorfunction {GetType()} does not contain requested state with id: {newStateID}");
                return;
            }

            // Requesting state change
            MotorFunctionState nextState = _states[newStateID];
            // The mask is captured before the request so that resource changes caused by the
            // transition can be detected.
            int usedResourceMaskPreRequest = MotorAgent.UsedResourcesMask;
            var requestResult = MotorAgent.RequestStateChange(this, nextState, mode);
            if (requestResult == MotorAgent.ResourceRequestResult.Available)
            {
                // Resources are available!
                SetStateTo(newStateID);

                // If the resources has changed, we notify the character
                if(mode != MotorAgent.ResourceRequestMode.Internal)
                {
                    int usedResourcesPostChange = MotorAgent.UsedResourcesMask;
                    // XOR is non-zero if any resource bit was gained or lost. For example, 0b0110
                    // ^ 0b0011 = 0b0101, which triggers the callback.
                    int usedResourceMaskXor = usedResourceMaskPreRequest ^ usedResourcesPostChange;
                    if (usedResourceMaskXor != 0)
                        MotorAgent.PostResourcesChangedCallback();
                }
            }
            else if (requestResult == MotorAgent.ResourceRequestResult.Wait)
            {
                GDbg.DebugLog($"[{GetType().Name}] ({MotorAgent.Character.name}) is WAITING for the resources to switch from {_states[_currentID]?.GetType().Name} " +
                              $"to {_states[newStateID]?.GetType().Name} | Mode: {mode} | Active States: {MotorAgent.GetActiveStatesString()}");
            }
        }

        private void OnStateBegin(MotorFunctionState state)
        {
            _currentStateIndex = state.OrderedIndex;

            MotorAgent.OnStateBegin(this, state);

            // The server-begin callback fires only on the game server and only for states that opt
            // in.
            if (MotorAgent.IsGameServer && state.SupportServerStateChangedCallback)
                OnServerMotorFunctionStateBeginCallback?.Invoke(MotorAgent, state);
        }

        private void OnStateEnd(MotorFunctionState state)
        {
            // Reset between End and Begin, so during a transition the index reads -1.
            _currentStateIndex = -1;
            MotorAgent.OnStateEnd(this, state);
        }

        internal MotorFunctionState GetState(int stateID)
        {
            if (!_states.ContainsKey(stateID))
            {
                GDbg.assert(false, string.Format("Motor function does not contain state with id {0}", stateID));
                return null;
            }

            return _states[stateID];
        }

        public MotorFunctionState GetStateByIndex(byte stateIndex)
        {
            // An out-of-range index returns null instead of throwing, because it may come from
            // network data.
            return stateIndex >= _orderedStates.Count ? null : _orderedStates[stateIndex];
        }

        internal U GetState<U>(int stateID) where U : MotorFunctionState
        {
            return GetState(stateID) as U;
        }

        internal U GetState<U>() where U : MotorFunctionState
        {
            return GetState(MotorFunctionState.GetID<U>()) as U;
        }

        //Allows other motor functions to preempt this one without requesting the resources
        internal bool CanGoToState(int stateID)
        {
            // A Wait result still counts as reachable; only NotAvailable blocks.
            var requestResult = MotorAgent.CanGetResources(this, _states[stateID]);
            return requestResult != MotorAgent.ResourceRequestResult.NotAvailable;
        }

        public virtual bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot netMotorAgentStateSnapshot, int stateIndex)
        {
            return false;
        }

        /// <summary>
        /// Whenever a snapshot is received, this method will apply state and its state change importance and snapshot data.
        /// Allows for the client to not disconnect if the correct state is not set by the snapshot.
        /// </summary>
        public void ApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex, bool shouldForceStateChange)
        {
            // stateIndex is not bounds-checked against the 10-slot table.
            int newStateID = _orderedStateIDs[stateIndex];

            // If state cannot be changed and we shouldn't force state change, return
            if (!shouldForceStateChange && !CanGoToState(newStateID))
                return;

            //Applies further state snapshot data (e.g. start timing, frame number, charge values etc.)
            ApplyStateChangeSnapshot(stateSnapshot, newStateID);

            //Applies motor function state
            ForceState(newStateID);

            // A forced request can still fail, for example when the agent refuses it; this is
            // logged rather than thrown.
            if (_currentID != newStateID)
                Debug.LogError($"Failed to change from {GetState(_currentID)} to state {GetState(newStateID)} specified by snapshot.");
        }

        protected virtual void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
        }

        /// <summary>
        /// Unbuffered states run one frame differently from the buffered state machine.
        /// This method is used to specify the exact state unbuffered that we should be in.
        /// </summary>
        public virtual bool ApplyUrgentUnbufferedStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            return false;
        }

        public static int GetID<U>() where U : MotorFunction
        {
            var type = typeof(U);
            return type.GetHashCode();
        }

        private void SubscribeStateToUpdates()
        {
            // Remote clients use only the remote update, while local and server use the local
            // update and fixed update. The flags stop duplicate subscribes or unsubscribes when
            // consecutive states share the same support.
            if (MotorAgent.IsRemoteClient)
            {
                if (_currentState.SupportManagedUpdateRemote)
                {
                    if (!_stateSubscribedToManagedUpdateRemote)
                    {
                        MotorAgent.SubscribeToManagedUpdateState_Remote(this);
                        _stateSubscribedToManagedUpdateRemote = true;
                    }
                }
                else
                {
                    if (_stateSubscribedToManagedUpdateRemote)
                    {
                        MotorAgent.UnsubscribeToManagedUpdateState_Remote(this);
                        _stateSubscribedToManagedUpdateRemote = false;
                    }
                }
            }
            else
            {
                if (_currentState.SupportManagedUpdateLocal)
                {
                    if (!_stateSubscribedToManagedUpdateLocal)
                    {
                        MotorAgent.SubscribeToManagedUpdateState_Local(this);
                        _stateSubscribedToManagedUpdateLocal = true;
                    }
                }
                else
                {
                    if (_stateSubscribedToManagedUpdateLocal)
                    {
                        MotorAgent.UnsubscribeToManagedUpdateState_Local(this);
                        _stateSubscribedToManagedUpdateLocal = false;
                    }
                }


                if (_currentState.SupportManagedFixedUpdateLocal)
                {
                    if (!_stateSubscribedToManagedFixedUpdateLocal)
                    {
                        MotorAgent.SubscribeToManagedFixedUpdateState_Local(this);
                        _stateSubscribedToManagedFixedUpdateLocal = true;
                    }
                }
                else
                {
                    if (_stateSubscribedToManagedFixedUpdateLocal)
                    {
                        MotorAgent.UnsubscribeToManagedFixedUpdateState_Local(this);
                        _stateSubscribedToManagedFixedUpdateLocal = false;
                    }
                }
            }
        }

        /// <summary>
        /// Length of "MotorFunction", used by ShortName to cut the prefix.
        /// </summary>
        private readonly int _baseMotorFunctionNameLength = nameof(MotorFunction).Length;
    }
}
