/*
 * Plays the sound, the door animation and a pooled smoke effect for a fake-door hit, at most once
 * per half-second cooldown, then raises OnFakeDoorHit for listeners.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace Levels.DoorDash
{
	public class FakeDoorCollisionVFX : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystemPool _fakeDoorVFXPoolPrefab;

		[SerializeField]
		private Animation _fakeDoorAnimation;

		[SerializeField]
		private Transform _smokeVFXTransform;

		[SerializeField]
		private AnimationClip NoAppearAnim;

		[SerializeField][AudioEvent] private string _fakeDoorAudioEvent;

		const float Cooldown = 0.5f;

		/// <summary>
		/// Starts at the cooldown value so the first hit plays at once. After each accepted hit,
		/// Update counts back up to 0.5 seconds.
		/// </summary>
		float _counter = Cooldown;

		public UnityEvent OnFakeDoorHit { get; private set; } = new UnityEvent();

		void Update()
		{
			if(_counter < Cooldown)
			{
				_counter += Time.deltaTime; 
			}
		}
		public void HandleFakeDoorHit(FallGuysCharacterController fgcc)
		{
			if(_counter < Cooldown)
				return;
			
			// Any hit after the cooldown restarts it, even one with no character, which then plays
			// nothing.
			_counter = 0;

			if(fgcc != null)
			{
				PlayFakeDoorFX(fgcc);

				OnFakeDoorHit?.Invoke();
			}
		}

		private void PlayFakeDoorFX(FallGuysCharacterController fgcc)
		{
			if(!string.IsNullOrEmpty(_fakeDoorAudioEvent))
			{
				AudioManager.PlayOneShot(_fakeDoorAudioEvent, transform.position);
			}

			// A hit during a running animation stops it and switches to NoAppearAnim rather than
			// restarting the default clip.
			if (_fakeDoorAnimation.isPlaying)
			{
				_fakeDoorAnimation.Stop();
				_fakeDoorAnimation.Play(NoAppearAnim.name, PlayMode.StopAll);
			}
			else
			{
				_fakeDoorAnimation.Play();
			}

			Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(_fakeDoorVFXPoolPrefab, _smokeVFXTransform.position,
				_smokeVFXTransform.rotation, fgcc.Lod_ReadOnly);
		}
	}
}
