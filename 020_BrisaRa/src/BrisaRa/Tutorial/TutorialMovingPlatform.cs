/*
 * Moves a rigidbody platform between its start position and a relative endpoint using a timed
 * state machine that advances in FixedUpdate only while the tutorial is playing. Awake turns the
 * endpoint distance and the two speeds into leg durations. HandleRandomisation can then scale
 * those durations by a seeded factor, but only if it runs after Awake, because Awake would
 * overwrite them. Each state adds to a shared elapsed timer. When a state finishes, it subtracts
 * its own length and runs the next state in the same tick. Without repeat, the platform stops
 * after one extension and disables itself.
 */
using Util;
using FG.Common;
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa.Tutorial
{
	public class TutorialMovingPlatform : SeededRandomisable
	{
		private enum PlatformState
		{
			InitialDelay,
			ExtendToEnd,
			EndDelay,
			ReturnToStartPosition,
			StartDelay,
			Ended
		}
		
		[FormerlySerializedAs("speed")]
		[SerializeField]
		private float _extendSpeed = 1.5f;
		
		[FormerlySerializedAs("speed")]
		[SerializeField] 
		private float _returnSpeed = 1.5f;
		
		[SerializeField]
		[FormerlySerializedAs("endPoint")]
		public Vector3 relativeEndpoint;
		
		[SerializeField] 
		private float _initialDelay;
		
		[SerializeField] 
		public float startDelay;
		
		[SerializeField]
		public float endDelay;

		[SerializeField] 
		private FloatRange _minMaxScaler = new FloatRange(1f, 1f);

		[SerializeField] 
		private bool _shouldRepeat = true;
		
		[HideInInspector] 
		public bool platformIsMoving;

		/// <summary>
		/// World positions cached in Awake, so the platform's position at that moment becomes the
		/// start point.
		/// </summary>
		private Vector3 _startPosition;
		private Vector3 _endPosition;
		private Rigidbody _rigidBody;
		
		private PlatformState _platformState;
		
		/// <summary>
		/// Seconds per leg; for example, a 3-unit endpoint at speed 1.5 gives 2 seconds.
		/// </summary>
		private float _extendDuration;
		private float _returnDuration;
		/// <summary>
		/// Time spent in the current state, carried across state changes rather than reset to zero.
		/// </summary>
		private float _elapsedStateDuration;

		#region Unity_Default_Scripts
		private void Awake()
		{
			_rigidBody = transform.GetComponent<Rigidbody>();
			
			var distance = relativeEndpoint.magnitude;
			// A speed of zero makes the duration infinite, so that leg never completes.
			_extendDuration = distance / _extendSpeed;
			_returnDuration = distance / _returnSpeed;
			
			_startPosition = transform.position;
			_endPosition = _startPosition + relativeEndpoint;
		}
		
		#endregion

		private void FixedUpdate()
		{
			if (!TutorialManager.Instance.IsGamePlaying)
			{
				return;
			}

			_elapsedStateDuration += Time.fixedDeltaTime;
			HandleState();
		}

		#region Base_Override

		public override string HandleRandomisation(FGRandom rand)
		{
			var randomPercentage = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
			// Dividing the duration by the factor speeds the extension up: a factor of 2 turns 2
			// seconds into 1.
			_extendDuration /= randomPercentage;
			_returnSpeed /= randomPercentage;
			return $"MovingPlatform has extend speed: {_extendSpeed * randomPercentage}, return speed {_returnSpeed * randomPercentage}";
		}

		#endregion

		#region State_Controller

		private void HandleState()
		{
			switch (_platformState)
			{
				case PlatformState.InitialDelay:
					WaitForDelay(_initialDelay, PlatformState.ExtendToEnd);
					break;

				case PlatformState.ExtendToEnd:
					platformIsMoving = true;
					var nextState = _shouldRepeat ? PlatformState.EndDelay : PlatformState.Ended;
					MoveToPosition(_startPosition, _endPosition, nextState, _extendDuration);
					break;

				case PlatformState.EndDelay:
					WaitForDelay(endDelay, PlatformState.ReturnToStartPosition);
					break;

				case PlatformState.ReturnToStartPosition:
					platformIsMoving = true;
					MoveToPosition(_endPosition, _startPosition, PlatformState.StartDelay, _returnDuration);
					break;

				case PlatformState.StartDelay:
					WaitForDelay(startDelay, PlatformState.ExtendToEnd);
					break;

				// Disabling the component stops FixedUpdate, so the state machine stays here.
				case PlatformState.Ended:
					enabled = false;
					break;
			}
		}

		private void MoveToNextState(PlatformState newState, float previousStateDuration)
		{
			_platformState = newState;
			// Subtracting instead of zeroing keeps the overshoot: 2.1 s elapsed in a 2 s state
			// starts the next state at 0.1 s, and the recursive call spends that time immediately.
			_elapsedStateDuration -= previousStateDuration;
			HandleState();
		}
		#endregion

		#region Utility_Methods

		// Once the delay is reached, change to the next state.
		private void WaitForDelay(float delay, PlatformState nextState)
		{
			if (_elapsedStateDuration > delay)
			{
				MoveToNextState(nextState, delay);
			}
		}

		// Move Towards given target, once target position is reached, change to the next state.
		private void MoveToPosition(Vector3 startPosition, Vector3 targetPosition, PlatformState nextState,
			float moveDuration)
		{
			// On the final tick the fraction passes 1, but Vector3.Lerp clamps it, so the platform
			// lands exactly on the target before the state changes.
			var positionLerp = _elapsedStateDuration / moveDuration;
			var newRotation = Vector3.Lerp(startPosition, targetPosition, positionLerp);
			_rigidBody.MovePosition(newRotation);
			if (_elapsedStateDuration > moveDuration)
			{
				platformIsMoving = false;
				MoveToNextState(nextState, moveDuration);
			}
		}
		#endregion

	}

}
