/*
 * Swings a level-editor obstacle between a closed and an open rotation about its local axes,
 * driven by a 0-to-1 progress value passed to Open and Close. Each call eases the rotation through
 * an animation curve, moves the position by the same rotation delta about the pivot, and advances
 * a four-step state machine. Each state change can stop the previous phase's sound and start the
 * next one. Parameter-menu callbacks adjust speed, end angle, durations, one-shot behaviour and
 * placement colliders on the required sequence component. Start must run before Open or Close,
 * because it captures the start rotation, pivot and end rotation they interpolate between.
 */
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

namespace Levels.Obstacles
{
	[RequireComponent(typeof(LevelEditorCommonSequence))]
	public class LevelEditorCommonPivotable : LevelEditorActiveObjectBase, IParameterTriggerableResponder, IParameterPowerResponder, IParameterTiltResponder, 
				ISwapChildrenParameterResponder, ISequenceTimeResponder, IParameterPreviewResponder
	{
		[SerializeField]
		protected Vector3 _rotationAxis = Vector3.right;
		/// <summary>
		/// End angle in degrees, used for every axis whose _rotationAxis component is nonzero;
		/// SetTilt overwrites it with the negated tilt x.
		/// </summary>
		[SerializeField]
		protected float _endRotation;
		/// <summary>
		/// Reference angle for SetPower: when _endRotation differs from it, the speed is scaled by
		/// the ratio of the two angles.
		/// </summary>
		[SerializeField]
		protected float _defaultEndRotation;
		
		[SerializeField] 
		private float _maxDistanceToListenerToPlaySound = 60.0f;
		
		[SerializeField]
		protected AnimationCurve _openingCurve;
		[SerializeField]
		protected AnimationCurve _closingCurve;
		
		[SerializeField]
		protected Transform _collisionTransform;

		[SerializeField] 
		private LevelEditorCommonSequence _sequence;

		[SerializeField]
		[Tooltip("These are the placement colliders to be disabled if this drawbridge is disabled in the parameters menu")]
		private List<Collider> _placementCollidersForDrawbridgeToggle;
		
		
		[SerializeField]
		protected string _genericStartOpeningAudioEvent;
		[SerializeField]
		protected EAudioStopMode _startOpeningStopMode = EAudioStopMode.Stop;
		[SerializeField]
		protected string _genericEndOpeningAudioEvent;
		[SerializeField]
		protected EAudioStopMode _endOpeningStopMode = EAudioStopMode.Stop;
		
		[SerializeField]
		protected string _genericStartClosingAudioEvent;
		[SerializeField]
		protected EAudioStopMode _startClosingStopMode = EAudioStopMode.Stop;
		[SerializeField]
		protected string _genericEndClosingAudioEvent;
		[SerializeField]
		protected EAudioStopMode _endClosingStopMode = EAudioStopMode.Stop;
		
		[SerializeField]
		private bool _previewOnParameters = false;
		
		private FMOD.Studio.EventInstance _startOpeningAudioEvt;
		private FMOD.Studio.EventInstance _endOpeningAudioEvt;
		private FMOD.Studio.EventInstance _startClosingAudioEvt;
		private FMOD.Studio.EventInstance _endClosingAudioEvt;
		
		/// <summary>
		/// Only SetState changes this, so audio transitions and the IsActivated check stay in step
		/// with it.
		/// </summary>
		protected State _state = State.Closed;
		
		/// <summary>
		/// Starts false, so no sound plays until Update first sees that level elements may play
		/// audio.
		/// </summary>
		private bool _lastCanPlayAudio = false;
		private float _maxDistanceToListenerToPlaySoundSqr;
		
		protected Quaternion _startRotationQ;
		protected Quaternion _endRotationQ;
		protected Vector3 _startPos;
		/// <summary>
		/// Start captures both this and _startPos from the same local position; Open and Close move
		/// the position about this point.
		/// </summary>
		protected Vector3 _pivotPoint;

		public bool IsActivated => _state == State.Opening || _state == State.Closing;
		
		/// <summary>
		/// Set by SetTriggerable; when true, the obstacle shuts itself off after one full close.
		/// </summary>
		private bool _triggerOnce = false;
		public bool AlwaysPulseCableOnButtonPress { get => false; }

		
		protected override void Start()
		{
			base.Start();
			
			SetupEndPositions();
			
			_startRotationQ = transform.localRotation;
			_pivotPoint = transform.localPosition;
			_startPos = transform.localPosition;
			
			_maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
		}

		/// <summary>
		/// Keeps the current Euler angle on each axis whose _rotationAxis component is zero. For
		/// example, axis (1,0,0), end 80 and current angles (0,90,0) give Euler(80,90,0). Because
		/// it reads the current rotation, Start calls it before capturing the start rotation.
		/// </summary>
		protected void SetupEndPositions()
		{
			var x = _rotationAxis.x == 0 ? transform.localEulerAngles.x : _endRotation;
			var y = _rotationAxis.y == 0 ? transform.localEulerAngles.y : _endRotation;
			var z = _rotationAxis.z == 0 ? transform.localEulerAngles.z : _endRotation;

			_endRotationQ = Quaternion.Euler(x, y, z);
		}

		private void StopAudio()
		{
			AudioManager.StopAudioEvent(ref _startOpeningAudioEvt);
			AudioManager.StopAudioEvent(ref _endOpeningAudioEvt);
			AudioManager.StopAudioEvent(ref _startClosingAudioEvt);
			AudioManager.StopAudioEvent(ref _endClosingAudioEvt);
		}

		/// <summary>
		/// A proportion below 1 means Opening, and 1 or more means Open. The curve remaps progress
		/// before the Lerp from the start rotation to the end rotation.
		/// </summary>
		public void Open(float proportion)
		{
			SetState(proportion < 1 ? State.Opening : State.Open);
			
			var rot = Quaternion.Lerp(_startRotationQ, _endRotationQ, _openingCurve.Evaluate(proportion));

			transform.localRotation = rot;

			// The rotation relative to the start pose, used to carry the position around the pivot
			// by the same amount.
			var deltaRot = Quaternion.Inverse(_startRotationQ) * rot;

			transform.localPosition = _startPos.RotatePointAroundPivot(_pivotPoint, deltaRot);
		}

		public void Close(float proportion)
		{
			SetState(proportion < 1 ? State.Closing : State.Closed);
			
			// SetState has already set Closed here, so the StartFinishing branch in
			// DisableActiveObject is skipped; the sequence is reset directly instead.
			if(_state == State.Closed && _triggerOnce)
			{
				DisableActiveObject();
				_sequence.ResetSequence();
			}

			// Mirrors Open but runs from the end rotation back to the start, so the delta below is
			// measured from the end pose.
			var rot = Quaternion.Lerp(_endRotationQ, _startRotationQ, _closingCurve.Evaluate(proportion));

			transform.localRotation = rot;

			var deltaRot = Quaternion.Inverse(_endRotationQ) * rot;

			transform.localPosition = _startPos.RotatePointAroundPivot(_pivotPoint, deltaRot);
		}

		protected virtual void Update()
		{
			var canPlayAudio = AudioManager.CanLevelElementPlayAudio();
			// Acts only when permission changes: losing it stops all four sounds, and gaining it
			// just allows later transitions to play.
			if (canPlayAudio != _lastCanPlayAudio)
			{
				if (!canPlayAudio) StopAudio();
				
				_lastCanPlayAudio = canPlayAudio;
			}
		}
		
		protected virtual void SetState(State state)
		{
			// Repeated calls with the same state, such as Open(0.3) then Open(0.4), trigger audio
			// only once.
			if (_state == state)
				return;
			
			ProcessAudioState(state);

			_state = state;
		}

		/// <summary>
		/// Calls to this method are compiled out unless FMOD_ENABLED is defined, and the state
		/// still changes without sound.
		/// </summary>
		[System.Diagnostics.Conditional("FMOD_ENABLED")]
		private void ProcessAudioState(State state)
		{
			if (!_lastCanPlayAudio)
				return;

			// Each transition ends the sound of the phase it follows, either by stopping it or by
			// keying off a cue, then starts the new phase's sound if an event name is set.
			if (state == State.Opening)
			{
				//Stop
				switch (_endClosingStopMode)
				{
					case EAudioStopMode.Stop:
						AudioManager.StopAudioEvent(ref _endClosingAudioEvt);
						break;

					case EAudioStopMode.TriggerCue:
						AudioManager.KeyOffAudioEvent(ref _endClosingAudioEvt);
						break;
				}
				//Start
				if (!string.IsNullOrEmpty(_genericStartOpeningAudioEvent))
				{
					PlayAudioEvent(_genericStartOpeningAudioEvent, ref _startOpeningAudioEvt);
				}

			}
			else if(state == State.Closing)
			{
				//Stop
				switch (_endOpeningStopMode)
				{
					case EAudioStopMode.Stop:
						AudioManager.StopAudioEvent(ref _endOpeningAudioEvt);
						break;
						
					case EAudioStopMode.TriggerCue:
						AudioManager.KeyOffAudioEvent(ref _endOpeningAudioEvt);
						break;
				}
				
				//Start
				if (!string.IsNullOrEmpty(_genericStartClosingAudioEvent))
				{
					PlayAudioEvent(_genericStartClosingAudioEvent, ref _startClosingAudioEvt);
				}

			}
			else if (state == State.Open)
			{
				//Stop
				switch (_startOpeningStopMode)
				{
					case EAudioStopMode.Stop:
						AudioManager.StopAudioEvent(ref _startOpeningAudioEvt);
						break;

					case EAudioStopMode.TriggerCue:
						AudioManager.KeyOffAudioEvent(ref _startOpeningAudioEvt);
						break;
				}
				//Start
				if (!string.IsNullOrEmpty(_genericEndOpeningAudioEvent))
				{
					PlayAudioEvent(_genericEndOpeningAudioEvent, ref _endOpeningAudioEvt);
				}
			}
			else if (state == State.Closed)
			{
				//Stop
				switch (_startClosingStopMode)
				{
					case EAudioStopMode.Stop:
						AudioManager.StopAudioEvent(ref _startClosingAudioEvt);
						break;

					case EAudioStopMode.TriggerCue:
						AudioManager.KeyOffAudioEvent(ref _startClosingAudioEvt);
						break;
				}
				//Start
				if (!string.IsNullOrEmpty(_genericEndClosingAudioEvent))
				{
					PlayAudioEvent(_genericEndClosingAudioEvent, ref _endClosingAudioEvt);
				}
			}
		}
		
		
		private void PlayAudioEvent(string audioEvent, ref FMOD.Studio.EventInstance evtInstance)
		{
			var diff = AudioManager.Instance.Listener.transform.position - transform.position;
			var distanceSquared = diff.sqrMagnitude;

			// Listeners beyond the squared limit hear nothing, and the handle passed in is left
			// unchanged.
			if (distanceSquared > _maxDistanceToListenerToPlaySoundSqr)
			{
				return;
			}
			
			var evt = AudioManager.CreateAudioEvent(audioEvent, transform.position);
			if (!evt.HasValue)
				return;

			evtInstance = evt.Value;
			evtInstance.start();
			// Releasing right after starting lets FMOD free the instance when it finishes, while
			// the kept handle can still stop or key it off.
			evtInstance.release();
		}
		
		
		/// <summary>
		/// Each time this component is enabled, every parameter handler on the placeable object
		/// copies its active parameters onto that object.
		/// </summary>
		private void OnEnable()
		{
			var placeableComponents = _placeableObject.GetComponents<LevelEditorPlaceableParameterHandler>();
			foreach (var component in placeableComponents)
			{
				component.CopyActiveParameters(_placeableObject);
			}
		}

		public override void StartActiveObject(bool newState)
		{
			base.StartActiveObject(newState);

			// Only a start request (true) restores the start rotation and rewinds the sequence.
			if (newState)
			{
				transform.localRotation = _startRotationQ;

				if (_sequence.IsNotNull())
				{
					_sequence.ResetSequence();
				}
			}
		}

		public override void ResetActiveObject()
		{
			transform.localRotation = _startRotationQ;
			
			if (_sequence.IsNotNull())
			{
				_sequence.ResetSequence();
			}
		}
		
		public override void EndActiveObject()
		{
			base.EndActiveObject();
			
			if (FG.Common.LevelEditorManager.Instance.IsNotNull())
			{
				// The pose and sequence are reset only while the editor is in the reticle state;
				// in other states the obstacle keeps its last pose.
				if(FG.Common.LevelEditorManager.Instance.IsInLevelEditorState<BrisaRa.LevelEditorStateReticle>())
				{
					transform.localRotation = _startRotationQ;
               
					if (_sequence.IsNotNull())
					{
						_sequence.ResetSequence();
					}
				}
			}

			StopAudio();
		}
		
		public override void EnableActiveObject()
		{
			base.EnableActiveObject();
		}
		
		public override void DisableActiveObject()
		{
			base.DisableActiveObject();

			// Called mid-motion, the sequence is asked to finish rather than freeze partway.
			if (_state == State.Opening || _state == State.Closing)
			{
				_sequence.StartFinishing();
			}

			StopAudio();
		}
		
		public void SetTriggerable(bool triggerableOnce)
		{
			_triggerOnce = triggerableOnce;
		}
		
		public void SetPower(float power, ParameterVariable variable, int powerIndex)
		{
			if (_sequence.IsNotNull())
			{
				// Applies the power as speed first, then an angle-based speed overrides it when
				// the end angle was changed from its default.
				_sequence.ApplySpeed(power, false);
				
				// See if we should be setting the power to be speed or angle based
				if (_endRotation != _defaultEndRotation)
				{
					SetPowerForAngle();
				}
			}
		}

		private void SetPowerForAngle()
		{
			// The speed is the ratio of the current to the default angle. For example, a default
			// of 90 and an end of -45 give 0.5. A zero default skips the call and avoids dividing
			// by zero.
			if (_sequence.IsNotNull() && _defaultEndRotation != 0)
			{
				_sequence.ApplySpeed(Mathf.Abs(_endRotation / _defaultEndRotation), false);
			}
		}
		
		public void SetTilt(Vector3 tilt)
		{
			// Changing the angle rebuilds the end rotation and rescales speed, so the open time
			// tracks the swing size.
			_endRotation = -tilt.x;
			SetupEndPositions();
				
			SetPowerForAngle();
		}
		
		public void OnSwap(bool active)
		{
			// Turns the placement colliders on or off to match the toggle value passed in.
			foreach (var collider in _placementCollidersForDrawbridgeToggle)
			{
				collider.enabled = active;
			}
		}
		
		public void SetTime(float time, int sequenceIndex)
		{
			if (_sequence.IsNotNull())
			{
				// Passes the duration to the sequence step given by sequenceIndex; nothing happens
				// without a sequence.
				_sequence.SetDuration(sequenceIndex, time);
			}
		}
		
		public override void PreviewValueChanged()
		{
			// Previews only when this obstacle opts in and a parameter is being previewed. It then
			// restarts the motion: end, reset preview, start.
			if (!_previewOnParameters || !PreviewingParameter)
			{
				return;
			}
			EndActiveObject();
			ResetActiveObjectPreview();
			StartActiveObject(true);
			
			base.PreviewValueChanged();
		}
		
		public override void EndPreview ()
		{
			// Obstacles that never preview skip the base end-of-preview handling.
			if (!_previewOnParameters) return;
			
			base.EndPreview();
		}

		public enum EAudioStopMode { Stop, TriggerCue }
		
		/// <summary>
		/// The numeric values are explicit; Opening and Closing are the in-motion states that
		/// IsActivated reports.
		/// </summary>
		public enum State
		{
			Closed = 0,
			Opening = 1,
			Open = 2,
			Closing = 3
		}
	}
	
}
