using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	public struct LocalPlayerMoveTotalEvent : Events.IEvent
	{
		public float seconds;
		public float distance;

		public LocalPlayerMoveTotalEvent(float time, float distanceKM)
		{
			seconds = time;
			distance = distanceKM;
		}
	}

	public sealed class MotorFunctionMovementStateMove : MotorSystem.MotorFunctionState
	{
		private const float LeanAnimationUpdateRate = 0.25f;
		private const float MaxLeanTargetAngle = 55.0f;
		private const float LeanAnimationScaleFactor = 2;
		private static readonly int movingParam = (int)new HashedAnimatorString("Moving");
		private bool _isTurning;
		private MotorTaskMove m_moveTask;
		private float _moveTime;
		private float _moveDistance;
		private Vector3 _prevPosition;
		private const float _moveTimeNotificationThreshold = 1;
		private MotorFunctionMovement _motorFunctionMovement;
		private static readonly MotorSystem.MotorResource.ID[] StateRequiredResources = { MotorSystem.MotorResource.ID.Movement };
		public override MotorSystem.MotorResource.ID[] RequiredResources => StateRequiredResources;

		private float _previousLeanFactor = 0f;

		public MotorFunctionMovementStateMove() : base(
			isServerOnlyUpdateState:		false, 
			supportManagedUpdateLocal:			true, 
			supportManagedFixedUpdateLocal:			true, 
			supportManagedUpdateRemote:				false, 
			supportServerStateChangedCallback:		false)
		{}

		protected override void Init()
		{
			base.Init();
			m_moveTask = GetTask<MotorTaskMove>();
		}

		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			MotorAgent.Animator.SetBool(movingParam, true);
			MotorAgent.Character.AnimatedPlayerVelocity = MotorAgent.RigidBody.velocity;
			_previousLeanFactor = 0f;
			_moveTime = 0f;
			_moveDistance = 0f;
			_prevPosition = MotorAgent.Character.CachedTransform.position;
			MotorAgent.Character.SetTailRun(true);

			_motorFunctionMovement = GetMotorFunction<MotorFunctionMovement>();
		}

		public override int UpdateState()
		{
			if (!m_moveTask.ShouldMove)
				return InactiveStateID();

			if (MotorAgent.IsLocalPlayer)
			{
				RecordDistance();
				if (_moveTime >= _moveTimeNotificationThreshold)
				{
					Events.Broadcaster.Instance.Broadcast<LocalPlayerMoveTotalEvent>(new LocalPlayerMoveTotalEvent(_moveTime, _moveDistance));
					_moveTime = 0;
					_moveDistance = 0;
				}
			}

			return base.UpdateState();
		}

		public override void End(int nextState)
		{
			base.End(nextState);
			var motorFunctionMovement = GetMotorFunction<MotorFunctionMovement>();

			MotorAgent.Animator.SetBool(movingParam, false);
			motorFunctionMovement.SetDesiredLean(0.0f);
			MotorAgent.Character.SetTailRun(false);
			
			// Send total even if we are finishing the current state
			if (MotorAgent.IsLocalPlayer && _moveTime > 0)
			{
				Events.Broadcaster.Instance.Broadcast<LocalPlayerMoveTotalEvent>(new LocalPlayerMoveTotalEvent(_moveTime, _moveDistance));
				_moveTime = 0;
				_moveDistance = 0;
			}

			if (motorFunctionMovement.ResetDesiredRotationAtEnd)
			{
				MotorAgent.Character.ResetDesiredRotation();
			}
		}

		private void CalculateDirectionAndMagnitude(out Vector3 direction, out float magnitude)
		{
			direction = m_moveTask.DesiredMove;
			direction.y = 0.0f;
			magnitude = direction.magnitude;
			direction.Normalize();
		}

		public override void OnManagedFixedUpdate_Local()
		{
			// Move
			if (m_moveTask.ShouldMove)
			{
				CalculateDirectionAndMagnitude(out var direction, out var magnitude);
				_motorFunctionMovement.ApplyNormalMovement(direction, magnitude, MotorFunctionMovement.UpdateVelocityMode.ReduceWithAngle);
			}
		}

		public override void OnManagedUpdate_Local()
		{
			if (!m_moveTask.ShouldMove)
				return;
			CalculateDirectionAndMagnitude(out Vector3 direction, out var magnitude);
			if (!_motorFunctionMovement.CanSetRotation || magnitude <= 0.0f)
				return;
			HandleCharacterLeanAnimation(direction);
			float turnSpeed = _motorFunctionMovement.TurnSpeed;
			Quaternion desiredRotation = Quaternion.LookRotation(direction);
			MotorAgent.Character.SetDesiredRotation(desiredRotation, turnSpeed);
		}

		private void HandleCharacterLeanAnimation(Vector3 direction)
		{
			float angleFromTarget = Vector3.SignedAngle(MotorAgent.Character.XZVelocity, direction, Vector3.up);

			float characterMotionLeanFactor = Mathf.Clamp(angleFromTarget / MaxLeanTargetAngle * LeanAnimationScaleFactor, -LeanAnimationScaleFactor, LeanAnimationScaleFactor) *
								Mathf.Clamp(MotorAgent.Character.NormalizedXZVelocity.magnitude * LeanAnimationScaleFactor, 0f, 1f);
			float leanDampedFactor = 0.75f * _previousLeanFactor + LeanAnimationUpdateRate * characterMotionLeanFactor;
			IsTurning = Mathf.Abs(characterMotionLeanFactor) > 1.0f;
			GetMotorFunction<MotorFunctionMovement>().SetDesiredLean(leanDampedFactor);
			_previousLeanFactor = characterMotionLeanFactor;
		}

		private void RecordDistance()
		{
			Vector3 curPosition = MotorAgent.Character.CachedTransform.position;
			float diff = Vector3.Distance(curPosition, _prevPosition);
			_prevPosition = curPosition;
			
			_moveTime += Time.deltaTime;
			_moveDistance += diff;
		}

		private bool IsTurning
		{
			set
			{
				if (value == _isTurning) return;
				_isTurning = value;
				if (_isTurning)
				{
#if FMOD_ENABLED
					MotorAgent.Character.FXController.PlaySurfaceSound(AudioManager.EventMasterData.Turn, MotorAgent.Character.FXController.CurrentSurfaceAudioMaterialType, AudioManager.EventMasterData.SurfaceParam);
#endif //FMOD_ENABLED
				}
			}
		}
	}
}
