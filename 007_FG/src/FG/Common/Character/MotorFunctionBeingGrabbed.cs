/*
 * Tracks whether other characters' grab motor functions are holding this character and applies
 * their pull. The inactive state scans characters in the trigger tracker. It switches to the
 * active state once any of them has an active grab whose target is this character's game object.
 * The active state rebuilds the grabber list and adds their summed force every fixed update,
 * either locally or through a remote special-case callback. It also keeps the grabbers' VFX
 * running and, on exit, tells any remaining grabbers that the grab was interrupted. State changes
 * are flagged urgent, and an urgent switch into the active state cuts velocity at once.
 */
using System.Collections.Generic;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionBeingGrabbed : MotorFunction
    {
        /// <summary>
        /// Cached per type, so the function can test its own state and recognise other characters'
        /// active grab state by ID.
        /// </summary>
        private static readonly int beingGrabbedActiveStateId = MotorFunctionState.GetID<MotorFunctionBeingGrabbedStateActive>();
        private static readonly int grabStateActiveStateId = MotorFunctionState.GetID<MotorFunctionPlayerGrabStateActive>();

        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
            new MotorFunctionBeingGrabbedStateInactive(),
            new MotorFunctionBeingGrabbedStateActive(),
        };
        protected override MotorFunctionState[] OriginalStates { get { return _originalStates; } }

        /// <summary>
        /// Compared against Time.realtimeSinceStartup, so the window runs on real time rather than
        /// scaled game time.
        /// </summary>
        private float _invulnerableTill = 0.0f;
        /// <summary>
        /// Rebuilt from scratch by IdentifyActiveGrabbers and cleared when the active state ends.
        /// Other code reads it through GrabbedBy.
        /// </summary>
        private readonly List<FallGuysCharacterController> _grabbedBy = new List<FallGuysCharacterController>();
        
        public List<FallGuysCharacterController> GrabbedBy { get { return _grabbedBy; } }
        public bool IsBeingGrabbed => GrabbedBy.Count > 0;
        
        public void StartInvulnerablityWindow()
        {
            // A 2 s window started at 10 s means grabs are refused until after 12 s.
            _invulnerableTill = UnityEngine.Time.realtimeSinceStartup + MotorAgent.CharacterData.playerGrabbeeInvulnerabilityWindow;
        }

        protected override void OnPostInit()
        {
            _stateChangeImportance = SnapshotChange.Urgent;
            // Routes the remote special-case fixed update to the active state's handler.
            ManagedFixedUpdateOnRemoteSpecialCase = OnManagedFixedUpdateOnRemoteSpecialCase;
        }
        
        private void OnManagedFixedUpdateOnRemoteSpecialCase()
        {
            if (CurrentID == beingGrabbedActiveStateId)
            {
                MotorFunctionBeingGrabbedStateActive state = (MotorFunctionBeingGrabbedStateActive)CurrentState();
                state.OnManagedFixedUpdateOnRemoteSpecialCase();
            }
        }

        public bool CanBeGrabbed()
        {
            // All three conditions must hold: the active state is reachable, the invulnerability
            // window has passed and the character is not rolling as a ball.
            return CanGoToState(beingGrabbedActiveStateId) && _invulnerableTill < Time.realtimeSinceStartup && !MotorAgent.Character.IsRollingBall;
        }

        public bool IdentifyActiveGrabbers()
        {
            // Cleared first, so the list holds only the grabbers found in this call.
            _grabbedBy.Clear();

            HashSet<FallGuysCharacterController>.Enumerator characters = MotorAgent.CharacterTriggerTracker.Characters;
            while (characters.MoveNext())
            {
                FallGuysCharacterController character = characters.Current;
                if (character == null)
                    continue;

                MotorFunctionPlayerGrab grabMF = character.PlayerGrabMotorFunction;
                GrabTarget grabTarget = grabMF.grabTarget;
                // A character counts as a grabber only while its grab function is in the active
                // state and its valid target is this exact game object.
                if (grabMF.CurrentID != grabStateActiveStateId || !grabTarget.IsValid || grabTarget.TargetGameObject != MotorAgent.Character.gameObject)
                    continue;

                _grabbedBy.Add(character);
            }

            return _grabbedBy.Count > 0;
        }

        public Vector3 CalculateActiveGrabbersForces()
        {
            Vector3 forces = Vector3.zero;
            // Each grabber adds its own force from GrabController; with no grabbers the sum is
            // zero.
            foreach (FallGuysCharacterController grabbedBy in _grabbedBy)
            {
                MotorFunctionPlayerGrab grabMF = grabbedBy.PlayerGrabMotorFunction;

                Vector3 force = MotorAgent.GrabController.CalculatePlayerGrabbeeForce(grabbedBy, grabMF.PlayerGrabDragDirection, MotorAgent.Character, grabMF.IsGrabbingCarriedObject);
                forces += force;
            }
            return forces;
        }

        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            // The index selects the snapshot's target state, which is applied only when it differs
            // from the current one.
            int targetID = OrderedStates[stateIndex].ID;
            return CurrentID != targetID;
        }

        public override bool ApplyUrgentUnbufferedStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            int targetID = OrderedStates[stateIndex].ID;
            // Only a transition into the active state slows the body. With a reduction of 0.8, a
            // velocity of (10, 0, 0) gets a change of (-8, 0, 0), leaving 2.
            if (CurrentID != targetID && targetID == beingGrabbedActiveStateId)
            {
                MotorAgent.RigidBody.AddForceMT(MotorAgent.RigidBody.velocity * -MotorAgent.CharacterData.playerGrabImmediateVelocityReduction, ForceMode.VelocityChange);
            }
            // Returns false in every case, including after applying the slowdown.
            return false;
        }
    }

    /// <summary>
    /// Active while the character is grabbed: it requires the BeingGrabbed resource, applies grab
    /// forces and keeps the grabbers' effects running until no grabber remains.
    /// </summary>
    public sealed class MotorFunctionBeingGrabbedStateActive : MotorFunctionState
    {
        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
        {
            MotorResource.ID.BeingGrabbed,
        };
        public override MotorResource.ID[] RequiredResources { get { return StateRequiredResources; } }

        private MotorFunctionBeingGrabbed _motorFunctionBeingGrabbed;


        public MotorFunctionBeingGrabbedStateActive() : base(true, true, true, false, false) { }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Fetched on every Begin; UpdateState, End and the update handlers rely on it.
            _motorFunctionBeingGrabbed = GetMotorFunction<MotorFunctionBeingGrabbed>();
            MotorFunctionMovement.OverrideSpeeds(this, -1f, MotorAgent.CharacterData.grabbedTurnSpeed);
            // Scales velocity down by playerGrabImmediateVelocityReduction as the grab takes hold,
            // the same change an urgent snapshot applies.
            MotorAgent.RigidBody.AddForceMT(MotorAgent.RigidBody.velocity * -MotorAgent.CharacterData.playerGrabImmediateVelocityReduction, ForceMode.VelocityChange);

            CheckRemoteFixedUpdateScenariosForBeingGrabbed();
        }

        private void CheckRemoteFixedUpdateScenariosForBeingGrabbed()
        {
            if (MotorAgent.IsRemoteClient)
            {
                /**
                 * Because remote characters only run managed fixed updates when they have inputs to apply(since the server predicts movements),
                 * and some states will never actually send input to the server, we need to periodically force remote update characters for cases like this.
                 */
                MotorAgent.MarkRemoteInNeedOfFixedUpdate = true;
            }
        }

        public override int UpdateState()
        {
            // IsBeingGrabbed reads the list last rebuilt by ApplyGrabbedForces, so the state ends
            // once a fixed update finds no grabbers.
            if (!_motorFunctionBeingGrabbed.IsBeingGrabbed)
                return InactiveStateID();
            return base.UpdateState();
        }

        public override void OnManagedUpdate_Local()
        {
            foreach (FallGuysCharacterController grabber in _motorFunctionBeingGrabbed.GrabbedBy)
            {
                // Unity's overloaded bool check also skips grabbers whose objects have been
                // destroyed.
                if (!grabber)
                    continue;

                MotorFunctionPlayerGrab grabMF = grabber.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();
                // VFX are requested only from grabbers that are currently in their active grab
                // state.
                if (grabMF.CurrentState() is MotorFunctionPlayerGrabStateActive grabState)
                {
                    grabState.PlayGrabVFXIfNeeded();
                }
            }
        }

        public override void End(int nextState)
        {
            // if you were being grabbed when this ends, call OnGrabInterrupted on the grabbers
            if (_motorFunctionBeingGrabbed.IsBeingGrabbed)
            {
                foreach (FallGuysCharacterController grabber in _motorFunctionBeingGrabbed.GrabbedBy)
                {
                    if (!grabber)
                        continue;
                    MotorFunctionPlayerGrab grabMF = grabber.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();
                    grabMF.OnGrabInterrupted(MotorAgent.Character);
                }
            }
            // Cleared on every exit so the next activation starts empty; the inactive state
            // rebuilds the list before returning here.
            _motorFunctionBeingGrabbed.GrabbedBy.Clear();

            MotorFunctionMovement.ClearSpeedOverrides(this);

            if(MotorAgent.IsRemoteClient)
            {
                // Pairs with Begin and stops forced remote fixed updates once the grab ends.
                MotorAgent.MarkRemoteInNeedOfFixedUpdate = false;
            }

            base.End(nextState);
        }

        Vector3 ApplyGrabbedForces()
        {
            // Refreshes the grabber list each tick before summing, so forces come only from
            // grabbers still holding on. Returns the applied total for logging.
            if (_motorFunctionBeingGrabbed.IdentifyActiveGrabbers())
            {
                Vector3 forces = _motorFunctionBeingGrabbed.CalculateActiveGrabbersForces();
                MotorAgent.RigidBody.AddForceMT(forces, ForceMode.VelocityChange);
                return forces;
            }

            return Vector3.zero;
        }

        public override void OnManagedFixedUpdate_Local()
        {
            Vector3 forces = ApplyGrabbedForces();
            if (DetailedLogs)
            {
                GDbg.DebugLog($"[{nameof(MotorFunctionBeingGrabbed)}][OnManagedFixedUpdateLocal] Applied {forces} to {MotorAgent.Character.name} as result of being grabbed.");
            }
        }
        
        /// <summary>
        /// Entry point for remote clients, reached through the callback set in the function's
        /// OnPostInit. Applies the same forces as the local path.
        /// </summary>
        public void OnManagedFixedUpdateOnRemoteSpecialCase()
        {
            Vector3 forces = ApplyGrabbedForces();
            if (DetailedLogs)
            {
                GDbg.DebugLog($"[{nameof(MotorFunctionBeingGrabbed)}][{nameof(OnManagedFixedUpdateOnRemoteSpecialCase)}] Applied {forces} to {MotorAgent.Character.name} as result of being grabbed.");
            }
        }
    }

    public sealed class MotorFunctionBeingGrabbedStateInactive : MotorFunctionState
    {
        private static readonly int beingGrabbedActiveStateId = GetID<MotorFunctionBeingGrabbedStateActive>();

        private MotorFunctionBeingGrabbed _motorFunctionBeingGrabbed;

        public MotorFunctionBeingGrabbedStateInactive() : base(true, false, false, false, false) { }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Setup happens only on the game server.
            if (MotorAgent.IsGameServer)
            {
                _motorFunctionBeingGrabbed = GetMotorFunction<MotorFunctionBeingGrabbed>();

                OnlyUpdateIfResourcesAvailableFor(beingGrabbedActiveStateId);
            }
        }

        public override int UpdateState()
        {
            // A new grab is detected here, by scanning the trigger tracker on each update while
            // inactive.
            if (_motorFunctionBeingGrabbed.IdentifyActiveGrabbers())
                return beingGrabbedActiveStateId;
            return base.UpdateState();
        }
    }
}
