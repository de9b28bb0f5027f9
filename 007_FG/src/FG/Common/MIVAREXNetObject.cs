/*
 * Replicates a GameObject's transform across the network and smooths it on clients. On the server,
 * Start (with unified setup) or SpawnPrefab builds NetObjectSpawnData and passes it to the server
 * actioner. CreateTransform must build the MIVAREXNetTransform before Initialize, which asserts it
 * exists and then seeds the sync-period buffer and snapshot state. On clients, ReceiveSnapshot
 * keeps the newest snapshot. DoFixedUpdate runs SingleStateReplication at most once per rendered
 * frame; it snaps or blends the net transform towards that snapshot, then moves the target forward
 * along its velocities. CanSend and ConsiderTransformReplication govern outgoing updates, and
 * Refurbish clears all per-object state.
 */
using System;
using System.Diagnostics;

using Cinemachine;
using FG.Common.LODs;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FG.Common
{
	public class MIVAREXNetObject : FGBehaviour, IUniqueSceneIdComponent
	{
		/// <summary>
		/// Zero marks a missing scene id: Start skips unified setup while UniqueSceneId holds it,
		/// and GenerateGameObjectHash asserts against possessing with it.
		/// </summary>
		private const uint InvalidSceneId = 0u;

		/// <summary>
		/// Shared by every instance, and the two properties below dereference it, so it must be
		/// assigned before they are read.
		/// </summary>
		public static Rigidbody localPlayerRigidbody;
		public static Vector3   LocalPlayerPosition => localPlayerRigidbody.position;
		public static Vector3   LocalPlayerVelocity => localPlayerRigidbody.velocity;

		/// <summary>
		/// On the server this follows the temporary authority bypass; on clients it is its inverse.
		/// DetermineInterpolationState turns interpolation off for authoritative objects.
		/// </summary>
		internal            bool             isAuthoritative_ = false;

		[UnityEngine.Tooltip(
			"If disabled, no movement messages are sent for this object and server movement cannot move the client-side object.\nTransform synchronisation must be done manually.")]
		public bool SyncTransform = true;
		[UnityEngine.Tooltip(
			"If disabled, we don't send information about the object scale in the transform data. This is fine if the object never changes scale during play.")]
		public bool SyncScale = false;

		/// <summary>
		/// The settings for the LodController that will be added to the NetObject when spawning.
		/// </summary>
		[UnityEngine.SerializeField]
		[UnityEngine.Tooltip(
			"Sets the behaviour of the spawned LodController:\n" +
			" - Default: Forces all found Rigidbodies to use interpolation.\n"                                                                                  +
			" - DisableInterpolationControlAll: Preserves whatever interpolation setting was used on all found Rigidbodies.\n"                                   +
			" - DisableInterpolationControlSelf: Preserves whatever interpolaton setting was used on the LodController's own gameobject Rigidbody, sets everything else to interpolate.\n" +
			" - DisableInterpolationControlChildren: Preserves whatever interpolations setting was used on child Rigidbodies, sets LodController's own rigidbody to use interpolation.")]
		private LodController.LodControllerBehaviour _lodControllerBehaviour = LodController.LodControllerBehaviour.Default;

		/// <summary>
		/// Indicates if animations (Mecanim, Particles, etc) should be controlled by the NetObject synchronisation of it's generic data, or if they are controlled
		/// server side.
		/// </summary>
		[UnityEngine.SerializeField]
		private bool _areAnimationsNetworkControlled = true;

		[UnityEngine.Header("Debug")]
		public bool EnableDebugLogging = false;

		[NonSerialized]
		[UnityEngine.HideInInspector]
		public bool PendingDestruction = false;

		bool                     _interpolationEnabled  = false;
		/// <summary>
		/// Counts nested bypass requests; see BypassPositionalUpdates.
		/// </summary>
		int                      _bypassPositionalUpdatesCount = 0;
		AveragedCountAccumulator _updateRate            = new AveragedCountAccumulator();
		AveragedCountAccumulator _receiveRate           = new AveragedCountAccumulator();

		float _meanSyncPeriod = 0f;
		float _lastSnapshotTime = 0f;
		bool _syncPeriodUpdated = false;
		/// <summary>
		/// Recent gaps between accepted snapshot timestamps, which CurrentSyncPeriod averages.
		/// </summary>
		readonly Ringbuffer<float> _latestSyncPeriods = new Ringbuffer<float>(4);

		int _lastFixedFrameCount = 0;
		int _lastFrameCount      = -1;
		/// <summary>
		/// Set once a snapshot is accepted and left set until ResetReplication or Refurbish, so the
		/// target keeps being advanced every frame even when no new snapshot arrives.
		/// </summary>
		bool _performReplication = false;
		int _lastSnapshotReceivedFrameCount = 0;
		
		/// <summary>
		/// Starts at -1, so the first CanSend call sees a gap of more than one frame unless
		/// FixedFrameCount is still 0.
		/// </summary>
		int _lastFixedFrameCountSend = -1;
		/// <summary>
		/// Either 0 or 1, taken from the NetID, and picks which parity of fixed frame this object
		/// sends on when CanSend is called every frame.
		/// </summary>
		int _syncSplitter            = 0;

		bool _hasBeenSetup;

		public bool IsAuthoritative()
		{
			return isAuthoritative_;
		}

		public bool IsValidNetObject()
		{
			return _netID.IsValid();
		}

		public EnumSpawnObjectType spawnObjectType()
		{
			return spawnObjectType_;
		}

		/** Fetch the NetTransform object */
		public MIVAREXNetTransform GetNetTransform()
		{
			return pNetTX_;
		}

		public MIVAREXNetID NetID
		{
			get => _netID;

			internal set
			{
				_netID       = value;
				// Assigning the id also fixes the send parity that CanSend uses.
				_syncSplitter = _netID % 2;
			}
		}

		public bool InterpolationEnabled => _interpolationEnabled;

		public float CurrentSyncPeriod
		{
			get
			{
				// Recomputed lazily: RegisterSyncPeriod only flags the buffer as changed, and the
				// sum is redone on the next read. For example, gaps of 0.05, 0.05, 0.1 and 0.1
				// give 0.075.
				if (_syncPeriodUpdated)
				{
					_meanSyncPeriod = 0f;

					for (int i = 0; i < _latestSyncPeriods.Count; ++i)
					{
						_meanSyncPeriod += _latestSyncPeriods[i];
					}

					_meanSyncPeriod     /= _latestSyncPeriods.Count;
					_syncPeriodUpdated = false;
				}

				return _meanSyncPeriod;
			}
		}

		public int SuccessfulInterpolationCount { get; private set; }   = 0;
		public int SuccessfulExtrapolationCount { get; private set; }   = 0;
		public int UnsuccessfulInterpolationCount { get; private set; } = 0;
		public int TotalReconciledFrameCount { get; private set; }      = 0;
		
		public int TeleportFrame { get; set; } = -1;
		/// <summary>
		/// A NaN timestamp, as set by ResetReplication, makes this comparison false.
		/// </summary>
		public bool IsExtrapolatingPosition => _targetSnapshot.timestamp < GameState.SimulationFixedTime;

		public bool ConsiderLocalPlayerInteraction { get; internal set; } = false;

		public AveragedCountAccumulator UpdateRate  => _updateRate;
		public AveragedCountAccumulator ReceiveRate => _receiveRate;
		
		public int GameObjectHash
		{
			get => _gameObjectHash;
			set => _gameObjectHash = value;
		}

		public NetObjectCreationMode CreationMode
		{
			get => _creationMode;
			set => _creationMode = value;
		}

		public LodController.LodControllerBehaviour LodControllerBehaviour
		{
			get => _lodControllerBehaviour;
			set => _lodControllerBehaviour = value;
		}

		public EnumSpawnObjectType SpawnObjectType
		{
			get => _spawnObjectType;
			set => _spawnObjectType = value;
		}
		
		public bool HasBeenSetup
		{
			get => _hasBeenSetup;
			set => _hasBeenSetup = value;
		}

		public bool AreAnimationsNetworkControlled
		{
			get => _areAnimationsNetworkControlled;
			set => _areAnimationsNetworkControlled = value;
		}

		public FallGuysCharacterController FGCharacterController { get; private set; }
		public bool                        IsFallGuy             { get; private set; }

		public bool BypassPositionalUpdates
		{
			get { return _bypassPositionalUpdatesCount > 0; }
			set
			{
				// Reference-counted: each true adds one and each false removes one. Two callers
				// setting true and one setting false still leave bypassing on, and clearing more
				// often than setting trips the assert.
				if (value)
				{
					_bypassPositionalUpdatesCount++;
				}
				else
				{
					_bypassPositionalUpdatesCount--;
					GDbg.assert(_bypassPositionalUpdatesCount >= 0, "BypassPositionalUpdates is being cleared too many times");
				}
			}
		}

		bool _bypassClientPositionalAuthorityTemporarily = false;

		public bool BypassClientPositionalAuthorityTemporarily
		{
			get
			{
				return _bypassClientPositionalAuthorityTemporarily;
			}
			set
			{
				// Only objects with a FallGuysCharacterController may use this; anything else just
				// logs an error and keeps its state.
				if (!IsFallGuy)
				{
					GDbg.DebugLogError("Trying to bypass client authority on a non-fall guy entity");
				}
				else
				{
					// Enabling the bypass on a client for a fall guy that client does not control
					// logs an error, but the change still goes through.
					if (!_bypassClientPositionalAuthorityTemporarily && !isAuthoritative_ && !GameState.IsGameServer)
					{
						GDbg.DebugLogError("Trying to bypass client authority on a remote fall guy");
					}

					_bypassClientPositionalAuthorityTemporarily = value;
					// Server and client take opposite authority: with the bypass on, the server
					// becomes authoritative and the client gives authority up, and turning it off
					// reverses both.
					if (GameState.IsGameServer)
					{
						isAuthoritative_ = value;
					}
					else
					{
						isAuthoritative_ = !value;
					}
				}

			}
		}

		public bool ShouldServerIgnoreClientSnapshotTransformData => BypassPositionalUpdates || BypassClientPositionalAuthorityTemporarily;

		public bool IsRemotelyControlledObject { get; set; } = false;
        public uint UniqueId { get => UniqueSceneId; set => UniqueSceneId = value; }

        /// <summary>
        /// The averaged snapshot gap clamped to 0.04–0.16 s. A mean of 0.075 is used as is, 0.02
        /// becomes 0.04 and 0.3 becomes 0.16. SingleStateReplication passes the result as the blend
        /// duration.
        /// </summary>
        internal float InterpolationBackTime => Mathf.Clamp(CurrentSyncPeriod, SingleStateInterpolationBackTimeLODHigh, SingleStateInterpolationBackTimeLODLow);

		
		/// <summary>
		/// SingleStateReplication never snaps to a snapshot carrying this flag.
		/// </summary>
		bool IsSnapshotFake => (_targetSnapshot.flags & TransformFlags.Fake) != 0;

		[UnityEngine.Header("Setup")]
		[UnityEngine.SerializeField]
		[UnityEngine.Tooltip("Enabled the NetObject Unified setup system. This causes the NetObject to set itself up, without the use of the MIVAREXNetObjectPossessable or MIVAREXNetObjectBootstrapper components.")]
		public bool UseUnifiedSetup = false;
		[HideInInspector]
		[ReadOnly]
		public uint UniqueSceneId = InvalidSceneId;

		#region DEPRECATED
		public void Start()
        {
			// Unified setup on the server: a scene-placed object with a valid scene id possesses
			// itself in place, using its own transform, as long as HasBeenSetup is still false.
			if (UseUnifiedSetup && !_hasBeenSetup && GameState.IsGameServer && UniqueSceneId != InvalidSceneId)
			{
				_creationMode = NetObjectCreationMode.Possess;
				Setup(CachedTransform.position, CachedTransform.rotation, CachedTransform.localScale, null);
			}
		}
        #endregion

        void OnDestroy()
		{
			// An object still holding a NetID when destroyed is unspawned from the manager with
			// its GameObject left in the scene, and the error log flags the case.
			if (!_netID.IsNull())
			{
				GameState.GetNetObjectManager.UnspawnNetObject(_netID, MIVAREXNetObjectManager.UnspawnGameObjectPolicy.LeaveInScene);
				UnityEngine.Debug.LogError("[MIVAREXNetObject] " + this + " - being destroyed while still network-aware! NetID: " + _netID);
			}
		}

		public void Update()
		{
			// Unscaled time keeps both rate averages independent of Time.timeScale.
			float deltaTime = UnityEngine.Time.unscaledDeltaTime;
			_updateRate.Update(deltaTime);
			_receiveRate.Update(deltaTime);

			// We record this event here, because we want to track the update frequency independently of whether we skip running DoFixedUpdate due to BypassPositionalUpdates.
			_updateRate.RecordEvent();
		}

		public void ClearNetID()
		{
			_netID.Clear();
		}

		public void ResetReplication()
		{
			// NaN lets the next ReceiveSnapshot accept any timestamp, and a zero frame count makes
			// SingleStateReplication restart its delta at one fixed step.
			_targetSnapshot.timestamp = float.NaN;
			_targetSnapshot.data      = default;
			_targetSnapshot.flags     = TransformFlags.None;
			_lastFixedFrameCount      = 0;
			_performReplication       = false;
		}

		float _extrapolationOverrideTime = 0f;
		public void OverrideExtrapolationLimit(float temporaryExtrapolationTime)
		{
			_extrapolationOverrideTime = temporaryExtrapolationTime;
		}

		public void SpawnPrefab(Action<GameObject> postSpawnAction)
		{
			// Spawns at the object's own position, rotation and local scale.
			SpawnPrefab(CachedTransform.position, CachedTransform.rotation, CachedTransform.localScale, postSpawnAction);
		}

		public void SpawnPrefab(Vector3 position, Quaternion rotation, Vector3 scale, Action<GameObject> postSpawnAction = null)
		{
			// Runs only on the server and only while HasBeenSetup is false; nothing in this method
			// sets that flag, which is written through the HasBeenSetup property.
			if (!_hasBeenSetup && GameState.IsGameServer)
			{
				_creationMode = NetObjectCreationMode.Spawn;
				Setup(position, rotation, scale, postSpawnAction);
			}
		}

	    void Setup(Vector3 position, Quaternion rotation, Vector3 scale, Action<GameObject> postSpawnAction = null)
		{
			// The caller sets _creationMode first, because Spawn and Possess hash differently.
			_gameObjectHash   = GenerateGameObjectHash(_creationMode);
			_spawnObjectType = EnumSpawnObjectType.OBJECT;
			_postSpawnAction = postSpawnAction;

			// Captures data from this GameObject that travels with the spawn message, including
			// the animation-control flag.
			GameObjectSpawnData additionalSpawnDataToMarshall = new GameObjectSpawnData();
			additionalSpawnDataToMarshall.FromGameObject(CachedGameObject, _areAnimationsNetworkControlled);

			NetObjectSpawnData spawnObject = new NetObjectSpawnData(
				new MIVAREXNetID(),
				_spawnObjectType,
				_creationMode,
				_gameObjectHash,
				position,
				rotation,
				scale,
				SyncTransform,
				SyncScale,
				_lodControllerBehaviour,
				additionalSpawnDataToMarshall,
				_postSpawnAction);

			// Possess hands this existing GameObject to the actioner to become the networked
			// object, while Spawn passes null.
			GameStateServerActioner.SetupNetworkedObject(_creationMode == NetObjectCreationMode.Possess ? CachedGameObject : null, spawnObject);
		}
		
		public int GenerateGameObjectHash(NetObjectCreationMode creationMode)
		{
			// Spawn hashes the GameObject's name, so identically named objects get the same hash.
			// Possess uses the scene id cast to int.
			String tmpString = CachedGameObject.name;
			switch(creationMode)
			{
				case NetObjectCreationMode.Spawn:
				{
					return tmpString.GetHashCode();
				}
				case NetObjectCreationMode.Possess:
				{
					GDbg.assert(UniqueSceneId != InvalidSceneId, "[NetObject] Cannot possess NetObject with an invalid UniqueSceneId", gameObject);
					return (int) UniqueSceneId;
				}
				default:
				{
 					GDbg.CriticalError($"[NetObject] Creation mode was {creationMode} during spawn, this isn't handled!", gameObject);
					// int.MinValue is also the value Refurbish stores as the unset hash.
					return int.MinValue; // Just return an invalid value :P
				}
			}
		}

		public void CreateTransform(MIVAREXNetTransform.SendTransformSnapshot transformSnapshotSender = null, MIVAREXNetTransform.SendFullTransformSnapshot fullTransformSnapshotSender = null, MIVAREXNetTransform.GetNetworkExclusionArray getNetworkExclusionArray = null, LodController.LodControllerBehaviour lodControllerSetting = LodController.LodControllerBehaviour.Default, bool syncScale = false, float predictionRatio = 1f )
		{
			// Records whether this is a fall guy before building the net transform, because fall
			// guys skip both the collision-mode change and the LodController.
			FGCharacterController = GetComponent<FallGuysCharacterController>();
			IsFallGuy              = FGCharacterController != null;

			pNetTX_ = new MIVAREXNetTransform(this, transformSnapshotSender, fullTransformSnapshotSender, getNetworkExclusionArray, syncScale, predictionRatio);

			// Switches to continuous dynamic collision only on the server, only for non-kinematic
			// rigidbodies, and only when the global setting enables it.
			if (GameState.IsGameServer && !IsFallGuy && pNetTX_.HasRigidBody && !pNetTX_.IsKinematic && CMSGlobalSettings.ObjectContinuousCollisionsMode)
			{
				pNetTX_.SetDefaultCollisionDetection(CollisionDetectionMode.ContinuousDynamic);
			}

			// Clients reuse an existing LodController or add one, then apply the requested
			// behaviour.
			if (!GameState.IsGameServer && !IsFallGuy)
			{
				_lodController = gameObject.GetComponent<LodController>();
				if (_lodController == null)
				{
					_lodController = gameObject.AddComponent<LodController>();
				}

				_lodController.SetLodBehaviour(lodControllerSetting);
			}
		}

		internal void DetermineInterpolationState()
		{
			// Interpolation runs only on clients, only for objects they are not authoritative
			// over, and never for PLAYER or NPC types. It reads spawnObjectType_, not the
			// SpawnObjectType property.
			_interpolationEnabled = (!GameState.IsGameServer) && (!isAuthoritative_) && (spawnObjectType_ != EnumSpawnObjectType.PLAYER) && spawnObjectType_ != EnumSpawnObjectType.NPC;
		}

		public void DoUpdateDuringPlay(MIVAREXNetObjectManager.NetworkMode networkMode)
		{

		}

		public void DoFixedUpdate(MIVAREXNetObjectManager.NetworkMode networkMode)
		{
			// Objects with positional bypass on, or without interpolation, are left to other code.
			if (BypassPositionalUpdates || !_interpolationEnabled)
			{
				return;
			}

			// if we're a carry object carrying something there is no point telling the server to move a carried object with its jet pack
			if (_isCarryObject && _carryObject.IsBeingCarried)
			{
				return;
			}

			// If we are a client, then we want to attempt to run this
			// This checks if we have ran this already this frame
			// We have to do this, as interpolated/predicted objects may be updated more than required due to how unity handles updates vs fixed updates
			// This can cause jitter, so we don't want to run it more than needed
			if (UnityEngine.Time.frameCount > _lastFrameCount)
			{
				_lastFrameCount = UnityEngine.Time.frameCount;
				SingleStateReplication(GameState.SimulationFixedTime);
			}
		}

		public void ReceiveSnapshot(TransformData transformData, TransformFlags transformFlags, Timestamp timestamp)
		{
			// Servers check client-sent data first; a failed integrity check that throws any
			// exception drops the snapshot with a warning.
			if (GameState.IsGameServer)
			{
				try
				{
					transformData.CheckIntegrity();
				}
				catch
				{
					string msg= $"NetObject {NetID} had been sent an invalid transform!";
					UnityEngine.Debug.LogWarning(msg, this);
					return;
				}

			}

			_receiveRate.RecordEvent();
			// Only a newer snapshot replaces the target, while a NaN target timestamp accepts the
			// first one. Older or equal timestamps are ignored and leave the sync period
			// untouched.
			if (timestamp._timestamp > _targetSnapshot.timestamp || Single.IsNaN(_targetSnapshot.timestamp))
			{
				// Recorded before the InstantReposition check below, so a discarded snapshot still
				// counts towards the period and moves _lastSnapshotTime.
				RegisterSyncPeriod(timestamp._timestamp);

				// In some circumstances multiple snapshots can be potentially applied within the same frame for this NetObject. If this frame has already received an InstantReposition, then don't apply it again.
				if (_lastSnapshotReceivedFrameCount == GameState.FixedFrameCount && ((_targetSnapshot.flags & TransformFlags.InstantReposition) != 0))
				{
					UnityEngine.Debug.Log($"[{nameof(MIVAREXNetObject)}] Discarding snapshot with flags {transformFlags}, as there's an InstantReposition snapshot pending to be applied.");
					return;
				}
				
				// Accepting a snapshot cancels any extrapolation override and arms
				// SingleStateReplication.
				_targetSnapshot.data          = transformData;
				_targetSnapshot.timestamp     = timestamp._timestamp;
				_targetSnapshot.flags         = transformFlags;
				_lastSnapshotReceivedFrameCount = GameState.FixedFrameCount;
				_extrapolationOverrideTime    = 0f;
				_performReplication           = true;
			}
		}

		public void ReceiveTransformData(TransformData transformData, TransformFlags transformFlags, float blendDuration = -1f, float blendDeltaTime = -1f, bool isPlayer = false)
		{
			// Passes data straight to the net transform. On the server it first runs the integrity
			// check, catching ArgumentOutOfRangeException from it.
			if (BypassPositionalUpdates)
			{
				return;
			}

			if (GameState.IsGameServer)
			{
				try
				{
					transformData.CheckIntegrity();
				}
				catch (ArgumentOutOfRangeException)
				{
					string msg = $"NetObject {NetID} had been sent an invalid transform!";
					UnityEngine.Debug.LogWarning(msg, this);
					return;
				}
			}

			pNetTX_.ReceiveTransformData(ref transformData, transformFlags, blendDuration, blendDeltaTime, isPlayer);
		}

		/** Estimate the strength of the sync signal as a 'period' value */
		public void RegisterSyncPeriod(float newTimeStamp)
		{
			// The period is the gap since the previous accepted timestamp. After Refurbish the
			// previous time is 0, so the first gap equals the timestamp itself.
			_latestSyncPeriods.Push(newTimeStamp - _lastSnapshotTime);
			_syncPeriodUpdated = true;
			_lastSnapshotTime  = newTimeStamp;

		}

		internal bool CanSend()
		{
			// Allows sending when more than one fixed frame has passed, or when exactly one passed
			// and the frame parity matches _syncSplitter; a second call in the same frame returns
			// false. With splitter 1 and calls every frame, frame 11 sends, 12 does not and 13
			// does.
			int fixedFrameCount                = GameState.FixedFrameCount;
			int numFramesSinceLastSend         = fixedFrameCount - _lastFixedFrameCountSend;
			// The last-send frame is updated even when the answer is false.
			_lastFixedFrameCountSend           = fixedFrameCount;

			if (numFramesSinceLastSend == 0)
				return false;
			else
				return numFramesSinceLastSend > 1                ||
					  fixedFrameCount         % 2 == _syncSplitter;
		}

		public void ConsiderTransformReplication()
		{
			// PLAYER and NPC types never send through this path.
			if (spawnObjectType_ == EnumSpawnObjectType.PLAYER || spawnObjectType_ == EnumSpawnObjectType.NPC)
			{
				// not networked
				return;
			}

			if (_isCarryObject && _carryObject.IsBeingCarried)
			{
				// if we're a carry object, and we're being carried, don't tell the server we're moving about
				return;
			}

			// Positional bypass suppresses sending unless the client-authority bypass is also on.
			if (BypassPositionalUpdates && !BypassClientPositionalAuthorityTemporarily)
			{
				return;
			}

			pNetTX_.ConsiderTransformReplication();
		}

		void SingleStateReplication(float simulationTime)
		{
			if (_performReplication)
			{
				// On the first run there is no previous frame, so one fixed step is assumed.
				if (_lastFixedFrameCount == 0)
				{
					_lastFixedFrameCount = GameState.FixedFrameCount - 1;
				}
				// Covers every fixed frame since the last run: if three fixed frames passed at
				// 0.02 s each, deltaTime is 0.06.
				float deltaTime = UnityEngine.Time.fixedDeltaTime * ((float)(GameState.FixedFrameCount - _lastFixedFrameCount)); _lastFixedFrameCount = GameState.FixedFrameCount;

				// If our snapshot is too far away, instantly re-position to remove jitter
				// Don't snap if we are fake (most likely a loopback)
				Vector3 positionalDelta = _targetSnapshot.data.position - pNetTX_.CurrentTransformData.position;
				// Snaps when the target is more than 6 units away (squared distance above 36); an
				// offset of (5, 0, 4) gives 41 and snaps. This holds only with no LodController or
				// a logical LOD level below the platform threshold, and never for fake snapshots.
				if ((_lodController == null || _lodController.LodLevelLogical < _cachedPlatformDisableCollisionLodThreshold) && positionalDelta.sqrMagnitude > 36 && !IsSnapshotFake)
				{
					pNetTX_.RepositionObjectImmediately(_targetSnapshot.data.position, _targetSnapshot.data.rotation, _targetSnapshot.data.velocity, _targetSnapshot.data.angularVelocity);
				}
				else
				{
					// Otherwise the net transform blends towards the target over
					// InterpolationBackTime.
					ReceiveTransformData(_targetSnapshot.data, _targetSnapshot.flags, InterpolationBackTime, deltaTime);
				}

				// Once the snapshot is older than its extrapolation window (at least 0.12 s, or
				// the override if that is longer), the velocities are zeroed so the target stops
				// moving.
				if (_targetSnapshot.timestamp + Mathf.Max(_extrapolationOverrideTime, ExtrapolationTime) < simulationTime)
				{
					_targetSnapshot.data.velocity = Vector3.zero;
					_targetSnapshot.data.angularVelocity = Vector3.zero;
				}

				// The factor 180/π converts radians to degrees, which Quaternion.AngleAxis
				// expects.
				const float degToRad = (180f / Mathf.PI);
				Vector3    axis              = (_targetSnapshot.data.angularVelocity * degToRad).normalized;
				float      omega             = (_targetSnapshot.data.angularVelocity * degToRad).magnitude;

				// Moves the target forward for the next frame, so without new snapshots it keeps
				// moving until the velocities above are zeroed.
				_targetSnapshot.data.position += _targetSnapshot.data.velocity * deltaTime;
				Quaternion velocityRotation =  Quaternion.AngleAxis(omega * deltaTime, axis);

				_targetSnapshot.data.rotation = velocityRotation * _targetSnapshot.data.rotation;
			}
		}

		/// <summary>
		/// The high and low values bound InterpolationBackTime, the medium value seeds the period
		/// buffer, and ExtrapolationTime is the base extrapolation window.
		/// </summary>
		public const float SingleStateInterpolationBackTimeLODHigh   = 0.04f;
		public const float SingleStateInterpolationBackTimeLODMedium = 0.08f;
		public const float SingleStateInterpolationBackTimeLODLow    = 0.16f;
		public const float PositionBlendTime                         = 0.2f;
		public const float InteractionVelocityOverride               = 0.1f;
		public const float BasePhysicsMultiplier                     = 1f;
		public const float ExtrapolationLimitLeniency                = 1.5f;
		public const float ExtrapolationTime                         = 0.12f;

		// reference to the net transform component (which abstracts handling of syncing	
		internal MIVAREXNetTransform pNetTX_ = null;

		internal void Refurbish()
		{
			// Returns every per-object field to a blank state, so CreateTransform and Initialize
			// start from nothing. Some values differ from the serialized defaults: SyncTransform
			// becomes false and the spawn type becomes NUM_TYPES.
			pNetTX_                       = null;
			_netID                         = new MIVAREXNetID();

			FGCharacterController                       = null;
			IsFallGuy                                   = false;
			_isCarryObject                              = false;
			_carryObject                                = null;
			_lodController                              = null;

			_targetSnapshot             = new TimedTransformData { timestamp = Single.NaN };
			_interpolationEnabled        = false;
			_bypassPositionalUpdatesCount = 0;
			_meanSyncPeriod              = 0f;
			_lastSnapshotTime            = 0f;
			_syncPeriodUpdated           = false;
			_latestSyncPeriods.Clear();
			_lastFixedFrameCount         = 0;
			_lastFrameCount              = -1;
			_extrapolationOverrideTime   = 0f;
			_performReplication          = false;
			_lastSnapshotReceivedFrameCount = -1;
			TeleportFrame                = -1;
			SuccessfulInterpolationCount = 0;
			SuccessfulExtrapolationCount = 0;
			UnsuccessfulInterpolationCount = 0;
			TotalReconciledFrameCount     = 0;
			ConsiderLocalPlayerInteraction = false;
			_updateRate                  = new AveragedCountAccumulator();
			_receiveRate                 = new AveragedCountAccumulator();
			PendingDestruction           = false;
			IsRemotelyControlledObject     = false;
			SyncTransform                = false;
			SyncScale                    = false;
			_lodControllerBehaviour        = LodController.LodControllerBehaviour.Default;
			_creationMode                = NetObjectCreationMode.Spawn;
			_spawnObjectType              = EnumSpawnObjectType.NUM_TYPES;
			_gameObjectHash               = int.MinValue;
			UniqueSceneId              = InvalidSceneId;
			UseUnifiedSetup              = false;
			_postSpawnAction             = null;
			_hasBeenSetup                 = false;

		}

		internal void Initialize()
		{
			// Needs a valid NetID and a net transform from CreateTransform before it runs.
			GDbg.assert(_netID.IsValid(), "Invalid NetID on object");

			GDbg.assert(pNetTX_ != null, "MIVAREXNetObject is lacking a MIVAREXNetTransform");

			if (pNetTX_.OnlyRotates)
			{
				// assume this is to configured as something like a rotating platform
				UnityEngine.Debug.LogFormat(
					"[MIVAREXNetObject] Object {0} will use optimised rotation-only transform messages.",
					_netID.ToString());
			}

			pNetTX_.ClearVelocities();

			// register some starting data for LOD bin management
			for (int bufferInit = 0 ; bufferInit < _latestSyncPeriods.Capacity ; ++bufferInit)
			{
				_latestSyncPeriods.Push(SingleStateInterpolationBackTimeLODMedium);
			}

			DetermineInterpolationState();

			_targetSnapshot   = new TimedTransformData() { timestamp = Single.NaN };
			_carryObject      = GetComponent<CarryObject>();
			_isCarryObject    = _carryObject != null;

			// Cached once here, and SingleStateReplication compares the LOD level against it every
			// frame.
			_cachedPlatformDisableCollisionLodThreshold = PlatformManager.GetDisableCollisionLodThreshold();

		}

		LodController                   _lodController;
		MIVAREXNetID                        _netID;
		CarryObject                     _carryObject;
		LodLevel                        _cachedPlatformDisableCollisionLodThreshold;
		TimedTransformData              _targetSnapshot;

		bool                            _isCarryObject;
		NetObjectCreationMode           _creationMode;
		EnumSpawnObjectType             _spawnObjectType;
		/// <summary>
		/// Separate from _spawnObjectType: spawnObjectType() and DetermineInterpolationState read
		/// this field, while the SpawnObjectType property and Setup use the other.
		/// </summary>
		internal EnumSpawnObjectType spawnObjectType_;
		int                             _gameObjectHash;
		Action<GameObject>              _postSpawnAction;
	}
}
