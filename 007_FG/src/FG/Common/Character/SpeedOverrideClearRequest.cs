/*
 * Holds one state's captured max-speed and turn-speed caps with a start time and a decay length.
 * Each update, MotorFunctionMovement asks whether the request has expired and otherwise asks for
 * the caps blended toward the character's normal speeds. UpdateStartSimulationTime restarts the
 * fade from its full captured value.
 */
using UnityEngine;

namespace FG.Common.Character
{
	public class SpeedOverrideClearRequest
	{
		public MotorSystem.MotorFunctionState _requester { get; private set; }
		public float _startSimulationTime { get; private set; }
		public float _decayTime { get; private set; }
		public float _maxSpeedOverride { get; private set; }
		public float _maxTurnOverride { get; private set; }
		
		/// <summary>
		/// Both use a value above 0 to mean an active cap; a stored -1 means this cap was not
		/// captured.
		/// </summary>
		public bool IsOverridingMaxSpeed => _maxSpeedOverride > 0f;
		public bool IsOverridingMaxTurnSpeed => _maxTurnOverride > 0f;
		public MotorSystem.MotorFunctionState Overrider => _requester;

		public SpeedOverrideClearRequest(MotorSystem.MotorFunctionState requester, float startSimulationTime, float decayTime, float maxSpeedOverride, float maxTurnOverride)
		{
			_requester = requester;
			_startSimulationTime = startSimulationTime;
			_decayTime = decayTime;
			_maxSpeedOverride = maxSpeedOverride;
			_maxTurnOverride = maxTurnOverride;
		}

		public void UpdateStartSimulationTime(float simulationTime)
		{
			_startSimulationTime = simulationTime;
		}

		public bool ShouldClearRequest(float simulationTime)
		{
			// The comparison is strict, so at exactly start plus decay the request still lives,
			// and at that moment the getters return the normal speed.
			return simulationTime > _startSimulationTime + _decayTime;
		}

		/// <summary>
		/// A cap of 4, a normal speed of 9 and a 2-second decay at 0.5 s elapsed give t = 0.25 and
		/// 4 + 0.25 × 5 = 5.25. A start time in the future returns the normal speed, and -1 tells
		/// the caller to leave the cap alone.
		/// </summary>
		public float GetMaxSpeedOverride(float simulationTime, float normalMaxSpeed)
		{
			// No max speed clear request
			if (_maxSpeedOverride < 0.0f)
				return -1.0f;
			
			float clearSpeedElapsedTime = simulationTime - _startSimulationTime;
			if (clearSpeedElapsedTime < 0f)
				return normalMaxSpeed;
			
			float lerpSpeed = Mathf.Clamp01(clearSpeedElapsedTime / _decayTime);
			return Mathf.Lerp(_maxSpeedOverride, normalMaxSpeed, lerpSpeed);
		}

		/// <summary>
		/// Blends the same way as GetMaxSpeedOverride, using the captured turn cap and the normal
		/// turn speed.
		/// </summary>
		public float GetMaxTurnSpeedOverride(float simulationTime, float normalTurnMaxSpeed)
		{
			// No turn speed clear request
			if (_maxTurnOverride < 0.0f)
				return -1.0f;
			
			float clearSpeedElapsedTime = simulationTime - _startSimulationTime;
			if (clearSpeedElapsedTime < 0f)
				return normalTurnMaxSpeed;
			
			float lerpSpeed = Mathf.Clamp01(clearSpeedElapsedTime / _decayTime);
			return Mathf.Lerp(_maxTurnOverride, normalTurnMaxSpeed, lerpSpeed);
		}
	}
}
