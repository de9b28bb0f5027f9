/*
 * Spins a rigidbody at a constant per-axis speed while the tutorial is playing, applying each
 * step's rotation through MoveRotation in FixedUpdate. HandleRandomisation scales the speed by a
 * seeded factor and can reverse it, mirroring the listed visual transforms so they match the new
 * direction. An optional speed scaler multiplies the speed at every step.
 */
using Util;
using FG.Common;
using Levels.Obstacles;
using UnityEngine;

namespace BrisaRa.Tutorial
{
	public class TutorialRotator : SeededRandomisable
	{
		[SerializeField]
		private Vector3 _rotationSpeed;
	
		[SerializeField]
		private bool _randomiseRotationDirection;

		[SerializeField] 
		private Transform[] _transformsToFlip;

		[SerializeField] 
		private FloatRange _minMaxScaler = new FloatRange(1f, 1f);

		[SerializeField]
		private COMMON_RoundProgressValueScaler _speedScaler;
		
		private Rigidbody _rigidbody;
		private bool _isSpeedScalerAvailable = false;
		
		private void Start()
		{
			_rigidbody = GetComponent<Rigidbody>();
			_isSpeedScalerAvailable = _speedScaler != null;
		}
		
		public override string HandleRandomisation(FGRandom rand)
		{
			var randomPercentage = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
			_rotationSpeed *= randomPercentage;
			var msg = $"Rotator has rotation speed: {_rotationSpeed}";
		
			if (_randomiseRotationDirection)
			{
				// Only a result other than 0 reverses the speed and flips the visuals; 0 keeps the
				// original direction.
				var direction = rand.Range(0, 2) == 0;  //0 = clockwise, 1 = anticlockwise
				if (!direction)
				{
					_rotationSpeed = -_rotationSpeed;
					FlipVisualTransforms();
				}
				var directionString = direction ? "clockwise" : "anticlockwise";
				msg += $", and direction is: {directionString}";
			}

			return msg;
		}
		
		public void SetRotationSpeed(Vector3 speed)
		{
			_rotationSpeed = speed;
		}
		
		private Vector3 ModifiedRotationSpeed
		{
			get
			{
				// Without a scaler the factor is 1, so the raw speed applies unchanged.
				var fixedUpdateScalar = _speedScaler != null ? _speedScaler.FixedUpdateScalar : 1f;
				var modifiedRotation = fixedUpdateScalar * _rotationSpeed;
				return modifiedRotation;
			}
		}

		#region Default_Unity_Scripts
		private void FixedUpdate()
		{
			if (!TutorialManager.Instance.IsGamePlaying)
			{
				return;
			}

			var time = Time.fixedDeltaTime;
			// Speed is in degrees per second: at 90 on y with a 0.02 s step, each tick composes a
			// further 1.8 degree rotation onto the current one.
			var rotation = Quaternion.Euler(time * ModifiedRotationSpeed);
			Rotate(_rigidbody.rotation * rotation);
		}
		#endregion

		public void Rotate(Quaternion quaternion)
		{
			_rigidbody.MoveRotation(quaternion);
		}

		private void FlipVisualTransforms()
		{
			for (int i = 0; i < _transformsToFlip.Length; i++)
			{
				var objectScale = _transformsToFlip[i].localScale;
				// Only the first non-zero axis, checked in the order y, x, z, decides which scale
				// component is mirrored. Negating the speed beforehand does not change which axes
				// are zero.
				if (_rotationSpeed.y != 0f)
				{
					//vertical flip
					objectScale.x = -objectScale.x;
				}
				else if (_rotationSpeed.x != 0f)
				{
					//horizontal forward flip
					objectScale.z = -objectScale.z;
				}
				else if (_rotationSpeed.z != 0f)
				{
					//horizontal side flip
					objectScale.y = -objectScale.y;
				}

				_transformsToFlip[i].localScale = objectScale;
			}
		}
	}
}
