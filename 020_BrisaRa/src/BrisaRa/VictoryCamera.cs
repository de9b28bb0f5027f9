/*
 * Flies a camera from its current pose to an orbit around a target, then hands control back. Init
 * disables the Cinemachine brain, records the start pose and freezes game time, so all motion runs
 * on real time and unscaled deltas. Each LateUpdate blends position and rotation separately toward
 * the moving orbit point and the look direction. After TimeBeforeExit seconds it restores the time
 * scale and calls the end callback once.
 */
using UnityEngine;
using System;

namespace BrisaRa
{
	public class VictoryCamera : MonoBehaviour
	{
		public float PositionTranstionSpeed = 20f;

		public float RotationTranstionSpeed = 5f;

		public float TimeBeforeExit = 7f;

		public float OrbitSpeed = 90f;

		public float OffsetY = 10f;

		public float Radius = 15f;

		public AnimationCurve TransitionBlend;

		private bool _timerActive = true;

		private float _timer;

		private float _startTime;

		private Vector3 _cameraStartPos;

		private Quaternion _cameraStartRotation;

		private Transform _cameraTransform;

		private Transform _targetTransform;

		private Action _gameEndCallback;

		public void Init(Camera cam, Transform target, Action gameEndCallback)
		{
			cam.GetComponent<Cinemachine.CinemachineBrain>().enabled = false;
			_cameraTransform = cam.transform;
			_targetTransform = target;
			_startTime = Time.realtimeSinceStartup;
			_cameraStartPos = _cameraTransform.position;
			_cameraStartRotation = _cameraTransform.rotation;
			_gameEndCallback = gameEndCallback;
			Time.timeScale = 0f;
		}

		private void LateUpdate()
		{
			// Before Init sets a target, nothing moves and the exit timer does not advance.
			if (_targetTransform == null)
			{
				return;
			}
			Vector3 orbitPosition = CalcOrbitPosition();
			Quaternion targetRotation = Quaternion.LookRotation(_targetTransform.position - _cameraTransform.position);
			// The duration scales with distance: starting 30 units from the orbit point at speed
			// 20 takes 1.5 s. TransitionBlend then shapes the 0 to 1 progress.
			float positionDuration = Vector3.Distance(_cameraStartPos, orbitPosition) / PositionTranstionSpeed;
			float positionBlend = Mathf.InverseLerp(_startTime, _startTime + positionDuration, Time.realtimeSinceStartup);
			positionBlend = TransitionBlend.Evaluate(positionBlend);
			// Rotation uses the same scheme by angle: a 90 degree turn at 5 degrees per second
			// takes 18 s.
			float rotationDuration = Quaternion.Angle(_cameraStartRotation, targetRotation) / RotationTranstionSpeed;
			float rotationBlend = Mathf.InverseLerp(_startTime, _startTime + rotationDuration, Time.realtimeSinceStartup);
			rotationBlend = TransitionBlend.Evaluate(rotationBlend);
			_cameraTransform.SetPositionAndRotation(Vector3.Lerp(_cameraStartPos, orbitPosition, positionBlend), Quaternion.Slerp(_cameraStartRotation, targetRotation, rotationBlend));
			if (_timerActive)
			{
				_timer += Time.unscaledDeltaTime;
				if (_timer >= TimeBeforeExit)
				{
					_timerActive = false;
					Time.timeScale = 1f;
					Debug.LogFormat(this, "[VictoryCamera] Timer expired after {0}s, calling game end callback", new object[2] { _timer, GetInstanceID() });
					_gameEndCallback();
				}
			}
		}

		private Vector3 CalcOrbitPosition()
		{
			if (_targetTransform == null)
			{
				return Vector3.zero;
			}
			// With the defaults the offset is 15 forward and 10 up, turned 90 degrees per real
			// second about the Y axis, so one orbit takes 4 s.
			Vector3 offset = Vector3.forward * Radius + Vector3.up * OffsetY;
			offset = Quaternion.Euler(0f, OrbitSpeed * Time.realtimeSinceStartup, 0f) * offset;
			return _targetTransform.position + offset;
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(CalcOrbitPosition(), 1f);
		}
	}
}
