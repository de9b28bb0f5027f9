/*
 * Keeps an ambience audio event and its sound bank matched to the level editor's selected skybox.
 * The cached skybox id picks a skybox definition from the current game mode, and subclasses choose
 * which bank and event fields of that definition to use. Banks are loaded and unloaded by
 * broadcasting events, not directly.
 */
using MIVAREX.Utility;
using UnityEngine;
using Events;
using FMODUnity;
using FMOD.Studio;
using Albenia.Framework;
using Debug = UnityEngine.Debug;

public class AmbienceHandler
{
	private string _currentSkyBoxId = string.Empty;
	private bool _isPlayingAmbiences = false;
	private EventInstance _mainAmbienceEvent;

	protected virtual string GetAmbienceBank()
	{
		return GetCurrentSkyboxDefinition().GameplayAmbienceBank;
	}

	protected virtual string GetAmbience()
	{
		return GetCurrentSkyboxDefinition().GameplayAmbience;
	}

	public void CheckAndUpdateAmbience()
	{
		var selectedSkyBoxId = Singleton<LevelEditorOptionsSingleton>.Instance.GetSkyboxId();
		// Unload runs before UpdateCurrentSkyBox so the bank name still comes from the old skybox.
		// The new ambience is not started here, so StartAmbience must follow.
		if (_currentSkyBoxId != selectedSkyBoxId)
		{
			StopAmbience();
			UnloadAmbience();
			UpdateCurrentSkyBox();
			LoadAmbience();
		}
	}

	public void StartAmbience()
	{
		if (_isPlayingAmbiences)
		{
			return;
		}

		string ambience = GetAmbience();
		if (string.IsNullOrEmpty(ambience))
		{
			return;
		}

		var result = AudioManager.CreateAudioEvent(ambience, Vector3.zero);
		// A null result leaves the playing flag false, so a later call tries again.
		if (result != null)
		{
			_isPlayingAmbiences = true;
			_mainAmbienceEvent = result.Value;
			_mainAmbienceEvent.start();	
		}
	}

	public void LoadAmbience()
	{
		Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(new string[] { GetAmbienceBank() }, true));
	}

	public void UnloadAmbience()
	{
		Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(new string[] { GetAmbienceBank() }));
	}

	public void StopAmbience()
	{
		// Clearing the flag lets a later StartAmbience create a fresh event.
		_isPlayingAmbiences = false;
		AudioManager.StopAudioEvent(ref _mainAmbienceEvent, false);
	}

	public void UpdateCurrentSkyBox()
	{
		_currentSkyBoxId = Singleton<LevelEditorOptionsSingleton>.Instance.GetSkyboxId();
	}

	public bool IsPlaying()
	{
		return _isPlayingAmbiences;
	}

	private string GetSkyBoxId()
	{
		if (string.IsNullOrEmpty(_currentSkyBoxId))
		{
			UpdateCurrentSkyBox();
		}

		return _currentSkyBoxId;
	}

	protected SkyboxDefinition GetCurrentSkyboxDefinition()
	{
		var skyboxes = GameModeManager.CurrentGameModeData.SkyboxDefinitions;
		return skyboxes.GetSkyboxDefinition(GetSkyBoxId());
	}
}
