/*
 * Client-side chicken visuals: a wobble while it rests upright on a walkable surface, and a
 * looping movement sound while it touches a floor. The wobble flag is cleared on each physics step
 * and set again by OnCollisionStay. LateUpdate starts or stops the wobble only when the flag
 * differs from the last applied state. The sound starts on the first floor contact and stops on
 * leaving that same collider or on disable.
 */
using FG.Common;
using Levels.Animations;
using FMOD.Studio;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.ChickenChase
{
	public class ChickenVisualsController : FGBehaviour
	{
		[SerializeField] private AnimWobbleObject _animWobbleObject;

		private bool _previousShouldWobble;
		private bool _shouldWobble;

		private const float MaxSlopeAngle = 60f;
		private GameObject _floorGO;
		private EventInstance _movingEvt;
		private Rigidbody _rigidbody;

		private void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
			// A dedicated server has no visuals, so the component removes itself there.
			if (GameState.IsStandaloneServer)
			{
				Destroy(this);
			}
		}

		private void OnDisable()
		{
			_floorGO = null;
			
			if (Singleton<AudioManager>.HasInstance)
			{
				if (_movingEvt.isValid())
				{
					AudioManager.StopAudioEvent(ref _movingEvt, true);
				}
			}
		}

		private void LateUpdate()
		{
			bool isWobbleStateChanged = _previousShouldWobble != _shouldWobble;

			if (isWobbleStateChanged)
			{
				HandleWobbleStateChanged();
			}
		}

		private void HandleWobbleStateChanged()
		{
			if (_shouldWobble)
			{
				_animWobbleObject.StartWobble();
			}
			else
			{
				_animWobbleObject.StopWobble();
			}

			_previousShouldWobble = _shouldWobble;
		}

		private void FixedUpdate()
		{
			// Unity runs FixedUpdate before the physics step's collision callbacks, so the flag
			// stays true only while contact continues.
			_shouldWobble = false;
		}

		public void OnCollisionStay(Collision other)
		{
			// The contact normal must be within 60° of up and the chicken tilted less than 5° from
			// upright.
			if (Vector3.Angle(other.GetContact(0).normal, Vector3.up) < MaxSlopeAngle && Vector3.Angle(CachedTransform.up, Vector3.up) < 5.0f)
			{
				_shouldWobble = true;
			}
		}

		private void OnCollisionEnter(Collision other)
		{
			// Only play the audio on flat surfaces.
			if (other.contactCount > 0 && Vector3.Angle(other.GetContact(0).normal, Vector3.up) < MaxSlopeAngle)
			{
				// Only the first floor is tracked. Touching another floor while it is held starts
				// no second sound.
				if (_floorGO == null)
				{
					_floorGO = other.collider.gameObject;
					EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(AudioManager.EventMasterData.PenguinMoveLoop, transform, _rigidbody);
					if (eventInstance != null)
					{
						_movingEvt = eventInstance.Value;
						_movingEvt.start();
					}
				}
			}
		}
		
		private void OnCollisionExit(Collision other)
		{
			if (other.collider.gameObject == _floorGO)
			{
				_floorGO = null;
				// Leaving any other collider keeps the sound playing.
				AudioManager.StopAudioEvent(ref _movingEvt, false);
			}
		}
	}
}
