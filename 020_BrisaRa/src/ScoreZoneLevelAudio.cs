/*
 * Handles score zone audio. A sound starts when the local player enters the area and is keyed off
 * on exit. Each solo score event for the local or spectated player plays a point sound, and a
 * score of 100 plays a win sound, ends the area sound and blocks further entries. A static counter
 * means only the instance that brings the count to one subscribes to score events.
 */
using FG.Common;
using FMOD.Studio;
using MIVAREX.Utility;

using UnityEngine;

public class ScoreZoneLevelAudio : FGBehaviour
{
	private void OnEnable()
	{
		// The static count is shared by every instance. Only the instance enabling when it reaches
		// 1 keeps the subscription handle.
		_instancesRegistered += 1;
		if (_instancesRegistered == 1)
		{
			_scoreEventHandle = Events.Broadcaster.Instance.Register<SoloScoreManager.SetSoloScoreEvent>(SetSoloScore);
			_cameraDirector = FindObjectOfType<CameraDirector>();
			_thisInstanceRegistered = true;
		}
	}

	private void OnDisable()
	{
		_instancesRegistered -= 1;
		// Only the subscribing instance deregisters, using the handle it stored.
		if (_thisInstanceRegistered)
		{
			Events.Broadcaster.Instance.Deregister(_scoreEventHandle);
			_thisInstanceRegistered = false;
		}
		_inside = false;
		// Stopping is skipped when no audio manager instance exists.
		if (Singleton<AudioManager>.HasInstance)
		{
			AudioManager.StopAudioEvent(ref _inAreaEvent, true);
		}
	}

	private void SetSoloScore(SoloScoreManager.SetSoloScoreEvent evt)
	{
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

		var getterScore = evt.score;
		// The fixed threshold here is 100. A score of 99 plays the point sound, while 100 or more
		// plays the win sound and latches _scoreReached.
		if (getterScore >= 100)
		{
			OnLocalPlayerAreaExit();
			AudioManager.PlayOneShot(_audioOnWin);
			_scoreReached = true;
		}
		else
		{
			AudioManager.PlayOneShot(_audioOnPoint);
		}
	}

	public void OnLocalPlayerAreaEnter()
	{
		// Repeated entries are ignored while inside, and no entry starts the sound once the win
		// score has been reached.
		if (_inside || _scoreReached)
		{
			return;
		}

		_inside = true;
		var evtInstance = AudioManager.CreateAudioEvent(_audioOnEnter);
		if (evtInstance.HasValue)
		{
			_inAreaEvent = evtInstance.Value;
			_inAreaEvent.start();
		}
	}

	public void OnLocalPlayerAreaExit()
	{
		// This guard stops an exit from keying off an event that was never started.
		if (!_inside)
		{
			return;
		}

		_inside = false;
		AudioManager.KeyOffAudioEvent(ref _inAreaEvent);
	}

	[SerializeField, AudioEvent]
	private string _audioOnEnter;

	[SerializeField, AudioEvent]
	private string _audioOnWin;

	[SerializeField, AudioEvent]
	private string _audioOnPoint;

	private bool _inside = false;
	private EventInstance _inAreaEvent = new EventInstance();
	private Events.EventSystem.Handle _scoreEventHandle;
	private bool _thisInstanceRegistered = false;
	private static int _instancesRegistered = 0;
	private bool _scoreReached = false;
	protected CameraDirector _cameraDirector = null;
}
