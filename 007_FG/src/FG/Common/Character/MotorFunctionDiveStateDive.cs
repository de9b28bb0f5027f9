/*
 * Drives the airborne part of a dive. Begin sets the animator, disables surface modifiers and
 * lowers the ragdoll centre of mass; the state then waits diveApplyForceAfterTime before Dive sets
 * the launch velocity once. After launch, UpdateState chooses each frame between sliding, landing
 * (delayed briefly if a bouncer lies ahead), returning to the air, ragdolling and recording
 * distance for the local player. The per-frame and fixed-step hooks steer only while airborne. End
 * restores the animator and movement settings, and it broadcasts any dive time not yet reported.
 */
using FG.Common.Audio;
using FG.Common.Character.MotorSystem;
using Events;
using FMOD.Studio;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;
using Levels;

namespace FG.Common.Character
{
    /// <summary>
    /// Carries the dive time and distance accumulated since the previous broadcast, not the whole
    /// dive. The dive state sends one each time a second accumulates and again on End with the
    /// remainder; distance is the sum of per-frame position changes.
    /// </summary>
    public struct LocalPlayerDiveTotalEvent : IEvent
    {
        public float seconds;
        public float distance;

        public LocalPlayerDiveTotalEvent(float time, float distanceKM)
        {
            seconds = time;
            distance = distanceKM;
        }
    }
    
	public sealed class MotorFunctionDiveStateDive : MotorFunctionState, IFallingAudio
	{
		/// <summary>
		/// Centre of mass height used while diving; it stays in place when the dive moves on to
		/// land or slide and is reset to 0 otherwise.
		/// </summary>
		private const float DiveCenterOfMassY = 0.65f;
		/// <summary>
		/// Ground contact within the first 0.2 seconds is ignored, so a dive started on the ground
		/// does not land at once.
		/// </summary>
		private const float MinDiveDuration = 0.2f;
		private const float BounceCheckOffsetY = 1.2f;
		private const float BounceCheckRadius = 0.75f;
		/// <summary>
		/// How long, after a bouncer is first detected ahead, the state keeps diving on the ground
		/// before it lands.
		/// </summary>
		private const float BounceBufferSeconds = 0.15f;
		private const float BounceDrawPointDuration = 0.3f;
		/// <summary>
		/// Slope in degrees at which the speed-boost arch modifier falls to zero before it is
		/// clamped.
		/// </summary>
		private const float MaxAngleSpeedInstantBoost = 15f;
		private static readonly OnLocalPlayerDived localPlayerDivedEventInstance = new OnLocalPlayerDived();
		private static readonly int startDiveAnimParam = (int)new HashedAnimatorString("StartDive");
		private static readonly int diveAnimParam = (int)new HashedAnimatorString("Dive");
		private static readonly int diveLandStateId = MotorFunctionState.GetID<MotorFunctionDiveStateLand>();
		private static readonly int diveSlideStateId = MotorFunctionState.GetID<MotorFunctionDiveStateSlide>();
		private static readonly LayerMask bounceCheckLayerMask = (LayerMask)4096;
		private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[] {
			MotorResource.ID.LowerBody,
			MotorResource.ID.Movement,
			MotorResource.ID.Jostle,
			MotorResource.ID.Dive };

		/// <summary>
		/// Buffer for the non-allocating overlap query; at most three colliders are inspected per
		/// bounce check.
		/// </summary>
		private Collider[] _bounceColliders = new Collider[3];
		/// <summary>
		/// Reset to zero in Begin and after each LocalPlayerDiveTotalEvent broadcast.
		/// </summary>
		private float _diveTime;
		private float _diveDistance;
		private Quaternion _targetRotation = Quaternion.identity;
		/// <summary>
		/// False until Dive applies the launch velocity; it gates steering, ground checks and
		/// distance recording.
		/// </summary>
		private bool _diveStarted = false;
		/// <summary>
		/// -1 means no bouncer has been seen yet; otherwise it holds the TimeActiveLocal at which
		/// one was first detected.
		/// </summary>
		private float _bounceBufferTime;
		private Vector3 _prevPosition;
		
		private const float _diveTimeNotificationThreshold = 1.0f;

		private MotorTaskMove _moveTask;
		private MotorTaskDive _diveTask;
		private MotorFunctionDive _diveMotorFunction;

		public bool HasPlayedFallingVOSound { get; set; }
		public FMOD.Studio.EventInstance FallEventInstance { get; set; }
		
		public override MotorResource.ID[] RequiredResources
		{
			get
			{
				return StateRequiredResources;
			}
		}

		public MotorFunctionDiveStateDive()
			: base(false, true, true, false, false)
		{
		}

		protected override void Init()
		{
			base.Init();
			_moveTask = GetTask<MotorTaskMove>();
			_diveTask = GetTask<MotorTaskDive>();
			_diveMotorFunction = GetMotorFunction<MotorFunctionDive>();
		}

		/// <summary>
		/// The dive request is queued for clearing so the inactive state does not see it again.
		/// _prevPosition is seeded so the first distance sample measures from the dive's start.
		/// </summary>
		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			_diveMotorFunction.ResetDiveFlag = false;
			MotorAgent.Animator.SetTrigger(startDiveAnimParam);
			MotorAgent.Animator.SetBool(diveAnimParam, true);
			GetOtherMotorFunction<MotorFunctionMovement>().UseSurfaceModifiers = false;
			MotorAgent.QueueClearMotorTaskRequest(_diveTask);
			MotorAgent.RagdollController.CustomCenterOfMassY = DiveCenterOfMassY;
			_diveStarted = false;
			_diveTime = 0;
			_diveDistance = 0;
			_bounceBufferTime = -1f;
			_prevPosition = MotorAgent.Character.CachedTransform.position;
			HasPlayedFallingVOSound = false;
		}
		
		public override void End(int nextState)
		{
			base.End(nextState);
			this.StopFallingAudio(MotorAgent.Character);
			MotorAgent.Animator.ResetTrigger(startDiveAnimParam);
			MotorAgent.Animator.SetBool(diveAnimParam, false);
			GetOtherMotorFunction<MotorFunctionMovement>().UseSurfaceModifiers = true;
			MotorAgent.Character.ClearRaycastToFloorOffset();
			// Land and slide keep the lowered centre of mass and the dive orientation; any other
			// next state gets both reset.
			if (nextState != diveLandStateId && nextState != diveSlideStateId)
			{
				MotorAgent.RagdollController.CustomCenterOfMassY = 0f;
				_diveMotorFunction.ResetAirOrientation(MotorAgent.CharacterData.diveRotateToInAirSpeed);
			}

			// Flushes the time and distance left over since the last periodic broadcast.
			if (MotorAgent.IsLocalPlayer && _diveTime > 0)
			{
				Broadcaster.Instance.Broadcast<LocalPlayerDiveTotalEvent>(new LocalPlayerDiveTotalEvent(_diveTime, _diveDistance));
				_diveTime = 0;
				_diveDistance = 0;
			}
		}

		/// <summary>
		/// An abort request is checked first. Before launch the state only waits for the force
		/// delay; after launch it checks ground contact, fans, ragdolling and distance tracking in
		/// turn.
		/// </summary>
		public override int UpdateState()
		{
			if(_diveMotorFunction.ResetDiveFlag)
			{
				return ExitStateAndTransitionToInAir();
			}
			
			if (_diveStarted)
			{
				this.PlayFallingAudio(MotorAgent.Character);
				
				// Read once, so every check in this frame sees the same ground value.
				bool isTouchingGroundAtStart = MotorAgent.Character.IsTouchingGround;
				if (isTouchingGroundAtStart && TimeActiveLocal > MinDiveDuration)
				{
					if (_diveMotorFunction.CanTransitionToSlide())
					{
						// Only the locally controlled copy writes the slide request into the dive
						// task; the server branch below reads it.
						if(MotorAgent.IsControlledLocally)
						{
							_diveTask.ShouldSlide = true;
							_diveTask.isRequested = true;
						}
						
						return diveSlideStateId;
					}
					else if (MotorAgent.IsGameServer && _diveTask.isRequested && _diveTask.ShouldSlide)
					{
						return diveSlideStateId;
					}
					else
					{
						// Landing on the ground with a bouncer ahead records the time and defers
						// landing. Example: a bouncer seen at 0.5 s lets the state land only if
						// the character is still on the ground after 0.65 s.
						if (_bounceBufferTime < 0f)
						{
							if (IsAboutToBounce())
							{
								_bounceBufferTime = TimeActiveLocal;
							}
							else
							{
								return diveLandStateId;
							}
						}
						else if (TimeActiveLocal > _bounceBufferTime + BounceBufferSeconds)
						{
							return diveLandStateId;
						}
					}
				}
				
				// A dive that stays airborne inside a fan longer than the configured time is
				// abandoned back to the air.
				if(!isTouchingGroundAtStart && MotorAgent.Character.IsInFan && TimeActiveLocal > MotorAgent.CharacterData.timeTillDiveInFanMovesToInAir)
				{
					return ExitStateAndTransitionToInAir();
				}

				// This runs only on the locally controlled copy, once the dive has stayed airborne
				// longer than timeTillDiveRagdolls.
				if (MotorAgent.IsControlledLocally && !isTouchingGroundAtStart && TimeActiveLocal > MotorAgent.CharacterData.timeTillDiveRagdolls)
				{
					MotorAgent.Character.InitiateUnpinnedRagdollTaskLocalPlayerOnly();
				}
				
				if(MotorAgent.IsLocalPlayer)
				{
					RecordDistance();

					if (_diveTime >= _diveTimeNotificationThreshold)
					{
						Broadcaster.Instance.Broadcast<LocalPlayerDiveTotalEvent>(new LocalPlayerDiveTotalEvent(_diveTime, _diveDistance));
						_diveTime = 0;
						_diveDistance = 0;
					}
				}
			}
			else
			{
				// Launch is delayed until diveApplyForceAfterTime; Dive then sets _diveStarted,
				// which switches to the branch above.
				if (TimeActiveLocal >= MotorAgent.CharacterData.diveApplyForceAfterTime)
				{
					Dive();
				}
			}

			return base.UpdateState();
		}

		/// <summary>
		/// Restores upright facing before returning the inactive state's id, since the dive
		/// orientation would otherwise remain.
		/// </summary>
		private int ExitStateAndTransitionToInAir()
		{
			_diveMotorFunction.ResetAirOrientation(MotorAgent.CharacterData.diveRotateToInAirSpeed);
			return InactiveStateID();
		}

		public override void OnManagedUpdate_Local()
		{
			if (!_diveStarted || MotorAgent.Character.IsTouchingGround) 
				return;

			_diveMotorFunction.ApplyDiveRotation(_moveTask, TimeActiveLocal, MotorAgent.CharacterData.diveCurveTurnSpeed,
				MotorAgent.CharacterData.diveTurnSpeed, ref _targetRotation);
		}

		public override void OnManagedFixedUpdate_Local()
		{
			if (!_diveStarted || MotorAgent.Character.IsTouchingGround) 
				return;

			// The raycast offset follows the body's up axis, which is its travel direction during
			// the dive; End clears it.
			MotorAgent.Character.OverrideRaycastToFloorOffset(MotorAgent.CachedTransform.up *
			                                                  MotorAgent.CharacterData.slideRaycastForwardOffset);
			
			_diveMotorFunction.ApplyDiveMovement(_moveTask, TimeActiveLocal);
		}

		/// <summary>
		/// Applies the launch once. The angle and force depend on whether the dive starts grounded
		/// or airborne. The direction is the slope-adjusted vertical rotated about the character's
		/// right axis. The result is the horizontal velocity plus the dive velocity plus any
		/// inherited jump velocity, and the old vertical speed is discarded.
		/// </summary>
		private void Dive()
		{
			if (_diveStarted)
				return;
			
			_diveStarted = true;

			bool isTouchingGroundAtStart = MotorAgent.Character.IsTouchingGround;
			float diveAngle = isTouchingGroundAtStart ? MotorAgent.CharacterData.diveAngleInDegrees : MotorAgent.CharacterData.airDiveAngleInDegrees;

			Vector3 velocity = MotorAgent.RigidBody.velocity;
			velocity.y = 0;
			Vector3 forward = MotorAgent.Character.CachedTransform.forward;

			Vector3 vertical = MotorFunctionJump.CalculateSlopeAdjustedVertical(MotorAgent.Character, forward, MotorAgent.CharacterData.diveSlopeFactor, false);
			Vector3 diveDir = Quaternion.AngleAxis(diveAngle, MotorAgent.Character.CachedTransform.right) * vertical;

			float diveForce = isTouchingGroundAtStart ? MotorAgent.CharacterData.diveForce : MotorAgent.CharacterData.airDiveForce;
			diveForce *= MotorAgent.Character.CurrentSurfaceModifier.DiveForceModifier;
			
			if (MotorAgent.Character != null && MotorAgent.Character.CurrentSurfaceModifier.SupportSliding
				&& MotorAgent.Character.SpeedBoostManager.IsSpeedBoostActive(MotorAgent.GameState.SimulationTime))
			{
				// Example: a 6 degree slope gives 1 - 6/15 = 0.6, and an arch modifier of 2 gives
				// 1.2. Slopes of 15 degrees or more give 0, which the Max below lifts to 1, so the
				// boost never reduces force.
				float slopeDegrees = Mathf.Acos(MotorAgent.Character.LastSurfaceNormal.y) * Mathf.Rad2Deg;
				float normalizedSlopeAngle = 1f - Mathf.Clamp01(slopeDegrees / MaxAngleSpeedInstantBoost);
				float boostSlopeModifier = MotorAgent.CharacterData.divingSpeedArchModifier * normalizedSlopeAngle;

				boostSlopeModifier = Mathf.Max(boostSlopeModifier, 1.0f);
				diveForce *= boostSlopeModifier;
			}
			
			Vector3 diveVelocity = diveForce * diveDir;

			velocity += diveVelocity;
			velocity += MotorAgent.Character.InheritedJumpVelocity;

			MotorAgent.RigidBody.velocity = velocity;

			// Faces the body's forward axis down and its up axis along the forward direction
			// projected onto the surface, so the character lies flat, head first.
			_targetRotation = Quaternion.LookRotation(-Vector3.up, Vector3.ProjectOnPlane(forward, MotorAgent.Character.LastSurfaceNormal));
			MotorAgent.Character.SetDesiredRotation(_targetRotation, MotorAgent.CharacterData.diveCurveTurnSpeed);

			MotorAgent.CharacterEventSystem.RaiseEvent<VfxDiveEvent>(FGEventFactory.GetVfxDiveEvent());

			if (MotorAgent.IsControlledLocally)
			{
				Broadcaster.Instance.Broadcast<OnLocalPlayerDived>(localPlayerDivedEventInstance);
			}
		}

		private void RecordDistance()
		{
			Vector3 currentPosition = MotorAgent.Character.CachedTransform.position;
			float distThisFrame = Vector3.Distance(currentPosition, _prevPosition);
			_prevPosition = currentPosition;
			// Advanced by the frame's deltaTime because RecordDistance runs from UpdateState.
			_diveTime += UnityEngine.Time.deltaTime;
			_diveDistance += distThisFrame;
		}

		/// <summary>
		/// Tests a sphere of radius 0.75 placed 1.2 units ahead along the dive direction. It
		/// returns true on the first overlapping collider that is a bounce surface or common
		/// bouncer, and it draws the sphere green on a hit or red otherwise.
		/// </summary>
		private bool IsAboutToBounce()
		{
			Vector3 lookPosition = MotorAgent.CachedTransform.position + MotorAgent.Character.DiveRelativeForwardDirection * BounceCheckOffsetY;
			int collidersFound = Physics.OverlapSphereNonAlloc(lookPosition, BounceCheckRadius, _bounceColliders, bounceCheckLayerMask);
			if (collidersFound > 0)
			{
				for (int i = 0; i < collidersFound; i++)
				{
					Collider col = _bounceColliders[i];
					if (PhysicsManager.Instance.IsColliderBounceSurface(col) || PhysicsManager.Instance.IsColliderCommonBouncer(col))
					{
						PhysicsVisualization.DrawPoint(lookPosition, BounceCheckRadius, BounceDrawPointDuration, Color.green, PhysicsVisualization.VisualizationTag.Dive);
						return true;
					}
				}
			}

			PhysicsVisualization.DrawPoint(lookPosition, BounceCheckRadius, BounceDrawPointDuration, Color.red, PhysicsVisualization.VisualizationTag.Dive);
			return false;
		}
	}
}
