/*
 * Moves an AI character on the server. Each physics step applies the input last passed to TryMove
 * as a turn toward the direction, a speed change toward a target speed and an optional jump, then
 * clears the input. Clients release the Rigidbody constraints and remove the component, leaving
 * motion to the server. Fast collisions with objects tagged Dynamic stun the character and swap
 * its collider's physic material until it has stayed grounded for _timeToGetup seconds. Enabled
 * server instances are listed in the static currentNPCs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using MIVAREX.Utility;

namespace Levels
{
	public class NPCController : FGBehaviour
	{
		//-------------------
		// Referenced Scripts:

		[Header("Collider Properties")]
		[SerializeField]
		private Collider _collider = null;
		[SerializeField]
		private PhysicMaterial _stunnedPhysicMaterial = null;
		[SerializeField]
		private LayerMaskScriptableObject _groundedLayerMask = null;

		//-------------------
		// Misc vars:

		/// <summary>
		/// Base Speed of the NPC; Speed can be overriden here by using the 'SpeedOverride' property.
		/// </summary>
		[Header("Movement")]
		public float NPCSpeed = 5f;
		public float maxRotationDelta = 270f;
		public float maxSpeedDelta = 10;
		public bool constrainRotation = true;

		[Space]
		public float dynamicCollisionStunForce = 10;
		[SerializeField]
		private float _timeToGetup = 0.6f;

		[Header("Jump")]
		public bool canJump = true;
		public float jumpForce = 10;
		[Range(0f, 1f)]
		public float gravityMultiplier = 1f;
		
		private PhysicMaterial _defaultPhysicMaterial;

		/// <summary>
		/// float.MinValue marks no override; any other value replaces NPCSpeed in
		/// ApplyInputDirection.
		/// </summary>
		public float SpeedOverride { get; set; } = float.MinValue;

		public float MaxSpeedDeltaOverride { get; set; } = float.MinValue;

		private float _currentTargetSpeed = 0.0f;

		public static List<NPCController> currentNPCs = new List<NPCController>();

		//-------------------
		// Runtime vars:

		public struct NPCInput
		{
			public Vector3 direction;
			public bool jump;

			public NPCInput(Vector3 direction)
			{
				this.direction = direction;
				jump = false;
			}

			public NPCInput(Vector3 direction, bool jump)
			{
				this.direction = direction;
				this.jump = jump;
			}

			public static NPCInput None { get => new NPCInput { direction = Vector3.zero, jump = false }; }
		};

		private NPCInput _input;

		private bool _isStunned;
		private bool _isGrounded;

		/// <summary>
		/// Lets FixedUpdate change the Rigidbody constraints only when CanMove flips, rather than
		/// on every step.
		/// </summary>
		private bool _couldMovePreviousFrame;

		private const float GroundAngleDeviance = 50f;
		private float _getupTimer;

		//-------------------
		// Public properties

		public Rigidbody rigidbody { get; private set; } = null;

		public bool IsServer { get => GameState.IsGameServer; }

		public virtual bool CanMove { get => GameState.IsGamePlaying && !_isStunned; }

		//-------------------

		protected virtual void Start()
		{
			//references:

			rigidbody = GetComponent<Rigidbody>();

			//constraints:
			if (!IsServer)
			{
				//release local Rigidbody constraints
				rigidbody.constraints = RigidbodyConstraints.None;
				// Constraints are released before the component is destroyed, because no
				// FixedUpdate runs here afterwards to manage them.
				Destroy(this);
			}
			else
				_defaultPhysicMaterial = _collider.material;
		}

		private void FixedUpdate()
		{
			if (!IsServer)
				return;

			if (_couldMovePreviousFrame != CanMove && constrainRotation)
			{
				// Rotation is frozen while the NPC steers itself and freed while it is stunned or
				// outside play, so it can tumble.
				rigidbody.constraints = CanMove ? RigidbodyConstraints.FreezeRotation : RigidbodyConstraints.None;
			}

			_couldMovePreviousFrame = CanMove;

			//movement
			if (CanMove)
			{
				Move();
				Jump();
			}

			// Input is consumed each step, so callers must call TryMove on every physics step to
			// keep moving.
			_input = NPCInput.None;
		}

		private void OnEnable()
		{
			if (!IsServer)
				return;

			currentNPCs.Add(this);
		}

		private void OnDisable()
		{
			if (!IsServer)
				return;

			currentNPCs.Remove(this);
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (!IsServer)
				return;

			if (CheckForceSqrMagnitudeForStun(collision.relativeVelocity.sqrMagnitude, collision.gameObject))
			{
				Stun();
			}
		}

		private void OnCollisionStay(Collision collision)
		{
			//We already found a ground collider, we don't want to continue.
			if (_isGrounded) return;

			//Object was not on the Grounded Layer.
			if (collision.gameObject.layer != LayersConsts.DEFAULT_INT && ((1 << collision.gameObject.layer) & (int)_groundedLayerMask.layerMask) == 0) return;

			foreach (ContactPoint contact in collision.contacts)
			{
				if (IsTouchingGround(contact))
				{
					_isGrounded = true;
				}
			}
		}

		private static bool IsTouchingGround(ContactPoint contact)
		{
			// A contact counts as ground when its normal is less than 50 degrees from straight up.
			return Vector3.Angle(contact.normal, Vector3.up) < GroundAngleDeviance;
		}

		private bool CheckForceSqrMagnitudeForStun(float sqrMagnitude, GameObject otherObject)
		{
			// Compares squared values to avoid a square root: with the default of 10, relative
			// speeds above 10 stun, meaning squared magnitudes above 100.
			bool ignoreForce = otherObject.CompareTag("Dynamic") && sqrMagnitude > Mathf.Pow(dynamicCollisionStunForce, 2);

			bool alreadyStunned = false;

			bool shouldBeStunned = ignoreForce || alreadyStunned;

			return shouldBeStunned;
		}

		public void Jump()
		{
			//Only available in levels where it is desired.
			if (!canJump) return;

			if (_input.jump)
			{
				//simple jump for now, no stamina check or anything
				rigidbody.AddForceMT(Vector3.up * jumpForce, ForceMode.VelocityChange);
			}
		}

		public void Stun()
		{
			if (!IsServer)
				return;

			_collider.material = _stunnedPhysicMaterial;
			_isStunned = true;
			_isGrounded = false;
			_getupTimer = 0f;
			StartCoroutine(StunTillGrounded());
		}

		public void TryMove(NPCInput input)
		{
			_input = input;
		}

		public void SetRotationToTargetDirection(Vector3 direction)
		{
			direction.y = 0;
			direction.Normalize();
			rigidbody.rotation = Quaternion.LookRotation(direction);
		}

		public void ForceCurrentTargetSpeed(float speed)
		{
			_currentTargetSpeed = speed;
		}

		private void Move()
		{
			if (_input.direction != Vector3.zero)
			{
				ApplyInputDirection(_input.direction);
			}

			if (rigidbody.velocity.y < 0)
			{
				// While falling, adds an upward acceleration of (1 - gravityMultiplier) times
				// gravity; at 0.5, falls accelerate at half gravity.
				rigidbody.AddForceMT(-Physics.gravity * (1 - gravityMultiplier), ForceMode.Acceleration);
			}
		}

		private void ApplyInputDirection(Vector3 targetDirection)
		{
			targetDirection.Normalize();

			//rotate towards target
			CachedTransform.rotation = Quaternion.RotateTowards(CachedTransform.rotation, Quaternion.LookRotation(targetDirection),
				maxRotationDelta * Time.deltaTime); //This conversion has nothing to do with the fixed delta time

			//slow down movement when the desired direction is away from the current facing direction.

			float angle = Vector3.Angle(CachedTransform.forward, targetDirection);
			// The facing error from 0 to 180 degrees is mapped onto a factor running from 1 down
			// to 0, so turning away from the target slows the NPC.
			float targetSpeedFactor = MIVAREX.Utility.Maths.Map(angle, 0f, 180f, 1f, 0f);

			float targetSpeed = targetSpeedFactor * (SpeedOverride != float.MinValue ? SpeedOverride : NPCSpeed);


			float maxSpeedDeltaToUse = MaxSpeedDeltaOverride != float.MinValue ? MaxSpeedDeltaOverride : maxSpeedDelta;

			// The target speed changes by at most maxSpeedDelta per second; with the default of
			// 10, going from 0 to 5 takes 0.5 s.
			_currentTargetSpeed = Mathf.MoveTowards(
				_currentTargetSpeed,
				targetSpeed,
				maxSpeedDeltaToUse * Time.fixedDeltaTime);

			Vector3 desiredVelocity = CachedTransform.forward * _currentTargetSpeed;

			// Applies only the horizontal difference as an instant velocity change, leaving
			// vertical velocity to gravity and jumps.
			Vector3 deltaVelocity = desiredVelocity - rigidbody.velocity;

			deltaVelocity.y = 0;

			rigidbody.AddForceMT(deltaVelocity, ForceMode.VelocityChange);
		}

		private IEnumerator StunTillGrounded()
		{
			// The stun ends only after the NPC is grounded and the timer, which advances only
			// while grounded, reaches _timeToGetup (0.6 s by default).
			while (!_isGrounded || _getupTimer < _timeToGetup)
			{
				float dt = Time.deltaTime;

				if (_isGrounded)
				{
					_getupTimer += dt;
				}

				yield return null;
			}

			HandleStunEnded();
		}

		private void HandleStunEnded()
		{
			_collider.material = _defaultPhysicMaterial;
			_isStunned = false;
		}
	}
}
