/*
 * Runs a character's motor functions: it builds a fixed, ordered array of them from a
 * configuration and gives each an index and a priority, with earlier entries ranked higher. It
 * drives their per-frame and fixed-step updates through per-index subscription flags. It also
 * tracks ten motor resources, each held by at most one motor function state, and settles state
 * changes by asking the current holder whether it can be interrupted and, if so, forcing it into
 * the state it releases to. Each time a state begins or ends, a 64-bit signature of every
 * function's current state index is rebuilt. The calls must run in the order PreInit, Init, then
 * FirstStart before any update, and ResetToDefaultState puts tasks, states and resource ownership
 * back to their starting values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Profiling;

namespace FG.Common.Character.MotorSystem
{
    /// <summary>
    /// Sealed behaviour that owns the motor function array, the resource ownership tables and the
    /// task collection shared by all of a character's motor functions.
    /// </summary>
    public sealed class MotorAgent : FGBehaviour
    {
        /// <summary>
        /// Chooses which motor function instances PreInit builds; Tutorial and Offline build the
        /// same list of types, yet only Offline makes IsUsingOfflineConfig true.
        /// </summary>
        public enum MotorAgentConfiguration
        {
            Default,
            Tutorial,
            Offline
        }
        /// <summary>
        /// Read once, in PreInit, to pick the motor function list; changing it afterwards does not
        /// rebuild the array.
        /// </summary>
        [SerializeField]
        private MotorAgentConfiguration _motorFunctionsConfig = MotorAgentConfiguration.Default;

        public static bool MotorAgent_StateHistory;

        /// <summary>
        /// Matches the 21 entries of each configuration list and sizes the per-index update flag
        /// arrays; at 3 signature bits per function this uses 63 of the 64 bits of the ulong
        /// signature.
        /// </summary>
        public const int NumMotorFunctions = 21;
        /// <summary>
        /// Capacity of the compact remote subscription list, so at most five function indexes can
        /// be held there at once.
        /// </summary>
        private const int NumMotorFunctionsUpdateRemote = 5;

        public MotorFunction[] MotorFunctions => _motorFunctions;

        /// <summary>
        /// Maps each MotorFunction.ID to its instance; it is allocated in PreInit but filled only
        /// in Init, so GetMotorFunction fails before Init.
        /// </summary>
        private Dictionary<int, MotorFunction> _motorFunctionLookUp;
        /// <summary>
        /// Indexed by motor function Index: the resource mask that the function's waiting state
        /// wants, or 0 when the function is not waiting.
        /// </summary>
        private int[] _resourceWaitingMaskPerMotorFunction;
        private MotorFunction[] _motorFunctions;
        
        public bool IsActive { get; private set; } = true;

        [System.NonSerialized]
        public Events.EventSystem CharacterEventSystem;

        /// <summary>
        /// One slot per MotorResource.ID cast to int; a slot whose _state is null counts as free in
        /// every resource check below.
        /// </summary>
        private readonly MotorAgent.ResourceOwner[] _resourceOwners = new MotorAgent.ResourceOwner[10];
        /// <summary>
        /// Bit i is set while resource i has an owner, e.g. owners on resources 0 and 3 give a mask
        /// of 9.
        /// </summary>
        private int _usedResourcesMask = 0;
        public int UsedResourcesMask => _usedResourcesMask;
        /// <summary>
        /// Priority of each resource's current owner function, or 0 when the resource is free;
        /// because every function priority is at least 1, a free resource never blocks
        /// AreResourcesFreeFor.
        /// </summary>
        private readonly int[] _resourceOwnerPriorities = new int[10];

        /// <summary>
        /// Rebuilt from scratch in RecalculateMotorFunctionStatesSignature whenever a state begins
        /// or ends, so it always reflects the states current at that moment.
        /// </summary>
        private ulong _motorFunctionStatesSignature = 0;
        public ulong MotorFunctionStatesSignature => _motorFunctionStatesSignature;

        private ITransformProvider _transformProvider;
        public TransformData CurrentTransformData => _transformProvider.CurrentTransform;
        public Vector3 CurrentLocalPlayerCameraDirection => _transformProvider.CurrentCameraForwardLocalPlayer;

        /// <summary>
        /// A value type, so reading a slot yields a copy; SetResourceOwner writes the modified copy
        /// back into the array for the change to stick.
        /// </summary>
        private struct ResourceOwner
        {
            public MotorFunction _motorFunction;
            public MotorFunctionState _state;
        }

        /// <summary>
        /// Outcome of a resource check: Available grants now, Wait means the state change may
        /// proceed but must wait, and NotAvailable rejects it.
        /// </summary>
        internal enum ResourceRequestResult
        {
            Available,
            Wait,
            NotAvailable
        }

        /// <summary>
        /// Only Default runs the CanGetResources check in RequestStateChange; Forced and Internal
        /// both skip it and take resources directly.
        /// </summary>
        public enum ResourceRequestMode
        {
            Default,
            Forced,
            Internal
        }

        /// <summary>
        /// One entry in the bounded state history, pairing Time.time with a "function -&gt; state"
        /// description.
        /// </summary>
        public struct StateChangeRecord
        {
            public float when;
            public string what;

            public override string ToString()
            {
                // Prints the time to three decimals, e.g. when 1.23456 and what "A -> B" give
                // "1.235: A -> B".
                return string.Format("{0:F3}: {1}", when, what);
            }
        }

        /// <summary>
        /// Cap on _stateHistory; once it is full, the oldest records are dropped first.
        /// </summary>
        private const int NumStateChangesToRecord = 20;
    
        /// <summary>
        /// Tasks whose isRequested flag is cleared later, in a batch, by
        /// ClearQueuedMotorTaskRequests rather than at once.
        /// </summary>
        private readonly List<MotorTask> _queuedClearMotorTaskRequests = new List<MotorTask>(2);
        [System.NonSerialized]
        public FallGuysCharacterController Character = null;
        [System.NonSerialized]
        public CharacterControllerData CharacterData = null;
        [System.NonSerialized]
        public Rigidbody RigidBody = null;
        [System.NonSerialized]
        public Animator Animator = null;
        [System.NonSerialized]
        public RagdollController RagdollController = null;
        [System.NonSerialized]
        public GrabController GrabController = null;
        [System.NonSerialized]
        public CharacterTriggerTracker CharacterTriggerTracker = null;
        [System.NonSerialized]
        public SpeedBoostManager SpeedBoostManager = null;
        [System.NonSerialized]
        public CharacterModifierManager ModifierManager = null;

        [System.NonSerialized]
        public bool IsLocalPlayer = false;
        [System.NonSerialized]
        public bool IsRemoteClient = false;
        [System.NonSerialized]
        public bool IsControlledLocally = false;
        [System.NonSerialized]
        public bool IsGameServer = false;

        // When the motor agent is created on the game server, the destroyed motor agent might still have some tasks pending.
        // Marking agents as non-processing ensures that the destroyed agent doesn't take part of processing motor tasks and send packets to clients.
        // Otherwise, the destroyed agents occasionally consume tasks causing clients motor agents to miss crucial remote motor tasks.
        [System.NonSerialized]
        public bool CanProcessTasks = false;

        /// <summary>
        /// Shared collection of motor tasks; ResetToDefaultState clears every task's isRequested
        /// flag in it.
        /// </summary>
        [System.NonSerialized]
        public readonly MotorTaskCollection MotorTasks = new MotorTaskCollection();

        /// <summary>
        /// Per function index: when true, OnManagedUpdate_Local calls that function's
        /// OnManagedUpdateState_Local before its UpdateState.
        /// </summary>
        private readonly bool[] _managedUpdateLocalState = new bool[NumMotorFunctions];
        /// <summary>
        /// Per function index: when true, OnManagedUpdate_Local calls that function's
        /// OnManagedUpdate_Local after its UpdateState.
        /// </summary>
        private readonly bool[] _managedUpdateLocalFunction = new bool[NumMotorFunctions];
        /// <summary>
        /// Per function index: when true, OnManagedFixedUpdate_Local calls that function's
        /// fixed-step state update.
        /// </summary>
        private readonly bool[] _managedFixedUpdateLocalState = new bool[NumMotorFunctions];
        /// <summary>
        /// Sorted list of subscribed function indexes; only the first
        /// _managedUpdateRemoteStateCount entries are meaningful.
        /// </summary>
        private readonly byte[] _managedUpdateRemoteState = new byte[NumMotorFunctionsUpdateRemote];
        private byte _managedUpdateRemoteStateCount = 0;

        /// <summary>
        /// Both update entry points copy this into _lastProcessedRemoteTaskFrameNumber at their
        /// start, marking every task received so far as processed for that frame.
        /// </summary>
        public uint LastReceivedRemoteTaskFrameNumber = 0;
        private uint _lastProcessedRemoteTaskFrameNumber = 0;
        public uint LastProcessedRemoteTaskFrameNumber => _lastProcessedRemoteTaskFrameNumber;

        private uint _lastReceivedServerTickCount = 0;

        public int frameNumberProcessed = -1;

        /// <summary>
        /// Only ever moves forward: after 100 is stored, setting 90 is ignored and setting 120 is
        /// kept.
        /// </summary>
        public uint LastReceivedServerTickCount
        {
            get
            {
                return _lastReceivedServerTickCount;
            }
            set
            {
                if (value > _lastReceivedServerTickCount)
                    _lastReceivedServerTickCount = value;
            }
        }

        //MARK: Unity Object Magic
        public bool ForceApplyTransform { get; set; }
        /// <summary>
        /// One-shot flag read: it returns the current value and clears it, so only the first caller
        /// after it was set sees true.
        /// </summary>
        public bool ReadAndResetForceApplyTransform()
        {
            bool forceApplyTransform = ForceApplyTransform;
            if (forceApplyTransform)
            {
                ForceApplyTransform = false;
            }
            return forceApplyTransform;
        }

        /// <summary>
        /// Resolves a function by its type's ID; the dictionary indexer throws KeyNotFoundException
        /// if no such ID was registered in Init, and the as cast yields null if the stored object
        /// is not a T.
        /// </summary>
        public T GetMotorFunction<T>() where T : MotorFunction
        {
            int motorFunctionID = MotorFunction.GetID<T>();

            return _motorFunctionLookUp[motorFunctionID] as T;
        }

        /// <summary>
        /// Caches the character's components and builds the motor function array for the serialized
        /// configuration; functions are not yet initialised and the lookup stays empty until Init
        /// runs.
        /// </summary>
        public void PreInit(FallGuysCharacterController characterController)
        {
            Character = characterController;
            CharacterData = characterController.Data;
            RigidBody = characterController.RigidBody;
            RagdollController = characterController.RagdollController;
            GrabController = characterController.GrabController;
            CharacterEventSystem = characterController.CharacterEventSystem;
            Animator = characterController.Animator;
            CharacterTriggerTracker = characterController.CharacterTriggerTracker;
            ModifierManager = characterController.ModifierManager;
            SpeedBoostManager = characterController.SpeedBoostManager;

            // The character itself supplies the transform and local camera direction exposed by
            // CurrentTransformData and CurrentLocalPlayerCameraDirection.
            _transformProvider = Character;

            _motorFunctions = GetMotorFunctionsForConfiguration(_motorFunctionsConfig);
            _motorFunctionLookUp = new Dictionary<int, MotorFunction>(_motorFunctions.Length);
            _resourceWaitingMaskPerMotorFunction = new int[_motorFunctions.Length];
        }

        /// <summary>
        /// Returns new instances on each call; array order matters, because Init turns each
        /// position into the function's Index and assigns priorities that fall with position, so
        /// the first entry outranks the last.
        /// </summary>
        internal static MotorFunction[] GetMotorFunctionsForConfiguration(MotorAgentConfiguration config)
        {
            switch(config)
            {
                case MotorAgentConfiguration.Default:
                return new MotorFunction[] {
                            new MotorFunctionNoClip(),
                            new MotorFunctionTeleport(),
                            new MotorFunctionPortal(),
                            new MotorFunctionRollingBall(),
                            new MotorFunctionPowerup(),
                            new MotorFunctionRagdoll(),
                            new MotorFunctionSwing(),
                            new MotorFunctionMantle(),
                            new MotorFunctionDive(),
                            new MotorFunctionBeingGrabbed(),
                            new MotorFunctionCarry(),
                            new MotorFunctionGrab(),
                            new MotorFunctionPlayerGrab(),
                            new MotorFunctionAir(),
                            new MotorFunctionJump(),
                            new MotorFunctionStumble(),
                            new MotorFunctionBrace(),
                            new MotorFunctionMovement(),
                            new MotorFunctionEmote(),
                            new MotorFunctionIdle(),
                            new MotorFunctionJostle()
                };
                case MotorAgentConfiguration.Tutorial:
                return new MotorFunction[] {
                            new MotorFunctionNoClip(),
                            new OfflineMotorFunctionTeleport(),
                            new MotorFunctionPortal(),
                            new OfflineMotorFunctionRollingBall(),
                            new OfflineMotorFunctionPowerup(),
                            new MotorFunctionRagdoll(),
                            new MotorFunctionSwing(),
                            new OfflineMotorFunctionMantle(),
                            new MotorFunctionDive(),
                            new MotorFunctionBeingGrabbed(),
                            new OfflineMotorFunctionCarry(),
                            new OfflineMotorFunctionGrab(),
                            new MotorFunctionPlayerGrab(),
                            new MotorFunctionAir(),
                            new MotorFunctionJump(),
                            new MotorFunctionStumble(),
                            new MotorFunctionBrace(),
                            new MotorFunctionMovement(),
                            new MotorFunctionEmote(),
                            new OfflineMotorFunctionIdle(),
                            new MotorFunctionJostle()
                };
                case MotorAgentConfiguration.Offline:
                return new MotorFunction[] {
                            new MotorFunctionNoClip(),
                            new OfflineMotorFunctionTeleport(),
                            new MotorFunctionPortal(),
                            new OfflineMotorFunctionRollingBall(),
                            new OfflineMotorFunctionPowerup(),
                            new MotorFunctionRagdoll(),
                            new MotorFunctionSwing(),
                            new OfflineMotorFunctionMantle(),
                            new MotorFunctionDive(),
                            new MotorFunctionBeingGrabbed(),
                            new OfflineMotorFunctionCarry(),
                            new OfflineMotorFunctionGrab(),
                            new MotorFunctionPlayerGrab(),
                            new MotorFunctionAir(),
                            new MotorFunctionJump(),
                            new MotorFunctionStumble(),
                            new MotorFunctionBrace(),
                            new MotorFunctionMovement(),
                            new MotorFunctionEmote(),
                            new OfflineMotorFunctionIdle(),
                            new MotorFunctionJostle()
                };
                default:
                    // An enum value with no list throws instead of leaving the agent without motor
                    // functions.
                    throw new System.NotImplementedException(config.ToString());
            }
        }

        /// <summary>
        /// Gives each function its array index and a priority that counts down from the array
        /// length, e.g. with 21 functions index 0 gets 21 and index 20 gets 1; Dictionary.Add
        /// throws on a repeated ID, so Init can run only once per PreInit.
        /// </summary>
        public void Init()
        {
            int priority = _motorFunctions.Length;
            for (byte index = 0; index < _motorFunctions.Length; index++)
            {
                MotorFunction motorFunction = _motorFunctions[index];
                motorFunction.Init(this, priority, index);
                priority--;

                _motorFunctionLookUp.Add(motorFunction.ID, motorFunction);
            }
        }

        public void FirstStart()
        {
            // Locality flags are set before any function's FirstStart, so functions can read
            // IsLocalPlayer, IsGameServer and CanProcessTasks while starting.
            InitPlayerLocality();
            //This is in charge of initilizing each motor function. This is
            //always guaranteed to be called before updates and fixed updates.
            for (int i = 0; i < _motorFunctions.Length; ++i)
            {
                _motorFunctions[i].FirstStart();
            }
        }

        // MARK: MONOBEHAVIOUR EQUIVALENT FUNCTIONS
        public void OnManagedUpdate_Local(float deltaTime)
        {
            // Marks all remote tasks received so far as processed for this frame before any
            // function updates.
            _lastProcessedRemoteTaskFrameNumber = LastReceivedRemoteTaskFrameNumber;

            for (int i = 0; i < _motorFunctions.Length; ++i)
            {
                MotorFunction motorFunction = _motorFunctions[i];
                
                // Per function, the order is fixed: active time advances first, then the
                // subscribed state update, then UpdateState, then the subscribed function update,
                // so later steps see the updated time.
                motorFunction.UpdateTimeActive(deltaTime);

                if (_managedUpdateLocalState[i])
                {
                    motorFunction.OnManagedUpdateState_Local();
                }

                motorFunction.UpdateState();
                
                if (_managedUpdateLocalFunction[i])
                {
                    motorFunction.OnManagedUpdate_Local();
                }
            }
        }

        /// <summary>
        /// Fixed-step updates are skipped entirely while the agent is inactive; the per-frame local
        /// update has no such check.
        /// </summary>
        public void OnManagedFixedUpdate_Local()
        {
            if (!IsActive)
            {
                return;
            }

            for (int i = 0; i < _motorFunctions.Length; ++i)
            {
                if (_managedFixedUpdateLocalState[i])
                {
                    _motorFunctions[i].OnManagedFixedUpdateState_Local();
                }
            }
        }

        public void OnManagedFixedUpdateRemoteSpecialCase()
        {
            if (!IsActive)
            {
                return;
            }

            for (int i = 0; i < _motorFunctions.Length; ++i)
            {
                MotorFunction motorFunction = _motorFunctions[i];

                // This is a nullable delegate that only some functions assign; the rest are
                // skipped.
                if (motorFunction.ManagedFixedUpdateOnRemoteSpecialCase != null)
                {
                    motorFunction.ManagedFixedUpdateOnRemoteSpecialCase();
                }
            }
        }

        /// <summary>
        /// Walks only the subscribed indexes, in ascending index order because AddToSubscribeArray
        /// keeps the list sorted.
        /// </summary>
        public void OnManagedUpdate_Remote()
        {
            _lastProcessedRemoteTaskFrameNumber = LastReceivedRemoteTaskFrameNumber;

            for (int i = 0; i < _managedUpdateRemoteStateCount; ++i)
            {
                int idx = _managedUpdateRemoteState[i];
                _motorFunctions[idx].OnManagedUpdateState_Remote();
            }
        }

        public void ResetToDefaultState()
        {
            //Because we have no way to set each MotorTask to an initial state,
            //after preinit has been called we will first clear any queued tasks
            //that have been registered, and then set our set flag to false,
            //effectively clearing the tasks.
            _queuedClearMotorTaskRequests.Clear();
            for (int i = 0; i < MotorTasks.MotorTasks.Length; ++i)
            {
                MotorTasks.MotorTasks[i].isRequested = false;
            }

            //The idea here is to set all the Motor Functions' default states.
            //So after, for instance prepawn, where the state is set to some
            //state, it will set every motor function to its inactive state id.
            //Tempting as it may be to improve this code by writing a constructor,
            //it is important that it be set this way.
            for (int i = 0; i < _motorFunctions.Length; ++i)
            {
                MotorFunction motorFunction = _motorFunctions[i];
                motorFunction.SetState(motorFunction.InactiveStateID);
            }

            //restore resource bookkeeping to defaults
            for (int i = 0; i < 10; ++i)
            {
                MotorResource.ID resourceID = (MotorResource.ID)i;
                SetResourceOwner(resourceID, null, null);
            }
        }

        public void OnDestroy()
        {
            // Skips teardown when PreInit never ran or built no functions.
            if (_motorFunctions.IsNullOrEmpty() == false)
            {
                for (int j = 0; j < _motorFunctions.Length; ++j)
                {
                    MotorFunction motorFunction = _motorFunctions[j];
                    motorFunction.OnDestroy();
                }
            }
        }

        // MARK: PUBLIC ACCESS
        public void ForceUpdateAllMotorFunctions()
        {
            // Runs the full local per-frame update outside the normal schedule, using this frame's
            // Time.deltaTime.
            OnManagedUpdate_Local(Time.deltaTime);
        }

        // MARK: MOTOR TASK REQUESTING
        internal void QueueClearMotorTaskRequest(MotorTask motorTask)
        {
            // The task keeps its request flag until ClearQueuedMotorTaskRequests runs, so it can
            // still be read as requested in the meantime.
            _queuedClearMotorTaskRequests.Add(motorTask);
        }

        /// <summary>
        /// Null entries are skipped; the list is emptied afterwards so each queued task is cleared
        /// only once.
        /// </summary>
        internal void ClearQueuedMotorTaskRequests()
        {
            if (_queuedClearMotorTaskRequests.Count > 0)
            {
                for (int i = 0; i < _queuedClearMotorTaskRequests.Count; ++i)
                {
                    if (_queuedClearMotorTaskRequests[i] != null)
                    {
                        _queuedClearMotorTaskRequests[i].isRequested = false;
                    }
                }
                _queuedClearMotorTaskRequests.Clear();
            }
        }

        #region ResourceBookkeeping

        /// <summary>
        /// Returns null when the resource is free.
        /// </summary>
        public MotorFunction GetResourceOwningMotorFunction(MotorResource.ID resourceID)
        {
            var resourceOwner = _resourceOwners[(int)resourceID];
            return resourceOwner._motorFunction;
        }

        /// <summary>
        /// Checks one resource: a free resource or one already held by the same function is
        /// Available, and an owner that refuses interruption gives NotAvailable; otherwise the
        /// owner's release state must itself be able to get its resources, and the result is Wait
        /// when it must wait or still needs this same resource.
        /// </summary>
        private ResourceRequestResult CanGetResource(MotorFunction motorFunction, MotorFunctionState state, MotorResource.ID resourceID)
        {
            var resourceOwner = _resourceOwners[(int)resourceID];

            if (resourceOwner._state == null)
            {
                return ResourceRequestResult.Available;
            }

            if (resourceOwner._motorFunction == motorFunction)
            {
                return ResourceRequestResult.Available;
            }

            bool canInterrupt = resourceOwner._state.CanBeInterruptedBy(motorFunction, state);

            if (!canInterrupt)
            {
                return ResourceRequestResult.NotAvailable;
            }
            
            // Passing -1 asks the owner which state it would switch to on release; -1 back means
            // it refuses to release.
            int forcedSwitchResult = resourceOwner._state.ReleaseResources(-1);

            if (forcedSwitchResult == -1)
            {
                GDbg.assert(false,
                    $"Requested resource {resourceID} is not being released by {resourceOwner._state} when asked. Currently we don't allow this!");

                return ResourceRequestResult.NotAvailable;
            }

            MotorFunctionState forcedSwitchState = resourceOwner._motorFunction.GetState(forcedSwitchResult);

            // Recursive check: the state the owner would be forced into must itself get its
            // resources, which may in turn interrupt other owners.
            ResourceRequestResult canGetForcedSwitchResources = CanGetResources(resourceOwner._motorFunction, forcedSwitchState);

            if (canGetForcedSwitchResources == ResourceRequestResult.NotAvailable)
            {
                Character.LogWarning($"Requested resource {resourceID} forces state change that cannot acquire the resouces it needs.");

                return ResourceRequestResult.NotAvailable;
            }

            if (canGetForcedSwitchResources == ResourceRequestResult.Wait)
            {
                Character.LogInfo($"Requested resource {resourceID} forces state change that also needs to wait for its resources");

                return ResourceRequestResult.Wait;
            }

            // If the owner's release state still needs the contested resource, the requester has
            // to wait rather than take it now.
            bool forcedSwitchRequiresSameResource = forcedSwitchState.RequiredResources.Contains(resourceID);
            if (forcedSwitchRequiresSameResource)
            {
                GDbg.assert(false, $"{state} is being made to wait for resource {resourceID} by {forcedSwitchState}. Currently we do not allow this.");

                Character.LogInfo($"Requested resource {resourceID} forces state change that requires same resource, so we will wait");

                return ResourceRequestResult.Wait;
            }

            return ResourceRequestResult.Available;
        }

        /// <summary>
        /// Combines the per-resource results: the first NotAvailable returns at once, any Wait
        /// makes the overall result Wait, and otherwise it is Available, e.g. [Available, Wait]
        /// gives Wait and [Wait, NotAvailable] gives NotAvailable.
        /// </summary>
        internal ResourceRequestResult CanGetResources(MotorFunction motorFunction, MotorFunctionState state)
        {
            ResourceRequestResult resourcesStatus = ResourceRequestResult.Available;

            foreach (MotorResource.ID resourceID in state.RequiredResources)
            {
                ResourceRequestResult status = CanGetResource(motorFunction, state, resourceID);

                if (status == ResourceRequestResult.NotAvailable)
                {
                    return ResourceRequestResult.NotAvailable;
                }
                else if (status == ResourceRequestResult.Wait)
                {
                    resourcesStatus = ResourceRequestResult.Wait;
                }
            }
            return resourcesStatus;
        }

        /// <summary>
        /// In Default mode it checks first and stops on NotAvailable, then moves every contested
        /// owner into its release state; ownership itself is recorded later, when the new state
        /// begins, via OnStateBegin.
        /// </summary>
        internal ResourceRequestResult RequestStateChange(MotorFunction motorFunction, MotorFunctionState state, ResourceRequestMode mode = ResourceRequestMode.Default)
        {
            ResourceRequestResult canGetRequestedResourcesStatus = ResourceRequestResult.Available;
            
            if (mode == ResourceRequestMode.Default)
            {
                canGetRequestedResourcesStatus = CanGetResources(motorFunction, state);

                if (canGetRequestedResourcesStatus == ResourceRequestResult.NotAvailable)
                {
                    return ResourceRequestResult.NotAvailable;
                }
            }

            foreach (MotorResource.ID resourceID in state.RequiredResources)
            {
                var resourceOwner = _resourceOwners[(int)resourceID];

                // A free or self-owned resource needs no forced switch.
                if (resourceOwner._state == null) //uncontested resource, it's going to be granted to current state
                {
                    continue;
                }

                if (resourceOwner._motorFunction == motorFunction) //already owned resource by previous state, just silently extend resource lease
                {
                    continue;
                }

                //At this point, we must've already checked that this transition can be granted, thus the internal force state switch mode
                //stealing the resource if need be
                int forcedSwitchResult = resourceOwner._state.ReleaseResources(motorFunction.Index);

                // The owner moves straight to its release state through the internal setter, which
                // ends its old state and lets OnStateEnd clear its ownership.
                resourceOwner._motorFunction.SetStateInternal(forcedSwitchResult);
            }

            return canGetRequestedResourcesStatus;
        }

        /// <summary>
        /// The starting state takes every resource it requires, overwriting any previous owner
        /// record, and the signature is rebuilt.
        /// </summary>
        internal void OnStateBegin(MotorFunction motorFunction, MotorFunctionState state)
        {
            //resource bookkeeping
            foreach (MotorResource.ID resourceID in state.RequiredResources)
            {
                SetResourceOwner(resourceID, motorFunction, state);
            }

            RecalculateMotorFunctionStatesSignature();
        }

        internal void OnStateEnd(MotorFunction motorFunction, MotorFunctionState state)
        {
            //resource bookkeeping
            foreach (MotorResource.ID resourceID in state.RequiredResources)
            {
                // Another state may already have taken this resource; clearing it then would
                // wrongly free a resource that is in use.
                if (_resourceOwners[(int)resourceID]._state == state) //only reset if continued to be the owner
                {
                    SetResourceOwner(resourceID, null, null);
                }
            }

            // A function whose state ends is no longer waiting, so its wanted mask is reset to 0.
            ClearWaitingState(motorFunction);
            RecalculateMotorFunctionStatesSignature();
        }

        /// <summary>
        /// Returns false if any wanted resource is held by a function of higher priority than the
        /// requester; equal priority passes, e.g. a requester of priority 13 is blocked by an owner
        /// of 16 but not by one of 13.
        /// </summary>
        private bool AreResourcesFreeFor(MotorFunction motorFunction, int requiredResourcesMask)
        {
            int offeredPrio = motorFunction.Priority;

            for (int i = 0; i < 10; ++i)
            {
                if ((requiredResourcesMask & (1 << i)) == 0)
                {
                    continue;
                }

                if (_resourceOwnerPriorities[i] > offeredPrio)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Records, under the waiting function's index, the resource mask of the state it wants to
        /// reach.
        /// </summary>
        internal void RegisterWaitingState(MotorFunctionState waitingState, MotorFunctionState desiredState)
        {
            int idx = (int)waitingState.MotorFunction.Index;
            _resourceWaitingMaskPerMotorFunction[idx] = desiredState.RequiredResourcesMask;
        }

        private void ClearWaitingState(MotorFunction motorFunction)
        {
            _resourceWaitingMaskPerMotorFunction[(int)motorFunction.Index] = 0;
        }

        /// <summary>
        /// For each waiting function, sets its current state's IsUpdateStateSuspendedDueToResources
        /// to false when none of the wanted resources are in use, or when every one in use is held
        /// at equal or lower priority; otherwise sets it to true.
        /// </summary>
        internal void PostResourcesChangedCallback()
        {
            for (int i = 0; i < _resourceWaitingMaskPerMotorFunction.Length; ++i)
            {
                int maskOfWaitingFunc = _resourceWaitingMaskPerMotorFunction[i];
                if (maskOfWaitingFunc == 0)
                {
                    continue;
                }

                var motorFunction = _motorFunctions[i];
                var currentState = motorFunction.CurrentState();
                bool suspendUpdateState = (_usedResourcesMask & maskOfWaitingFunc) == 0;

                if (!suspendUpdateState)
                {
                    suspendUpdateState = AreResourcesFreeFor(motorFunction, maskOfWaitingFunc);
                }

                currentState.IsUpdateStateSuspendedDueToResources = !suspendUpdateState;
            }
        }

        /// <summary>
        /// Keeps the owner slot, the used mask and the priority table in step, e.g. giving resource
        /// 3 an owner sets bit 8 and stores that owner's priority.
        /// </summary>
        private void SetResourceOwner(MotorResource.ID resourceID, MotorFunction motorFunction, MotorFunctionState state)
        {
            int resourceIdx = (int)resourceID;
            var resourceOwner = _resourceOwners[resourceIdx];

            resourceOwner._motorFunction = motorFunction;
            resourceOwner._state = state;
            _resourceOwners[resourceIdx] = resourceOwner;

            if (motorFunction != null)
            {
                _usedResourcesMask |= (1 << resourceIdx);
                _resourceOwnerPriorities[resourceIdx] = motorFunction.Priority;
            }
            else
            {
                _usedResourcesMask &= ~(1 << resourceIdx);
                _resourceOwnerPriorities[resourceIdx] = 0;
            }
        }

        #endregion //ResourceBookkeeping

        //MARK: MOTOR FUNCTION STATES SIGNATURE
        private void RecalculateMotorFunctionStatesSignature()
        {
            // Starting from 0 is needed because bits are only ever OR-ed in, so old states would
            // otherwise linger.
            _motorFunctionStatesSignature = 0; //hard-reset for each new recalculation

            for (int i = 0; i < _motorFunctions.Length; ++i)
            {
                ulong slot = PackMotorFunctionStateIndexForSignature(i, _motorFunctions[i].CurrentStateIndex);
                _motorFunctionStatesSignature |= slot;
            }
        }

        /// <summary>
        /// Packs each function into its own 3-bit slot holding stateIndex + 1, so a slot is nonzero
        /// even in state 0, e.g. function 2 in state 1 gives 2 &lt;&lt; 6 = 128; state 6 gives 7,
        /// the largest 3-bit value.
        /// </summary>
        public static ulong PackMotorFunctionStateIndexForSignature(int functionIndex, int stateIndex)
        {
            GDbg.assert(stateIndex <= 6, "State index must be in [0,6] range");
            GDbg.assert(functionIndex <= NumMotorFunctions, "Motor function index must be in [0,21] range");

            return ((ulong)(stateIndex + 1)) << (functionIndex * 3);
        }

        /// <summary>
        /// Among the code here, the flag gates only the two fixed-step update entry points.
        /// </summary>
        public void SetActive(bool isActive)
        {
            IsActive = isActive;
        }

        public bool IsUsingOfflineConfig
        {
            get
            {
                return _motorFunctionsConfig == MotorAgentConfiguration.Offline;
            }
        }

        /// <summary>
        /// A counter, not a plain bool: each true adds one, each false removes one, and it reads
        /// true while the count is above zero, e.g. true, true, false still reads true.
        /// </summary>
        public bool MarkRemoteInNeedOfFixedUpdate
        {
            get => _markRemoteInNeedOfFixedUpdate > 0;

            set
            {
                if (value)
                {
                    _markRemoteInNeedOfFixedUpdate++;
                }
                else
                {
                    // The subtraction is done as an int and floored at 0 before the byte cast, so
                    // extra false assignments leave the count at 0.
                    _markRemoteInNeedOfFixedUpdate = (byte)Mathf.Max(_markRemoteInNeedOfFixedUpdate - 1, 0);
                }
            }
        }

        private byte _markRemoteInNeedOfFixedUpdate = 0;

        //MARK: TOSTRING DEBUG
        private StringBuilder _toString = null;
        /// <summary>
        /// Reuses one builder across calls and lists every function's current state followed by "
        /// |".
        /// </summary>
        public override string ToString()
        {
            if (_toString == null)
            {
                _toString = new StringBuilder(200);
            }
            else
            {
                _toString.Clear();
            }

            foreach (MotorFunction currentFunction in _motorFunctions)
            {
                MotorFunctionState currentState = currentFunction.CurrentState();
                _toString.Append(currentState.ToString() + " |");
            }
            return _toString.ToString();
        }

        //MARK: STATE STRING
        private StringBuilder _builder = null;
        /// <summary>
        /// Lists the state type names of active functions only; a null current state adds just "
        /// |".
        /// </summary>
        public string GetActiveStatesString()
        {
            if (_builder == null)
            {
                _builder = new StringBuilder(100);
            }
            else
            {
                _builder.Clear();
            }

            foreach (MotorFunction currentFunction in _motorFunctions)
            {
                if (!currentFunction.IsActive)
                {
                    continue;
                }

                _builder.Append(currentFunction.CurrentState()?.GetType().Name + " |");
            }

            return _builder.ToString();
        }

        //MARK: OBSERVABLE SUBSCRIPTIONS
        public void SubscribeToManagedUpdate_Local(MotorFunction motorFunction)
        {
            // Sets the flag read by OnManagedUpdate_Local to call this function's local update
            // after UpdateState.
            _managedUpdateLocalFunction[(int)motorFunction.Index] = true;
        }
        public void SubscribeToManagedUpdateState_Local(MotorFunction motorFunction)
        {
            _managedUpdateLocalState[(int)motorFunction.Index] = true;
        }

        public void UnsubscribeToManagedUpdateState_Local(MotorFunction motorFunction)
        {
            _managedUpdateLocalState[(int)motorFunction.Index] = false;
        }

        public void SubscribeToManagedFixedUpdateState_Local(MotorFunction motorFunction)
        {
            _managedFixedUpdateLocalState[(int)motorFunction.Index] = true;
        }

        public void UnsubscribeToManagedFixedUpdateState_Local(MotorFunction motorFunction)
        {
            _managedFixedUpdateLocalState[(int)motorFunction.Index] = false;
        }

        public void SubscribeToManagedUpdateState_Remote(MotorFunction motorFunction)
        {
            // Adds this function's index to the sorted remote update list and increases its count.
            AddToSubscribeArray(_managedUpdateRemoteState, motorFunction.Index, ref _managedUpdateRemoteStateCount);
        }

        public void UnsubscribeToManagedUpdateState_Remote(MotorFunction motorFunction)
        {
            RemoveFromSubscribeArray(_managedUpdateRemoteState, motorFunction.Index, ref _managedUpdateRemoteStateCount);
        }

        /// <summary>
        /// Writes the item at the current count, then sorts the used prefix, e.g. [3, 7] plus 5
        /// becomes [3, 7, 5], then [3, 5, 7], with the count now 3.
        /// </summary>
        private static void AddToSubscribeArray(byte[] activeArray, byte item, ref byte modifyAmount)
        {
            activeArray[modifyAmount] = item;
            modifyAmount++;
            if (modifyAmount > 1)
            {
                System.Array.Sort(activeArray, 0, modifyAmount);
            }
        }

        /// <summary>
        /// Shifts later entries left over the removed one, e.g. [3, 5, 7] without 5 becomes [3, 7,
        /// 7] with count 2, so the stale last slot is never read; with a single entry it zeroes
        /// slot 0.
        /// </summary>
        private static void RemoveFromSubscribeArray(byte[] activeArray, byte item, ref byte modifyAmount)
        {
            if (modifyAmount > 1)
            {
                int removeIdx = -1;
                for (int i = 0; i < modifyAmount; ++i)
                {
                    if (activeArray[i] == item)
                    {
                        removeIdx = i;
                        break;
                    }
                }

                for (int i = removeIdx; i < modifyAmount - 1; ++i)
                {
                    activeArray[i] = activeArray[i + 1];
                }
            }
            else
            {
                activeArray[0] = 0;
            }

            modifyAmount--;
        }

        /// <summary>
        /// Reads the network role once; remote characters on a client never process tasks, while
        /// every other role can.
        /// </summary>
        private void InitPlayerLocality()
        {
            IsGameServer = GameState.IsGameServer;
            IsLocalPlayer = Character.IsLocalPlayer;
            IsControlledLocally = Character.IsControlledLocally;
            IsRemoteClient = Character.IsRemoteCharacterOnClient;
            CanProcessTasks = !IsRemoteClient;
        }

        /// <summary>
        /// Delegates to the shared task collection.
        /// </summary>
        public T GetTask<T>() where T : MotorTask
        {
            return MotorTasks.GetTask<T>();
        }

        /// <summary>
        /// Returns false only when the looked-up function is null, which here happens when the
        /// registered object is not a T.
        /// </summary>
        public bool SubscribeToServerMotorFunctionStateBeginCallback<T>(MotorFunction.OnServerMotorFunctionStateBeginDelegate callback) where T : MotorFunction
        {
            T motorFunction = GetMotorFunction<T>();

            if (motorFunction != null)
            {
                motorFunction.OnServerMotorFunctionStateBeginCallback += callback;
                return true;
            }

            return false;
        }

        public bool UnsubscribeFromServerMotorFunctionStateBeginCallback<T>(MotorFunction.OnServerMotorFunctionStateBeginDelegate callback) where T : MotorFunction
        {
            T motorFunction = GetMotorFunction<T>();

            if (motorFunction != null)
            {
                motorFunction.OnServerMotorFunctionStateBeginCallback -= callback;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Exposes the bounded history list, which stays null until the first record is added.
        /// </summary>
        public IEnumerable<StateChangeRecord> StateHistory => _stateHistory;

        /// <summary>
        /// Creates the list on first use and appends the record, then drops the oldest entries
        /// until at most 20 remain, e.g. the 21st record removes the first.
        /// </summary>
        private void RecordEnteringState(MotorFunction motorFunction, MotorFunctionState state)
        {
            if (_stateHistory == null)
            {
                _stateHistory = new List<StateChangeRecord>(NumStateChangesToRecord);
            }

            var record = new StateChangeRecord
            {
                what = string.Format("{0} -> {1}", motorFunction.GetType(), state.GetType()),
                when = Time.time
            };

            _stateHistory.Add(record);

            while (_stateHistory.Count > NumStateChangesToRecord)
            {
                _stateHistory.RemoveAt(0);
            }
        }

        private List<StateChangeRecord> _stateHistory = null;
    }
}
