/*
 * Plays a looping sound at a target transform while the local player is inside this object's
 * trigger. Entering starts the loop once, and leaving the trigger or the local player being
 * unspawned stops it. The component removes itself when there is no game client. Start subscribes
 * to the net object manager's unspawn event, and OnDestroy stops the loop and unsubscribes.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using FG.Common;
using FG.Common.Network;

public class VacuumEntranceOutsideAudio : FGBehaviour
{
	public Transform TargetAudioTransform { get => _targetAudioTransform; }

	private void Awake()
	{
		// Only game clients keep this component; elsewhere it destroys itself.
		if (!GameState.HasGameClient)
		{
			Destroy(this);
		}
	}

	private void Start()
	{
		GameState.GetNetObjectManager.OnPlayerUnspawned += HandlePlayerUnspawned;
	}

	private void OnDestroy()
	{
		AudioManager.StopAudioEvent(ref _loopAudioEvent);
		// The null checks let teardown proceed when the game state or its manager is already gone.
		if (GameState != null)
		{
			var mgr = GameState.GetNetObjectManager;
			if (mgr != null)
			{
				mgr.OnPlayerUnspawned -= HandlePlayerUnspawned;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Further entries are ignored while the loop plays, so extra colliders entering do not
		// restart it.
		if (!_isLoopPlaying)
		{
			if (GameState.IsPlayerCollider(other, out var fgcc))
			{
				if (fgcc.IsLocalPlayer)
				{
					StartOutsideEntranceLoopAudio();
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (GameState.IsPlayerCollider(other, out var fgcc))
		{
			if (fgcc.IsLocalPlayer)
			{
				StopOutsideLoopAudioIfPlaying();
			}
		}
	}

	/// <summary>
	/// The local player being unspawned stops the loop in the same way as leaving the trigger.
	/// </summary>
	private void HandlePlayerUnspawned(FallGuysCharacterController fgcc)
	{
		if (fgcc.IsLocalPlayer)
		{
			StopOutsideLoopAudioIfPlaying();
		}
	}

	private void StartOutsideEntranceLoopAudio()
	{
		if (!_isLoopPlaying)
		{
			if (!string.IsNullOrEmpty(_vacuumLoopAudio))
			{
				var eventInstance = AudioManager.CreateAudioEvent(_vacuumLoopAudio, _targetAudioTransform);
				if (eventInstance != null)
				{
					_loopAudioEvent = eventInstance.Value;
					_loopAudioEvent.start();
					// The flag is set only when an instance was created, so a missing event leaves
					// it off and a later entry can try again.
					_isLoopPlaying = true;
				}
			}
		}
	}

	private void StopOutsideLoopAudioIfPlaying()
	{
		if (_isLoopPlaying)
		{
			if (_loopAudioEvent.isValid())
			{
				if (!string.IsNullOrEmpty(_vacuumLoopAudio))
				{
					// The flag clears only when the instance is valid and an event name is set.
					AudioManager.StopAudioEvent(ref _loopAudioEvent);
					_isLoopPlaying = false;
				}
			}
		}
	}



	/* Serialized Fields */

	[SerializeField]
	private Transform _targetAudioTransform;

	[AudioEvent, SerializeField]
	private string _vacuumLoopAudio;

	/* Non-Serialized Fields */

	private EventInstance _loopAudioEvent;

	private bool _isLoopPlaying;
}
