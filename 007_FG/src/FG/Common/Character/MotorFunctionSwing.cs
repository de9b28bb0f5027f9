/*
 * Lets a character grab and hang from a trapeze, with the client predicting the grab and the
 * server arbitrating which slot it gets. On the locally controlled client, CanHang sphere-casts
 * forward to find a trapeze within the allowed angle and picks a free slot. It caches that slot's
 * id, local position and facing in grabTarget, then copies them into the grab task so the server
 * receives them. The server rebuilds grabTarget from the task in SyncMotorTaskDataFromClient,
 * keeps or reassigns the slot, and runs TargetValidator as a reach check. UpdateLedgeHangPos turns
 * the cached local data into the world pose that the grab state applies each frame. EnterSwing and
 * ExitSwing toggle kinematics, network position bypass and the grab flag, and
 * ClearCacheAndEnableCollisions must follow to restore ledge collisions.
 */
using UnityEngine;
using FG.Common.Character.MotorSystem;
using Levels.Obstacles;
using System;


namespace FG.Common.Character
{
	public sealed class MotorFunctionSwing : MotorFunctionWithGrabTarget
	{
		/// <summary>
		/// A hit collider must carry this tag before its parents are searched for a trapeze.
		/// </summary>
		private const string DynamicGeometryTag = "DynamicGeometry";

		/// <summary>
		/// Static hook that the server reach check calls with the character and its computed swing
		/// pose; the default accepts everything, so the reach check only fails once another
		/// validator is assigned.
		/// </summary>
		public static Func<FallGuysCharacterController, Vector3, Quaternion, TargetValidationResult> TargetValidator = delegate (FallGuysCharacterController a, Vector3 b, Quaternion c)
		{
			return TargetValidationResult.Success;
		};

		/// <summary>
		/// Order of the states this function can be in: inactive, hanging, then releasing.
		/// </summary>
		protected override MotorFunctionState[] OriginalStates { get; } = new MotorFunctionState[]
		{
			new MotorFunctionSwingStateInactive(),
			new MotorFunctionSwingStateGrab(),
			new MotorFunctionSwingStateBreak(),
		};

		/// <summary>
		/// Cached once so the snapshot handlers can compare state IDs without looking them up.
		/// </summary>
		private static readonly int swingGrabStateId = MotorFunctionState.GetID<MotorFunctionSwingStateGrab>();

		/// <summary>
		/// Shared by every instance and read straight after each cast; SphereCastNonAlloc fills at
		/// most 20 entries, so any further hits are dropped.
		/// </summary>
		private static readonly RaycastHit[] _reusedHits = new RaycastHit[20];

		/// <summary>
		/// One unit up in the character's local space, so the cast starts at body height rather
		/// than at the feet.
		/// </summary>
		private static readonly Vector3 characterCenterMassShift = new Vector3(0.0f, 1.0f, 0.0f);
		private MotorTaskGrab _grabTask;

		/// <summary>
		/// The collider, transform and trapeze fields are set together from the trapeze's
		/// LedgeCollider and cleared together; the collider is the one whose collisions are ignored
		/// while hanging.
		/// </summary>
		private Collider _targetCollider = null;
		private Transform _targetTransform = null;
		private COMMON_Trapeze _targetTrapeze = null;

		private MotorFunctionGrab _motorFunctionGrab = null;

		public override GrabTarget.Type DefaultGrabType => GrabTarget.Type.Swing;
		
		public COMMON_Trapeze Trapeze => _targetTrapeze;

		/// <summary>
		/// Written only by UpdateLedgeHangPos; the pose keeps its last value whenever no target
		/// transform is cached.
		/// </summary>
		public Vector3 WorldSpaceSwingPosition { get; private set; } = Vector3.zero;
		public Quaternion WorldSpaceSwingRotation { get; private set; } = Quaternion.identity;


		protected override void OnPostInit()
		{
			_grabTask = MotorAgent.GetTask<MotorTaskGrab>();
			_stateChangeImportance = SnapshotChange.Important;
		}

		public override void FirstStart()
		{
			// Fetched here because EnterSwing and ExitSwing set its IsPerformingGrabAction flag.
			_motorFunctionGrab = MotorAgent.GetMotorFunction<MotorFunctionGrab>();
			base.FirstStart();
		}

		/// <summary>
		/// Returns whether hanging may start. The owning client decides from its own cast, the
		/// server decides from the client's task data, and any other instance always gets false.
		/// </summary>
		public bool CanHang()
		{
			if (MotorAgent.IsControlledLocally)
			{
				// First we check if there are any valid targets
				bool foundObstacle = CheckAndCacheTargetIfValid();

				// And then we copy the results to the task, so the server get's it, too
				grabTarget.CopyChangesTo(_grabTask.target);

				return foundObstacle;
			}
			else if (MotorAgent.IsGameServer)
			{
				// The server on the other hand trusts the task's values and uses them to create a new grabTarget
				bool successfulSync = SyncMotorTaskDataFromClient(true, out string errorMessage);
				// When the sync fails, grabTarget still holds the client's rejected values, so it
				// is cleared here.
				if (!successfulSync)
				{
					grabTarget.Clear();
					return false;
				}

				// The slot may have been reassigned during the sync, so the world pose is rebuilt
				// from the final slot position.
				UpdateLedgeHangPos();
				return true;
			}

			return false;
		}

		/// <summary>
		/// True means rejection: the validator judged the pose in WorldSpaceSwingPosition and
		/// WorldSpaceSwingRotation, so UpdateLedgeHangPos must run first.
		/// </summary>
		private bool ServerCheckIfTargetIsOutOfReach()
		{
			TargetValidationResult targetValidationResult = TargetValidator(MotorAgent.Character, WorldSpaceSwingPosition, WorldSpaceSwingRotation);
			if(targetValidationResult.result != TargetValidationResultType.Success)
            {
				MIVAREX.Utility.GDbg.DebugLog($"{MotorAgent.Character.name} failed to swing {_targetTransform.name} on server: {targetValidationResult.result} {targetValidationResult.reason}");
				return true;
            }
			return false;
		}

		public void EnterSwing()
		{
			// The character is made kinematic because the grab state writes its transform directly
			// every frame.
			MotorAgent.RagdollController.SetKinematic(true);
			if (MotorAgent.Character.NetObject)
			{
				MotorAgent.Character.NetObject.BypassPositionalUpdates = true;
			}
			_motorFunctionGrab.IsPerformingGrabAction = true;
			// Collisions with the ledge stay ignored until ClearCacheAndEnableCollisions, because
			// ExitSwing does not re-enable them.
			if (_targetCollider != null)
			{
				MotorAgent.Character.IgnoreCollisions(_targetCollider, true);
			}
		}

		public void ExitSwing()
		{
			MotorAgent.RagdollController.SetKinematic(false);
			if (MotorAgent.Character.NetObject)
			{
				MotorAgent.Character.NetObject.BypassPositionalUpdates = false;
			}
			// Only grabTarget is cleared here; the cached trapeze survives, which the break state
			// relies on when it reads Trapeze after calling ExitSwing.
			grabTarget.Clear();
			_motorFunctionGrab.IsPerformingGrabAction = false;
			if (MotorAgent.IsControlledLocally)
			{
				MotorAgent.Character.IsAutoHanging = false;
			}
		}

		public void ClearCacheAndEnableCollisions()
		{
			if (_targetCollider != null)
			{
				MotorAgent.Character.IgnoreCollisions(_targetCollider, false);
			}
			_targetTrapeze = null;
			_targetTransform = null;
			_targetCollider = null;
		}

		/// <summary>
		/// Acts only while hanging. A snapshot of the same state is never applied, but its slot may
		/// be merged in. A snapshot of another state is applied only if it is newer than the frame
		/// the grab began.
		/// </summary>
		public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
		{
			int stateID = OrderedStates[stateIndex].ID;
			if (IsCurrentState(swingGrabStateId))
			{
				if (stateID == swingGrabStateId)
				{
					MotorFunctionSwingStateGrab currentState = (MotorFunctionSwingStateGrab) CurrentState();
					
					// We use this to check if we already made the decision ourselves.
					// If we did, there is no reason to override it.
					if (stateSnapshot.FrameNumber >= currentState.StateBeginFrameNumber && !currentState.HasServerConfirmedGrab)
					{
						// Since we're here, our state matches, but it's a new snapshot and it's the first time we're getting it.
						currentState.HasServerConfirmedGrab = true;

						// Now we check if the slot or the position has changed
						if (grabTarget.CachedMetaData != stateSnapshot.GrabTarget.CachedMetaData)
						{
							MIVAREX.Utility.GDbg.DebugLog("[MotorFunctionSwing] " + MotorAgent.Character.name + " The server sent the new slot and position! " +
								$"prevSlot={grabTarget.CachedMetaData} prevPos={grabTarget.CachedLocalPosition} " +
								$"and newSlot={stateSnapshot.GrabTarget.CachedMetaData} newPos={stateSnapshot.GrabTarget.CachedLocalPosition} ");

							// The server's slot wins and is written into both grabTarget and the
							// task, so the next task sent agrees with the server. For example, a
							// predicted slot 2 becomes slot 0 if the server assigned 0.
							grabTarget.CachedMetaData = stateSnapshot.GrabTarget.CachedMetaData;
							grabTarget.CachedLocalPosition = stateSnapshot.GrabTarget.CachedLocalPosition;

							_grabTask.target.CachedMetaData = stateSnapshot.GrabTarget.CachedMetaData;
							_grabTask.target.CachedLocalPosition = stateSnapshot.GrabTarget.CachedLocalPosition;

						}
					}

					// Returning false keeps the predicted grab state running, since the useful
					// server data was merged above.
					return false;
				}
				else if (stateID != swingGrabStateId)
				{
					MotorFunctionSwingStateGrab currentState = (MotorFunctionSwingStateGrab) CurrentState();
					// Strictly newer frames only, so a snapshot taken on the very frame the grab
					// began cannot cancel it.
					if (stateSnapshot.FrameNumber > currentState.StateBeginFrameNumber)
					{
						return true;
					}
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the target cache only when the snapshot's grab target actually differs and
		/// points at a valid object.
		/// </summary>
		protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
		{
			bool swingChanged = stateSnapshot.GrabTarget.CopyChangesTo(grabTarget);
			if (swingChanged)
			{
				if (grabTarget.IsValid && grabTarget.TargetGameObject != null)
				{
					// Unlike the server sync, this looks for the trapeze component on the target
					// object itself, not on its parents.
					_targetTrapeze = grabTarget.TargetGameObject.GetComponent<COMMON_Trapeze>();
					_targetCollider = _targetTrapeze.LedgeCollider;
					_targetTransform = _targetCollider.transform;
				}
			}
		}

		/// <summary>
		/// The only urgent override is a forced return to inactive while hanging, accepted from the
		/// grab's starting frame onward.
		/// </summary>
		public override bool ApplyUrgentUnbufferedStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
		{
			int stateId = OrderedStates[stateIndex].ID;
			if (CurrentID == swingGrabStateId)
			{
				if (stateId == InactiveStateID)
				{
					// That means the PlayerObjectController decided to reset the player and we have to obey
					if (stateSnapshot.FrameNumber >= CurrentState().StateBeginFrameNumber)
					{
						SetState(InactiveStateID);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Does nothing when no target has been cached.
		/// </summary>
		internal void StartHang()
		{
			if (_targetTransform != null)
			{
				MotorAgent.RagdollController.SetKinematic(true);
				UpdateLedgeHangPos();
			}
		}

		// Try to find an empty slot to occupy
		// shouldVerifyPosition - true - will check that our slot is free and verify it
		//                      - false - will try only change slot and position if needed
		internal bool SyncMotorTaskDataFromClient(bool shouldVerifyPosition, out string result)
		{
			// Stays empty on every success path.
			result = string.Empty;
			// The client cannot trust the server, but the server can trust the client
			if (_grabTask.target.TargetType != GrabTarget.Type.Swing)
			{
				result = $"Grab Target type is wrong {_grabTask.target}";
				return false;
			}

			// The client's values overwrite grabTarget before any check, so a failure below leaves
			// them in place.
			_grabTask.target.CopyChangesTo(grabTarget);
			if ((!grabTarget.IsValid) || (grabTarget.TargetGameObject == null))
			{
				result = $"Grab Target Object is null or target is invalid {_grabTask.target}";
				return false;
			}

			COMMON_Trapeze trapeze = grabTarget.TargetGameObject.GetComponentInParent<COMMON_Trapeze>();
			if (trapeze.IsSlotIdInvalid(grabTarget.CachedMetaData))
			{
				result = $"Slot id on trapeze is invalid. Abort. {_grabTask.target}";
				return false;
			}
			
			// Cached before the occupancy checks, because UpdateLedgeHangPos and FreeTrapezeSpace
			// below depend on this trapeze.
			_targetTrapeze = trapeze;
			_targetCollider = _targetTrapeze.LedgeCollider;
			_targetTransform = _targetCollider.transform;

			// Check if the matching the player holds the matching slot
			if (_targetTrapeze.IsSlotOccupiedByPlayer(grabTarget.CachedMetaData, MotorAgent.Character.NetObject.NetID))
			{
				// Everything is OK, it's the client's slot
				return true;
			}
			
			// Check if the player holds any other slot
			int prevSlot = _targetTrapeze.GetSlotOccupiedByPlayer(MotorAgent.Character.NetObject.NetID);
			// -1 means the player holds no slot. If the player already holds another slot, the
			// request is rewritten to that slot instead of taking a second one. For example, a
			// request for slot 3 while holding slot 1 becomes slot 1 with slot 1's position.
			if (prevSlot != -1)
			{
				// Update the slot and position
				grabTarget.CachedMetaData = (sbyte) prevSlot;
				// Stored relative to the ledge transform so the hang point moves with the swinging
				// trapeze.
				grabTarget.CachedLocalPosition = _targetTransform.InverseTransformPoint(_targetTrapeze.GetSlotPosition(prevSlot));
				
				_grabTask.target.CachedMetaData = grabTarget.CachedMetaData;
				_grabTask.target.CachedLocalPosition = grabTarget.CachedLocalPosition;
				
				return true;
			}

			// The client is occupying another slot, lets try to lock a new one
			bool successfullyOccupiedNewSlot = trapeze.TryToSetSlotState(grabTarget.CachedMetaData, MotorAgent.Character.NetObject.NetID, true);
			// CanHang passes true, so its reach check always runs. The per-frame sync passes
			// false, so there the check runs only when this call newly locked the slot.
			if(shouldVerifyPosition || successfullyOccupiedNewSlot)
            {
				// Update our slot and position
				UpdateLedgeHangPos();
				// and now we will check if the target is out of reach
				if(ServerCheckIfTargetIsOutOfReach())
                {
					result = "Trapeze is out of reach on the server!";
					MIVAREX.Utility.GDbg.DebugLog($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} failed to grab swing on server: {result}");

					// The slot is released only if this call was the one that took it.
					if (successfullyOccupiedNewSlot)
					{
						// and we'll free the slot.
						FreeTrapezeSpace();
					}

					return false;
				}
			}

			// The requested slot could not be locked, so the trapeze is asked for an alternative;
			// -1 means none exists.
			if (!successfullyOccupiedNewSlot)
			{
				// slot is occupied. Let's find an empty slot and try again
				trapeze.FindAlternativeSlotForPlayer(MotorAgent.Character.NetObject.NetID, grabTarget.CachedMetaData, out sbyte foundSlotId, out Vector3 foundPosition);
				MIVAREX.Utility.GDbg.DebugLogWarning($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} clientSlotId {grabTarget.CachedMetaData} is occupied," +
						$" trying to find a new slot {foundSlotId} at pos {foundPosition}");
				// Found a slot?
				if (foundSlotId == -1)
				{
					result = "Can't find any empty slot for the swing " + trapeze.GetSlots();
					return false;
				}
				
				// Found! Let's update the cache and sync with server
				grabTarget.CachedMetaData = foundSlotId;
				// Stored in ledge-local space, matching how the client caches positions.
				grabTarget.CachedLocalPosition = _targetTransform.InverseTransformPoint(foundPosition);

				_grabTask.target.CachedMetaData = grabTarget.CachedMetaData;
				_grabTask.target.CachedLocalPosition = grabTarget.CachedLocalPosition;
			}
			return true;
		}

		/// <summary>
		/// The world position is the ledge transform applied to the slot position plus the
		/// character shift, then pulled back against the facing direction. For example, with facing
		/// local +Z and a factor of 0.5, the point ends 0.5 units behind the slot along the world
		/// facing. The rotation looks along that facing with world up.
		/// </summary>
		internal void UpdateLedgeHangPos()
		{
			if (_targetTransform != null)
			{
				Vector3 targetPosition = _targetTransform.TransformPoint(grabTarget.CachedLocalPosition + MotorAgent.CharacterData.swingCharacterPositionShift);

				Vector3 targetForwardDirection = _targetTransform.TransformDirection(grabTarget.CachedLocalDirection);

				// apply -z axis shift
				targetPosition -= targetForwardDirection.normalized * MotorAgent.CharacterData.swingCharacterPositionShiftFactor;

				WorldSpaceSwingPosition = targetPosition;
				WorldSpaceSwingRotation = Quaternion.LookRotation(targetForwardDirection, Vector3.up);
			}
		}

		/// <summary>
		/// Resets the cache, casts, and caches the first usable trapeze hit; every path reaches the
		/// final restore of raycasting, because there is no early return.
		/// </summary>
		private bool CheckAndCacheTargetIfValid()
		{
			// Ignore collision raycasts from character transform.position!
			MotorAgent.Character.SetTemporarilyIgnoreRaycasts(true);
			_targetTransform = null;
			_targetTrapeze = null;
			_targetCollider = null;
			grabTarget.Clear();

			bool foundTarget = false;

			// The feet position is the reference the trapeze uses to choose a free slot.
			Vector3 raycastOffset = MotorAgent.Character.CachedTransform.position;
			Vector3 castDirection = MotorAgent.Character.IsDiving
				? MotorAgent.Character.DiveRelativeForwardDirection
				: MotorAgent.Character.CachedTransform.forward;

			Vector3 adjustedPosition = MotorAgent.Character.CachedTransform.TransformPoint(characterCenterMassShift);
			
			int numHits = Physics.SphereCastNonAlloc(adjustedPosition,
				MotorAgent.CharacterData.swingCheckSphereRadius, castDirection, _reusedHits,
				MotorAgent.CharacterData.swingCheckMaxDistanceSphereCast,
				MotorAgent.CharacterData.swingAvailableLayers, QueryTriggerInteraction.Ignore);

			// Hits are walked in buffer order, which SphereCastNonAlloc does not sort by distance,
			// so the first acceptable hit in the buffer wins.
			if (numHits > 0)
			{
				for (int hitIter = 0; hitIter < numHits; ++hitIter)
				{
					RaycastHit hit = _reusedHits[hitIter];
					if (hit.collider.CompareTag(DynamicGeometryTag))
					{
						COMMON_Trapeze potentialTrapeze = hit.collider.gameObject.GetComponentInParent<COMMON_Trapeze>();
						if (potentialTrapeze != null)
						{
							Vector3 dir = potentialTrapeze.LedgeCollider.transform.InverseTransformDirection(castDirection).normalized;
							// The facing is snapped to the ledge's local +Z or -Z. For example, a
							// cast direction of (0.3, 0, -0.9) in ledge space gives Vector3.back.
							dir = dir.z > 0.0f ? Vector3.forward : Vector3.back;
							PhysicsVisualization.DrawSphereCastHit(adjustedPosition, castDirection, MotorAgent.CharacterData.swingCheckSphereRadius, hit, true, 2.5f, null, PhysicsVisualization.VisualizationTag.Swing);

							Quaternion targetRotation = Quaternion.LookRotation(potentialTrapeze.LedgeCollider.transform.TransformDirection(dir), Vector3.up);
							float rotationAngleToTarget = Quaternion.Angle(MotorAgent.Character.CachedTransform.rotation, targetRotation);
							// The angle is measured between the character's current rotation and
							// the snapped facing. Exceeding the limit ends the whole search with
							// break, not just this hit.
							if (rotationAngleToTarget > MotorAgent.CharacterData.swingMaxAngle)
							{
								MIVAREX.Utility.GDbg.DebugLogWarning($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} Can't grab swing due to angle {rotationAngleToTarget} > {MotorAgent.CharacterData.swingMaxAngle}");
								break;
							}

							grabTarget.SetObjectForGrabTarget(potentialTrapeze.gameObject, GrabTarget.Type.Swing);
							if(grabTarget.IsValid)
                            {
								// Find slot to occupy
								_targetTrapeze = potentialTrapeze;
								_targetCollider = potentialTrapeze.LedgeCollider;
								_targetTransform = _targetCollider.transform;

								// A full trapeze yields -1 and the loop moves on to the next hit,
								// but the cache set just above stays until the failure reset
								// below.
								_targetTrapeze.FindUnoccupiedSlotForPlayer(raycastOffset, out sbyte foundSlotId, out Vector3 foundPosition);
								if (foundSlotId == -1)
								{
									MIVAREX.Utility.GDbg.DebugLogWarning($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} All possible slots are occupied. Stop.");
								}
								else
								{
									MIVAREX.Utility.GDbg.DebugLog($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} Trying to occupy index {foundSlotId}");

									// Update cached values
									grabTarget.CachedMetaData = foundSlotId;
									grabTarget.CachedLocalPosition = _targetTransform.InverseTransformPoint(foundPosition);
									grabTarget.CachedLocalDirection = dir;

									foundTarget = true;
									MIVAREX.Utility.GDbg.DebugLogWarning($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} Grabbing {potentialTrapeze.name} at distance {hit.distance}");
									break;
								}
							}
						}
						else
						{
							MIVAREX.Utility.GDbg.DebugLogWarning($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} Trying to grab {hit.collider.gameObject.name} and it doesn't containt Trapeze script.");
						}
					}
				}
			}

			// On failure the slot becomes -1 and the position and direction become zero, which is
			// what CanHang then copies into the task.
			if (!foundTarget)
			{
				_targetTransform = null;
				_targetCollider = null;
				_targetTrapeze = null;
				grabTarget.CachedMetaData = -1;
				grabTarget.CachedLocalPosition = Vector3.zero;
				grabTarget.CachedLocalDirection = Vector3.zero;
				PhysicsVisualization.DrawSphereCastNoHit(adjustedPosition, castDirection, MotorAgent.CharacterData.swingCheckMaxDistanceSphereCast, MotorAgent.CharacterData.swingCheckSphereRadius, 0f, null, PhysicsVisualization.VisualizationTag.Swing);
			}
			MotorAgent.Character.SetTemporarilyIgnoreRaycasts(false);
			return foundTarget;
		}

		/// <summary>
		/// Releases the slot in grabTarget.CachedMetaData for this NetID and requires
		/// _targetTrapeze to be set. The server calls it when the grab state ends and when a newly
		/// locked slot fails the reach check.
		/// </summary>
		public void FreeTrapezeSpace()
		{
			if (_targetTrapeze.TryToSetSlotState(grabTarget.CachedMetaData, MotorAgent.Character.NetObject.NetID, false))
			{
				MIVAREX.Utility.GDbg.DebugLog($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} FreeTrapezeSpace was successfull");
			}
			else
			{
				MIVAREX.Utility.GDbg.DebugLogWarning($"[MotorFunctionSwing] {MotorAgent.Character.name} {MotorAgent.Character.NetObject.NetID} FreeTrapezeSpace has error");
			}
		}
	}
} // namespace FG.Common.Character
