/*
 * Keeps a pendulum swinging by resetting its angular velocity whenever it passes near the bottom
 * of its arc moving slowly. Start caches rotation projections from the object's rotation, picks a
 * randomly scaled swing velocity and a random delay, waits until the tutorial is playing, then
 * waits out the delay. Only after that does FixedUpdate start pushing.
 */
using System.Collections;
using UnityEngine;
using Rennelor.Tools.Utils;
using Util;

namespace BrisaRa.Tutorial
{
	public class TutorialPendulum : MonoBehaviour
	{
		[SerializeField] 
		private float _velocityThreshold;
		
		[SerializeField] 
		private float _pushRange;
		
		[SerializeField] 
		private float _delayMin;
		
		[SerializeField] 
		private float _delayMax;

		[SerializeField] 
		private Rigidbody _pendulumRB;

		[SerializeField] 
		private FloatRange _minMaxScaler = new FloatRange(1f, 1f);

		private float _delay;
		private bool _canPush;
		private Vector3 _swingVelocity;
		private Quaternion _localToWorldRotationProjection;
		private Quaternion _worldToLocalRotationProjection;
		
		#region Default_Unity_Scripts

		private IEnumerator Start()
		{
			var rot = transform.rotation;
			_worldToLocalRotationProjection = Quaternion.Euler(-rot.eulerAngles);
			_localToWorldRotationProjection = Quaternion.Euler(rot.eulerAngles);
			
			var vel = _localToWorldRotationProjection * new Vector3(_velocityThreshold, 0f, 0f);
			_swingVelocity = CalcRandomScaledSwingVelocity(vel);

			_delay = Random.Range(_delayMin, _delayMax);

			var waitTillGamePlaying = CoroutineUtils.WaitUntil(() => TutorialManager.Instance.IsGamePlaying);
			yield return waitTillGamePlaying;

			var waitTillPush = CoroutineUtils.WaitForSeconds.Get(_delay);
			yield return waitTillPush;

			_canPush = true;
		}

		private Vector3 CalcRandomScaledSwingVelocity(Vector3 velocity)
		{
			var percentageScale = Random.Range(_minMaxScaler.Min, _minMaxScaler.Max);
			var scaledVelocity = velocity * percentageScale;
			return scaledVelocity;
		}

		private void FixedUpdate()
		{
			if (_canPush)
				Push();
		}
		#endregion


		private void Push()
		{
			var localAngularVelocity = _worldToLocalRotationProjection * _pendulumRB.angularVelocity;
			
			// Euler angles come back in the range 0 to 360, so a small tilt to one side reads near
			// 0 and a small tilt to the other side reads just below 360.
			var localRotX = _pendulumRB.transform.localRotation.eulerAngles.x;

			// Near the bottom on the low-angle side, with local x angular speed between about zero
			// and the threshold, the pendulum gets the full swing velocity. The mirrored case on
			// the other side gets the negated velocity. Outside both windows it swings freely and
			// nothing is changed.
			if (localRotX < _pushRange && localAngularVelocity.x >= -Mathf.Epsilon && localAngularVelocity.x < _velocityThreshold)
			{
				_pendulumRB.angularVelocity = _swingVelocity;
			}
			else if (localRotX >= 360 - _pushRange && localAngularVelocity.x <= Mathf.Epsilon && localAngularVelocity.x > -_velocityThreshold)
			{
				_pendulumRB.angularVelocity = -_swingVelocity;
			}
		}
	}
}
