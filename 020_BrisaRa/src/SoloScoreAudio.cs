/*
 * Plays one sound each time the local or spectated player's solo score rises. Start subscribes to
 * solo score events and finds the camera director, and OnDestroy unsubscribes. Events are dropped
 * while level audio is disallowed or when no sound is set.
 */
using FG.Common;
using UnityEngine;

public class SoloScoreAudio : FGBehaviour
{
	private void Start()
	{
		Events.Broadcaster.Instance.Register<SoloScoreManager.SetSoloScoreEvent>(OnScoreUpdated);
		_cameraDirector = FindObjectOfType<CameraDirector>();
	}

	private void OnDestroy()
	{
		Events.Broadcaster.Instance.Deregister<SoloScoreManager.SetSoloScoreEvent>(OnScoreUpdated);
	}

	private void OnScoreUpdated(SoloScoreManager.SetSoloScoreEvent evt)
	{
		if (!AudioManager.CanLevelElementPlayAudio() || string.IsNullOrEmpty(_onScoreAudioEvent))
		{
			return;
		}

		var getterNetObject = GameState.GetNetObjectByID(evt.netId);
		if (getterNetObject == null || _cameraDirector == null || !getterNetObject.IsFallGuy)
		{
			return;
		}

		var isSpectatedOrLocalPlayer = getterNetObject.FGCharacterController.IsLocalPlayer || getterNetObject.FGCharacterController == _cameraDirector.SpectatedPlayerController;
		if (!isSpectatedOrLocalPlayer)
		{
			return;
		}

		// With no previous score, the first event always counts; after that only a higher score
		// does, so 4 after 3 plays and 4 after 4 does not. One value is kept for whichever player
		// passed the filter, rather than one per player.
		var isScoreIncreasing = _prevScore == null || evt.score > _prevScore;

		if (isScoreIncreasing)
		{
			AudioManager.PlayOneShot(_onScoreAudioEvent);
			_prevScore = evt.score;
		}
	}

	[SerializeField, AudioEvent]
	private string _onScoreAudioEvent = null;

	private int? _prevScore = null;
	private CameraDirector _cameraDirector = null;
}
