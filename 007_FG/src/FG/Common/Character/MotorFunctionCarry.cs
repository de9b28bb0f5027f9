/*
 * Decides whether a character may pick up an object and which one, then runs the carry through
 * three states: inactive, carry and tussled. The inactive state calls CheckForObjectToCarry on the
 * locally controlled agent, which stores the chosen object's net ID in carryTarget. Snapshots copy
 * that target in through ApplyStateChangeSnapshot, and IsValidTarget resolves it again by ID
 * through FindObjectForCarryTarget before the carry state begins. CarryObject can be read only
 * while the carry state is current. TargetValidator is a static hook shared by every instance, and
 * by default it accepts any target.
 */
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using System;
using UnityEngine;
using Util;

namespace FG.Common.Character
{
    public class MotorFunctionCarry : MotorFunction
    {
        /// <summary>
        /// Static, so replacing it changes the check for every character; IsValidTarget calls it
        /// only after the object's own carried, immune and team checks pass.
        /// </summary>
        public static Func<FallGuysCharacterController, CarryObject, bool> TargetValidator = (a,b) =>true;

        private static readonly int _carryActiveStateID = MotorFunctionState.GetID<MotorFunctionCarryStateCarry>();

        protected MotorFunctionState[] _originalStates;
        protected override MotorFunctionState[] OriginalStates => _originalStates;

        public TriggerTracker CarryTrigger => MotorAgent.Character.CarryTrigger;

        public readonly CarryTarget carryTarget = new CarryTarget();
		public bool Tussled { get; set; }

        /// <summary>
        /// Null whenever the current state is inactive or tussled, even just after an object was
        /// dropped.
        /// </summary>
        public CarryObject CarryObject
        {
            get
            {
                if (_currentID == _carryActiveStateID)
                    return GetState<MotorFunctionCarryStateCarry>(_carryActiveStateID).CarryObject;

                return null;
            }
        }

        public MotorFunctionCarry()
        {
            _originalStates = new MotorFunctionState[]
            {
                new MotorFunctionCarryStateInactive(),
                new MotorFunctionCarryStateCarry(),
                new MotorFunctionCarryStateTussled(),
            };
        }

        protected override void OnPostInit()
        {
            _stateChangeImportance = SnapshotChange.Important;
        }

        public bool CanCarry()
        {
            return CanGoToState(_carryActiveStateID);
        }

        public bool HasCarryObjectInTriggerArea()
        {
            return CarryTrigger.HasCollisions;
        }

        /// <summary>
        /// Resolves the stored net ID through the game state; an invalid target, an unknown ID or
        /// an object without a CarryObject component all give null.
        /// </summary>
        public virtual CarryObject FindObjectForCarryTarget(CarryTarget carryTarget)
        {
            if (!carryTarget.IsValid())
            {
                return null;
            }

            MIVAREXNetObject carryObjectMivarexNetObject = MotorAgent.GameState.GetNetObjectByID(carryTarget._carryObjectMIVAREXNetID);
            return carryObjectMivarexNetObject?.GetComponent<CarryObject>();
        }

        /// <summary>
        /// Applies a snapshot only when it names a different state and is newer than the frame the
        /// current state began. Example: the current state began at frame 100, so a snapshot at
        /// frame 100 is ignored and one at frame 101 is applied.
        /// </summary>
        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            int id = OrderedStates[stateIndex].ID;
            if (id == _currentID)
                return false;

            MotorFunctionState currentState = CurrentState();
            if (stateSnapshot.FrameNumber > currentState.StateBeginFrameNumber)
                return true;

            return false;
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            stateSnapshot.CarryTarget.CopyChangesTo(carryTarget);
        }

        /// <summary>
        /// Takes the first collider, in the tracker's order, that resolves to a carryable object
        /// with a clear line to it, so earlier colliders win. When none qualifies the target is
        /// cleared, so no stale ID is left behind.
        /// </summary>
        public virtual bool CheckForObjectToCarry(TriggerTracker triggerTracker)
        {
            foreach (var collider in triggerTracker.Colliders)
            {
                if (collider == null)
                {
                    continue;
                }

                if (TryGetCarryObjectForCollider(collider, out var carryObject) &&
                    CanCarryObject(carryObject) &&
                    CheckNoObstaclesInBetween(carryObject.CachedTransform))
                {
                    // Only the net ID is stored; FindObjectForCarryTarget looks the object up
                    // again later.
                    carryTarget._carryObjectMIVAREXNetID = carryObject.GetComponent<MIVAREXNetObject>().NetID;
                    return true;
                }
            }

            carryTarget.Clear();
            return false;
        }

        private bool TryGetCarryObjectForCollider(Collider collider, out CarryObject carryObject)
        {
            carryObject = null;

            FallGuysCharacterController fgcc;
            // Players and ragdolls are carried through their rolling-ball carry object, and only
            // while their rolling-ball function allows it; any other collider must have the
            // CarryObject on its parent transform.
            if (MotorAgent.GameState.IsPlayerOrRagdollCollider(collider, out fgcc))
            {
                if (!fgcc.RollingBallMotorFunction.CanBeCarried())
                {
                    return false;
                }

                carryObject = fgcc.RollingBallCarryObject;
                return true;
            }

            Transform colliderParent = collider.transform.parent;
            if (colliderParent != null)
            {
                carryObject = colliderParent.GetComponent<CarryObject>();
                return carryObject != null;
            }

            return false;
        }

        private bool CanCarryObject(CarryObject carryObject)
        {
            return
                carryObject != null &&
                !carryObject.IsBeingCarried &&
                !carryObject.IsImmune &&
                carryObject.CanBeCarriedByTeam(MotorAgent.Character.TeamID);
        }

        /// <summary>
        /// Returns true only when the first non-trigger hit on the line from the carry offset to
        /// the object's origin is the object's own transform; a hit on a child collider or on
        /// anything else in the mask counts as blocked.
        /// </summary>
        protected bool CheckNoObstaclesInBetween(Transform carryObjectTransform)
        {
            var characterData = MotorAgent.CharacterData;
            Vector3 carryPlayerPosition = MotorAgent.Character.CachedTransform.TransformPoint(characterData.carryPlayerOffset);
            int layermask = 4194304 | (int)characterData.carryBlockingLayers;

            // Temporarily ignore the character's collider while raycasting from it
            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(true);
            bool canHit = Physics.Linecast(carryPlayerPosition, carryObjectTransform.position, out var hit, layermask, QueryTriggerInteraction.Ignore);
            // Makes the character hit raycasts again as soon as the linecast is done.
            MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);

            bool didHitCarryObject = canHit && carryObjectTransform == hit.transform;
            PhysicsVisualization.DrawLineCast(carryPlayerPosition, carryObjectTransform.position, 0f, didHitCarryObject ? Color.green : Color.red, PhysicsVisualization.VisualizationTag.Carry);
            return didHitCarryObject;
        }

		/// <summary>
		/// Repeats the carried, immune and team tests against the object resolved from the target,
		/// then asks TargetValidator. Last, it rejects the object if it would overlap the drop
		/// collision mask at the character's carry position.
		/// </summary>
		public bool IsValidTarget(CarryTarget carryTarget)
		{
            CarryObject carryObject = FindObjectForCarryTarget(carryTarget);
			if (carryObject == null ||
				carryObject.IsBeingCarried ||
				carryObject.IsImmune ||
				!carryObject.CanBeCarriedByTeam(MotorAgent.Character.TeamID))
			{
				return false;
			}
			
            return TargetValidator.Invoke(MotorAgent.Character, carryObject)
                    &&!carryObject.IsCollisionIntersectsAtPosition(MotorAgent.Character.CarryTransform.position, MotorAgent.CharacterData.carryCheckDropCollisionMask);
        }
    }
}
