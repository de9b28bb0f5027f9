/*
 * Drives a character's horizontal movement through its rigidbody: it builds a target velocity from
 * a direction and an input magnitude, eases the body's velocity toward it using curves from the
 * character data, and runs the same easing again for a separate animated velocity. Other
 * motor-function states place per-state caps on max speed, turn speed and rotation angle through
 * the static methods. The first cap in the comparer's order wins, and timed clear requests fade
 * speed caps back toward the character's normal values. Each local update refreshes the lean
 * blend, the active speed boost and those fading requests. Each fixed update eases the body to a
 * stop while the move state is inactive.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using SRF;
using UnityEngine;

namespace FG.Common.Character
{
	/// <summary>
	/// Its three states sit in _originalStates in this order: inactive, move, unintentional;
	/// moveActiveStateID picks out the move state for the state checks below.
	/// </summary>
	public sealed class MotorFunctionMovement : MotorSystem.MotorFunction
	{
		private const string FullBodyLayer = "FullBody";
		private const float ZeroInclineLeniency = 0.05f;
		private static readonly int leanAnimParam = (int)new HashedAnimatorString("XLeaning");
		public enum UpdateVelocityMode
		{
			ReduceWithAngle,
			IgnoreAngle
		}

		private static readonly int moveActiveStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionMovementStateMove>();

		private readonly MotorSystem.MotorFunctionState[] _originalStates =
		{
			new MotorFunctionMovementStateInactive(), 
			new MotorFunctionMovementStateMove(), 
			new MotorFunctionMovementStateUnintentional()
		};

		protected override MotorSystem.MotorFunctionState[] OriginalStates => _originalStates;

		public bool UseSurfaceModifiers { get; set; } = true;
		public bool CanSetRotation { get; set; }
		private int _leanAnimLayerIndex;
		private SpeedBoostInstance _moveSpeedBoost = new SpeedBoostInstance();
		private float _leanCurrentAnimLayerWeight = 0.0f;
		private float _leanDesiredAnimLayerWeight = 0.0f;
		public float MinUnintentionalMoveThreshold { get; set; }
		public bool ResetDesiredRotationAtEnd { get; set; }
		public float DisableUintentionalMoveThresholdTillTime { get; set; }
		/// <summary>
		/// Keyed by the overriding state and ordered by PriorityFirstComparer; readers take
		/// Values[0], so only the first entry in that order takes effect.
		/// </summary>
		private SortedList<MotorSystem.MotorFunctionState, float> MaxSpeedOverrides { get; set; }
		private SortedList<MotorSystem.MotorFunctionState, float> TurnSpeedOverrides { get; set; }
		private SortedList<MotorSystem.MotorFunctionState, float> MaxRotationAngleOverrides { get; set; }
		/// <summary>
		/// At most one pending request per overrider is expected, since lookups use List.Find and
		/// return the first match.
		/// </summary>
		private List<SpeedOverrideClearRequest> MaxSpeedOverrideClearRequests { get; set; }

		/// <summary>
		/// The override lists are created here and nowhere else, so no override or clear-request
		/// call may run before post-init. The final subscription is what makes
		/// OnManagedUpdate_Local run at all.
		/// </summary>
		protected override void OnPostInit()
		{
			MaxSpeedOverrides = new SortedList<MotorSystem.MotorFunctionState, float>(2, new MotorSystem.MotorFunctionState.PriorityFirstComparer());
			TurnSpeedOverrides = new SortedList<MotorSystem.MotorFunctionState, float>(2, new MotorSystem.MotorFunctionState.PriorityFirstComparer());
			MaxRotationAngleOverrides = new SortedList<MotorSystem.MotorFunctionState, float>(2, new MotorSystem.MotorFunctionState.PriorityFirstComparer());
			MaxSpeedOverrideClearRequests = new List<SpeedOverrideClearRequest>(2);
			// Seeding the animated velocity from the real one stops the first animated easing from
			// starting at a stale value.
			MotorAgent.Character.AnimatedPlayerVelocity = MotorAgent.RigidBody.velocity;
			CanSetRotation = true;
			_leanDesiredAnimLayerWeight = 0.0f;
			_leanCurrentAnimLayerWeight = 0.0f;
			_leanAnimLayerIndex = MotorAgent.Animator.GetLayerIndex(FullBodyLayer);
			MinUnintentionalMoveThreshold = MotorAgent.CharacterData.unintentionalMoveSpeedThreshold;
			DisableUintentionalMoveThresholdTillTime = 0.0f;
			MotorAgent.SubscribeToManagedUpdate_Local(this);
		}

		/// <summary>
		/// Boosts are refreshed before the clear requests are processed, so MaxSpeed and TurnSpeed
		/// read within the same frame see the current boost.
		/// </summary>
		public override void OnManagedUpdate_Local()
		{
			UpdateLeanAnimationBlend();
			UpdateModifiers();
			UpdateSpeedOverrideClearRequests();
		}

		public override void OnManagedFixedUpdateState_Local()
		{
			base.OnManagedFixedUpdateState_Local();

			// Slow to a stop if not moving
			if (!IsCurrentState(moveActiveStateID) && !MotorAgent.Character.IsRollingBall)
			{
				var velocityScaleCurve = GetVelocityScaleCurve(0);
				SlowToStop(velocityScaleCurve);
			}
		}

		/// <summary>
		/// Eases the FullBody layer weight toward the target that SetDesiredLean set. If a
		/// higher-priority function owns the lower body, the lean is zeroed at once instead of
		/// faded out.
		/// </summary>
		private void UpdateLeanAnimationBlend()
		{
			// Check if anything with higher priority is overriding our lean
			if (_leanCurrentAnimLayerWeight > 0.0f)
			{
				var lowerBodyFunction = MotorAgent.GetResourceOwningMotorFunction(MotorSystem.MotorResource.ID.LowerBody);
				if (lowerBodyFunction != null && lowerBodyFunction.Priority > Priority)
				{
					SetDesiredLean(0.0f);
					_leanCurrentAnimLayerWeight = 0.0f;
					MotorAgent.Character.SetDesiredAnimLayerWeight(_leanAnimLayerIndex, _leanCurrentAnimLayerWeight, 0.0f);
					return;
				}
			}

			if (_leanCurrentAnimLayerWeight == _leanDesiredAnimLayerWeight) return;

			// The step is 5 times fixedDeltaTime; with 0.02 that is 0.1 per call, so going from 0
			// to 1 takes ten calls.
			_leanCurrentAnimLayerWeight = Mathf.MoveTowards(_leanCurrentAnimLayerWeight, _leanDesiredAnimLayerWeight, 5 * Time.fixedDeltaTime);

			MotorAgent.Character.SetDesiredAnimLayerWeight(_leanAnimLayerIndex, _leanCurrentAnimLayerWeight, 0.0f);
		}

		public void UpdateModifiers()
		{
			// The boost instance is overwritten through the out parameter on every call; MaxSpeed
			// and TurnSpeed then read multipliers from it at the current simulation time.
			MotorAgent.SpeedBoostManager.GetCurrentActiveSpeedBoost(MotorAgent.GameState.SimulationTime, out _moveSpeedBoost);
		}

		public void SetDesiredLean(float factor)
		{
			MotorAgent.Animator.SetFloat(leanAnimParam, factor);
			// The layer weight is binary: a factor of 0.03 leaves the layer off while 0.06 turns
			// it fully on, and the factor itself still feeds the XLeaning parameter.
			_leanDesiredAnimLayerWeight = Mathf.Abs(factor) > ZeroInclineLeniency ? 1.0f : 0.0f;
		}

		public bool CanMove()
		{
			return CanGoToState(moveActiveStateID);
		}

		/// <summary>
		/// On the ground the direction is projected onto the surface plane and renormalized, so a
		/// slope does not shrink the speed. In the air only its x and z are used, so the
		/// direction's length scales the result. By default the y component is then replaced by the
		/// body's current vertical velocity, which leaves gravity and jumps alone.
		/// </summary>
		private Vector3 GetTargetVelocity(Vector3 direction, float speed, bool maintainOriginalYVelocity = true)
		{
			// Project onto surface normal if grounded
			Vector3 targetVelocity;
			if (MotorAgent.Character.IsTouchingGround)
			{
				Vector3 moveDir = Vector3.ProjectOnPlane(direction, MotorAgent.Character.SurfaceNormal);
				moveDir.Normalize();
				targetVelocity = moveDir * speed;
			}
			else
			{
				targetVelocity = new Vector3(direction.x, 0, direction.z) * speed;
			}

			// Apply current Y velocity
			if (maintainOriginalYVelocity)
			{
				targetVelocity.y = MotorAgent.RigidBody.velocity.y;
			}

			return targetVelocity;
		}

		/// <summary>
		/// magnitude is the 0..1 input strength: it scales MaxSpeed for the target, selects the
		/// velocity or drag curve, and when it is above zero enables the angle slowdown in
		/// DetermineNewVelocity.
		/// </summary>
		public void ApplyNormalMovement(Vector3 direction, float magnitude, UpdateVelocityMode updateVelocityMode)
		{
			float speed = magnitude * MaxSpeed;
			var targetVelocity = GetTargetVelocity(direction, speed);
			var velocityScaleCurve = GetVelocityScaleCurve(magnitude);
			UpdateVelocity(magnitude, targetVelocity, velocityScaleCurve, updateVelocityMode);
		}
		
		public void ApplyMovementDirect(Vector3 direction, float speed, float acceleration = 1.0f)
		{
			var targetVelocity = GetTargetVelocity(direction, speed);
			UpdateVelocityDirect(targetVelocity, acceleration);
		}
		
		/// <summary>
		/// Each call closes a fixed fraction of the gap, acceleration times fixedDeltaTime: with
		/// acceleration 1 and a 0.02 step that is 2% per call, and with acceleration times step at
		/// 1 or more the target is reached at once.
		/// </summary>
		private void UpdateVelocityDirect(Vector3 targetVelocity, float acceleration = 1.0f)
		{
			Vector3 currentVelocity = MotorAgent.RigidBody.velocity;

			float distance = (currentVelocity - targetVelocity).magnitude;

			MotorAgent.RigidBody.velocity = Vector3.MoveTowards(currentVelocity, targetVelocity, distance * (acceleration * Time.fixedDeltaTime));
		}

		/// <summary>
		/// Shared by the real and the animated velocity, which differ only in the starting velocity
		/// and the two surface modifiers passed in. A zero target skips the downhill scaling.
		/// </summary>
		private Vector3 DetermineNewVelocity(Vector3 currentVelocity, float inputMagnitude, Vector3 targetVelocity, float surfaceVelocityModifier, float surfaceAccelerationModifier, AnimationCurve velocityScaleCurve, UpdateVelocityMode updateVelocityMode)
		{
			if (targetVelocity != Vector3.zero)
			{
				targetVelocity = ModifyTargetVelocityOnCurrentSurface(targetVelocity);
			}

			float distance = Vector3.Distance(currentVelocity, targetVelocity);

			// Increase accel/decel with higher speed
			float curveTimeInputMagnitude = distance / (MotorAgent.CharacterData.normalMaxSpeed * 2.0f);
			float curveDt = velocityScaleCurve.Evaluate(curveTimeInputMagnitude);

			Vector3 newVelocity = Vector3.MoveTowards(
				currentVelocity,
				targetVelocity,
				distance *
				curveDt *
				Time.fixedDeltaTime *
				surfaceVelocityModifier);

			// We perform next step using local direction
			var meTransform = MotorAgent.Character.CachedTransform;
			Vector3 newLocalDir = meTransform.InverseTransformDirection(newVelocity);

			// Update drag/angle if key is held
			if (updateVelocityMode == UpdateVelocityMode.ReduceWithAngle && inputMagnitude > 0)
			{
				Vector3 oldLocalDir = meTransform.InverseTransformDirection(currentVelocity);
				Vector3 targetLocalDir = meTransform.InverseTransformDirection(targetVelocity);

				// Update curve dt using our current speed value
				curveTimeInputMagnitude = Mathf.Clamp01(oldLocalDir.magnitude / MaxSpeed);

				// Apply forward modifier
				curveDt = MotorAgent.CharacterData.forwardAccCurve.Evaluate(curveTimeInputMagnitude);
				targetLocalDir = Vector3.MoveTowards(
					oldLocalDir,
					targetLocalDir,
					curveDt *
					Time.fixedDeltaTime *
					surfaceAccelerationModifier);

				// Apply angle modifier
				// Use actual velocity as our position since the animated one ignores the angle change slow down
				curveTimeInputMagnitude = Mathf.Clamp01(Vector3.Angle(currentVelocity.normalized, targetVelocity.normalized) / 180);
				curveDt = MotorAgent.CharacterData.turnModCurve.Evaluate(curveTimeInputMagnitude);
				newLocalDir = Vector3.MoveTowards(
					targetLocalDir,
					newLocalDir,
					distance *
					curveDt);
			}

			// Bring back to world space
			return meTransform.TransformDirection(newLocalDir);
		}
		
		/// <summary>
		/// The scaling rises with how far the target points below the horizontal. With
		/// DownhillSpeedModifierMaxAngle 30, a target 15 degrees downhill lies 105 degrees from up,
		/// giving 15/30 = 0.5, and a DownhillSpeedModifier of 1.4 then scales it by 1 + 0.4 × 0.5 =
		/// 1.2. Level or uphill targets give a factor of 0 after the clamp and are left unchanged.
		/// </summary>
		private Vector3 ModifyTargetVelocityOnCurrentSurface(Vector3 targetVelocity)
		{
			// Modify velocity based on current surface
			SurfaceModifier surfaceModifier = MotorAgent.Character.CurrentSurfaceModifier;

			var targetVelocityAngle = Vector3.Angle(Vector3.up, targetVelocity);
			var velocityAngleFromNormal = targetVelocityAngle - 90.0f;

			float velocityModifier = Mathf.Clamp(velocityAngleFromNormal / surfaceModifier.DownhillSpeedModifierMaxAngle, 0.0f, 1.0f);

			float downhillModifier = MotorAgent.Character.CurrentSurfaceModifier.DownhillSpeedModifier - 1.0f;
			return targetVelocity * (1.0f + (downhillModifier * velocityModifier));
		}

		private void UpdateVelocity(float inputMagnitude, Vector3 targetVelocity, AnimationCurve velocityScaleCurve, UpdateVelocityMode updateVelocityMode)
		{
			// When UseSurfaceModifiers is false, the default surface supplies the curve modifiers,
			// but DetermineNewVelocity still applies downhill scaling from the current surface.
			var surfaceModifier = UseSurfaceModifiers ? MotorAgent.Character.CurrentSurfaceModifier : MotorAgent.Character.DefaultSurfaceModifier;
			Rigidbody rigidBody = MotorAgent.RigidBody;

			// Determine new velocity
			Vector3 newVelocity = DetermineNewVelocity(
				rigidBody.velocity,
				inputMagnitude,
				targetVelocity,
				surfaceModifier.VelocityCurveModifier,
				surfaceModifier.AccelerationCurveModifier,
				velocityScaleCurve,
				updateVelocityMode);

			// Apply new velocity
			rigidBody.velocity = newVelocity;

			// Determine animated velocity
			Vector3 newAnimatedVelocity;
			// Surfaces that allow frictionless animation run a second easing from the previous
			// animated velocity with the visual modifiers, so the animation can move differently
			// from the body. Other surfaces copy the physical result.
			if (surfaceModifier.AllowFrictionlessMovementAnimation)
			{
				newAnimatedVelocity = DetermineNewVelocity(
					MotorAgent.Character.AnimatedPlayerVelocity,
					inputMagnitude,
					targetVelocity,
					surfaceModifier.VisualVelocityCurveModifier,
					surfaceModifier.VisualAccelerationCurveModifier,
					velocityScaleCurve,
					updateVelocityMode
				);
			}
			else
			{
				newAnimatedVelocity = newVelocity;
			}
			MotorAgent.Character.AnimatedPlayerVelocity = newAnimatedVelocity;
		}

		/// <summary>
		/// Aims at zero horizontal speed while keeping the current vertical speed. IgnoreAngle and
		/// magnitude 0 skip the turn slowdown, so only the given curve shapes the deceleration.
		/// </summary>
		public void SlowToStop(AnimationCurve velocityScaleCurve)
		{
			// Get normal velocity
			Vector3 targetVelocity = Vector3.zero;

			// Apply current Y velocity
			targetVelocity.y = MotorAgent.RigidBody.velocity.y;

			UpdateVelocity(0.0f, targetVelocity, velocityScaleCurve, UpdateVelocityMode.IgnoreAngle);
		}

		public float TurnSpeed
		{
			get
			{
				// A turn override is returned as is, with no speed-boost multiplier; only the
				// normal turn speed is boosted.
				if (TurnSpeedOverrides.Count > 0)
					return TurnSpeedOverrides.Values[0];
				else
					return MotorAgent.CharacterData.normalTurnSpeed * _moveSpeedBoost.GetTurnSpeedMultiplier(MotorAgent.GameState.SimulationTime);
			}
		}

		public float MaxSpeed
		{
			get
			{
				// An override replaces the normal speed before the surface and boost multipliers
				// apply. For example, an override of 6 on a 0.5 surface with a 1.2 boost gives
				// 3.6.
				float maxSpeed = MotorAgent.CharacterData.normalMaxSpeed;
				if (MaxSpeedOverrides.Count > 0) maxSpeed = MaxSpeedOverrides.Values[0];
				if (UseSurfaceModifiers && MotorAgent.Character.CurrentSurfaceModifier != null) maxSpeed *= MotorAgent.Character.CurrentSurfaceModifier.MaxSpeedModifier;
				return maxSpeed * _moveSpeedBoost.GetMoveSpeedMultiplier(MotorAgent.GameState.SimulationTime);
			}
		}

		/// <summary>
		/// Returns -1 when no state caps rotation; stored caps are always above 0, since
		/// OverrideMaxRotationAngle drops anything else.
		/// </summary>
		public float MaxRotationAngle
		{
			get
			{
				if (MaxRotationAngleOverrides.Count > 0)
					return MaxRotationAngleOverrides.Values[0];
				else
					return -1f;
			}
		}

		/// <summary>
		/// Zero input picks a drag curve for slowing down and other input a velocity curve for
		/// speeding up, each in a ground or an air variant depending on IsTouchingGround.
		/// </summary>
		private AnimationCurve GetVelocityScaleCurve(float inputMagnitude)
		{
			if (inputMagnitude.ApproxZero())
			{
				return MotorAgent.Character.IsTouchingGround ? MotorAgent.CharacterData.normalDragScalingCurve : MotorAgent.CharacterData.aerialDragScalingCurve;
			}
			return MotorAgent.Character.IsTouchingGround ? MotorAgent.CharacterData.normalVelocityScalingCurve : MotorAgent.CharacterData.aerialVelocityScalingCurve;
		}

		private void UpdateSpeedOverrideClearRequests()
		{
			var speedClearRequestCount = MaxSpeedOverrideClearRequests.Count;
			if (speedClearRequestCount <= 0)
				return;

			// It walks backwards so that RemoveAt does not shift requests that are still to be
			// visited. An expired request removes its overrider's speed and turn entries together
			// with itself. A live one rewrites them with values faded toward normal, and a value
			// of -1 leaves that list untouched.
			for (var i = speedClearRequestCount - 1; i >= 0; i--)
			{
				var request = MaxSpeedOverrideClearRequests[i];
				float currentSimTime = MotorAgent.GameState.SimulationTime;
				if (request.ShouldClearRequest(currentSimTime))
				{
					var overrider = request.Overrider;
					MaxSpeedOverrides.Remove(overrider);
					TurnSpeedOverrides.Remove(overrider);
					MaxSpeedOverrideClearRequests.RemoveAt(i);
					continue;
				}

				var maxSpeedOverride = request.GetMaxSpeedOverride(currentSimTime, MotorAgent.CharacterData.normalMaxSpeed);
				var maxTurnSpeedOverride = request.GetMaxTurnSpeedOverride(currentSimTime, MotorAgent.CharacterData.normalTurnSpeed);
				UpdateSpeedOverrides(request.Overrider, maxSpeedOverride, maxTurnSpeedOverride);
			}
		}
		
		private bool IsSpeedOverrideClearRequestPending(MotorSystem.MotorFunctionState overrider, out SpeedOverrideClearRequest pendingRequest)
		{
			pendingRequest = MaxSpeedOverrideClearRequests.Find(clearRequest => clearRequest.Overrider == overrider);
			return pendingRequest != null;
		}
		
		/// <summary>
		/// Negative values mean no cap for that kind. Without a pending clear request, List.Add
		/// throws if the overrider already holds an entry. With one, the fade is cancelled and the
		/// existing entries are overwritten instead, and the debug asserts expect them to be there.
		/// </summary>
		public static void OverrideSpeeds(MotorSystem.MotorFunctionState overrider, float maxSpeed, float turnSpeed = -1f)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			if (moveMotorFunction.IsSpeedOverrideClearRequestPending(overrider, out var pendingRequest))
			{
				// If overrider had a pending speed clear request, we just simply remove it and update the values
				moveMotorFunction.MaxSpeedOverrideClearRequests.Remove(pendingRequest);
				UpdateSpeedOverrides(overrider, maxSpeed, turnSpeed);
			}
			else
			{
				if (maxSpeed >= 0)
					moveMotorFunction.MaxSpeedOverrides.Add(overrider, maxSpeed);

				if (turnSpeed >= 0)
					moveMotorFunction.TurnSpeedOverrides.Add(overrider, turnSpeed);
			}
		}
		
		public static void OverrideMaxRotationAngle(MotorSystem.MotorFunctionState overrider, float maxRotationAngle)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			if (maxRotationAngle > 0)
				moveMotorFunction.MaxRotationAngleOverrides.Add(overrider, maxRotationAngle);
		}

		/// <summary>
		/// Changes only entries that already exist; a negative value skips that list.
		/// </summary>
		public static void UpdateSpeedOverrides(MotorSystem.MotorFunctionState overrider, float maxSpeed, float turnSpeed = -1f)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			if (maxSpeed >= 0)
			{
				GDbg.assert(moveMotorFunction.MaxSpeedOverrides.ContainsKey(overrider), "Trying to update max speed override that hasn't been set");
				moveMotorFunction.MaxSpeedOverrides[overrider] = maxSpeed;
			}
			if (turnSpeed >= 0)
			{
				GDbg.assert(moveMotorFunction.TurnSpeedOverrides.ContainsKey(overrider), "Trying to update turn speed override that hasn't been set");
				moveMotorFunction.TurnSpeedOverrides[overrider] = turnSpeed;
			}
		}

		/// <summary>
		/// The out value is -1 when the overrider holds no max-speed entry.
		/// ClearSpeedOverridesAfterTime passes that -1 on, so the request marks that speed as not
		/// overridden.
		/// </summary>
		public static bool IsOverridingMaxSpeed(MotorSystem.MotorFunctionState overrider, out float maxSpeedOverride)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			var maxSpeedOverridesSortedList = moveMotorFunction.MaxSpeedOverrides;
			maxSpeedOverride = -1f;
			if (maxSpeedOverridesSortedList.ContainsKey(overrider))
			{
				maxSpeedOverride = maxSpeedOverridesSortedList[overrider];
				return true;
			}

			return false;
		}

		public static bool IsOverridingMaxTurnSpeed(MotorSystem.MotorFunctionState overrider, out float maxTurnSpeedOverride)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			var maxTurnSpeedOverridesSortedList = moveMotorFunction.TurnSpeedOverrides;
			maxTurnSpeedOverride = -1f;
			if (maxTurnSpeedOverridesSortedList.ContainsKey(overrider))
			{
				maxTurnSpeedOverride = maxTurnSpeedOverridesSortedList[overrider];
				return true;
			}

			return false;
		}

		public static void ClearSpeedOverrides(MotorSystem.MotorFunctionState overrider)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			moveMotorFunction.MaxSpeedOverrides.Remove(overrider);
			moveMotorFunction.TurnSpeedOverrides.Remove(overrider);
		}

		/// <summary>
		/// This starts a fade from the caps held now toward normal over time seconds. With an
		/// existing request and overrideExistingRequest set, only its timer restarts and the
		/// captured values stay. Without the flag, a warning is logged and another request is still
		/// added. An overrider that holds no caps adds nothing.
		/// </summary>
		public static void ClearSpeedOverridesAfterTime(MotorSystem.MotorFunctionState overrider, float time, bool overrideExistingRequest = false)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();

			if (moveMotorFunction.IsSpeedOverrideClearRequestPending(overrider, out var pendingRequest))
			{
				if (overrideExistingRequest)
				{
					pendingRequest.UpdateStartSimulationTime(moveMotorFunction.MotorAgent.GameState.SimulationTime);
					return;
				}
				
				GDbg.DebugLogWarning("[MotorFunctionMovement][ClearSpeedOverrideAfterTime] Trying to clear Speeds Override when there's alreadya request in place. Use overrideExistingRequest parameter to override it, or check what is causing the issue.");
			}
			
			bool overridingMaxSpeed = IsOverridingMaxSpeed(overrider, out var maxSpeed);
			bool overridingMaxTurnSpeed = IsOverridingMaxTurnSpeed(overrider, out var maxTurnSpeed);

			if (!overridingMaxSpeed && !overridingMaxTurnSpeed)
				return;
			
			var speedClearRequest = new SpeedOverrideClearRequest(overrider, moveMotorFunction.MotorAgent.GameState.SimulationTime, time, maxSpeed, maxTurnSpeed);
			moveMotorFunction.MaxSpeedOverrideClearRequests.Add(speedClearRequest);
		}
		
		public static void ClearMaxRotationAngleOverride(MotorSystem.MotorFunctionState overrider)
		{
			MotorFunctionMovement moveMotorFunction = overrider.GetOtherMotorFunction<MotorFunctionMovement>();
			moveMotorFunction.MaxRotationAngleOverrides.Remove(overrider);
		}

		/// <summary>
		/// Factors of 1 or less do nothing. The horizontal velocity is scaled and then capped at
		/// MaxSpeed, while the vertical part is kept. A speed of 5 boosted by 1.5 to 7.5 with
		/// MaxSpeed 6 becomes 6, and a speed already above MaxSpeed is cut down to it.
		/// </summary>
		public void ApplyInstantVelocityBoost(float velocityBoost)
		{
			// Don't do it if we dont have a boost!
			if (velocityBoost <= 1.0f)
				return;

			var currentXZVelocity = MotorAgent.Character.XZVelocity;
			var maxSpeed = MaxSpeed;
			
			var boostedVelocity = currentXZVelocity * velocityBoost;
			var clampedVelocity = Vector3.ClampMagnitude(boostedVelocity, maxSpeed);
			MotorAgent.RigidBody.velocity = clampedVelocity.ReplaceComponents(null, MotorAgent.RigidBody.velocity.y, null);
		}
	}
}
