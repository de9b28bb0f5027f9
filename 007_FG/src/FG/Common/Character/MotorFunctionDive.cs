/*
 * Runs a character's dive as a state machine of five states: inactive, dive, slide, slide in air
 * and land. It also holds the steering, orientation and slide-eligibility helpers those states
 * call. The dive state calls ApplyDiveRotation from its per-frame update and ApplyDiveMovement
 * from its fixed update, and it calls ResetAirOrientation whenever it hands control back to the
 * air. ResetDiveFlag is shared state between this function and the dive state. ResetDiveIfDiving
 * sets it, the dive state polls it and leaves, and Begin and ResetAirOrientation clear it.
 * CanTransitionToSlide chains the global setting, surface, slope-angle and downhill checks, so
 * each check runs only if the ones before it passed.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using Events;
using Levels;
using FallGuys.Gateway.Protocol.Client;

namespace FG.Common.Character
{
	public sealed class MotorFunctionDive : MotorFunction
	{
		/// <summary>
		/// Threshold for the dot product in IsLandingDownhill. At -0.125 a dive aimed slightly
		/// uphill still counts as downhill: up to about 97 degrees away from the fall line.
		/// </summary>
		private const float MinSlopeDotToSlide = -0.125f;
		private static readonly int diveStateId = MotorFunctionState.GetID<MotorFunctionDiveStateDive>();
		private static readonly int slideStateId = MotorFunctionState.GetID<MotorFunctionDiveStateSlide>();
		/// <summary>
		/// One instance of each dive state, handed to the base class through OriginalStates; the
		/// other members look states up by the ids from GetID.
		/// </summary>
		private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
		{
			new MotorFunctionDiveStateInactive(),
			new MotorFunctionDiveStateDive(),
			new MotorFunctionDiveStateSlide(),
			new MotorFunctionDiveStateSlideInAir(),
			new MotorFunctionDiveStateLand()
		};

		protected override MotorFunctionState[] OriginalStates
		{
			get
			{
				return _originalStates;
			}
		}

		public float DivingTime
		{
			get
			{
				// Reads zero whenever the active state is anything other than the dive state,
				// including slide and land.
				return _currentID == diveStateId ? CurrentState().TimeActiveLocal : 0;
			}
		}

		public float SlidingTime
		{
			get
			{
				return _currentID == slideStateId ? CurrentState().TimeActiveLocal : 0;
			}
		}

		/// <summary>
		/// Request to abort an active dive. The dive state polls it in UpdateState and exits to the
		/// air when it is true.
		/// </summary>
		public bool ResetDiveFlag
		{
			get;
			set;
		}
		public bool IsSliding => _currentID == slideStateId;
		
		protected override void OnPostInit()
		{
			_stateChangeImportance = SnapshotChange.Important;
		}

		public bool CanDive()
		{
			return CanGoToState(diveStateId);
		}

		public void ResetDiveIfDiving()
		{
			ResetDiveFlag = true;
		}

		/// <summary>
		/// Turns targetRotation toward a pose that lies face down with its up axis along the input
		/// direction. The step per frame is the input magnitude times horizontal speed times
		/// sensitivity times deltaTime, divided by the curve-driven turn velocity. Example:
		/// rotationSpeed 2, input 1, speed 10, sensitivity 1 and dt 0.02 give 0.4; a turn velocity
		/// of 4 then allows 0.1 degrees this frame. SetDesiredRotation runs even without input, so
		/// the curve still drives turning speed.
		/// </summary>
		public void ApplyDiveRotation(MotorTaskMove moveTask, float curveTime, float curveTurnSpeed, float rotationSpeed, ref Quaternion targetRotation)
		{
			float turnVelocity = curveTurnSpeed * MotorAgent.CharacterData.diveRotationCurve.Evaluate(curveTime);
			if (moveTask.ShouldMove)
			{
				Vector3 worldDirectionSought = moveTask.DesiredMove;
				float desiredRotationMagnitude = worldDirectionSought.magnitude;
				worldDirectionSought.Normalize();
				Vector3 velocity = MotorAgent.RigidBody.velocity;
				// Vertical speed is dropped so that only horizontal speed scales steering; a dive
				// with no horizontal speed cannot be steered.
				velocity.y = 0;
				float playerSensitivity = MotorAgent.CharacterData.divePlayerSensitivity;
				if (FGDebug.GlobalDebug.DebugOverrideDiveSensitivity)
				{
					playerSensitivity = FGDebug.GlobalDebug.DebugDiveSensitivity;
				}
				float turnSpeed = rotationSpeed * desiredRotationMagnitude * velocity.magnitude * playerSensitivity * Time.deltaTime;
				float deltaDegrees = turnSpeed / turnVelocity;
				targetRotation = Quaternion.RotateTowards(targetRotation, Quaternion.LookRotation(-Vector3.up, worldDirectionSought), deltaDegrees);
			}

			MotorAgent.Character.SetDesiredRotation(targetRotation, turnVelocity);
		}

		/// <summary>
		/// Pushes the character sideways during a dive using only the part of the input along the
		/// character's right axis. The push is the turn speed times the input magnitude times
		/// horizontal speed, scaled by fixedDeltaTime because it runs in the fixed step. Example: 3
		/// × 1 × 8 × 0.02 = 0.48 units per second of velocity change this step.
		/// </summary>
		public void ApplyDiveMovement(MotorTaskMove moveTask, float curveTime)
		{
			if (moveTask.ShouldMove)
			{
				Transform characterTransform = MotorAgent.Character.CachedTransform;
				Rigidbody rigidbody = MotorAgent.RigidBody;
				Vector3 worldDirectionSought = moveTask.DesiredMove;
				float desiredMoveMagnitude = worldDirectionSought.magnitude;
				worldDirectionSought.Normalize();
				Vector3 velocity = rigidbody.velocity;
				velocity.y = 0;
				float moveSpeed = MotorAgent.CharacterData.diveTurnSpeed * desiredMoveMagnitude * velocity.magnitude;
				Vector3 accelVector = Vector3.Project(worldDirectionSought, characterTransform.right);
				accelVector = moveSpeed * Time.fixedDeltaTime * accelVector;
				rigidbody.AddForceMT(accelVector, ForceMode.VelocityChange);
			}
		}

		/// <summary>
		/// While diving the body's up axis is its travel direction, so that axis, flattened,
		/// becomes the upright facing. If the body points straight up or down the flattened vector
		/// is zero and no rotation is requested.
		/// </summary>
		public void ResetAirOrientation(float speed)
		{
			ResetDiveFlag = false;

			Vector3 currentForwardWS = MotorAgent.Character.CachedTransform.up;
			currentForwardWS.y = 0.0f;
			currentForwardWS.Normalize();

			if (currentForwardWS != Vector3.zero)
			{
				Quaternion rotationFair = Quaternion.LookRotation(currentForwardWS, Vector3.up);
				MotorAgent.Character.SetDesiredRotation(rotationFair, speed);
			}
		}

		#region Slide Helper methods
		public bool CanTransitionToSlide()
		{
			// Short-circuit order matters: DoesGroundAngleAllowSliding reads the surface
			// modifier's fields, and it is only reached after DoesSurfaceSupportSliding found a
			// modifier that supports sliding.
			return CMSGlobalSettings.EnableCharacterDiveSlide && DoesSurfaceSupportSliding() && DoesGroundAngleAllowSliding() && IsLandingDownhill();
		}

		public bool DoesSurfaceSupportSliding()
		{
			return MotorAgent.Character.CurrentSurfaceModifier?.SupportSliding ?? false;
		}
		
		public bool DoesGroundAngleAllowSliding()
		{
			SurfaceModifier surfaceModifier = MotorAgent.Character.CurrentSurfaceModifier;
			if (surfaceModifier.ShouldOverrideSlideAngleCheck)
			{
				return true;
			}

			// Slope from the normal's height: a normal with y = 0.866 gives acos(0.866) ≈ 30
			// degrees.
			float slopeDegrees = Mathf.Acos(MotorAgent.Character.LastSurfaceNormal.y) * Mathf.Rad2Deg;
			return slopeDegrees > surfaceModifier.MinSlideSlopeIncline;
		}

		/// <summary>
		/// Flat ground within 0.01 of straight up always counts as downhill. Otherwise the normal
		/// is crossed with world up and negated to give a vector along the slope's contour, and
		/// that vector is crossed with the normal to give the downhill direction on the surface.
		/// The check passes when the dive's forward direction lies within the MinSlopeDotToSlide
		/// margin of that direction.
		/// </summary>
		public bool IsLandingDownhill()
		{
			Vector3 normal = MotorAgent.Character.LastSurfaceNormal;
			if(Vector3ExtensionClass.V3Equal(normal, Vector3.up, 0.01f))
			{
				return true;
			}
			Vector3 rightTowardsSlope = -Vector3.Cross(normal, Vector3.up).normalized;
			Vector3 forwardTowardsSlope = Vector3.Cross(rightTowardsSlope, normal).normalized;
			return Vector3.Dot(forwardTowardsSlope, MotorAgent.Character.DiveRelativeForwardDirection) > MinSlopeDotToSlide;
		}
		#endregion
	}
}
