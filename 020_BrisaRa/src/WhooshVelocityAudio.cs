/*
 * Plays a one-shot whoosh attached to a rigidbody when it starts moving fast enough near the
 * listener. Each frame it checks whether the linear or angular speed reaches the low threshold and
 * whether the listener is within range. The sound plays only on the frame this condition becomes
 * true, and only once the cooldown has run out. An optional parameter scales with speed between
 * the threshold and _speedForMaxedParam.
 */
using FMOD.Studio;

using MIVAREX.Utility;

using UnityEngine;

public class WhooshVelocityAudio : MonoBehaviour
{
	private void Start()
	{
		if (_transformOverride == null)
		{
			_transformOverride = transform;
		}
		// The distance is squared once so Update can compare it against sqrMagnitude; a distance
		// of 60 gives 3600.
		_maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
	}
	
	private void OnDisable()
	{
		// Disabling clears the cooldown and the edge state, so a re-enabled object can whoosh at
		// once.
		_remainingCooldown = 0;
		_lastFulfilledCondition = false;
	}

	void Update()
	{
		if (!AudioManager.CanLevelElementPlayAudio())
		{
			return;
		}

		// The cooldown only counts down while level audio may play, because Update returns early
		// otherwise.
		_remainingCooldown = Mathf.Max(_remainingCooldown - Time.deltaTime, 0f);

		var distanceToListener = (AudioManager.Instance.Listener.transform.position - _transformOverride.position).sqrMagnitude;

		var velocityToConsider = _isAngularSpeed ? _objectRB.angularVelocity.magnitude : _objectRB.velocity.magnitude;
		var fulfilledCondition = distanceToListener <= _maxDistanceToListenerToPlaySoundSqr && velocityToConsider >= _lowSpeedThreshold;

		// This is an edge trigger, so an object that stays fast does not replay. It must drop
		// below the threshold or leave range first.
		if (fulfilledCondition && !_lastFulfilledCondition)
		{
			if (!string.IsNullOrEmpty(_audioEvent) && _remainingCooldown <= 0)
			{
				var eventInstance = AudioManager.CreateAudioEventAttached(_audioEvent, _transformOverride, _objectRB);
				if (eventInstance != null)
				{
					var value = eventInstance.Value;
					if (!string.IsNullOrEmpty(_optionalMovingAudioParam))
					{
						// Maps speed linearly onto 0 to 1. With a threshold of 0.5, a maximum of
						// 10 and a speed of 5.25, the value is 4.75 / 9.5 = 0.5.
						var paramValue = Mathf.Clamp01((velocityToConsider - _lowSpeedThreshold) / (_speedForMaxedParam - _lowSpeedThreshold));
						value.setParameterByName(_optionalMovingAudioParam, paramValue);
	
					}
					value.start();
					// Releasing after start lets FMOD free the instance once it finishes, since no
					// reference to it is kept.
					value.release();

					_remainingCooldown = _cooldownBetweenWhooshes;
				}
			}
		}

		// Updated even when the cooldown blocked the sound, so a blocked rising edge is not
		// retried while the condition still holds.
		_lastFulfilledCondition = fulfilledCondition;
	}

	[SerializeField, AudioEvent]
	private string _audioEvent;

	[SerializeField]
	private float _lowSpeedThreshold = 0.5f;

	[SerializeField]
	private float _maxDistanceToListenerToPlaySound = 60;

	[SerializeField]
	private float _cooldownBetweenWhooshes = 0.75f;

	[SerializeField]
	private bool _isAngularSpeed = false;

	[SerializeField]
	private Transform _transformOverride = null;

	[SerializeField, AudioParam]
	private string _optionalMovingAudioParam = null;

	[SerializeField]
	private float _speedForMaxedParam = 10f;

	[SerializeField]
	private Rigidbody _objectRB;


	private float _remainingCooldown = 0;
	private bool _lastFulfilledCondition;
	private float _maxDistanceToListenerToPlaySoundSqr;
}
