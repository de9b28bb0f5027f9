/*
 * Plays 3D sounds for a rigidbody while it moves or spins fast enough, handling linear and angular
 * motion in two parallel channels. Update measures squared speeds, applies a shared play gate and
 * a listener-distance cull, then passes each channel its on or off condition. A channel starts its
 * event only after the condition has held for its activation time, and it can drive a 0 to 1
 * parameter from speed. On release it stops or keys off the event and can play a stop one-shot.
 * Thresholds are squared once in Start, and collision enter and exit counts feed the grounded
 * check.
 */
using FG.Common.Audio;
using FG.Common.Fraggle;
using FMOD.Studio;
using MIVAREX.Utility;
using System;
using System.Linq;
using UnityEngine;

namespace FG.Common.Audio
{
	public class VelocityMovRot3DAudio : FGBehaviour
	{
		[SerializeField]
		private Rigidbody _objectRB;

		// ---- Audio - Movement ----
		[Space]
		[Header("Movement - Events")]
		[AudioEvent]
		[SerializeField]
		private string _audioEventMovement;

		[AudioEvent]
		[SerializeField]
		private string _audioEventStopMovement;

		[Space]
		[Header("Movement - General")]
		[SerializeField]
		private float _lowSpeedThresholdMovement = 0.5f;

		[SerializeField]
		private bool _onlyGroundedMovement;

		[SerializeField]
		private float _activationMinTimeMovement;

		[Space]
		[Header("Misc")]
		[SerializeField]
		private float _maxDistanceToListenerToPlaySound = 60f;

		[SerializeField]
		private bool _onlyPlayAfterGameStarted;

		// Optional, if you wish for the audioparam to change over time
		[Space]
		[Header("Movement - Parameter")]
		[AudioParam]
		[SerializeField]
		private string _optionalAudioParamMovement;

		[SerializeField]
		private bool _audioParamSentOnceMovement;

		[SerializeField]
		private float _speedForMaxedParamMovement = 10f;

		/// <summary>
		/// The number of colliders currently touching the object; any value above zero counts as
		/// grounded.
		/// </summary>
		private int _collisionsCount;

		private float _maxDistanceToListenerToPlaySoundSqr;

		/// <summary>
		/// The last parameter value sent, kept so unchanged values are not resent; it is null until
		/// the first send.
		/// </summary>
		private float? _lastSentMovingAudioParameter = default(float?);

		private FMOD.Studio.EventInstance _evtMoving;

		/// <summary>
		/// Whether the channel was on at the end of the last completed update. It stays false
		/// during warm-up, so the start edge is seen again on each frame.
		/// </summary>
		private bool _lastFulfilledMovingCondition;

		private float _activationTimeElapsedMovement;

		private float _lowSpeedMovingThresholdSqr;

		private float _speedForMovingMaxedParamSqr;

		/// <summary>
		/// Null until the first created movement event is inspected. After that it is true if the
		/// event's description has a sustain point, which selects key-off instead of stop on
		/// release.
		/// </summary>
		private bool? _triggerCueOnStopMovement = default(bool?);

		// ---- Audio - Rotation ----
		[Space]
		[Header("Rotation - Events")]
		[AudioEvent]
		[SerializeField]
		private string _audioEventRotation;

		[AudioEvent]
		[SerializeField]
		private string _audioEventWhenStoppedRotation;

		[Space]
		[Header("Rotation - General")]
		[SerializeField]
		private float _lowSpeedThresholdRotation = 0.5f;

		[SerializeField]
		private bool _onlyGroundedRotation;

		[SerializeField]
		private float _activationMinTimeRotation;

		[Space]
		[Header("Rotation - Parameter")]
		[AudioParam]
		[SerializeField]
		private string _optionalAudioParamRotation;

		[SerializeField]
		private bool _audioParamSentOnceRotation;

		[SerializeField]
		private float _speedForMaxedParamRotation = 10f;

		private float? _lastSentRotatingAudioParameter = default(float?);

		private FMOD.Studio.EventInstance _evtRotating;

		private bool _lastFulfilledRotatingCondition;

		private float _activationTimeElapsedRotation;

		private float _lowSpeedRotatingThresholdSqr;

		private float _speedForRotatingMaxedParamSqr;

		private bool? _triggerCueOnStopRotation = default(bool?);

		public Rigidbody ObjectRigidbody => _objectRB;

		public bool HasObjectRigidbody => _objectRB != null;

		public string HasObjectRigidbodyAssertMessage => "Object RB on " + base.name + "'s VelocityMovRot3DAudio component is null!";

		/// <summary>
		/// Equal values would make the parameter range zero and cause a division by zero in
		/// UpdateMovingAudioParameter.
		/// </summary>
		public bool AreSpeedThresholdMaxMovementDifferent => Math.Abs(_lowSpeedThresholdMovement - _speedForMaxedParamMovement) > float.Epsilon;

		public string AreSpeedThresholdMaxMovementDifferentAssertMessage => base.name + "'s VelocityMovRot3DAudio component has equal speed threshold and maxed param movement values. This would lead to a division by 0!";

		public bool AreSpeedThresholdMaxRotationDifferent => Math.Abs(_lowSpeedThresholdRotation - _speedForMaxedParamRotation) > float.Epsilon;

		public string AreSpeedThresholdMaxRotationDifferentAssertMessage => base.name + "'s VelocityMovRot3DAudio component has equal speed threshold and maxed param rotation values. This would lead to a division by 0!";

		private void Start()
		{
			// These are squared once here so Update can compare squared magnitudes without square
			// roots; the default distance of 60 becomes 3600.
			_maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
			_lowSpeedMovingThresholdSqr = _lowSpeedThresholdMovement * _lowSpeedThresholdMovement;
			_speedForMovingMaxedParamSqr = _speedForMaxedParamMovement * _speedForMaxedParamMovement;
			_lowSpeedRotatingThresholdSqr = _lowSpeedThresholdRotation * _lowSpeedThresholdRotation;
			_speedForRotatingMaxedParamSqr = _speedForMaxedParamRotation * _speedForMaxedParamRotation;
			GDbg.assert(HasObjectRigidbody, HasObjectRigidbodyAssertMessage, this);
			GDbg.assert(AreSpeedThresholdMaxMovementDifferent, AreSpeedThresholdMaxMovementDifferentAssertMessage, this);
			GDbg.assert(AreSpeedThresholdMaxRotationDifferent, AreSpeedThresholdMaxRotationDifferentAssertMessage, this);
		}

		/// <summary>
		/// Both the movement and the rotation events are stopped here.
		/// Resetting the counters makes the next enable start from a clean "not playing" state.
		/// </summary>
		private void OnDisable()
		{
			if (MIVAREX.Utility.Singleton<AudioManager>.HasInstance)
			{
				if (_evtMoving.isValid())
				{
					AudioManager.StopAudioEvent(ref _evtMoving, true);
				}
				if (_evtRotating.isValid())
				{
					AudioManager.StopAudioEvent(ref _evtRotating, true);
				}
			}
			_collisionsCount = 0;
			_lastFulfilledMovingCondition = false;
			_activationTimeElapsedMovement = 0f;
			_lastFulfilledRotatingCondition = false;
			_activationTimeElapsedRotation = 0f;
		}

		private void Update()
		{
			float movementSpeedSqr = _objectRB.velocity.sqrMagnitude;
			float rotationSpeedSqr = _objectRB.angularVelocity.sqrMagnitude;
			// canPlay gates both channels. With the game-start option, the audio manager must
			// allow level audio. With the grounded option, at least one collision must be active.
			bool canPlay = (!_onlyPlayAfterGameStarted || AudioManager.CanLevelElementPlayAudio(false)) && (!_onlyGroundedMovement || _collisionsCount > 0);
			bool movementConditionMet = canPlay && movementSpeedSqr >= _lowSpeedMovingThresholdSqr;
			bool rotationConditionMet = canPlay && rotationSpeedSqr >= _lowSpeedRotatingThresholdSqr;
			// Culling applies only when a channel would be on, so the listener position is not
			// read otherwise. A distant object forces both channels off, which runs the normal
			// release path.
			if ((movementConditionMet || rotationConditionMet) && (base.transform.position - AudioManager.Instance.Listener.transform.position).sqrMagnitude > _maxDistanceToListenerToPlaySoundSqr)
			{
				movementConditionMet = false;
				rotationConditionMet = false;
			}
			UpdateMovement(movementConditionMet, movementSpeedSqr);
			UpdateRotation(rotationConditionMet, rotationSpeedSqr);
		}

		private void UpdateMovement(bool fulfilledMovementCondition, float movementSpeedMagnitudeSqr)
		{
			bool warmingUp = false;
			// Warm-up requires the start edge to persist for _activationMinTimeMovement. Example
			// with 0.2 s at 60 fps: about 12 frames accumulate, Min clamps the total to exactly
			// 0.2, and the event starts on that frame. Any frame without the condition resets the
			// total to 0. A minimum of 0 starts the event on the first frame.
			if (fulfilledMovementCondition && !_lastFulfilledMovingCondition)
			{
				_activationTimeElapsedMovement = Mathf.Min(_activationTimeElapsedMovement + Time.deltaTime, _activationMinTimeMovement);
				if (_activationTimeElapsedMovement < _activationMinTimeMovement)
				{
					warmingUp = true;
				}
			}
			else
			{
				_activationTimeElapsedMovement = 0f;
			}
			// While warming up, nothing below runs, including the update of the last condition.
			if (!warmingUp)
			{
				if (fulfilledMovementCondition && !_lastFulfilledMovingCondition)
				{
					if (!string.IsNullOrEmpty(_audioEventMovement))
					{
						EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(_audioEventMovement, base.transform, _objectRB);
						if (eventInstance.HasValue)
						{
							_evtMoving = eventInstance.Value;
							// With send-once, the parameter is set before start so the event
							// begins at the right value.
							if (_audioParamSentOnceMovement)
							{
								UpdateMovingAudioParameter(movementSpeedMagnitudeSqr);
							}
							_evtMoving.start();
							// The sustain check happens only once, on the first instance that
							// returns a description.
							if (!_triggerCueOnStopMovement.HasValue && _evtMoving.getDescription(out var description) == FMOD.RESULT.OK && description.hasSustainPoint(out var value) == FMOD.RESULT.OK)
							{
								_triggerCueOnStopMovement = value;
							}
						}
					}
				}
				else if (_lastFulfilledMovingCondition && !fulfilledMovementCondition)
				{
					// Without a sustain point, or before one has been detected, the event is
					// stopped. With a sustain point it is keyed off, so the event continues past
					// the sustain.
					if (!_triggerCueOnStopMovement.HasValue || !_triggerCueOnStopMovement.Value)
					{
						AudioManager.StopAudioEvent(ref _evtMoving, false);
					}
					else
					{
						AudioManager.KeyOffAudioEvent(ref _evtMoving);
					}
					// The stop one-shot is skipped while FraggleCommonManager exists and reports
					// build mode.
					if (!string.IsNullOrEmpty(_audioEventStopMovement) && (!MIVAREX.Utility.Singleton<FraggleCommonManager>.HasInstance || !MIVAREX.Utility.Singleton<FraggleCommonManager>.Instance.IsInBuildMode))
					{
						AudioManager.PlayOneShotAttached(_audioEventStopMovement, base.gameObject);
					}
				}
				// Without send-once, the parameter tracks speed on every frame the channel is on.
				if (!_audioParamSentOnceMovement & fulfilledMovementCondition)
				{
					UpdateMovingAudioParameter(movementSpeedMagnitudeSqr);
				}
				// This is also set to false on release, so the next rise starts the warm-up again.
				_lastFulfilledMovingCondition = fulfilledMovementCondition;
			}
		}

		private void UpdateMovingAudioParameter(float movementSpeedMagnitudeSqr)
		{
			if (!string.IsNullOrEmpty(_optionalAudioParamMovement))
			{
				// The mapping is linear in squared speed. With the defaults, threshold 0.5 and max
				// 10 give 0.25 and 100. A speed of 5 (25 squared) gives (25 - 0.25) / 99.75, about
				// 0.25, and speeds above 10 clamp to 1.
				float parameterValue = Mathf.Clamp01((movementSpeedMagnitudeSqr - _lowSpeedMovingThresholdSqr) / (_speedForMovingMaxedParamSqr - _lowSpeedMovingThresholdSqr));
				// The value is recorded even when no valid event exists to receive it.
				if (!_lastSentMovingAudioParameter.HasValue || Math.Abs(_lastSentMovingAudioParameter.Value - parameterValue) > float.Epsilon)
				{
					if (_evtMoving.isValid())
					{
						_evtMoving.setParameterByName(_optionalAudioParamMovement, parameterValue);
					}
					_lastSentMovingAudioParameter = parameterValue;
				}
			}
		}

		/// <summary>
		/// Mirrors UpdateMovement with the rotation fields, except that here the sustain point is
		/// read before the event is started.
		/// </summary>
		private void UpdateRotation(bool fulfilledRotationCondition, float rotationSpeedMagnitudeSqr)
		{
			bool warmingUp = false;
			if (fulfilledRotationCondition && !_lastFulfilledRotatingCondition)
			{
				_activationTimeElapsedRotation = Mathf.Min(_activationTimeElapsedRotation + Time.deltaTime, _activationMinTimeRotation);
				if (_activationTimeElapsedRotation < _activationMinTimeRotation)
				{
					warmingUp = true;
				}
			}
			else
			{
				_activationTimeElapsedRotation = 0f;
			}
			if (!warmingUp)
			{
				if (fulfilledRotationCondition && !_lastFulfilledRotatingCondition)
				{
					if (!string.IsNullOrEmpty(_audioEventRotation))
					{
						EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(_audioEventRotation, base.transform, _objectRB);
						if (eventInstance.HasValue)
						{
							_evtRotating = eventInstance.Value;
							if (_audioParamSentOnceRotation)
							{
								UpdateRotatingAudioParameter(rotationSpeedMagnitudeSqr);
							}
							if (!_triggerCueOnStopRotation.HasValue && _evtRotating.getDescription(out var description) == FMOD.RESULT.OK && description.hasSustainPoint(out var value) == FMOD.RESULT.OK)
							{
								_triggerCueOnStopRotation = value;
							}
							_evtRotating.start();
						}
					}
				}
				else if (_lastFulfilledRotatingCondition && !fulfilledRotationCondition)
				{
					if (!_triggerCueOnStopRotation.HasValue || !_triggerCueOnStopRotation.Value)
					{
						AudioManager.StopAudioEvent(ref _evtRotating, false);
					}
					else
					{
						AudioManager.KeyOffAudioEvent(ref _evtRotating);
					}
					if (!string.IsNullOrEmpty(_audioEventWhenStoppedRotation) && (!MIVAREX.Utility.Singleton<FraggleCommonManager>.HasInstance || !MIVAREX.Utility.Singleton<FraggleCommonManager>.Instance.IsInBuildMode))
					{
						AudioManager.PlayOneShotAttached(_audioEventWhenStoppedRotation, base.gameObject);
					}
				}
				if (!_audioParamSentOnceRotation & fulfilledRotationCondition)
				{
					UpdateRotatingAudioParameter(rotationSpeedMagnitudeSqr);
				}
				_lastFulfilledRotatingCondition = fulfilledRotationCondition;
			}
		}

		private void UpdateRotatingAudioParameter(float rotationSpeedMagnitudeSqr)
		{
			if (!string.IsNullOrEmpty(_optionalAudioParamRotation))
			{
				// Uses the same mapping as movement, applied to the squared angular speed.
				float parameterValue = Mathf.Clamp01((rotationSpeedMagnitudeSqr - _lowSpeedRotatingThresholdSqr) / (_speedForRotatingMaxedParamSqr - _lowSpeedRotatingThresholdSqr));
				if (!_lastSentRotatingAudioParameter.HasValue || Math.Abs(_lastSentRotatingAudioParameter.Value - parameterValue) > float.Epsilon)
				{
					if (_evtRotating.isValid())
					{
						_evtRotating.setParameterByName(_optionalAudioParamRotation, parameterValue);
					}
					_lastSentRotatingAudioParameter = parameterValue;
				}
			}
		}

		private void OnCollisionEnter(Collision collision)
		{
			_collisionsCount++;
		}

		private void OnCollisionExit(Collision collision)
		{
			// Clamped at zero so an exit without a matching enter cannot make the count negative.
			_collisionsCount = Mathf.Max(_collisionsCount - 1, 0);
		}
	}
}
