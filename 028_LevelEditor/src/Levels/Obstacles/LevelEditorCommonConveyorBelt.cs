/*
 * Moves rigidbodies that touch the belt along one direction at a given speed, and scrolls the
 * texture offset of the belt's renderers to match. Collision callbacks find or create a per-body
 * KnownRigidbody record in a static dictionary that all belts share. Each record keeps a queue of
 * the belts it touches, and only the head of that queue moves it, by putting the body in that
 * belt's authoritative or remote list. A coroutine steps every listed body by velocity times fixed
 * delta time, and authoritative bodies also get a collision correction. On exit the record can add
 * the belt velocity to the body, clamped, and then passes the body to the next queued belt; player
 * records also register and deregister inherited velocity with the character controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.Utils;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.Serialization;
using Util;
using Albenia.Framework;

namespace Levels.Obstacles
{
	public class LevelEditorCommonConveyorBelt : SeededRandomisable
	{
		/// <summary>
		/// Base speed in units per second. ModifiedSpeed multiplies it by the round scaler, and
		/// HandleRandomisation multiplies it by a random factor.
		/// </summary>
		[SerializeField] private float _speed = 1.5f;

		/// <summary>
		/// Read only when _overrideDirection is set, and normalised before use. OnValidate replaces
		/// a zero vector with forward, because a zero vector would normalise to zero and stop the
		/// belt.
		/// </summary>
		[SerializeField, ShowIf("_overrideDirection")] private Vector3 _directionOverride = Vector3.forward;
		/// <summary>
		/// Range for the random speed multiplier. The default (1, 1) leaves the speed unchanged.
		/// </summary>
		[SerializeField] private FloatRange _minMaxScaler = new FloatRange(1f, 1f);
		/// <summary>
		/// When true, leaving the belt adds the belt velocity to the body's velocity. When false,
		/// player records instead register the belt velocity as inherited jump velocity.
		/// </summary>
		[SerializeField, FormerlySerializedAs("_applyForceOnExit")]private bool _setVelocityOnExit = true;
		/// <summary>
		/// Clamps the exit velocity to the threshold that the record cached when this belt started
		/// influencing it.
		/// </summary>
		[SerializeField] private bool _limitExitVelocity = true;
		[SerializeField] private bool _overrideDirection;
		[SerializeField] private bool _useConstantSpeed = true;
		/// <summary>
		/// Read only when _useConstantSpeed is false and a scaler is assigned; otherwise the scalar
		/// is 1.
		/// </summary>
		[SerializeField, HideIf("_useConstantSpeed")] private COMMON_RoundProgressValueScaler _speedScaler;
		/// <summary>
		/// Modulus that the scroll offset wraps at, set through SetConveyorVisualScale.
		/// </summary>
		private float _visualScale = 1f;
		
		[Header("Scroll Visual Settings"),
		 SerializeField] private bool _applyVisualChanges = true;

		/// <summary>
		/// Turns distance travelled into UV offset units.
		/// </summary>
		[SerializeField] private float _visualScrollScalar = 0.088f;

		private static readonly int ShaderOffsetU = Shader.PropertyToID("_OffsetU");

		[SerializeField] private List<MeshRenderer> _conveyorRenderers;
		/// <summary>
		/// Wrapped scroll offset, computed once per frame and shared by every renderer.
		/// </summary>
		private float _currentScroll;
		/// <summary>
		/// One block reused for every renderer and material slot, created in Awake before any
		/// Update runs.
		/// </summary>
		private MaterialPropertyBlock _conveyorPropertyBlock;
		
		/// <summary>
		/// Bodies moved each physics step without collision correction; Update also polls them for
		/// disabled influence.
		/// </summary>
		private List<Rigidbody> _influencedRigidbodiesRemote = new List<Rigidbody>();
		/// <summary>
		/// Bodies moved with collision correction before the remote list.
		/// </summary>
		private List<Rigidbody> _influencedRigidbodiesAuth = new List<Rigidbody>();
		/// <summary>
		/// Static so that a body has one record, and one belt queue, across all belt instances.
		/// </summary>
		private static Dictionary<Rigidbody, KnownRigidbody> _knownRigidbodiesDict =
			new Dictionary<Rigidbody, KnownRigidbody>();

		/// <summary>
		/// Handle kept so that OnEnable can restart the loop without running it twice, and
		/// OnDestroy can stop it.
		/// </summary>
		private IEnumerator _lateFixedUpdateCR;
		
		/// <summary>
		/// Twice the current speed, so a speed of 1.5 gives 3. The base record uses it as the exit
		/// clamp.
		/// </summary>
		public float RigidBodyExitSpeedThreshold => ModifiedSpeed * 2f;
		/// <summary>
		/// Example: forward (0, 0, 1) at speed 1.5 gives (0, 0, 1.5). It is evaluated on every
		/// read, so speed changes apply straight away.
		/// </summary>
		private Vector3 ConveyorVelocity =>
			(_overrideDirection ? _directionOverride.normalized : CachedTransform.forward).FastMultiply(ModifiedSpeed);

		public bool SetVelocityOnExit { get { return _setVelocityOnExit; } set { _setVelocityOnExit = value; } }

		private float ModifiedSpeed
		{
			get
			{
				// The scaler is read again on every access, so the speed follows round progress
				// when constant speed is off.
				float scalar = !_useConstantSpeed && _speedScaler != null ? _speedScaler.FixedUpdateScalar : 1f;
				return scalar * _speed;
			}
		}

		private void Awake()
		{
			_conveyorPropertyBlock = new MaterialPropertyBlock();
			// Renderer checks are skipped on a standalone server, because Update never scrolls
			// visuals there.
			if (!GameState.IsStandaloneServer) CheckRenderers();
		}

		private void OnEnable()
		{
			// OnEnable can run more than once, so the previous loop is stopped first and only one
			// loop moves bodies.
			if (_lateFixedUpdateCR != null)
			{
				StopCoroutine(_lateFixedUpdateCR);
			}
			_lateFixedUpdateCR = LateFixedUpdate();
			StartCoroutine(_lateFixedUpdateCR);
		}

		public override string HandleRandomisation(FGRandom rand)
		{
			// Example: a range of (0.8, 1.2) that yields 1.1 turns 1.5 into 1.65. The factor
			// multiplies the current _speed, so calling this again compounds it.
			float scale = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
			_speed *= scale;
			return $"Conveyor has speed: {_speed}";
		}

		private void AddRigidbodyInfluence(Rigidbody rb, bool auth)
		{
			// There is no duplicate check here; records add a body only when a belt becomes the
			// head of their queue.
			if (auth) _influencedRigidbodiesAuth.Add(rb);
			else _influencedRigidbodiesRemote.Add(rb);
		}

		private void RemoveRigidbodyInfluence(Rigidbody rb, bool auth)
		{
			// List.Remove drops only the first matching entry, and does nothing if the body is
			// absent.
			if (auth) _influencedRigidbodiesAuth.Remove(rb);
			else _influencedRigidbodiesRemote.Remove(rb);
		}

		/// Visual only utility methods
		private void CheckRenderers()
		{
			// Nulls are pruned here, so ScrollConveyorVisuals can index renderers without
			// checking. The loop runs in reverse so RemoveAt does not skip entries.
			if(!_applyVisualChanges)
				return;
			//Check setup is valid
			if (_conveyorRenderers.Count == 0)
			{
				GDbg.DebugLogError($"[{GetType()}] No conveyor renderers setup, visuals will not work.");
			}

			//remove nulls
			for (int i = _conveyorRenderers.Count - 1; i >= 0; i--)
			{
				if (_conveyorRenderers[i] == null)
				{
					GDbg.DebugLogError($"[{GetType()}] Renderer is null, visuals will not work.");
					_conveyorRenderers.RemoveAt(i);
				}
			}
		}

		private void Update()
		{
			//Update visuals only on clients
			if (!GameState.IsStandaloneServer && _applyVisualChanges)
			{
				ScrollConveyorVisuals();
			}
			
			// Reverse loop, because ExitConveyor removes the body from this list through
			// RemoveRigidbodyInfluence. A remote body whose collider is disabled, is kinematic, or
			// has collision detection off leaves the belt here without waiting for a collision
			// exit.
			for (int i = _influencedRigidbodiesRemote.Count - 1; i >= 0; i--)
			{
				if (_knownRigidbodiesDict.TryGetValue(_influencedRigidbodiesRemote[i], out var kRb) &&
					kRb.IsConveyorInfluenceDisabled())
				{
					kRb.ExitConveyor(this);
				}
			}
		}

		private IEnumerator LateFixedUpdate()
		{
			while (true)
			{
				// Each pass waits on the shared fixed-update yield, then moves authoritative
				// bodies with correction and remote bodies without.
				yield return CoroutineUtils.WaitForFixedUpdate;
				MoveInfluencedRigidbodies(_influencedRigidbodiesAuth, true);
				MoveInfluencedRigidbodies(_influencedRigidbodiesRemote);
			}
		}

		private void MoveInfluencedRigidbodies(List<Rigidbody> rigidbodies, bool performPhysicsClippingCheck = false)
		{
			// If a level editor manager exists but is not in play state, nothing moves. If there
			// is no manager, bodies always move.
			if (LevelEditorManager.Instance != null && !LevelEditorManager.Instance.IsInPlayState()) return;

			float deltaTime = GameState.SimulationFixedDeltaTime;
			Vector3 velocity = ConveyorVelocity;
			for (int i = rigidbodies.Count - 1; i >= 0; i--)
			{
				Rigidbody rb = rigidbodies[i];
				if (rb != null)
				{
					// Example: velocity (0, 0, 1.5) and delta 0.02 give a step of (0, 0, 0.03).
					Vector3 deltaPos = velocity.FastMultiply(deltaTime);
					if (performPhysicsClippingCheck)
					{
						// The dictionary indexer expects a record for each authoritative body; the
						// correction can shorten, reverse or zero deltaPos.
						_knownRigidbodiesDict[rb].CorrectDeltaPositionForCollision(ref deltaPos);
					}

					rb.MovePosition(rb.position.FastAdd(deltaPos));
				}
				else
				{
					// Destroyed bodies compare equal to null in Unity and are pruned here.
					rigidbodies.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Grab the number of distance units travelled and scroll UVs by this number of units.
		/// </summary>
		private void ScrollConveyorVisuals()
		{
			// Example: delta 0.016, speed 1.5 and scalar 0.088 add about 0.0021 per frame.
			float add = GameState.SimulationDeltaTime * ModifiedSpeed * _visualScrollScalar;
			// With the default scale of 1 and a positive speed, the offset stays in [0, 1). A
			// negative speed gives a negative C# remainder.
			_currentScroll = (_currentScroll + add) % _visualScale; //compute it in here once for all renderers

			for (int i = 0, count = _conveyorRenderers.Count; i < count; i++)
			{
				MeshRenderer rend = _conveyorRenderers[i];
				// Property blocks are set per material index, so each sub-material gets the
				// offset.
				int rendMatLength = rend.sharedMaterials.Length;
				for (int k = 0; k < rendMatLength; k++)
				{
					// Reading the existing block first keeps any other properties already set on
					// that slot.
					rend.GetPropertyBlock(_conveyorPropertyBlock, k);
					_conveyorPropertyBlock.SetFloat(ShaderOffsetU, _currentScroll);
					rend.SetPropertyBlock(_conveyorPropertyBlock, k);
				}
			}
		}

		private void OnNewRigidbodyCollisionEnter(Collision collisionInfo)
		{
			// Colliders tagged as editor placeables are never influenced.
			if(collisionInfo.collider.tag == LevelEditorManager.PlaceableColliderTag) return;
			KnownRigidbody rigidbody;
			// For players, authority follows whether the character is controlled locally.
			if (GameState.IsPlayerCollider(collisionInfo.collider, out FallGuysCharacterController fgcc))
			{
				rigidbody = new KnownPlayerRigidbody(collisionInfo.rigidbody, fgcc,
					fgcc.IsControlledLocally);
			}
			else
			{
				//Must be authoritative on server for non player objects, so we also have consistent behaviour in the editor
				bool authoritative = GameState.IsGameServer || Singleton<FraggleCommonManager>.HasInstance &&
					Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;
				// A carry object's component is passed so that the record subscribes to its
				// start-being-carried event and leaves the belt when the object is picked up.
				if (collisionInfo.collider.IsCarryObjectCollider(out Rigidbody carriedColliderRb))
				{
					CarryObject carryObject = collisionInfo.collider.GetComponentInParent<CarryObject>();
					rigidbody = new KnownRigidbody(collisionInfo.rigidbody, authoritative,
						collisionInfo.collider, carryObject);
				}
				else
				{
					rigidbody = new KnownRigidbody(collisionInfo.rigidbody, authoritative,
						collisionInfo.collider);
				}
			}

			// Dictionary.Add throws on a duplicate key; it is reached only when
			// HandleCollisionEntry found no record.
			_knownRigidbodiesDict.Add(collisionInfo.rigidbody, rigidbody);
			// If this is the first belt in the record's queue, influence starts at once.
			rigidbody.TryEnqueueConveyor(this);
		}

		private void OnCollisionEnter(Collision collisionInfo)
		{
			HandleCollisionEntry(collisionInfo);
		}

		private void OnCollisionStay(Collision collisionInfo)
		{
			// Stay runs the same path as enter. Enqueueing ignores belts already queued, so it
			// costs little, and it re-adds a body that was dropped while still touching the belt.
			HandleCollisionEntry(collisionInfo);
		}

		private void HandleCollisionEntry(Collision collisionInfo)
		{
			// Contacts without a rigidbody, on the ragdoll layer, or from the carry-player ghost
			// collider never start influence.
			if (collisionInfo.rigidbody == null || collisionInfo.gameObject.IsRagdollLayer() ||
				collisionInfo.IsCarryPlayerGhostCollider()) return;

			if (_knownRigidbodiesDict.TryGetValue(collisionInfo.rigidbody, out KnownRigidbody rigidbody))
			{
				rigidbody.TryEnqueueConveyor(this);
			}
			else
			{
				OnNewRigidbodyCollisionEnter(collisionInfo);
			}
		}

		private void OnCollisionExit(Collision collisionInfo)
		{
			// A ghost-collider exit while the player is carrying removes that body's record from
			// this belt and skips the normal exit.
			if (collisionInfo.IsCarryPlayerGhostCollider())
			{
				var fgcc = collisionInfo.gameObject.GetComponentInParent<FallGuysCharacterController>();
				if (fgcc != null && fgcc.IsCarrying)
				{
					if (collisionInfo.rigidbody != null &&
						_knownRigidbodiesDict.TryGetValue(collisionInfo.rigidbody, out var carryKnownRb))
					{
						carryKnownRb.ExitConveyor(this);
						return;
					}
				}
			}
			
			// Otherwise any known body leaves this belt.
			if (collisionInfo.rigidbody.IsNotNull() &&
				_knownRigidbodiesDict.TryGetValue(collisionInfo.rigidbody, out var rigidbody))
			{
				rigidbody.ExitConveyor(this);
			}
		}

		private void OnDrawGizmos()
		{
			if (_overrideDirection)
			{
				// Draws the override direction as a 5-unit red line ending in a sphere.
				var endPos = transform.position.FastAdd(_directionOverride.normalized.FastMultiply(5f));
				Gizmos.color = Color.red;
				Gizmos.DrawLine(transform.position, endPos);
				Gizmos.DrawSphere(endPos, 0.2f);
			}
		}

		private void OnValidate()
		{
			if(_overrideDirection && _directionOverride == Vector3.zero)
			{
				GDbg.DebugLogError("Direction override must be a non-zero vector.");
				_directionOverride = Vector3.forward;
			}
		}

		private void OnDestroy()
		{
			// Stops the loop so it does not outlive the component.
			if (_lateFixedUpdateCR != null)
			{
				StopCoroutine(_lateFixedUpdateCR);
			}
		}

		public float GetVisualScrollScalar()
		{
			return _visualScrollScalar;
		}

		public void SetVisualScrollScalar(float value)
		{
			_visualScrollScalar = value;
		}

		public float GetConveyorSpeed()
		{
			return _speed;
		}

		/// <summary>
		/// Replaces the base speed outright, which discards any earlier random scaling.
		/// </summary>
		public void SetConveyorSpeed(float speed)
		{
			_speed = speed;
		}

		public void SetConveyorVisualScale(float scale)
		{
			_visualScale = scale;
		}

		/// <summary>
		/// Per-body record of which belts the body touches. The head of _conveyorQueue is the
		/// influencing belt, and _isAuthoritative picks which of that belt's lists holds the body.
		/// </summary>
		private class KnownRigidbody
		{
			/// <summary>
			/// Cast boxes are shrunk to 95% so they begin slightly inside the body's own bounds.
			/// </summary>
			private const float CorrectDeltaExtentsScaleFactor = 0.95f;

			protected Rigidbody _rigidbody;
			public Rigidbody Rigidbody => _rigidbody;
			protected Collider _collider;
			protected CarryObject _carryObject;
			/// <summary>
			/// Collected once, at construction; colliders added later are not part of the bounds.
			/// </summary>
			protected Collider[] _allColliders;

			private bool _isAuthoritative;
			protected LevelEditorCommonConveyorBelt _influencingConveyor;
			protected List<LevelEditorCommonConveyorBelt> _conveyorQueue = new List<LevelEditorCommonConveyorBelt>();

			/// <summary>
			/// Exit clamp, recomputed each time a belt is registered.
			/// </summary>
			protected float _maxVelocityThreshold = 0f;
			protected float _maxVelocityThresholdSqr;

			/// <summary>
			/// Shared by all records; casts with more than 8 hits keep only 8.
			/// </summary>
			protected static RaycastHit[] _correctDeltaPositionForCollisionReusableArray = new RaycastHit[8];
			
			public KnownRigidbody(Rigidbody rb, bool isAuthoritative, Collider collider, CarryObject carryObject = null)
			{
				_isAuthoritative = isAuthoritative;
				_rigidbody = rb;
				_collider = collider;
				_allColliders = _rigidbody.GetComponentsInChildren<Collider>();
				_carryObject = carryObject;
				if (carryObject != null)
				{
					_carryObject.OnStartBeingCarried += OnCarryObjectStartBeingCarried;
				}
			}
			
			public virtual bool CorrectDeltaPositionForCollision(ref Vector3 deltaPos)
			{
				// Returns false with deltaPos unchanged until the character ground mask is set.
				if (!FallGuysCharacterController.GroundMaskSet) return false;
				Vector3 deltaPosDir = deltaPos.normalized;
				
				Bounds influencedBounds = InfluencedColliderBounds();
				//Find where a ray from the bounds centre along the movement direction leaves the bounds
				if (!influencedBounds.IntersectRay(new Ray(influencedBounds.center, deltaPosDir), out float colliderExitDist))
				{
					return false;
				}

				// Math.Abs keeps the exit distance positive whatever sign the intersection
				// reports.
				colliderExitDist = Math.Abs(colliderExitDist);
				float distMoved = deltaPos.magnitude;

				Vector3 boxCastExtents =
					influencedBounds.extents.FastMultiply(CorrectDeltaExtentsScaleFactor);
				// Example: exit distance 1 and movement 0.03 give 1 × 0.05 × 0.5 + 0.03 = 0.055.
				float boxCastDist =
					(colliderExitDist * (1f - CorrectDeltaExtentsScaleFactor)) * 0.5f
					+ distMoved;
				// Casts against the default layers and ignores triggers.
				int hits = Physics.BoxCastNonAlloc(influencedBounds.center, boxCastExtents, deltaPosDir,
					_correctDeltaPositionForCollisionReusableArray, Quaternion.identity, boxCastDist,
					Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
				PhysicsVisualization.DrawBox(
					influencedBounds.size.FastMultiply(CorrectDeltaExtentsScaleFactor),
					influencedBounds.center.FastAdd(deltaPosDir.FastMultiply(boxCastDist)), Quaternion.identity,
					Time.fixedDeltaTime, Color.red, PhysicsVisualization.VisualizationTag.ConveyorPhysics);
				PhysicsVisualization.DrawBox(influencedBounds.size, influencedBounds.center, Quaternion.identity,
					Time.fixedDeltaTime, Color.green, PhysicsVisualization.VisualizationTag.ConveyorPhysics);

				// Takes the nearest hit that is neither this body nor anything under the
				// influencing belt's root.
				RaycastHit? nearestHit = FindFirstInfluencingHit(_correctDeltaPositionForCollisionReusableArray, hits);
				if (!nearestHit.HasValue) //no conveyor collisions, ignore
					return false;

				Vector3 hitPoint = nearestHit.Value.point;
				// A zero hit point marks a collider that the box overlapped at the start of the
				// cast.
				if (hitPoint != Vector3.zero)
				{
					//Note: This means that the object that we are colliding with detected us, and decided
					//to provide us with a hit point - however, the hit point is the middle of the object - so we need
					//the point from which it hit "our" point along the same projected vector - it would be
					//some distance away from the original hitpoint, in line with a projection (without collision)
					//of the rb along the deltaPos vector

					Vector3 hitPointWithRBPosYAxisProj = Vector3.Project(hitPoint.FastSubtract(_rigidbody.position),
						deltaPosDir).FastAdd(_rigidbody.position);

					// Point where the bounds end along the movement direction, projected the same
					// way on the next line.
					Vector3 internalColliderExitPoint = influencedBounds.center.FastAdd(
						deltaPosDir.FastMultiply(colliderExitDist));

					Vector3 exitPointWithRBPosYAxisProj =
						Vector3.Project(internalColliderExitPoint.FastSubtract(_rigidbody.position), deltaPosDir)
						       .FastAdd(_rigidbody.position);

					PhysicsVisualization.DrawBox(new Vector3(0.2f, 0.2f, 0.2f), exitPointWithRBPosYAxisProj,
						Quaternion.identity, Time.fixedDeltaTime, Color.grey, PhysicsVisualization.VisualizationTag.ConveyorPhysics);

					// If the hit lies nearer than the body's own edge, deltaPos becomes hit minus
					// edge, a backward step. Example: hit at 0.4 and edge at 0.5 give −0.1 along
					// the direction.
					if (hitPointWithRBPosYAxisProj.FastSubtract(_rigidbody.position).sqrMagnitude <
						exitPointWithRBPosYAxisProj.FastSubtract(_rigidbody.position).sqrMagnitude)
					{
						deltaPos = hitPointWithRBPosYAxisProj.FastSubtract(exitPointWithRBPosYAxisProj);
					}
					else
					{
						//Travel towards hitpoint projection, minus the distance between the two (i.e. hit with no movement)
						// - this will result in no movement in the case of 2 overlapping rbs
						float dist = Mathf.Min(distMoved,
							Vector3.Distance(exitPointWithRBPosYAxisProj, hitPointWithRBPosYAxisProj));
						deltaPos = deltaPosDir.FastMultiply(dist);
					}

					PhysicsVisualization.DrawBox(new Vector3(0.2f, 0.2f, 0.2f), hitPointWithRBPosYAxisProj,
						Quaternion.identity, Time.fixedDeltaTime, Color.blue, PhysicsVisualization.VisualizationTag.ConveyorPhysics);
					PhysicsVisualization.DrawBox(new Vector3(0.1f, 0.1f, 0.1f),
						_rigidbody.position.FastAdd(deltaPos), Quaternion.identity,
						Time.fixedDeltaTime, Color.yellow, PhysicsVisualization.VisualizationTag.ConveyorPhysics);
				}
				else
				{
					//Note: This means that the cast reported that we are inside an object but did not provide
					//a hitpoint - cast another ray within the bounds to check for a hit and stop our movement

					//we need to raycast in the direction that we are moving, to find a hit that was from us.
					hits = Physics.RaycastNonAlloc(influencedBounds.center, deltaPosDir,
						_correctDeltaPositionForCollisionReusableArray, colliderExitDist,
						Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
					PhysicsVisualization.DrawRaycast(new Ray(influencedBounds.center, deltaPosDir),
						colliderExitDist, Time.fixedDeltaTime, Color.white, PhysicsVisualization.VisualizationTag.ConveyorPhysics);
					nearestHit = FindFirstInfluencingHit(_correctDeltaPositionForCollisionReusableArray, hits);
					if(!nearestHit.HasValue)
					{
						return false;
					}

					// A hit inside the bounds cancels the whole step.
					deltaPos = Vector3.zero;
				}
				// True whenever a qualifying hit was found, even if the step length stayed the
				// same.
				return true;
			}

			/// <summary>
			/// Compile bounds on collider and each of its children
			/// </summary>
			/// <returns></returns>
			private Bounds InfluencedColliderBounds()
			{
				// Starts from the main collider's bounds and adds every other non-null child
				// collider.
				Bounds bounds = new Bounds(_collider.bounds.center, _collider.bounds.size);
				if (_allColliders.Length > 1)
				{
					for (int i = 0; i < _allColliders.Length; i++)
					{
						Collider c = _allColliders[i];
						if (c != null && c != _collider)
						{
							bounds.Encapsulate(c.bounds);
						}
					}
				}

				return bounds;
			}
			
			private RaycastHit? FindFirstInfluencingHit(RaycastHit[] hitsList, int hits)
			{
				RaycastHit? nextHit = null;
				for (int i = 0; i < hits; i++)
				{
					// Reads the shared static buffer, which is the same array every caller passes
					// as hitsList.
					RaycastHit hit = _correctDeltaPositionForCollisionReusableArray[i];
					if (hit.rigidbody != _rigidbody &&
					    hit.transform.root != _influencingConveyor.transform.root)
					{
						// Keeps the hit with the smallest distance.
						if (nextHit == null || nextHit.Value.distance > hit.distance)
						{
							nextHit = hit;
						}
					}
				}

				return nextHit;
			}

			private bool IsConveyorInfluencing(LevelEditorCommonConveyorBelt exitedConveyor)
			{
				return _influencingConveyor != null && exitedConveyor == _influencingConveyor;
			}
			
			public void ExitConveyor(LevelEditorCommonConveyorBelt conveyor)
			{
				// The belt is dequeued first, so the peek in ExitInfluencingConveyor sees the next
				// belt instead of this one.
				_conveyorQueue.Remove(conveyor);
				
				if(IsConveyorInfluencing(conveyor)) ExitInfluencingConveyor();
			}

			/// <summary>
			/// Exit the influencing conveyor, and attempt to find a new influencing conveyor if available
			/// </summary>
			protected virtual void ExitInfluencingConveyor()
			{
				//Always ensure we remove ourselves from the conveyor - may not be found in influenced lists if were
				//authoritative and hadn't sync'd down to remote machines, but untargeted deletion - can find that
				//rb and remove it.
				_influencingConveyor.RemoveRigidbodyInfluence(_rigidbody, _isAuthoritative);

				//Check for velocity override (if we are ending)
				if (_influencingConveyor.SetVelocityOnExit)
				{
					// Example: (0, 3, 0) plus (0, 0, 1.5) gives (0, 3, 1.5), magnitude about 3.35.
					// With a threshold of 3 it is clamped to magnitude 3 in the same direction.
					var appliedVelocity = _rigidbody.velocity.FastAdd(_influencingConveyor.ConveyorVelocity);
					if (!_influencingConveyor._limitExitVelocity)
					{
						_rigidbody.velocity = appliedVelocity;
					}
					else
					{
						_rigidbody.velocity = appliedVelocity.FastClampMagnitude(_maxVelocityThreshold);
					}
				}

				// The new queue head becomes the influencing belt and is given the body here,
				// because its own earlier enqueue was ignored while it waited.
				if (TryPeekConveyorQueue(out var nextConveyor) && !IsConveyorInfluencing(nextConveyor))
				{
					//if wasn't included by us, include now rather than when we call enter for this conveyor
					nextConveyor.AddRigidbodyInfluence(_rigidbody, _isAuthoritative);
					RegisterConveyorInfluence(nextConveyor);
				}
				else
				{
					// No belt is queued, so nothing influences the body.
					_influencingConveyor = null;
				}
			}

			public bool IsConveyorInfluenceDisabled()
			{
				// Polled from Update only for bodies in remote lists.
				return !_collider.enabled || _rigidbody.isKinematic || !_rigidbody.detectCollisions;
			}

			protected virtual void RegisterConveyorInfluence(LevelEditorCommonConveyorBelt conveyor)
			{
				// The threshold is cached from the belt's speed at this moment; later speed
				// changes do not reach it until the next registration.
				_influencingConveyor = conveyor;
				CacheMaxVelocityThreshold();
			}

			protected virtual void CacheMaxVelocityThreshold()
			{
				if (_influencingConveyor != null)
				{
					// Base threshold is the absolute value of twice the belt speed.
					_maxVelocityThreshold = Math.Abs(_influencingConveyor.RigidBodyExitSpeedThreshold);
				}
				else
				{
					_maxVelocityThreshold = 0f;
				}

				_maxVelocityThresholdSqr = _maxVelocityThreshold * _maxVelocityThreshold;
			}

			public virtual void TryEnqueueConveyor(LevelEditorCommonConveyorBelt conveyor)
			{
				if (_conveyorQueue.Contains(conveyor))
				{
					return; //was already being influenced by it, ignore
				}

				_conveyorQueue.Add(conveyor);
				// Influence starts only if the queue was empty before this call; otherwise the
				// belt waits until exits promote it to the head.
				if (_conveyorQueue[0] == conveyor)
				{
					//We are newly influencing for rb rather than dequeuing from exit.
					conveyor.AddRigidbodyInfluence(_rigidbody, _isAuthoritative);
					RegisterConveyorInfluence(conveyor);
				}
			}

			public bool TryPeekConveyorQueue(out LevelEditorCommonConveyorBelt nextConveyor)
			{
				nextConveyor = null;
				if (_conveyorQueue.Count > 0)
				{
					nextConveyor = _conveyorQueue[0];
					// A null head counts as no next belt.
					return nextConveyor != null;
				}

				return false;
			}
			
			private void OnCarryObjectStartBeingCarried(FallGuysCharacterController fgcc)
			{
				// Leaves the current belt. If nothing is influencing, only a null is removed from
				// the queue.
				ExitConveyor(_influencingConveyor);
			}
		}

		/// <summary>
		/// Player variant: capsule casts against the ground mask, and belt velocity is registered
		/// with the character controller as inherited velocity.
		/// </summary>
		private class KnownPlayerRigidbody : KnownRigidbody
		{
			private FallGuysCharacterController _fgcc;
			private CapsuleCollider _capsuleCollider;
			/// <summary>
			/// Shrinks the cast radius and lengthens the cast distance by this amount.
			/// </summary>
			private const float _capsuleCastBuffer = .1f;
			private Vector3 _registeredVelocity;

			/// <summary>
			/// The base receives the controller's rolling-ball carry object, so it subscribes to
			/// that object's carried event.
			/// </summary>
			public KnownPlayerRigidbody(Rigidbody rigidbody, FallGuysCharacterController fgcc, bool isAuthoritative)
				: base(rigidbody, isAuthoritative, fgcc.Collider, fgcc.RollingBallCarryObject)
			{
				_fgcc = fgcc;
				// The cast throws if the controller's collider is not a capsule.
				_capsuleCollider = (CapsuleCollider) _fgcc.Collider;
				_collider = _fgcc.Collider;
			}

			public override bool CorrectDeltaPositionForCollision(ref Vector3 deltaPos)
			{
				float capsuleRadius = _capsuleCollider.radius;
				// Height minus two radii is the span between the sphere centres. Example: height 2
				// and radius 0.5 give 1, so the points sit ±0.5 from the centre, and the radius
				// becomes 0.4.
				float capsuleHeight = _capsuleCollider.height - 2f * capsuleRadius;
				capsuleRadius -= _capsuleCastBuffer;

				Vector3 center = _capsuleCollider.bounds.center;
				Vector3 direction = _capsuleCollider.transform.up.FastMultiply(capsuleHeight * 0.5f);
				Vector3 point0 = center.FastSubtract(direction);
				Vector3 point1 = center.FastAdd(direction);
				if (Physics.CapsuleCast(point0, point1, capsuleRadius, deltaPos.normalized, out RaycastHit nextHit,
					deltaPos.magnitude + _capsuleCastBuffer, (int)FallGuysCharacterController.GroundMask,
					QueryTriggerInteraction.Ignore))
				{
					// Example: a hit at 0.12 gives a step of 0.02. A hit closer than 0.1 gives a
					// negative step that moves the player back.
					deltaPos = deltaPos.normalized.FastMultiply(nextHit.distance - _capsuleCastBuffer);
					return true;
				}

				return false;
			}

			protected override void ExitInfluencingConveyor()
			{
				// Deregisters the exact vector stored at registration, so it matches even if the
				// belt speed changed since then.
				_fgcc.DeregisterVelocityInheritance(_registeredVelocity);
				//If the velocity was not set on exit, the jump velocity registration was added and must be removed
				if (!_influencingConveyor.SetVelocityOnExit)
				{
					_fgcc.DeregisterInheritedJumpVelocity(_registeredVelocity);
				}

				base.ExitInfluencingConveyor();
			}

			protected override void RegisterConveyorInfluence(LevelEditorCommonConveyorBelt conveyor)
			{
				base.RegisterConveyorInfluence(conveyor);
				// Stored so that ExitInfluencingConveyor can deregister the same vector.
				_registeredVelocity = conveyor.ConveyorVelocity;
				_fgcc.RegisterVelocityInheritance(_registeredVelocity);
				if (!conveyor.SetVelocityOnExit)
				{
					//If we shouldn't register the velocity on exit, then add this velocity registration to get us to jump
					//in the right direction
					_fgcc.RegisterInheritedJumpVelocity(_registeredVelocity);
				}
			}

			protected override void CacheMaxVelocityThreshold()
			{
				if (_fgcc != null && _influencingConveyor != null)
				{
					// Example: a normal max speed of 8 on a belt of speed 1.5 gives a threshold of
					// 9.5.
					_maxVelocityThreshold = _fgcc.Data.normalMaxSpeed + Mathf.Abs(_influencingConveyor.ModifiedSpeed);
				}
				else
				{
					_maxVelocityThreshold = 0f;
				}

				_maxVelocityThresholdSqr = _maxVelocityThreshold * _maxVelocityThreshold;
			}
		}
	}

}
