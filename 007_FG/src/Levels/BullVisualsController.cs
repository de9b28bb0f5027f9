/*
 * Drives the bull's Animator on game clients from charge events raised by COMMON_BullRMIController
 * and from the bull's own motion. Start subscribes to the controller's delegates, or removes this
 * component where there is no game client. Charge, brake, cancel and collision events set bools
 * and triggers directly. Each LateUpdate writes forward, lean and acceleration floats, but only
 * after SetNormal has supplied the max speed used to normalise forward velocity.
 */
using UnityEngine;

namespace Levels
{
	public class BullVisualsController : FG.Common.FGBehaviour
	{
		//-------------------
		// Animation vars
		
		private static readonly HashedAnimatorString chargeAnimParam = new HashedAnimatorString("Charge");
		private static readonly HashedAnimatorString initAnimParam = new HashedAnimatorString("Init");
		private static readonly HashedAnimatorString scoopAnimParam = new HashedAnimatorString("Scoop");
		private static readonly HashedAnimatorString cancelAnimParam = new HashedAnimatorString("Cancel");
	
		//Locomotion
		private static readonly HashedAnimatorString zVelocityAnimParam = new HashedAnimatorString("Z Velocity");
		private static readonly HashedAnimatorString xVelocityAnimParam = new HashedAnimatorString("X Velocity");
		private static readonly HashedAnimatorString accAnimParam = new HashedAnimatorString("Accel");
		//-------------------
		// Scoop player logic

		[SerializeField]
		private float _scoopAnimTimeBuffer = 0.5f;

		//----------------
		// Locomotion vars

		[SerializeField]
		private AnimationCurve _zVelocityCurve = new AnimationCurve();
		[SerializeField]
		private AnimationCurve _xVelocityLerpMultiplier = new AnimationCurve();

		[SerializeField]
		private float _leanAnimReturnToCenterMultiplier = 0.5f;
		[SerializeField]
		private COMMON_BullRMIController _rmiController;

		[SerializeField]
		private Rigidbody _rigidbody;

		[SerializeField]
		private Animator _animator;
		
		//--------------------
		// runtime vars

		private float _prevYRotation;
		private float _prevXVelocity;

		private float _scoopLastStartedTime;

		private float _maxSpeed;
		
		// ----------------------------------

		private bool _animValuesSet;

		private void Start()
		{
			if (!GameState.HasGameClient)
			{
				// Destroy removes only this component, not the GameObject, so nothing is
				// subscribed where there is no game client.
				Destroy(this);
			}
			else
			{
				_prevYRotation = transform.rotation.eulerAngles.y;
				_prevXVelocity = 0.0f;

				// Starting the timer here means a collision within the first _scoopAnimTimeBuffer
				// seconds plays no scoop.
				_scoopLastStartedTime = Time.time;
				
				//----------------
				// Bind delegates

				_rmiController.OnBraking += SetBraking;
				_rmiController.OnBuildUpCharge += SetCharging;
				_rmiController.OnEndCharge += SetNormal;
				_rmiController.OnCancelCharge += OnChargeCancel;
				_rmiController.OnPlayerCollision += OnPlayerCollision;
			}
		}

		public void SetCharging(float chargeForwardDelay)
		{
			_animator.SetBool(chargeAnimParam, true);
			_animator.SetTrigger(initAnimParam);
		}

		public void SetBraking()
		{
			_animator.SetBool(chargeAnimParam, false);
		}

		public void SetNormal(float maxSpeed)
		{
			_maxSpeed = maxSpeed;
			
			ResetAnimParams();
			// Until this flag is set, UpdateAnimParams returns early, because _maxSpeed has not
			// yet been supplied for CalcZVelocity to divide by.
			_animValuesSet = true;
		}

		private void ResetAnimParams()
		{
			_animator.SetBool(chargeAnimParam, false);
			_animator.ResetTrigger(initAnimParam);
			_animator.ResetTrigger(scoopAnimParam);
			_animator.ResetTrigger(cancelAnimParam);
		}

		private void OnChargeCancel()
		{
			_animator.SetTrigger(cancelAnimParam);
		}

		private void OnPlayerCollision()
		{
			// Throttles scoops: with the default 0.5 s buffer, collisions at 10.0 s and 10.3 s
			// trigger once, and one at 10.6 s triggers again.
			if(Time.time > _scoopLastStartedTime + _scoopAnimTimeBuffer)
			{
				_animator.SetTrigger(scoopAnimParam);

				_scoopLastStartedTime = Time.time;
			}
		}

		private void LateUpdate()
		{
			UpdateAnimParams();
		}

		private void UpdateAnimParams()
		{
			if (!_animValuesSet)
			{
				return;
			}

			//----------------------
			// ZVelocity

			float zVelocity = CalcZVelocity();
			_animator.SetFloat(zVelocityAnimParam, zVelocity);

			//----------------------
			// XVelocity

			float xVelocity = CalcXVelocity();
			_animator.SetFloat(xVelocityAnimParam, xVelocity);

			//----------------------
			// Set Acceleration

			_animator.SetFloat(accAnimParam, 1.0f);

			//----------------------

			_prevYRotation = transform.rotation.eulerAngles.y;
			_prevXVelocity = xVelocity;
		}

		private float CalcZVelocity()
		{
			// Forward speed is read along world Z, not the bull's facing; for example, 3 of a max
			// of 6 gives a factor of 0.5, which the curve then remaps.
			float zSpeedFactor = Mathf.Clamp01(_rigidbody.velocity.z / _maxSpeed);

			return _zVelocityCurve.Evaluate(zSpeedFactor);
		}

		private float CalcXVelocity()
		{
			//lean returns towards the center over time

			_prevXVelocity = Mathf.Lerp(_prevXVelocity, 0.0f, _leanAnimReturnToCenterMultiplier * Time.deltaTime);

			float yRot = transform.rotation.eulerAngles.y;

			// Only the sign of the yaw change is used, giving a target lean of -1, 0 or 1.
			float diff = yRot - _prevYRotation;
			float xVelocity = 0.0f;
			if (diff > 0.0f)
			{
				xVelocity = 1.0f;
			}
			else if (diff < 0.0f)
			{
				xVelocity = -1.0f;
			}

			float xLeanDiff = Mathf.Abs(xVelocity - _prevXVelocity);
			// The curve maps the gap between target and current lean, from 0 to 2, to a blend rate
			// that is scaled by deltaTime before the Lerp.
			float interpolationFactor = _xVelocityLerpMultiplier.Evaluate(xLeanDiff);

			return Mathf.Lerp(_prevXVelocity, xVelocity, interpolationFactor * Time.deltaTime);
		}
	}
}
