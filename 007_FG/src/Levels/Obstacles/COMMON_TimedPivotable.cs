using UnityEngine;
using FG.Common;

namespace Levels.Obstacles
{
	/// <summary>
	/// COMMON_TimedPivotable rotates in a cycle at set times.
	/// </summary>
	public class COMMON_TimedPivotable : COMMON_Pivotable
	{

		[SerializeField] public Vector3 startRotationV; //the visual display uses this..
		[SerializeField] private float _openingTimePeriod = 3.0f; //amount of time it's in open state
		[SerializeField] private float _openingTransitionTime = 1f; //amount of time it takes to transition from closed to open
		[SerializeField] private float _closingTimePeriod = 3.0f;
		[SerializeField] private float _closingTransitionTime = 1f;

		[SerializeField] public Vector3 endRotationV;

		[SerializeField] private bool _waitForRoundStart = false;
		[SerializeField] private bool _syncToServer = false;

		[SerializeField] protected ParticleSystem[] _clockwiseVFX;

		[SerializeField] protected ParticleSystem[] _counterClockwiseVFX;

		[SerializeField] private bool _invertClockwiseMotionVFX = false;

		private float _timeRemainingInState;

		private void Awake()
		{
			// The machine starts Closed, so the first opening happens after _closingTimePeriod.
			_timeRemainingInState = _closingTimePeriod; //closed is the default state, so we start with a closed delay.
		}

		protected override void Start()
		{
			base.Start();
			ApplyInitialState();
		}

		protected override void SetupStartAndEndPositions()
		{
			_startRotationQ = Quaternion.Euler(startRotationV);
			_endRotationQ = Quaternion.Euler(endRotationV);
		}

		private void FixedUpdate()
		{
			if (GameState == null || (_waitForRoundStart && !GameState.IsGamePlaying))
			{
				//ingore the tick. Game has not started yet, on server or client.
				return;
			}

			// Server simulation time keeps clients in phase with the server; local fixed time does
			// not.
			float deltaTime = _syncToServer ? GameState.SimulationFixedDeltaTime : Time.fixedDeltaTime;
			_timeRemainingInState -= deltaTime;

			UpdateStateMachine();
		}

		private void ApplyInitialState()
		{
			//if we've launched into the middle of a wait period, pre-set the thing into the right position
			if (_timeRemainingInState > 0)
			{
				if (_state == State.Open)
				{
					Open(1);
				}
				else if (_state == State.Closed)
				{
					Close(1);
				}
			}

			UpdateStateMachine();
		}
		private void UpdateStateMachine()
		{
			switch (_state)
			{
				case State.Open:
					if (_timeRemainingInState <= 0)
					{
						// Adds rather than assigns time, so overshoot carries into the next phase
						// and the cycle does not drift.
						_timeRemainingInState += _closingTransitionTime;
						Close(CalculateTransitionProportion(_state));
						ProcessVFXState(_state);
					}
					break;
				case State.Closed:
					if (_timeRemainingInState <= 0)
					{
						_timeRemainingInState += _openingTransitionTime;
						Open(CalculateTransitionProportion(_state));
						ProcessVFXState(_state);
					}
					break;
				case State.Closing:
					Close(CalculateTransitionProportion(_state));
					if (_timeRemainingInState <= 0)
					{
						_timeRemainingInState += _closingTimePeriod;
						ProcessVFXState(_state);
					}
					break;
				case State.Opening:
					Open(CalculateTransitionProportion(_state));
					if (_timeRemainingInState <= 0)
					{
						_timeRemainingInState += _openingTimePeriod;
						ProcessVFXState(_state);
					}
					break;
				default:
					//dunno what state this is, so just leave
					return;
			}
		}

		/// <summary>
		/// Open and Closing measure against the closing transition, everything else against the
		/// opening one. e.g. 1s transition with 0.25s left gives 0.75.
		/// </summary>
		public float CalculateTransitionProportion(State state)
		{
			float transitionProportion = state switch
			{
				State.Open => Mathf.Clamp01((_closingTransitionTime - _timeRemainingInState) / _closingTransitionTime),
				State.Closing => Mathf.Clamp01((_closingTransitionTime - _timeRemainingInState) / _closingTransitionTime),
				_ => Mathf.Clamp01((_openingTransitionTime - _timeRemainingInState) / _openingTransitionTime),
			};
			return transitionProportion;
		}

		private void ProcessVFXState(State state)
		{
			if (state == State.Opening)
			{
				if (_invertClockwiseMotionVFX)
				{
					foreach (ParticleSystem vfx in _counterClockwiseVFX)
					{
						vfx.Play();
					}
				}
				else
				{
					foreach (ParticleSystem vfx in _clockwiseVFX)
					{
						vfx.Play();
					}
				}
			}
			else if (state == State.Closing)
			{
				if (_invertClockwiseMotionVFX)
				{
					foreach (ParticleSystem vfx in _clockwiseVFX)
					{
						vfx.Play();
					}
				}
				else
				{
					foreach (ParticleSystem vfx in _counterClockwiseVFX)
					{
						vfx.Play();
					}
				}
			}
		}
	}
}
