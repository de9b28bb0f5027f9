/*
 * Makes a physics object that a character can pick up, hold at an offset, and drop or throw. On
 * pickup the rigidbody becomes kinematic, the main collider becomes a trigger, the extra colliders
 * are disabled, and a collider supplied by the carrier is reshaped to stand in for the object;
 * Update then moves the object toward the carrier's carry transform each frame. A drop, either
 * immediate or scheduled and then finished by Update, combines the caller's impulse with velocity
 * inherited from the carrier and restores the colliders. The server then applies the impulse,
 * while a client sets the velocity and feeds its net object a snapshot. After a drop, collisions
 * with the dropper are ignored until a timer expires, the object hits something, or the dropper
 * despawns. Start must run before any pickup because it caches the rigidbody, collider and
 * transform, and OnSpawnFinished supplies the net object that provides simulation time.
 */
using System;
using System.Linq;
using FG.Common.LODs;
using FMODUnity;
using LiveOps.Challenges;
using MIVAREX.Utility;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;


namespace FG.Common
{
	[SelectionBase]
	public class CarryObject : MonoBehaviour, IPostSpawnListener
	{
		const bool USE_NEW_COLLIDER_SYSTEM = true;

		/// <summary>
		/// When false, IsImmune reports true whatever the immunity timer says.
		/// </summary>
		public bool CanBeCarried { get; set; } = true;

		[Header("Carry Object Settings")]

		[SerializeField]
		private CarryType _carryType = CarryType.None;
		[SerializeField]
		private CarrySize _carrySize = CarrySize.Small;


		[Space]
		[SerializeField]
		private bool _useDifferentOffsetsOnInclines = false;
		[SerializeField]
		private Vector3 _carryPositionOffset = new Vector3();
		[SerializeField]
		private Vector3 _carryRotationOffset = new Vector3();

		[ShowIf("_useDifferentOffsetsOnInclines")]
		[SerializeField]
		private Vector3 _carryPositionOffsetOnIncline = new Vector3();
		[ShowIf("_useDifferentOffsetsOnInclines")]
		[SerializeField]
		private Vector3 _carryRotationOffsetOnIncline = new Vector3();

		/// <summary>
		/// Speed below which a body whose default mode is Discrete is switched back from continuous
		/// detection in Update; Start squares it once.
		/// </summary>
		[SerializeField]
		private float _discreteCollisionDetectionSpeedThreshold = 10.0f;

		[SerializeField]
		private bool _canBeStolen = true;
		[Space]
		[SerializeField]
		private int[] _validTeamHolders = null;


		[Space]
		[Header("Drop variables")]

		[SerializeField]
		private InheritedVelocityCalculationMode _inheritedVelocityCalculationMode = InheritedVelocityCalculationMode.InheritXYZScaleXZ;
		[SerializeField]
		private float _defaultInheritedVelXZScale = 1.0f;
		[SerializeField]
		private float _customInheritedVelYScale = 1.0f;
		/// <summary>
		/// This class only exposes the dive-drop values through the read-only properties below; it
		/// does not use them itself.
		/// </summary>
		[SerializeField]
		private float _timeTillDiveDrop = 0.07f;
		/// <summary>
		/// Seconds after an immediate drop during which the object ignores collisions with its
		/// dropper.
		/// </summary>
		[SerializeField]
		private float _durationToIgnoreCollisionAfterRelease = 0.5f;
		/// <summary>
		/// Multiplies the caller's drop impulse before the inherited impulse is added.
		/// </summary>
		[SerializeField]
		private float _dropImpulseScale = 1.0f;
		[SerializeField]
		private float _diveDropVelocityYAxisThreshold = float.MaxValue;
		[SerializeField]
		private float _diveDropUpwardsMotionYAxisMin = 0.1f;
		[SerializeField]
		private float _diveDropUpwardsMotionYAxisMax = 0.5f;
		[SerializeField]
		private Vector3 _additionalDiveDropMultiplierInMoveState = Vector3.one;
		[SerializeField]
		private Vector3 _additionalDiveDropMultiplierInStillState = Vector3.one;

		[Header("Weight")]
		[Space]
		[SerializeField]
		private bool _changePlayerMass = false;
		[SerializeField]
		private bool _overrideJump = false;
		[SerializeField]
		private float _playerJumpMultiplier = 1.0f;
		[SerializeField]
		private bool _overridePlayerVelocity = false;
		[SerializeField]
		private float _playerVelocityMultiplier = 1.0f;
		[SerializeField]
		private bool _overridePlayerTurnSpeed = false;
		[SerializeField]
		private float _playerTurnSpeedMultiplier = 1.0f;
		[SerializeField]
		private bool _enableMaxRotationAngle = false;
		[SerializeField]
		[Tooltip("In Degrees")]
		private float _playerMaxRotationAngle = 0;

		/// <summary>
		/// Start forces this to true, so the carrier's collider is always resized to match this
		/// object.
		/// </summary>
		[SerializeField]
		private bool _playerShouldAdaptCarryCollider = true;

		[Space]
		[Header("Colliders")]
		[FormerlySerializedAs("CollidersGameObject")]
		[SerializeField]
		private GameObject _collidersGameObject;
		[SerializeField]
		private Collider[] _collidersToIgnore;
		[SerializeField]
		private Collider[] _collidersToNotDisable;

		/// <summary>
		/// Simulation time of the last release; NegativeInfinity while carried or never dropped,
		/// which makes TimeSinceLastDrop positive infinity.
		/// </summary>
		private float _timeLastDropped = float.NegativeInfinity;
		private Transform CarriedByTransform { get; set; }
		public FallGuysCharacterController CarriedByCharacter => _carrier;
		public FallGuysCharacterController RecentDropper => _recentDropper;
		public FallGuysCharacterController LastCarrier => _lastCarrier;
		public Transform CachedTransform => _cachedTransform;
		public float DiveJumpVelocityYThreshold => _diveDropVelocityYAxisThreshold;
		public float DiveDropUpwardsMotionYAxisMin => _diveDropUpwardsMotionYAxisMin;
		public float DiveDropUpwardsMotionYAxisMax => _diveDropUpwardsMotionYAxisMax;
		public float DiveTimeTillDiveDrop => _timeTillDiveDrop;
		public Vector3 AdditionalDiveDropMultiplierInMoveState => _additionalDiveDropMultiplierInMoveState;
		public Vector3 AdditionalDiveDropMultiplierInStillState => _additionalDiveDropMultiplierInStillState;
		public CarrySize Size => _carrySize;
		public CarryType CarryType => _carryType;
		public bool CanBeStolen => _canBeStolen;
		public bool IsBeingCarried => CarriedByTransform != null;
		public bool ShouldOverrideJump => _overrideJump;
		public bool ShouldOverrideVelocity => _overridePlayerVelocity;
		public bool ShouldOverrideTurnSpeed => _overridePlayerTurnSpeed;
		public bool ShouldChangePlayerMass => _changePlayerMass;
		public float PlayerJumpMultiplier => _playerJumpMultiplier;
		public float PlayerVelocityMultiplier => _playerVelocityMultiplier;
		public float PlayerTurnSpeedMultiplier => _playerTurnSpeedMultiplier;
		/// <summary>
		/// Reads the net object's game-state clock once spawned, else the global one, so the result
		/// is in simulation time, not Time.time.
		/// </summary>
		public float TimeSinceLastDrop => (_netObject != null ? _netObject.GameState.SimulationFixedTime : GameStateView.Instance.SimulationFixedTime) - _timeLastDropped;
		public bool EnableMaxRotationAngle => _enableMaxRotationAngle;
		public float PlayerMaxRotationAngle => _playerMaxRotationAngle;
		public bool CanCheckCollisionReconciliation => _canCheckCollisionReconciliation;

		/// <summary>
		/// Immunity is active only when _immuneTill is positive and simulation time has not passed
		/// it; StopCarryImmediately sets it only after a tussle loss.
		/// </summary>
		public bool IsImmune => (_immuneTill > 0 && _netObject.GameState.SimulationFixedTime <= _immuneTill)
			|| !CanBeCarried;

		/// <summary>
		/// With holders {1, 2}, team 2 may carry and team 3 may not.
		/// </summary>
		public bool CanBeCarriedByTeam(int teamIdx) => (_validTeamHolders == null || _validTeamHolders.Length == 0) || _validTeamHolders.Contains(teamIdx);

		public bool IsCarriedByLocalPlayer => !(_carrier == null) && _carrier.IsControlledLocally;
		public Rigidbody Rigidbody => _rigidBody;
		public Renderer Renderer => _renderer;
		public MIVAREXNetObject NetObject => _netObject;
		public Transform CarrierActiveColliderTransform => _carrierActiveColliderTransform;

		public event Action<FallGuysCharacterController> OnStartBeingCarried;
		public event Action<FallGuysCharacterController> OnStopBeingCarried;

		/// <summary>
		/// Static instances shared by all carry objects; Init overwrites their payload and returns
		/// the same object, so raising them allocates nothing.
		/// </summary>
		private static readonly LocalPlayerThrowTotalEvent LocalPlayerThrowTotalEventHandler = new LocalPlayerThrowTotalEvent();
		private static readonly OnLocalPlayerCarryDropImpulseApplied OnLocalPlayerCarryDropImpulseAppliedEventHandler = new OnLocalPlayerCarryDropImpulseApplied();

		public sealed class CarryStatusChangedEvent : Events.IEvent
		{
			public CarryObject CarryObject { get; set; }
		}

		public sealed class LocalPlayerThrowTotalEvent : Events.IEvent
		{
			public CarryType CarryType;

			public LocalPlayerThrowTotalEvent Init(CarryType carryType)
			{
				CarryType = carryType;
				return this;
			}
		}

		public sealed class OnLocalPlayerCarryDropImpulseApplied : Events.IEvent
		{
			public Vector3 Impulse;

			public OnLocalPlayerCarryDropImpulseApplied Init(Vector3 impulse)
			{
				Impulse = impulse;
				return this;
			}
		}

		/// <summary>
		/// Exposed through Size; no logic in this class branches on it.
		/// </summary>
		public enum CarrySize
		{
			Small = 1,
			Medium = 2,
			Large = 3,
			Battery = 4,
		}

		public enum InheritedVelocityCalculationMode
		{
			InheritXYZScaleXZ = 0,
			InheritXYZScaleXZCustomY = 1,
		}

		/// <summary>
		/// Scratch buffers shared by every instance for non-allocating physics queries; at most
		/// five results are examined, and entries are cleared after use.
		/// </summary>
		private static Collider[] ReusedCollisions = new Collider[5];
		private static RaycastHit[] ReusedRaycastHits = new RaycastHit[5];

		/// <summary>
		/// Built once in Start and rebroadcast on every carry-state change.
		/// </summary>
		private CarryStatusChangedEvent _carryStatusChangedEvent = null;
		protected Collider _collider = null;
		protected Transform _cachedTransform = null;
		private Transform _colliderCachedTransform = null;

		[Space]
		[Header("References")]
		[SerializeField]
		private TriggerTracker _triggerTracker;
		[SerializeField, ReadOnly]
		protected FallGuysCharacterController _carrier;
		protected Rigidbody _rigidBody;
		protected MIVAREXNetObject _netObject;
		private Renderer _renderer;
		private FallGuysCharacterController _recentDropper;
		private FallGuysCharacterController _lastCarrier;
		/// <summary>
		/// Set by CalculateResultantDropForces, where velocity is impulse divided by mass; kept
		/// between a scheduled drop and Update's delayed release so those forces can be reused.
		/// </summary>
		protected Vector3 _resultantDropVelocity = Vector3.zero;
		protected Vector3 _resultantDropImpulse = Vector3.zero;
		private Collider _carrierActiveCollider = null;
		private Transform _carrierActiveColliderTransform = null;
		/// <summary>
		/// Time.time at which collisions with _recentDropper are re-enabled; 0 means nothing is
		/// pending.
		/// </summary>
		protected float _restoreCollisionsAt;

		/// <summary>
		/// Last computed carry pose; a client drop also sends it as a snapshot.
		/// </summary>
		private Vector3 _targetPosition;
		private Quaternion _targetRotation;
		/// <summary>
		/// Remaining seconds of smoothing toward the target pose; zero or less snaps straight to
		/// it.
		/// </summary>
		private float _interpolateTimer;
		/// <summary>
		/// Simulation time until which the object counts as immune; 0 means none.
		/// </summary>
		private float _immuneTill;
		private bool _canCheckCollisionReconciliation;
		private float _discreteCollisionDetectionSpeedThresholdSqr;
		private CollisionDetectionMode _defaultCollisionDetectionMode;
		/// <summary>
		/// Delayed-drop state set by StopCarryAfterSeconds and consumed once by Update.
		/// </summary>
		private System.Action _onDelayedDrop;
		private bool _waitingForDrop;
		private float _dropTime;

		/// <summary>
		/// Remembers whether the incline offsets were in use, so smoothing restarts only on a
		/// transition.
		/// </summary>
		private bool _isInIncline;

		// for serializing/deserializing
		public CarryObject()
		{}

		/// <summary>
		/// Makes every pair of listed colliders ignore each other, so the object's own parts never
		/// collide; each pair is visited twice, so three colliders give six calls.
		/// </summary>
		void Awake()
		{
			if(_collidersToIgnore.Length > 1)
			{
				foreach (var c in _collidersToIgnore)
				{
					foreach (var e in _collidersToIgnore)
					{
						if (c != e)
						{
							Physics.IgnoreCollision(c, e);
						}
					}
				}
			}
		}

		protected virtual void Start()
		{
			_playerShouldAdaptCarryCollider = true;
			_cachedTransform = transform;

			// Squared once so Update and drops can compare against sqrMagnitude; a threshold of 10
			// gives 100.
			_discreteCollisionDetectionSpeedThresholdSqr = _discreteCollisionDetectionSpeedThreshold * _discreteCollisionDetectionSpeedThreshold;

			_carryStatusChangedEvent = new CarryStatusChangedEvent
			{
				CarryObject = this
			};

			_rigidBody = GetComponent<Rigidbody>();
			GDbg.assert(_collidersGameObject != null, "Ensure carryobjects have a serialized collider so that a collider can be generated for the character on pickup.", null);
			// Caps how fast the physics engine may push the body out of overlaps.
			_rigidBody.maxDepenetrationVelocity = 100.0f;
			// Remembered so drops can switch to continuous detection temporarily and Update can
			// switch back.
			_defaultCollisionDetectionMode = _rigidBody.collisionDetectionMode;
			_recentDropper = null;
			_lastCarrier = null;
			_restoreCollisionsAt = 0.0f;

			// This collider is turned into a trigger and copied onto the carrier while carried.
			_collider = _collidersGameObject.GetComponent<Collider>();
			_colliderCachedTransform = _collider.transform;
			_renderer = GetComponentInChildren<Renderer>();

			// Listen for objects despawning so we can clear dropper
			if (GameStateView.Instance != null)
			{
				// Removed again in OnDestroy.
				GameStateView.Instance.GetNetObjectManager.OnUnspawnNetObject += OnObjectDespawned;
			}
		}

		void OnDestroy()
		{
			if(GameStateView.Instance != null && GameStateView.Instance.GetNetObjectManager != null)
			{
				GameStateView.Instance.GetNetObjectManager.OnUnspawnNetObject -= OnObjectDespawned;
			}
		}

		/// <summary>
		/// Clears the recent dropper and its pending restore when that character's net object is
		/// unspawned, so later restore calls skip it.
		/// </summary>
		private void OnObjectDespawned(MIVAREXNetObject netObject)
		{
			// We need to check for dropper in case it was unspawned
			if
				((netObject.spawnObjectType() == EnumSpawnObjectType.PLAYER || netObject.spawnObjectType() == EnumSpawnObjectType.NPC)
				&& netObject.FGCharacterController != null
				&& _recentDropper != null)
			{
				if (netObject.FGCharacterController == _recentDropper)
				{
					_recentDropper = null;
					_restoreCollisionsAt = 0.0f;
				}
			}
		}

		/// <summary>
		/// While carried, reapplies the kinematic body, the trigger collider and the disabled extra
		/// colliders on each logical LOD switch; does nothing when not carried.
		/// </summary>
		protected virtual void OnSwitchLogicalLod(LodLevel lodLevel)
		{
			if (IsBeingCarried && !_rigidBody.isKinematic)
			{
				SetKinematic(true);
			}
			
			if (IsBeingCarried)
			{
				if(!_collider.isTrigger)
				{
					_collider.isTrigger = true;
				}
				
				foreach (Collider c in _collidersToIgnore)
				{
					if (!c.isTrigger && c.enabled && !_collidersToNotDisable.Contains(c))
					{
						c.enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Stores the net object used for simulation time and replication, and hooks LOD changes if
		/// a LodController is present.
		/// </summary>
		public virtual void OnSpawnFinished(MIVAREXNetObject netObject)
		{
			_netObject = netObject;
			
			LodController lodController = GetComponent<LodController>();
			if (lodController != null)
			{
				lodController.OnSwitchLogicalLod += OnSwitchLogicalLod;
			}
		}

		/// <summary>
		/// Every mode except Discrete counts as continuous.
		/// </summary>
		private bool IsCollisionDetectionModeContinuous(CollisionDetectionMode mode)
		{
			switch(mode)
			{
				case CollisionDetectionMode.Discrete:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Order each frame: restore dropper collisions if due, demote continuous detection, follow
		/// the carrier, then finish any delayed drop.
		/// </summary>
		protected virtual void Update()
		{
			if (_restoreCollisionsAt > 0.0f && Time.time >= _restoreCollisionsAt)
			{
				if (_recentDropper != null)
				{
					RestoreCollisionWithRecentDropper();
				}
				_restoreCollisionsAt = 0.0f;
			}

			// Applies only when the default mode is Discrete; with a threshold of 10, a speed of 9
			// gives 81 < 100, so the mode returns to Discrete.
			if (!IsCollisionDetectionModeContinuous(_defaultCollisionDetectionMode) && IsCollisionDetectionModeContinuous(_rigidBody.collisionDetectionMode) && _rigidBody.velocity.sqrMagnitude < _discreteCollisionDetectionSpeedThresholdSqr)
			{
				_rigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
			}

			if (CarriedByTransform)
			{
				UpdateCarryObjectPosition();
			}

			// Fires on the first frame after _dropTime and reuses the forces computed when the
			// drop was scheduled; the callback runs after the drop and is then cleared.
			if (_waitingForDrop && Time.time > _dropTime)
			{
				_waitingForDrop = false;
				_dropTime = 0;
				StopCarryImmediately(CarriedByCharacter, Vector3.zero, lostInTussle: false, 0, true);
				_onDelayedDrop?.Invoke();
				_onDelayedDrop = null;
			}
		}

		/// <summary>
		/// Re-enables collisions between the dropper and the main and listed colliders, and between
		/// the listed colliders and the dropper's carry collider, then clears the dropper and
		/// timer; requires a non-null _recentDropper.
		/// </summary>
		private void RestoreCollisionWithRecentDropper()
		{
			GDbg.assert(_recentDropper != null, "Recent dropper is null, cannot restore collision with carry object", null);

			IgnoreCollisionsWithPlayer(_recentDropper, false);
			_restoreCollisionsAt = 0.0f;

			// Fetches the carrier-side collider again to undo the Physics.IgnoreCollision pairs
			// set at pickup.
			Collider c = _recentDropper.GetObjectPlayerColliders(_collider, _playerShouldAdaptCarryCollider);
			foreach (Collider p in _collidersToIgnore)
			{
				_recentDropper.IgnoreCollisions(p, false);
				Physics.IgnoreCollision(p, c, false);
			}

			_recentDropper = null;
		}

		/// <summary>
		/// Base version toggles only the main collider against the character; subclasses may widen
		/// it.
		/// </summary>
		protected virtual void IgnoreCollisionsWithPlayer(FallGuysCharacterController fgcc, bool state)
		{
			fgcc.IgnoreCollisions(_collider, state);
		}

		/// <summary>
		/// Undoes the pickup collider changes, using the same filter, so triggers and kept-enabled
		/// colliders are left untouched.
		/// </summary>
		private void RestoreCarryObjectColliders()
		{
			_collider.isTrigger = false;

			foreach (var c in _collidersToIgnore)
			{
				if (!c.isTrigger && !_collidersToNotDisable.Contains(c))
				{
					c.enabled = true;
				}
			}
		}

		/// <summary>
		/// Needs _triggerTracker assigned in the inspector.
		/// </summary>
		public bool IsInTriggerArea(string compareTag)
		{
			return _triggerTracker.IsCollidingWithTag(compareTag);
		}

		public virtual void OnStartCarry(FallGuysCharacterController carriedBy)
		{
			// Pickup smoothing lasts the carrier's configured pickup duration.
			_interpolateTimer = carriedBy.Data.carryPickupDuration;

			_carrier = carriedBy;
			CarriedByTransform = carriedBy.CarryTransform;
			_lastCarrier = carriedBy;

			// NegativeInfinity marks the object as carried for TimeSinceLastDrop.
			_timeLastDropped = float.NegativeInfinity;
			_resultantDropVelocity = Vector3.zero;
			_resultantDropImpulse = Vector3.zero;
			// If the carrier returns no collider, the object's own colliders stay as they are, but
			// it still becomes kinematic below.
			_carrierActiveCollider = carriedBy.GetObjectPlayerColliders(_collider, _playerShouldAdaptCarryCollider);
			if (_carrierActiveCollider != null)
			{
				if(_playerShouldAdaptCarryCollider)
				{
					AdaptCarryObjectCollider();
				}
				else
				{
					_carrierActiveColliderTransform = null;
				}

				// The main collider becomes a trigger so it does not push the carrier; the
				// carrier's collider takes its place.
				_collider.isTrigger = true;
				_carrierActiveCollider.enabled = true;

				foreach (var c in _collidersToIgnore)
				{
					carriedBy.IgnoreCollisions(c, true);
					Physics.IgnoreCollision(c, _carrierActiveCollider, true);

					if (!c.isTrigger && !_collidersToNotDisable.Contains(c))
					{
						c.enabled = false;
					}
				}
			}


			// Resets a Discrete-default body in case an earlier drop left it in continuous mode.
			if (!IsCollisionDetectionModeContinuous(_defaultCollisionDetectionMode))
			{
				_rigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
			}
			

			// Kinematic is set before the first pose update so physics does not fight the snap.
			SetKinematic(true);
			UpdateCarryObjectPosition();

			OnStartBeingCarried?.Invoke(carriedBy);
			Events.Broadcaster.Instance.Broadcast(_carryStatusChangedEvent);
		}

		/// <summary>
		/// Copies world pose and combined scale; a root scale of (2,1,1) with a collider scale of
		/// (1,3,1) gives (2,3,1). The carrier collider must be the same shape type as the object's,
		/// or the cast throws; other types get only pose and scale.
		/// </summary>
		private void AdaptCarryObjectCollider()
		{
			_carrierActiveColliderTransform = _carrierActiveCollider.transform;
			_carrierActiveColliderTransform.position = _colliderCachedTransform.position;
			_carrierActiveColliderTransform.rotation = _colliderCachedTransform.rotation;
			_carrierActiveColliderTransform.localScale = Vector3.Scale(_cachedTransform.localScale, _colliderCachedTransform.localScale);

			if(_collider is BoxCollider objectBoxCollider)
			{
				BoxCollider playerBoxCollider = (BoxCollider)_carrierActiveCollider;
				playerBoxCollider.center = objectBoxCollider.center;
				playerBoxCollider.size = objectBoxCollider.size;
			}
			else if(_collider is SphereCollider objectSphereCollider)
			{
				SphereCollider playerCollider = (SphereCollider)_carrierActiveCollider;
				playerCollider.center = objectSphereCollider.center;
				playerCollider.radius = objectSphereCollider.radius;
			}
			else if (_collider is CapsuleCollider objectCapsuleCollider)
			{
				CapsuleCollider playerCapsuleCollider = (CapsuleCollider)_carrierActiveCollider;
				playerCapsuleCollider.center = objectCapsuleCollider.center;
				playerCapsuleCollider.radius = objectCapsuleCollider.radius;
				playerCapsuleCollider.direction = objectCapsuleCollider.direction;
				playerCapsuleCollider.height = objectCapsuleCollider.height;
			}
		}

		/// <summary>
		/// Plain reset to free physics without drop forces, used when there is no carry transform
		/// or dropper; a still-pending dropper ignore is undone, and immunity is cleared.
		/// </summary>
		protected void RestoreCarryObjectState()
		{
			_rigidBody.WakeUp();

			RestoreCarryObjectColliders();
			_carrierActiveColliderTransform = null;
			_carrierActiveCollider = null;

			SetKinematic(false);

			_carrier = null;
			CarriedByTransform = null;
			_timeLastDropped = _netObject != null ? _netObject.GameState.SimulationFixedTime : GameStateView.Instance.SimulationFixedTime;

			if (_recentDropper != null && _restoreCollisionsAt >= Time.time)
			{
				RestoreCollisionWithRecentDropper();
			}

			_recentDropper = null;

			_immuneTill = 0;
			Events.Broadcaster.Instance.Broadcast(_carryStatusChangedEvent);
		}

		protected virtual void SetKinematic(bool isKinematic)
		{
			_rigidBody.isKinematic = isKinematic;
		}

		/// <summary>
		/// Starts ignoring the dropper and computes drop forces now, from the carrier's current
		/// motion; Update releases the object after the delay. Because the restore time equals the
		/// drop time, Update's restore step runs no later than the drop frame, and the drop then
		/// re-ignores the dropper.
		/// </summary>
		public void StopCarryAfterSeconds(FallGuysCharacterController droppedBy, Vector3 dropImpulse, bool lostInTussle, float dropperInheritedVelocityInfluence, float seconds, System.Action onDropped = null)
		{
			_waitingForDrop = true;
			_dropTime = Time.time + seconds;
			_onDelayedDrop = onDropped;

			IgnoreCollisionsWithPlayer(droppedBy, true);
			_recentDropper = droppedBy;
			_restoreCollisionsAt = Time.time + seconds;

			CalculateResultantDropForces(dropImpulse, dropperInheritedVelocityInfluence);
		}

		/// <summary>
		/// Releases the object from its carrier, applying drop forces and the collider,
		/// detection-mode, network and immunity changes.
		/// </summary>
		public virtual void StopCarryImmediately(FallGuysCharacterController droppedBy, Vector3 dropImpulse, bool lostInTussle, float dropperInheritedVelocityInfluence, bool usePrecalculatedDropForces = false)
		{
			// Cancels any pickup or incline smoothing.
			_interpolateTimer = 0;
			// Without a carrier or dropper, this resets state and returns without raising
			// OnStopBeingCarried.
			if (CarriedByTransform == null || droppedBy == null)
			{
				RestoreCarryObjectState();
				return;
			}

			// Snaps to the carry pose so the release starts from it.
			UpdateCarryObjectPosition();
			_rigidBody.WakeUp();

			// Only the current carrier's drop applies; for anyone else the object stays carried,
			// but the stop events still fire.
			if (_carrier == droppedBy)
			{
				if(!usePrecalculatedDropForces)
				{
					CalculateResultantDropForces(dropImpulse, dropperInheritedVelocityInfluence);
				}
				else
				{
					// Extra Safety Log
					if (Vector3ExtensionClass.V3Equal(_resultantDropVelocity, Vector3.zero, 1e-4f) || Vector3ExtensionClass.V3Equal(_resultantDropImpulse, Vector3.zero, 1e-4f))
					{
						GDbg.DebugLogWarning("[CarryObject] Trying to use precalculated forces, but they are zero.");
					}
				}

				RestoreCarryObjectColliders();
				if (_carrierActiveCollider != null)
				{
					_carrierActiveCollider.enabled = false;
				}
				_carrierActiveColliderTransform = null;
				_carrierActiveCollider = null;

				SetKinematic(false);
				// With a Discrete default and a threshold of 10, a drop speed of 12 switches to
				// ContinuousDynamic and a speed of 8 does not; Update later demotes it.
				if(IsCollisionDetectionModeContinuous(_defaultCollisionDetectionMode) || _resultantDropVelocity.sqrMagnitude > _discreteCollisionDetectionSpeedThresholdSqr)
				{
					_rigidBody.collisionDetectionMode = IsCollisionDetectionModeContinuous(_defaultCollisionDetectionMode) ? _defaultCollisionDetectionMode : CollisionDetectionMode.ContinuousDynamic;
				}

				if (droppedBy.IsLocalPlayer)
				{
					Events.Broadcaster.Instance.RaiseEvent(LocalPlayerThrowTotalEventHandler.Init(_carryType));
					Events.Broadcaster.Instance.RaiseEvent(OnLocalPlayerCarryDropImpulseAppliedEventHandler.Init(_resultantDropImpulse));
				}

				// Runs while _carrier is still set, since the reposition reads its carry
				// transform.
				RepositionOutOfBoundsObjectIfNeeded();

				// FallGuyBall skips UpdateNetwork, so neither impulse nor velocity is applied
				// here.
				if(_carryType != CarryType.FallGuyBall)
				{
					UpdateNetwork(droppedBy, lostInTussle);
				}

				_carrier = null;
				CarriedByTransform = null;
				_timeLastDropped = _netObject != null ? _netObject.GameState.SimulationFixedTime : GameStateView.Instance.SimulationFixedTime;

				// A pending ignore from an earlier dropper is undone before this dropper replaces
				// it.
				if (_recentDropper != null && _recentDropper != _carrier && _restoreCollisionsAt >= Time.time)
				{
					RestoreCollisionWithRecentDropper();
				}

				IgnoreCollisionsWithPlayer(droppedBy, true);
				_recentDropper = droppedBy;
				_restoreCollisionsAt = Time.time + _durationToIgnoreCollisionAfterRelease;

				// Dropped at simulation time 40 with a 1.5 duration, the object is immune until
				// 41.5.
				if (lostInTussle)
				{
					_immuneTill = (_timeLastDropped + droppedBy.Data.carryTussleObjectImmunityDuration);
				}
				else
				{
					_immuneTill = 0;
				}
			}

			OnStopBeingCarried?.Invoke(droppedBy);
			Events.Broadcaster.Instance.Broadcast(_carryStatusChangedEvent);
		}

		/// <summary>
		/// The server advances the object by twice the estimated latency when the path is clear and
		/// the drop was not a tussle loss, then applies the impulse. A client instead sets the
		/// velocity directly, injects a snapshot and extends extrapolation: a latency of 0.05 gives
		/// a prediction time of 0.1 and a limit of 0.15.
		/// </summary>
		private void UpdateNetwork(FallGuysCharacterController droppedBy, bool lostInTussle)
		{
			if (GameStateView.Instance.IsGameServer)
			{
				{
					float pingTime = GameStateView.Instance.GetCurrentEstimatedLatencyFor(droppedBy.NetObject);
					float predictTime = pingTime * 2f;

					Vector3 predictedPosition;
					// Relies on _carrier, which is still set at this point.
					bool validPredictPosition = CheckoutPredictedPosition(_carrier, _resultantDropVelocity, predictTime, out predictedPosition);

					if (!lostInTussle && validPredictPosition)
					{
						_cachedTransform.position = predictedPosition;
					}
				}

				_rigidBody.AddForceMT(_resultantDropImpulse, ForceMode.Impulse);
			}
			else
			{
				_rigidBody.velocity = _resultantDropVelocity;

				if (_netObject != null)
				{
					_netObject.ResetReplication();

					TransformData data = new TransformData()
					{
						position = _targetPosition,
						rotation = _targetRotation,
						velocity = _resultantDropVelocity,
						angularVelocity = Vector3.zero,
						scale = _cachedTransform.localScale,
					};
					_netObject.ReceiveSnapshot(data, TransformFlags.Fake, _netObject.GameState.SimulationFixedTime);

					float pingTime = _netObject.GameState.CurrentEstimatedLatency;
					float predictTime = pingTime * 2f;

					_netObject.OverrideExtrapolationLimit(predictTime * 1.5f);
				}
			}
		}

		/// <summary>
		/// Invalid if the ray over 1.25 times the path length hits a collider other than this one,
		/// if any hit is nearer than the full path, or if the shape overlaps at either end. For
		/// example, velocity (0,0,10) over 0.2 gives a 2-unit path and a 2.5-unit ray, so even this
		/// collider hit at 1.0 invalidates it.
		/// </summary>
		protected virtual bool CheckoutPredictedPosition(FallGuysCharacterController carrier, Vector3 resultantVelocity, float timePredicted, out Vector3 predictedPosition)
		{
			Vector3 objectPosition = _cachedTransform.position;
			predictedPosition = objectPosition + (timePredicted * resultantVelocity);

			bool isValid = true;

			Vector3 carryToPredictedPosition = predictedPosition - objectPosition;
			float distance = carryToPredictedPosition.magnitude;
			float maxDistance = distance * 1.25f;

			int rayHits = Physics.RaycastNonAlloc(objectPosition, carryToPredictedPosition, ReusedRaycastHits, maxDistance, carrier.Data.carryCheckDropCollisionMask, QueryTriggerInteraction.Ignore);
			if(rayHits > 0)
			{
				for(int i = 0; i < rayHits; i++)
				{
					RaycastHit hitInfo = ReusedRaycastHits[i];
					if(hitInfo.collider != _collider)
					{
						isValid = false;
					}

					if(distance > hitInfo.distance)
					{
						isValid = false;
					}

					ReusedRaycastHits[i] = default;
				}
			}

			if(isValid)
			{
				isValid = !IsCollisionIntersectsAtPosition(objectPosition, carrier.Data.carryCheckDropCollisionMask);
			}

			if(isValid)
			{
				isValid = !IsCollisionIntersectsAtPosition(predictedPosition, carrier.Data.carryCheckDropCollisionMask);
			}

			return isValid;
		}

		/// <summary>
		/// True if any overlap returned for this shape at the given position and current rotation
		/// is a collider other than the object's own; at most five are checked.
		/// </summary>
		public bool IsCollisionIntersectsAtPosition(Vector3 position, LayerMask layerMask)
		{
			bool result = false;
			int colCount = _collider.FindCollidersCollisionsByMask(_cachedTransform, position, _cachedTransform.rotation, layerMask, ref ReusedCollisions);
			if(colCount > 0)
			{
				for (int i = 0; i < colCount; i++)
				{
					if(ReusedCollisions[i] != _collider)
					{
						result = true;
					}

					ReusedCollisions[i] = null;
				}
			}

			return result;
		}

		/// <summary>
		/// If the shape overlaps geometry at the carry transform, moves it backward from the
		/// carrier's facing; a box of size (2,2,1) has magnitude 3 and moves 0.75.
		/// </summary>
		private void RepositionOutOfBoundsObjectIfNeeded()
		{
			if(IsCollisionIntersectsAtPosition(_carrier.CarryTransform.position, _carrier.Data.carryCheckDropCollisionMask))
			{
				Vector3 repositionDir = -_carrier.CachedTransform.forward;
				float offset = 0.0f;

				if(_collider is BoxCollider boxCollider)
				{
					offset = boxCollider.size.magnitude / 4.0f;
				}
				else if(_collider is SphereCollider sphereCollider)
				{
					offset = sphereCollider.radius;
				}
				else if(_collider is CapsuleCollider capsuleCollider)
				{
					offset = capsuleCollider.radius;
				}

				_cachedTransform.position = _cachedTransform.position + (repositionDir * offset);
			}
		}

		/// <summary>
		/// With carrier velocity (0,0,5), no derived velocity, influence 0.5, mass 2 and drop
		/// impulse (0,4,0) at scale 1, the impulse is (0,4,5) and the velocity (0,2,2.5); requires
		/// _carrier.
		/// </summary>
		protected virtual void CalculateResultantDropForces(Vector3 dropImpulse, float dropperInheritedVelocityInfluence)
		{
			Rigidbody carrierRb = _carrier.RigidBody;
			// Adds the velocity GetDerivedLinearVelocity derives from the object position, the
			// carrier position and the carrier's angular velocity.
			Vector3 derivedLinearVelocity = _cachedTransform.position.GetDerivedLinearVelocity(carrierRb.position, carrierRb.angularVelocity);
			Vector3 inheritedVelocity = (carrierRb.velocity + derivedLinearVelocity) * dropperInheritedVelocityInfluence;

			inheritedVelocity.x *= _defaultInheritedVelXZScale;
			inheritedVelocity.z *= _defaultInheritedVelXZScale;

			if(_inheritedVelocityCalculationMode == InheritedVelocityCalculationMode.InheritXYZScaleXZCustomY)
			{
				inheritedVelocity.y *= _customInheritedVelYScale;
			}

			Vector3 inheritedImpulse = inheritedVelocity * _rigidBody.mass;

			_resultantDropImpulse = dropImpulse * _dropImpulseScale;
			_resultantDropImpulse += inheritedImpulse;

			_resultantDropVelocity = _resultantDropImpulse / _rigidBody.mass;
		}

		/// <summary>
		/// Computes the pose from the offsets relative to the carry transform, then smooths toward
		/// it or snaps to it.
		/// </summary>
		protected void UpdateCarryObjectPosition()
		{
			_targetPosition = CarriedByTransform.TransformPoint(_carryPositionOffset);
			_targetRotation = CarriedByTransform.rotation * Quaternion.Euler(_carryRotationOffset);

			if (_useDifferentOffsetsOnInclines)
			{
				UpdateInclinePosAndRot();
			}

			if (_interpolateTimer > 0)
			{
				Vector3 prevPosition = _cachedTransform.position;
				Quaternion prevRotaion = _cachedTransform.rotation;

				// The step is the remaining gap times deltaTime over remaining time: a gap of 1,
				// deltaTime 0.02 and timer 0.2 give 0.1, so a still target is reached as the timer
				// ends.
				float posDelta = Vector3.Distance(prevPosition, _targetPosition) * Time.deltaTime / _interpolateTimer;
				float rotDelta = Quaternion.Angle(prevRotaion, _targetRotation) * Time.deltaTime / _interpolateTimer;

				_cachedTransform.SetPositionAndRotation(Vector3.MoveTowards(prevPosition, _targetPosition, posDelta), Quaternion.RotateTowards(prevRotaion, _targetRotation, rotDelta));
				_interpolateTimer -= Time.deltaTime;
			}
			else
			{
				_cachedTransform.SetPositionAndRotation(_targetPosition, _targetRotation);
			}

			if(_carrierActiveColliderTransform != null)
			{
				_carrierActiveColliderTransform.position = _colliderCachedTransform.position;
				_carrierActiveColliderTransform.rotation = _colliderCachedTransform.rotation;
			}
		}

		/// <summary>
		/// Needs _carrier; the incline value is the blend factor, so 0.5 gives a pose halfway
		/// between the normal and incline offsets, and smoothing restarts on entering or leaving an
		/// incline.
		/// </summary>
		private void UpdateInclinePosAndRot()
		{
			float incline = _carrier.CurrentInclineForCarry;
			// Going up
			if (incline > 0)
			{
				if(!_isInIncline)
				{
					_interpolateTimer = _carrier.Data.carryInclineTransitionDuration;
					_isInIncline = true;
				}

				Vector3 transformedPosition = CarriedByTransform.TransformPoint(_carryPositionOffsetOnIncline);
				Quaternion tempRot = CarriedByTransform.rotation * Quaternion.Euler(_carryRotationOffsetOnIncline);

				// Get the overall position
				_targetPosition = Vector3.Lerp(_targetPosition, transformedPosition, incline);
				_targetRotation = Quaternion.Lerp(_targetRotation, tempRot, incline);
			}
			// Back to normal (or going down)
			else if (_isInIncline)
			{
				_interpolateTimer = _carrier.Data.carryInclineTransitionDuration;
				_isInIncline = false;
			}
		}

		/// <summary>
		/// Any collision ends the dropper ignore early.
		/// </summary>
		void OnCollisionEnter(Collision collision)
		{
			if (_recentDropper != null)
			{
				RestoreCollisionWithRecentDropper();
			}
		}
	}
}
