/*
 * Lets one character be picked up and carried as a rolling ball by another, fitting the base
 * CarryObject's carry and drop to the character's ragdoll and to networked movement. OnStartCarry
 * turns off gravity, stops collisions with the carrier and sets the net object's positional-update
 * and client-authority bypass flags. StopCarryImmediately has the base class compute and apply the
 * drop, then branches by role: server, local player, or a remote copy (on a client, or on a combo
 * server that has a state receiver). Those branches either push a fake carry-end snapshot or set
 * the waiting flags and deadlines that Update later reads to clear the bypass flags.
 * RestoreFallGuyCarryObject clears flags and timers when a normal drop is not possible.
 */
namespace FG.Common
{
	using global::Events;
	using UnityEngine;

	/// <summary>
	/// The required component guarantees that GetComponent in Start finds the controller.
	/// </summary>
	[RequireComponent(typeof(FallGuysCharacterController))]
	public class FallGuyCarryObject : CarryObject
	{
		/// <summary>
		/// Lower bound in seconds for the remote drop window. For example, a latency of 0.1 doubles
		/// to 0.2 and is raised to 0.5.
		/// </summary>
		private const float DropMaxLatency_Remote = 0.5f;
		/// <summary>
		/// Upper bound in seconds on how far ahead the server predicts the dropped position.
		/// </summary>
		private const float DropPredictionLatencyLimit_Server = 0.15f;
		/// <summary>
		/// Seconds on the ground after which authority can be restored before the deadline.
		/// </summary>
		private const float NetAuthBypassMinGroundTime = 0.6f;
		/// <summary>
		/// Seconds that must pass after a drop before authority is restored on any path.
		/// </summary>
		private const float NetAuthBypassMinBypassTime = 1.0f;
		/// <summary>
		/// Seconds after a drop at which authority is restored even if the character has not stayed
		/// grounded long enough.
		/// </summary>
		private const float NetAuthBypassMaxBypassTime = 5.0f;

		/// <summary>
		/// Static, so every instance shares it; Init is called again before each broadcast.
		/// </summary>
		private static readonly OnLocalRollingBallCarriedEvent _onLocalRollingBallCarriedEvent = new OnLocalRollingBallCarriedEvent();

		/// <summary>
		/// Reused carry-end snapshot; UpdateFakeSnapshot fills it before the server or remote drop
		/// path sends it on.
		/// </summary>
		private readonly NetMotorAgentStateSnapshot _fakeCarryEndSnapshot = new NetMotorAgentStateSnapshot();
		/// <summary>
		/// Gets its net ID in OnSpawnFinished, so StopCarry_Remote depends on that having run
		/// first.
		/// </summary>
		private readonly GameMessageServerMotorAgentState _fakeStateReceiverSnapshotMessage = new GameMessageServerMotorAgentState();

		private FallGuysCharacterController _character;

		/// <summary>
		/// Set on a server or local drop; Update clears the authority bypass once
		/// ShouldRestoreNetAuthority passes.
		/// </summary>
		private bool _waitingToRestoreNetAuth = false;
		private float _restoreNetAuthMaxTime;

		/// <summary>
		/// Set only by the remote drop path; Update resumes positional updates after
		/// _restorePositinoalUpdatesTime.
		/// </summary>
		private bool _waitingToRestorePositionalUpdates = false;
		private float _restorePositinoalUpdatesTime;

		public FallGuysCharacterController FallGuysCharacterController => _character;
		/// <summary>
		/// True for the local player, or on a combo server for a locally controlled character that
		/// is not a bot.
		/// </summary>
		private bool ShouldNotifyLocalEvents => _character.IsLocalPlayer || (GameStateView.Instance.IsComboServer && _character.IsControlledLocally && !_character.NetObject.SpawnObjectType.IsBot());

		protected override void Start()
		{
			base.Start();
			_character = GetComponent<FallGuysCharacterController>();
			// This is assigned after base.Start, so later overrides use the rolling ball collider
			// as _collider.
			_collider = _character.RollingBallCollider;
		}

		public override void OnSpawnFinished(MIVAREXNetObject netObject)
		{
			base.OnSpawnFinished(netObject);
			_fakeStateReceiverSnapshotMessage.Init(netObject.NetID);
		}

		protected override void SetKinematic(bool isKinematic)
		{
			// Kinematic state goes to the whole ragdoll rather than to a single body.
			_character.RagdollController.SetKinematic(isKinematic);
		}

		protected override void IgnoreCollisionsWithPlayer(FallGuysCharacterController fgcc, bool state)
		{
			base.IgnoreCollisionsWithPlayer(fgcc, state);
			// Besides the rolling ball collider, each ragdoll joint collider must be ignored too,
			// or the carrier could still touch the limbs.
			fgcc.IgnoreCollisions(_collider, state);

			// Ignore collsions for every joint
			var joints = _character.RagdollController.Joints;
			foreach (var joint in joints)
			{
				fgcc.IgnoreCollisions(joint.CachedCollider, state);
			}
		}

		protected override bool CheckoutPredictedPosition(FallGuysCharacterController carrier, Vector3 resultantVelocity, float timePredicted, out Vector3 predictedPosition)
		{
			// Raycasts on this character are off only for the base prediction and are switched
			// back on straight after; the result is returned unchanged.
			_character.SetTemporarilyIgnoreRaycasts(true);
			bool result = base.CheckoutPredictedPosition(carrier, resultantVelocity, timePredicted, out predictedPosition);
			_character.SetTemporarilyIgnoreRaycasts(false);

			return result;
		}

		protected override void CalculateResultantDropForces(Vector3 dropImpulse, float dropperInheritedVelocityInfluence)
		{
			// If we are running on a client and the carrier is remote and the state receiver is not null then overwrite his rb.velocity with its state receiver's velocity override. 
			if (_carrier != null && _carrier.IsRemoteCharacterOnClient && _carrier.NetMotorAgentStateReceiver != null)
			{
				// This runs before the base call so the base drop calculation sees the replicated
				// velocities.
				TransformData targetTransformData = _carrier.NetMotorAgentStateReceiver.TargetSnapshotTransformData;
				_carrier.RigidBody.velocity = targetTransformData.velocity;
				_carrier.RigidBody.angularVelocity = targetTransformData.angularVelocity;
			}

			base.CalculateResultantDropForces(dropImpulse, dropperInheritedVelocityInfluence);

			if (_character != null && _character.IsRemoteCharacterOnClient && _carrier != null && _carrier.IsLocalPlayer)
			{
				// When the local player throws a remote copy, velocity and impulse are scaled per
				// axis; a multiplier of (2,1,2) doubles only the horizontal parts.
				var rollingBallRemoteThrowModifier = _character.Data.rollingBallData.RemoteDropForceMultiplier;
				_resultantDropVelocity = Vector3.Scale(_resultantDropVelocity, rollingBallRemoteThrowModifier);
				_resultantDropImpulse = Vector3.Scale(_resultantDropImpulse, rollingBallRemoteThrowModifier);
			}
		}

		public override void OnStartCarry(FallGuysCharacterController carriedBy)
		{
			// With the setting off, the carry is cancelled at once with zero impulse, and nothing
			// below runs.
			if (!CMSGlobalSettings.EnableCharacterRollingBallCarry)
			{
				StopCarryImmediately(carriedBy, Vector3.zero, false, 0f, false);
				return;
			}
			
			if(ShouldNotifyLocalEvents)
			{
				_onLocalRollingBallCarriedEvent.Init(true, carriedBy, _character);
				Broadcaster.Instance.Broadcast(_onLocalRollingBallCarriedEvent);
			}
			base.OnStartCarry(carriedBy);
			_character.ApplyGravity = false;
			IgnoreCollisionsWithPlayer(carriedBy, true);
			
			// RestoreTimers comes after the bypass calls so that a restore still pending from an
			// earlier drop cannot clear the new bypass in Update during this carry.
			BypassPositionalUpdates();
			BypassNetAuthority();

			RestoreTimers();
			if (GameStateView.Instance.IsGameServer)
			{
				// On the server, snapshots queued before the carry began are discarded.
				_character.NetMotorAgentState.ClearAllPendingSnapshots();
			}

			_netObject.ConsiderLocalPlayerInteraction = false;
			carriedBy.NetObject.ConsiderLocalPlayerInteraction = false;
		}

		public override void StopCarryImmediately(FallGuysCharacterController droppedBy, Vector3 dropImpulse, bool lostInTussle, float dropperInheritedVelocityInfluence, bool usePrecalculatedDropForces = false)
		{
			// If the character, the carrier or the dropper is missing, only a full reset is done,
			// with no drop forces.
			if (_character == null || _carrier == null || droppedBy == null)
			{
				RestoreFallGuyCarryObject();
				return;
			}

			// Velocity is cleared before the base applies the drop, and the body is woken
			// afterwards so it simulates again.
			_rigidBody.velocity = Vector3.zero;
			base.StopCarryImmediately(droppedBy, dropImpulse, lostInTussle, dropperInheritedVelocityInfluence, usePrecalculatedDropForces);
			_rigidBody.WakeUp();

			_character.ApplyGravity = true;
			_character.RagdollController.RagdollBlend = 0.0f;

			// Server and local player are exclusive. Because && binds tighter than ||, the remote
			// path also runs on a combo server whose state receiver exists.
			if (GameStateView.Instance.IsGameServer)
			{
				StopCarry_Server(droppedBy);
			}
			else if (_character.IsLocalPlayer)
			{
				StopCarry_Local();
			}

			if (_character.IsRemoteCharacterOnClient || GameStateView.Instance.IsComboServer && _character.NetMotorAgentStateReceiver != null)
			{
				StopCarry_Remote();
			}

			_netObject.ConsiderLocalPlayerInteraction = false;
			droppedBy.NetObject.ConsiderLocalPlayerInteraction = false;
			if(ShouldNotifyLocalEvents)
			{
				_onLocalRollingBallCarriedEvent.Init(false, droppedBy, _character);
				Broadcaster.Instance.Broadcast(_onLocalRollingBallCarriedEvent);
			}
		}

		private void StopCarry_Local()
		{
			// Positional updates resume at once, while authority comes back later through Update.
			_rigidBody.velocity = _resultantDropVelocity;
			StopBypassingPositionalUpdates();
			_waitingToRestoreNetAuth = true;
			_restoreNetAuthMaxTime = _netObject.GameState.SimulationTime + NetAuthBypassMaxBypassTime;
			// Reconciliation and extrapolation windows are 1.5 times the latency; a latency of 0.1
			// gives 0.15 s.
			float maxDropLatency = _netObject.GameState.CurrentEstimatedLatency;

			// Stop tug of war caused at start of carry because the server is ignoring incoming inputs.
			_character.NetMotorAgentStateReceiver.StopSnapReconciliationForTime(maxDropLatency * 1.5f);
			_netObject.OverrideExtrapolationLimit(maxDropLatency * 1.5f);
		}

		private void StopCarry_Remote()
		{
			_rigidBody.useGravity = true;
			_rigidBody.velocity = _resultantDropVelocity;
			// The window is twice the latency but at least 0.5 s: 0.1 becomes 0.5, and 0.4 becomes
			// 0.8. Reconciliation pause and extrapolation limit are 1.5 times that window.
			float maxDropLatency = _netObject.GameState.CurrentEstimatedLatency * 2f;
			maxDropLatency = Mathf.Max(maxDropLatency, DropMaxLatency_Remote);

			_waitingToRestorePositionalUpdates = true;
			_restorePositinoalUpdatesTime = _netObject.GameState.SimulationTime + maxDropLatency;

			_character.NetMotorAgentStateReceiver.StopSnapReconciliationForTime(maxDropLatency * 1.5f);

			float simulationFixedTime = _netObject.GameState.SimulationFixedTime;

			// Replication is reset, then the net object and the state receiver both get a fake
			// snapshot at the drop pose with the drop velocity.
			TransformData currentTransformData = GetCurrentTransformData();
			UpdateFakeSnapshot(simulationFixedTime, currentTransformData);
			_netObject.ResetReplication();
			_netObject.ReceiveSnapshot(currentTransformData, TransformFlags.Fake, simulationFixedTime);

			// Clearing first leaves the message holding only the carry-end snapshot.
			_fakeStateReceiverSnapshotMessage.ClearSnapshots();
			_fakeStateReceiverSnapshotMessage.AddSnapshot(_fakeCarryEndSnapshot);
			_character.NetMotorAgentStateReceiver.ReceiveStateMessage(_fakeStateReceiverSnapshotMessage, false, simulationFixedTime);
			_netObject.OverrideExtrapolationLimit(maxDropLatency * 1.5f);
		}

		private void StopCarry_Server(FallGuysCharacterController droppedBy)
		{
			// The server applies the drop as an impulse instead of setting velocity directly.
			_rigidBody.AddForceMT(_resultantDropImpulse, ForceMode.Impulse);
			StopBypassingPositionalUpdates();
			_waitingToRestoreNetAuth = true;
			_restoreNetAuthMaxTime = _netObject.GameState.SimulationTime + NetAuthBypassMaxBypassTime;

			TransformData currentTransformData = GetCurrentTransformData();

			// The prediction horizon is twice the carrier's latency, capped at 0.15 s: 0.05 gives
			// 0.1, and 0.1 gives 0.15. With no carrier, the cap itself is used.
			float carrierLatency = _carrier != null ? GameStateView.Instance.GetCurrentEstimatedLatencyFor(_carrier.NetObject) * 2 : DropPredictionLatencyLimit_Server;
			float maxLatency = Mathf.Min(DropPredictionLatencyLimit_Server, carrierLatency);

			// If prediction succeeds, both the transform and the snapshot data move to the
			// predicted position.
			if (CheckoutPredictedPosition(droppedBy, _resultantDropVelocity, maxLatency, out Vector3 predictedPosition))
			{
				_cachedTransform.position = predictedPosition;
				currentTransformData.position = predictedPosition;
			}

			// Fixes the overshoot issue on server caused by Predicted position checkout.
			UpdateFakeSnapshot(_netObject.GameState.SimulationFixedTime, currentTransformData);

			// Clear all the pending snapshots
			_character.NetMotorAgentState.ClearAllPendingSnapshots();
			_netObject.ResetReplication();
			_netObject.ReceiveSnapshot(currentTransformData, TransformFlags.Fake, _netObject.GameState.SimulationFixedTime);

			// The carry-end snapshot is forced into the outgoing message and flushed now, and the
			// transform is then repositioned with the same data.
			_character.NetMotorAgentState.ForceAddSnapshotToMessage(_fakeCarryEndSnapshot);
			_character.NetMotorAgentState.FlushSnapshotsImmediately();

			// Stop tug of war caused at start of carry because the server is ignoring incoming inputs.
			float maxDropLatency = GameStateView.Instance.GetCurrentEstimatedLatencyFor(_netObject) * 2f;

			_netObject.OverrideExtrapolationLimit(maxDropLatency * 1.5f);
			_netObject.pNetTX_.RepositionObjectImmediately(currentTransformData.position, currentTransformData.rotation, currentTransformData.velocity, currentTransformData.angularVelocity);
		}

		private void UpdateFakeSnapshot(float simulationFixedTime, TransformData transformData)
		{
			// The snapshot is stamped with the fixed time and the fixed frame count cast to uint.
			_fakeCarryEndSnapshot.Update(simulationFixedTime, (uint)_netObject.GameState.FixedFrameCount, _character.MotorAgent);
			_fakeCarryEndSnapshot.TransformData = transformData;
			_fakeCarryEndSnapshot.TransformFlags = TransformFlags.Fake;
		}

		private TransformData GetCurrentTransformData()
		{
			// Velocity is the drop velocity rather than the body's velocity, and angular velocity
			// is always zero.
			return new TransformData()
			{
				position = _cachedTransform.position,
				rotation = _cachedTransform.rotation,
				velocity = _resultantDropVelocity,
				angularVelocity = Vector3.zero,
				scale = _cachedTransform.localScale,
			};
		}

		private void BypassPositionalUpdates()
		{
			// Idempotent; setting the flag again has no further effect.
			if (_netObject.BypassPositionalUpdates)
				return;

			_netObject.BypassPositionalUpdates = true;
		}

		private void StopBypassingPositionalUpdates()
		{
			if (!_netObject.BypassPositionalUpdates)
				return;

			_netObject.BypassPositionalUpdates = false;
		}

		private void BypassNetAuthority()
		{
			// A remote copy on a client never has the authority bypass set or cleared here.
			if (_character.IsRemoteCharacterOnClient || _character.NetObject.BypassClientPositionalAuthorityTemporarily)
				return;

			_character.NetObject.BypassClientPositionalAuthorityTemporarily = true;
		}

		private void StopBypassingNetAuthority()
		{
			if (_character.IsRemoteCharacterOnClient || !_netObject.BypassClientPositionalAuthorityTemporarily)
				return;

			_character.NetObject.BypassClientPositionalAuthorityTemporarily = false;
		}

		private bool ShouldRestoreNetAuthority()
		{
			if (!_waitingToRestoreNetAuth)
				return false;

			// For example, a character that lands 1.2 s after the drop and stays grounded 0.7 s is
			// restored then. One that never stays grounded is restored once simulation time passes
			// drop time plus 5.
			return TimeSinceLastDrop > NetAuthBypassMinBypassTime && (_netObject.GameState.SimulationTime > _restoreNetAuthMaxTime || _character.TimeOnGround > NetAuthBypassMinGroundTime);
		}

		protected override void Update()
		{
			base.Update();

			if (ShouldRestoreNetAuthority())
			{
				// Setting the deadline to infinity keeps the time check from passing again until
				// the next drop sets it.
				_waitingToRestoreNetAuth = false;
				_restoreNetAuthMaxTime = float.PositiveInfinity;
				StopBypassingNetAuthority();
			}

			if (_waitingToRestorePositionalUpdates && _netObject.GameState.SimulationTime > _restorePositinoalUpdatesTime)
			{
				_waitingToRestorePositionalUpdates = false;
				_restorePositinoalUpdatesTime = float.PositiveInfinity;
				StopBypassingPositionalUpdates();
			}
		}

		/// <summary>
		/// Infinite deadlines make sure no time comparison in Update can pass until a drop sets
		/// them again.
		/// </summary>
		private void RestoreTimers()
		{
			_waitingToRestoreNetAuth = false;
			_waitingToRestorePositionalUpdates = false;
			_restoreNetAuthMaxTime = float.PositiveInfinity;
			_restorePositinoalUpdatesTime = float.PositiveInfinity;
		}

		public void RestoreFallGuyCarryObject()
		{
			// Does nothing when there is no net object.
			if (_netObject == null)
				return;

			StopBypassingNetAuthority();
			StopBypassingPositionalUpdates();

			// Uses the current carrier if there is one, otherwise LastCarrier, which may be null;
			// the event is then sent with that value.
			var lastCarrier = _carrier != null ? _carrier : LastCarrier;
			_netObject.ConsiderLocalPlayerInteraction = false;
			// Gravity on the body is turned off here, while the remote drop path turns it on.
			_rigidBody.useGravity = false;

			if (lastCarrier != null)
			{
				lastCarrier.NetObject.ConsiderLocalPlayerInteraction = false;
			}

			if(ShouldNotifyLocalEvents)
			{
				_onLocalRollingBallCarriedEvent.Init(false, lastCarrier, _character);
				Broadcaster.Instance.Broadcast(_onLocalRollingBallCarriedEvent);
			}

			RestoreTimers();
			// Timers are reset before the base carry state is restored.
			RestoreCarryObjectState();
		}
	}
}
