/*
 * Wraps FMOD Studio for the game: it maps event and snapshot names to GUIDs, creates and plays
 * event instances by name, looks up per-level music, ambience and sound banks from serialized
 * round and soundtrack data, and gates character and level-element audio on game state. Start runs
 * Initialize, which applies the speaker mode, caches the Studio and core systems, loads the master
 * strings bank and raises bank-loading events, and then ParseGuids, which asynchronously fills the
 * static name-to-GUID map and bus lists. Until that parse completes, every name lookup yields an
 * empty GUID. The create and play helpers pass that GUID to FMOD and swallow the resulting
 * EventNotFoundException. The static maps and lists are shared by every caller through the
 * singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Audio;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.Fraggle;
using FMOD;
using FMOD.Studio;
using FMODUnity;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using SelvaLio;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Settings = FMODUnity.Settings;

/// <summary>
/// Registered as the singleton in Awake, so the static helpers that reach for Instance need that
/// Awake to have run.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	/// <summary>
	/// Cached from RuntimeManager in Initialize and left as a default handle until then;
	/// SetGlobalParam writes through it.
	/// </summary>
	private FMOD.Studio.System _studioSystem;
	private FMOD.System _coreSystem;
	/// <summary>
	/// Set by ListenerCreated, so the most recently created listener wins; CanLevelElementPlayAudio
	/// refuses audio while it is null.
	/// </summary>
	private StudioListener _newestStudioListener;

	// class constants
	private const string MasterBusPath = "bus:/MASTER";
	/// <summary>
	/// Appended to the master bank name so Initialize can load its strings bank, which holds the
	/// path-to-GUID names.
	/// </summary>
	private const string kStringsSuffix = ".strings";


	/////////////////////////////////////////////////
	///							Properties								///
	/////////////////////////////////////////////////
	public static int MaxChannelGroupNameLength => 512;

	/// <summary>
	/// BusNames and BusPaths are null until ParseGuids completes, and entries at the same index
	/// describe the same bus or port.
	/// </summary>
	public static List<string> BusNames => _busNames;
	public static List<string> BusPaths => _busPaths;
	public static int BusCount { get; private set; }
	/// <summary>
	/// Without a registered instance each read creates a new empty AudioEventMasterData, so every
	/// key on it holds its default value.
	/// </summary>
	public static AudioEventMasterData EventMasterData => 
		HasInstance ? Instance._eventMasterData : ScriptableObject.CreateInstance<AudioEventMasterData>();

	// class variables
	private static Dictionary<string, GUID> _audioKeyGuids;
	private static List<string> _busNames;
	private static List<string> _busPaths;
	public static bool GuidsParsed { get; private set; }

	[SerializeField] private RoundsSO _rounds;
	[SerializeField, DefaultToFirstInstance] private AudioLevelsSoundtracksSO _soundtracks;
	[SerializeField, DefaultToFirstInstance] private AudioLevelsThemesSO _themesCMSData;
	[SerializeField] private AudioEventMasterData _eventMasterData;

	/// <summary>
	/// Maps an animator state id to an emote's audio event string; created in Awake, so caching and
	/// playing emotes must come after it.
	/// </summary>
	private static Dictionary<int, string> _emoteIdEventDict;

	/// <summary>
	/// Only flipped by keypad keys in Update within this class.
	/// </summary>
	public bool RemovePlayersAudioActive;
	public bool DynamicObjectAudioActive;


	/// =======================================================================
	//Wrapper for RuntimeManager.CreateInstance() that will invoke an event
	public static EventInstance? CreateAudioEvent2D(string key)
	{
		return CreateAudioEventInternal(key);
	}

	/// =======================================================================
	//Wrapper for RuntimeManager.CreateInstance() that will invoke an event
	public static EventInstance? CreateAudioEvent(string key, Vector3 pos = default(Vector3))
	{
		// A failed creation is returned as null unchanged; with no position given, the sound is
		// placed at the world origin.
		EventInstance? eventInstance = CreateAudioEventInternal(key);

		if(!eventInstance.HasValue)
			return eventInstance;
		else
		{
			EventInstance instance = eventInstance.Value;
		
			//Set the position from which the sound is to be played back.
			instance.set3DAttributes(RuntimeUtils.To3DAttributes(pos));

			return instance;
		}
	}

	/// =======================================================================
	//Wrapper for RuntimeManager.CreateInstance() that will invoke an event
	public static EventInstance? CreateAudioEvent(string key, Transform t)
	{
		EventInstance? eventInstance = CreateAudioEventInternal(key);

		if(!eventInstance.HasValue)
			return eventInstance;
		else
		{
			EventInstance instance = eventInstance.Value;

			//Set the position from which the sound is to be played back, if target is valid
			if(t != null)
			{
				instance.set3DAttributes(RuntimeUtils.To3DAttributes(t));
			}

			return instance;
		}
	}

	/// =======================================================================
	//Wrapper for RuntimeManager.CreateInstance() that will invoke an event
	public static EventInstance? CreateAudioEventAttached(string key, Transform t, Rigidbody rigid)
	{
		EventInstance? eventInstance = CreateAudioEventInternal(key);

		if(!eventInstance.HasValue)
			return eventInstance;
		else
		{
			EventInstance instance = eventInstance.Value;

			// Attaching keeps the instance's position following the transform, using the rigidbody
			// for velocity when one is given.
			RuntimeManager.AttachInstanceToGameObject(instance, t, rigid);
			return instance;
		}
	}

	/// =======================================================================
	//Wrapper for RuntimeManager.CreateInstance() that will invoke an event
	private static EventInstance? CreateAudioEventInternal(string key)
	{
		// Unknown or null keys, or a map not yet parsed, give an empty GUID;
		// RuntimeManager.CreateInstance then throws EventNotFoundException, caught below so the
		// caller gets null instead.
		GUID guid = GetGuidForKey(key);

		EventInstance? returnEvent;
		returnEvent = null;

		try
		{
			returnEvent = RuntimeManager.CreateInstance(guid);
		}
		catch (EventNotFoundException)
		{
			
		}
		return returnEvent;
	}
	
	/// <summary>
	/// Conditional means calls to this method are only compiled in when FMOD_ENABLED is defined.
	/// </summary>
	[System.Diagnostics.Conditional("FMOD_ENABLED")]
	public static void SetGlobalParam(string paramName, float value)
	{
		if (HasInstance)
		{
			Instance._studioSystem.setParameterByName(paramName, value);
		}
	}
	
	public static void SetHapticsEnabled(bool value)
	{
		// Convert.ToSingle maps true to 1 and false to 0, so the vibration parameter acts as an
		// on/off switch.
		SetGlobalParam(EventMasterData.VibrationVolumeParam, Convert.ToSingle(value));
	}

	public void Awake()
	{
		// Reset here and set again by ParseGuids once Start has run and the GUID file has loaded.
		GuidsParsed = false;
		RegisterInstance(this);
		// Recreated on every Awake, which drops any emotes cached earlier.
		_emoteIdEventDict = new Dictionary<int, string>();
	}

	/// <summary>
	/// Static, and only applied to the platform settings inside Initialize, so a change needs
	/// Reinitialize to take effect.
	/// </summary>
	public static FMOD.SPEAKERMODE SpeakerMode = FMOD.SPEAKERMODE.STEREO;
	public bool MuteAudioOnFocusLostSetting = true;
	
	public void ListenerCreated(StudioListener listener)
	{
		_newestStudioListener = listener;
	}
	
	public StudioListener Listener => _newestStudioListener;

	/// fmod-unity more streamlined event
	/// =======================================================================
	[System.Diagnostics.Conditional("FMOD_ENABLED")]
	public static void PlayOneShot(string key, Vector3 pos = default(Vector3))
	{
		// Empty keys return quietly here, whereas the overload with a callback logs a warning.
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		GUID guid = GetGuidForKey(key);
		
		try
		{
			// The created instance is never returned, so a sound played this way can't be stopped
			// by the caller.
			RuntimeManager.PlayOneShot(guid, pos);
		}
		catch (EventNotFoundException)
		{
			
		}
	}

	/// <summary>
	/// =======================================================================
	/// fmod-unity more streamlined event
	/// Can also be used to fire an action when the one shot finishes playing.
	/// </summary>
	[System.Diagnostics.Conditional("FMOD_ENABLED")]
	public void PlayOneShot(string key, Action finished, Vector3 pos = default(Vector3))
	{
		// On an empty key or a missing event, finished is invoked at once, so callers waiting on
		// it are not left hanging.
		if (string.IsNullOrEmpty(key))
		{
			GDbg.DebugLogWarning($"[{typeof(AudioManager)}] {nameof(PlayOneShot)}: key is NullOrEmpty", this);
			finished?.Invoke();
			return;
		}

		GUID guid = GetGuidForKey(key);

		try
		{
			var eventInstance = RuntimeManager.CreateInstance(guid);
			eventInstance.set3DAttributes(RuntimeUtils.To3DAttributes(pos));
			eventInstance.start();
			// The coroutine runs on this component and invokes finished once playback ends.
			StartCoroutine(AwaitPlaybackEnd(eventInstance, finished));
		}
		catch (EventNotFoundException ex)
		{
			GDbg.DebugLogWarning($"[{typeof(AudioManager)}] {nameof(PlayOneShot)}: EventNotFound: {key} {ex}", this);
			finished?.Invoke();
		}
	}

	private static IEnumerator AwaitPlaybackEnd(EventInstance eventInstance, Action finished)
	{
		// Starting at PLAYING guarantees the loop polls the real state at least once; it checks
		// again at each end of frame and also exits if the handle becomes invalid.
		PLAYBACK_STATE playbackState = PLAYBACK_STATE.PLAYING;
		var wof = CoroutineUtils.WaitForEndOfFrame;
		
		while (eventInstance.isValid() && playbackState != PLAYBACK_STATE.STOPPED)
		{
			eventInstance.getPlaybackState(out playbackState);
			yield return wof;
		}

		// Release is only called on a still-valid handle, and clearHandle then detaches this
		// struct copy from the freed instance.
		if (eventInstance.isValid())
		{
			eventInstance.release();
			eventInstance.clearHandle();
		}
		
		finished?.Invoke();
	}

	/// =======================================================================
	//fmod-unity more streamlined event
	//Does not register the EventInstance
	[System.Diagnostics.Conditional("FMOD_ENABLED")]
	public static void PlayOneShotAttached(string key, GameObject attachedTo)
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		GUID guid = GetGuidForKey(key);

		try
		{
			RuntimeManager.PlayOneShotAttached(guid, attachedTo);
		}
		catch (EventNotFoundException)
		{
			
		}
	}
	
	/// <summary>
	/// Retrieve a GUID for a sound key
	/// </summary>
	private static GUID GetGuidForKey(string key)
	{
		// A null key and an unparsed map both yield an empty GUID, but only the unparsed case logs
		// a warning.
		if(key == null || _audioKeyGuids == null)
		{
			if (_audioKeyGuids == null)
			{
				GDbg.DebugLogWarning($"[{typeof(AudioManager)}] {nameof(GetGuidForKey)}: AudioKeyGuids is null. GUID parsing isn't complete yet!",
					Instance);
			}
			
			return new GUID();
		}
		
		GUID outGUID;
		// Unknown keys also fall back to an empty GUID, with no log.
		outGUID = !_audioKeyGuids.ContainsKey(key) ? new GUID() : _audioKeyGuids[key];

		return outGUID;
	}
	
	/// <summary>
	/// Retrieve an event description for a sound key
	/// </summary>
	public static EventDescription GetEventDescription(string key)
	{
		// No EventNotFoundException is caught here, so a key that resolves to no event reaches the
		// caller as an exception.
		return RuntimeManager.GetEventDescription(GetGuidForKey(key));
	}
	
	/// <summary>
	/// This and the other level lookups below return null when the level name has no entry in
	/// _rounds.
	/// </summary>
	public string GetPreparationSoundBankForLevel(string level)
	{
		string preparationSoundBank = null;
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
			preparationSoundBank = roundData.PreparationMusicSoundBank;
		}
		
		return preparationSoundBank;
	}
	
	public string GetPreparationMusicForLevel(string level)
	{
		string preparationMusic = null;
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
			preparationMusic = roundData.PreparationMusicEvent;
		}

		// Both a missing round and a round with an empty event fall back to the shared preparation
		// music from EventMasterData.
		if (string.IsNullOrEmpty(preparationMusic))
		{
			preparationMusic = EventMasterData.PreparationPhaseFallbackMusic;
		}

		return preparationMusic;
	}
	
	public string GetMusicSoundBankForLevel(string level)
	{
		string ingameMusicSoundBank = null;
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
			ingameMusicSoundBank = roundData.IngameMusicSoundBank;
		}
		return ingameMusicSoundBank;
	}
	
	public string GetMusicEventForLevel(string level)
	{
		string ingameMusic = null;
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
			ingameMusic = roundData.IngameMusicEvent;
		}
		return ingameMusic;
	}
	
	public string GetExtraAmbienceSoundBankForLevel(string level)
	{
		string ingameMainAmbience = null;
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
            // Rounds whose scene data reports IsUGC get no extra ambience bank, so the result
            // stays null.
            if (!roundData.SceneData.IsUGC())
            {
                ingameMainAmbience = roundData.ExtraAmbienceSoundBank;
            }
		}
		return ingameMainAmbience;
	}
	
	/// <summary>
	/// Stops an Audio Event
	/// </summary>
	public static void StopAudioEvent(ref EventInstance instance, bool immediate = false)
	{
		// Invalid handles are ignored; releasing right after stop lets FMOD free the instance once
		// any fade-out ends.
		if (!instance.isValid()) return;
		
		instance.stop(immediate ? STOP_MODE.IMMEDIATE : STOP_MODE.ALLOWFADEOUT);
		instance.release();
	}

	/// <summary>
	/// Releases an AudioEvent's sustain point.
	/// </summary>
	public static void KeyOffAudioEvent(ref EventInstance instance)
	{
		if (!instance.isValid()) return;
		
		EventDescription desc;
		bool hasSustain;
		// keyOff is only used when the description can be read and reports a sustain point; any
		// failed query or an event without one is stopped immediately instead.
		if (instance.getDescription(out desc) == RESULT.OK &&
			desc.hasSustainPoint(out hasSustain) == RESULT.OK &&
			hasSustain)
		{
			instance.keyOff();
		}
		else
		{
			instance.stop(STOP_MODE.IMMEDIATE);
		}
		instance.release();
	}

	/// <summary>
	/// Plays character related info, like emoting, spawning, landing, or other related sounds
	/// </summary>
	public static void PlayCharacterEmoteAudio(ref EventInstance instance, string audioEvent, FallGuysCharacterController characterController)
	{

		// A null controller skips the gate entirely, since UI callers pass null.
		if (characterController != null && !CanCharacterPlayAudio(characterController))
			return;

		// Local players and UI hear a 2D sound, while remote players get a 3D instance attached to
		// their transform and rigidbody.
		bool isInvisibleTransformActive =
			characterController == null || // used for UI, considered local.
			characterController.IsLocalPlayer;

		EventInstance? newInstance;
		if (!isInvisibleTransformActive)
		{
			newInstance = CreateAudioEventAttached(audioEvent, characterController.CachedTransform, characterController.RigidBody);
		}
		else
		{
			newInstance = CreateAudioEvent2D(audioEvent);
		}
		
		// When creation fails, the caller's ref instance is left unchanged.
		if (!newInstance.HasValue)
		{
			return;
		}

		instance = newInstance.Value;

		// Capacity 2 matches the two parameters added next.
		var paramContainer = new AudioParamContainer(2);
		paramContainer.AddBool(isInvisibleTransformActive);
		// The visibility parameter is 1 for local or UI sounds; for remote players it comes from
		// the controller's AudioVisibilityModifier.
		paramContainer.AddFloat(EventMasterData.InvisibeansVisibilityParam, isInvisibleTransformActive ? 1.0f : characterController.FXController.AudioVisibilityModifier);
		paramContainer.SetParametersOnEvent(ref instance);

		instance.start();
		// Releasing straight after start lets the event play to its end and then be freed, while
		// the ref handle still allows the caller to stop it early.
		instance.release();
	}

	public static void PlayCharacterAudio(
		AudioEvent2D3DPairSO pair,
		FallGuysCharacterController characterController,
		Vector3 pos,
		AudioParamContainer paramContainer)
	{
		if (characterController != null && !CanCharacterPlayAudio(characterController))
			return;

		bool isInvisibleTransformActive =
			characterController == null || // used for UI, considered local.
			characterController.IsLocalPlayer;

		// The pair chooses its 2D or 3D event by locality, and the sound is placed at pos rather
		// than attached to the character.
		EventInstance? newInstance = CreateAudioEvent(pair.GetAudioEvent(isInvisibleTransformActive), pos);
		
		if (!newInstance.HasValue)
		{
			return;
		}

		EventInstance instance = newInstance.Value;
		
		// The caller's container is modified here, so reusing it across calls adds the visibility
		// parameter again.
		paramContainer.AddFloat(
			EventMasterData.InvisibeansVisibilityParam,
			isInvisibleTransformActive
				? 1.0f
				: characterController.FXController.AudioVisibilityModifier);

		paramContainer.SetParametersOnEvent(ref instance);

		instance.start();
		instance.release();
	}
	
	
	/// <summary>
	/// Cache all emote index to audio event strings, so we can avoid creating new
	/// memory every time we play an emote.
	/// </summary>
	public static void CacheEmoteIndexAudioEvents(IEnumerable<EmotesOption> emotesOptions)
	{
		// Null options are skipped, and for a repeated AnimatorStateId the first audio event seen
		// is kept.
		foreach (var emote in emotesOptions)
		{
			if (emote != null && !_emoteIdEventDict.ContainsKey(emote.AnimatorStateId))
			{
				_emoteIdEventDict.Add(emote.AnimatorStateId, emote.AudioEvent);
			}
		}
	}

	public static void PlayEmoteAudio(int emoteIndex, ref EventInstance instance, FallGuysCharacterController characterController)
	{
		// An unknown index leaves audioEvent null; GetGuidForKey then returns an empty GUID,
		// creation yields null, and nothing plays.
		_emoteIdEventDict.TryGetValue(emoteIndex, out string audioEvent);
		PlayCharacterEmoteAudio(ref instance, audioEvent, characterController);
	}
	
	public string GetExtraAmbienceEventForLevel(string level)
	{
		string ingameExtraAmbience = null;
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
			ingameExtraAmbience = roundData.ExtraAmbienceEvent;
		}
		
		return ingameExtraAmbience;
	}
	
	public AudioConsts.IngameMainAmbienceState GetMainAmbienceStateForLevel(string level)
	{
		// Normal is returned when the level has no round entry.
		AudioConsts.IngameMainAmbienceState ingameAmbienceState = AudioConsts.IngameMainAmbienceState.Normal;
		
		if (_rounds.Rounds.TryGetValue(level, out Round roundData))
		{
			ingameAmbienceState = roundData.IngameMainAmbienceState; 
		}

		return ingameAmbienceState;
	}

	///  Called when the player enters the Level End state.
	[System.Diagnostics.Conditional("FMOD_ENABLED")]
	public static void PlayGameplayEndAudio(bool isVictory)
	{
		// Each of the three one-shots is skipped on its own if its key is empty.
		if(isVictory)
		{
			PlayOneShot(EventMasterData.VictoryMusic);
			PlayOneShot(EventMasterData.VictoryVO);
			PlayOneShot(EventMasterData.AmbiencesVictory);
		}
		else
		{
			PlayOneShot(EventMasterData.EliminationMusic);
			PlayOneShot(EventMasterData.EliminationVO);
			PlayOneShot(EventMasterData.AmbiencesElimination);
		}
	}

	/// <summary>
	/// Called on persistent UI, so we can play the music theme.
	/// </summary>
	[System.Diagnostics.Conditional("FMOD_ENABLED")]
	public static void PlayRewardScreenCurrency()
	{
		PlayOneShot(EventMasterData.RewardScreenConfetti);
		PlayOneShot(EventMasterData.RewardScreenVO);
		PlayOneShot(EventMasterData.EarnedCurrency);
	}


	public static bool CanCharacterPlayAudio(FallGuysCharacterController charController)
	{
		// Tutorial mode allows audio before any other check, even on a disabled or inactive
		// character.
		if (charController.IsTutorialMode)
			return true;
		
		
		if (!charController.enabled || !charController.CachedGameObject.activeInHierarchy)
			return false;

		// In the level editor, character audio plays everywhere except build mode, regardless of
		// game state.
		if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
			return !Singleton<FraggleCommonManager>.Instance.IsInBuildMode; // level editor tools like the scenescrubber can trigger sounds
		
		// Outside the editor and tutorial, audio needs a running game that hasn't ended.
		return GameStateView.Instance.IsGameAlive && 
		       !GameStateView.Instance.IsGameEnded;
	}

	public static bool CanLevelElementPlayAudio(bool allowCreativeBuildMode = false)
	{
		// Without a registered listener nothing in the level is heard, so no audio is started.
		if (Instance.Listener == null)
			return false;
		
		if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
		{
			// Example: in the editor, not publishing, in build mode with allowCreativeBuildMode
			// false gives false; passing true gives true; publish flow always gives false.
			return Singleton<FraggleCommonManager>.Instance.IsInPublishFlow ? 
				false : // game is in publish flow (emulation won't generate level element audio)
				allowCreativeBuildMode || // does the caller have allow mode on?
				!Singleton<FraggleCommonManager>.Instance.IsInBuildMode; // block audio from level elements if in build mode
		}

		return GameStateView.Instance.IsGameAlive && 
		       !GameStateView.Instance.IsGameEnded;
	}
	
	private void OnApplicationFocus(bool hasFocus)
	{
		try
		{
			// GetBus throws BusNotFoundException when the banks aren't loaded yet, which the catch
			// below absorbs.
			Bus MasterBus = RuntimeManager.GetBus(MasterBusPath);

			// Gaining focus always unmutes, even when muting on focus loss is turned off.
			if (hasFocus)
			{
				MasterBus.setMute(false);
			}
			else
			{
				if (MuteAudioOnFocusLostSetting)
				{
					MasterBus.setMute(true);
				}
			}
		}
		catch (BusNotFoundException)
		{
			//Master volume might not exist on first scene load. This is ok.
		}
	}
	
	#region AudioManager specific functions- Used for level music.

	public void GetRandomGameplayMusicAndBank(out string audioEvent, out string audioBank)
	{
		// A null soundtrack asset or an empty random pick both lead to the null outputs below.
		LevelsSoundtracks randomSoundtrack = _soundtracks != null ? _soundtracks.AudioLevelsSoundtracks.GetRandomValue() : null;

		if (randomSoundtrack != null)
		{
			audioEvent = randomSoundtrack.AudioData.EventName;
			audioBank = randomSoundtrack.AudioData.BankName;
		}
		else
		{
			// The error is suppressed in the loginless flow, where missing CMS data is expected.
			if (!Singleton<FraggleCommonManager>.Instance.IsLoginlessFlow)
			{
				GDbg.DebugLogError($"[{typeof(AudioManager)}:{nameof(GetRandomGameplayMusicAndBank)}] No soundtrack found. The CMS data may be unavailable.");
			}
			
			audioEvent = null;
			audioBank = null;
		}
	}

	public bool GetDefaultGameplayMusicAndBankForTheme(string themeName, out string audioEvent, out string audioBank)
	{
		// _themesCMSData can be legitimately null in anonymous creative mode, so we need to check before trying to
		// get from CMS data.
		if (_themesCMSData != null && 
		    _themesCMSData.GetDefaultEventAndBankFromScriptableObjectID(
			    themeName, out string audioEventFromCMS, out string audioBankFromCMS))
		{
			audioEvent = audioEventFromCMS;
			audioBank = audioBankFromCMS;
			return true;
		}

		if (!Singleton<FraggleCommonManager>.Instance.IsLoginlessFlow)
		{
			GDbg.DebugLogError($"[{typeof(AudioManager)}:{nameof(GetDefaultGameplayMusicAndBankForTheme)}] No theme found. The CMS data may be unavailable.");
		}
		
		audioEvent = null;
		audioBank = null;
		return false;
	}

	public string GetSoundtrackBankFromEvent(string eventName)
	{
		// These pass-throughs use _soundtracks and _themesCMSData without a null check, so those
		// assets must be assigned.
		return _soundtracks.GetBankFromEventName(eventName);
	}

	public LevelsSoundtracks GetSoundtrackFromID(string id)
	{
		return _soundtracks.GetSoundtrackFromID(id);
	}

	public string GetSoundtrackIDFromEvent(string eventName)
	{
		return _soundtracks.GetSoundtrackIDFromEventName(eventName);
	}

	public LevelsThemes GetThemeFromCMSID(string id)
	{
		return _themesCMSData.GetThemeFromCMSID(id);
	}

	public LevelsThemes GetThemeFromScriptableObjectID(string id)
	{
		return _themesCMSData.GetThemeFromScriptableObjectID(id);
	}

	#endregion
	
	public bool SpectatorMusic { 
		get { return _spectatorMusic; }
		// The setter broadcasts SpectatorMusicSettingChanged on every assignment, even when the
		// value doesn't change.
		set { _spectatorMusic = value; Events.Broadcaster.Instance.Broadcast(new SpectatorMusicSettingChanged(value));}
	} 
	public bool _spectatorMusic = true;
	
	#region Sound Initializing

	// To be called at runtime, not the actual creation/initialization of Audio Manager
	private void Start()
	{
		// Initialize runs first so the banks are loading; ParseGuids is async, so Start returns
		// before GUIDs are available.
		Initialize();
		ParseGuids();
	}

	public void Update()
	{
		// Keypad divide and multiply flip the two debug flags at runtime.
		if (Input.GetKeyDown(KeyCode.KeypadDivide))
		{
			RemovePlayersAudioActive = !RemovePlayersAudioActive;
			GDbg.DebugLogWarning($"[{typeof(AudioManager)}]: NPC Audio is now disabled: {RemovePlayersAudioActive}", this);
		}

		if (Input.GetKeyDown(KeyCode.KeypadMultiply))
		{
			DynamicObjectAudioActive = !DynamicObjectAudioActive;
			GDbg.DebugLogWarning($"[{typeof(AudioManager)}]: DynamicObject Audio is now disabled: {DynamicObjectAudioActive}", this);
		}
	}

	private void Initialize()
	{
		Settings currentSettings = Settings.Instance;
		Platform currentPlatform = currentSettings.FindCurrentPlatform();

		uint VersionNumberCore = 0;

		Platform.PropertyAccessor<SPEAKERMODE> SpeakerModeAccessor = Platform.PropertyAccessors.SpeakerMode;
		// The speaker mode is written into the current platform's settings before the systems are
		// cached.
		SpeakerModeAccessor.Set(currentPlatform, SpeakerMode);
		
		_studioSystem = RuntimeManager.StudioSystem;
		_coreSystem = RuntimeManager.CoreSystem;

		// The core version is a packed unsigned integer and is logged as one decimal number.
		_coreSystem.getVersion(out VersionNumberCore);
		LogInfo($"FMOD Core System Version: {VersionNumberCore}");
		

		// Listeners are told to reinitialize before the master banks are requested.
		Events.Broadcaster.Instance.RaiseEvent(new ReinitializeSoundSystemEvent());
		
		// The strings bank is loaded directly with loadSamples false, and the master bank itself
		// is requested through LoadSoundBanksEvent.
		RuntimeManager.LoadBank(EventMasterData.BaseMasterSoundBank + kStringsSuffix, false);
		Events.Broadcaster.Instance.RaiseEvent(new LoadSoundBanksEvent(new[] { EventMasterData.BaseMasterSoundBank }, true));
		// Haptics start disabled after each initialization.
		SetHapticsEnabled(false);
	}

	/// <summary>
	/// Only Initialize reruns; the parsed GUID map and bus lists are kept.
	/// </summary>
	public void Reinitialize()
	{
		Initialize();
	}

	/// <summary>
	/// Probably not necessary - Should only happen when the app is shutting down
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_PS5")]
	private void OnDisable()
	{
	}
	
	
	#endregion //Sound Initializing
		
#region FmodParsing

	private async void ParseGuids()
	{
		// Fresh maps are assigned after the load, replacing any earlier parse in full.
		List<GuidData> guidDataList = await Utils.LoadGuids();

		_audioKeyGuids = new Dictionary<string, GUID>();
		_busNames = new List<string>();
		_busPaths = new List<string>();
		
		int busCount = 0;
		foreach (GuidData data in guidDataList)
		{
			// Events and snapshots share one name space, so an event and a snapshot with the same
			// name count as duplicates.
			if (data.IsEvent || data.IsSnapshot)
			{
				if (_audioKeyGuids.ContainsKey(data.name))
				{
					GDbg.DebugLogError($"[{typeof(AudioManager)}] There are two sound events with the name {data.name}. " +
					              "Sound events should have unique names!", this);
				}
				else
				{
					_audioKeyGuids.Add(data.name, GUID.Parse(data.guid));
				}
			}

			// Buses and ports share the name and path lists and the duplicate check.
			if (data.IsBus || data.IsPort)
			{
				if (_busNames.Contains(data.name))
				{
					GDbg.DebugLogError($"[{typeof(AudioManager)}] There are two buses with the name {data.name}. " +
					              "Buses should have unique names!", this);
				}
				else
				{
					bool isNameNullOrEmpty = string.IsNullOrEmpty(data.name);
					
					string prefix = data.IsBus ? "bus:" : "port:";
					
					// An empty name gives just the prefix and a slash, as for the master bus;
					// otherwise, for path "/MASTER" and name "SFX", the result is
					// "bus:/MASTER/SFX".
					string path = isNameNullOrEmpty ? prefix + "/" : prefix + data.path + "/" + data.name;
					_busPaths.Add(path);

					// The unnamed entry is listed under the display name "Master".
					string busName = isNameNullOrEmpty ? "Master" : data.name;
					_busNames.Add(busName);
					
					busCount++;
				}
			}
		}

		// BusCount and GuidsParsed are set before OnGuidsParsed fires, so subscribers see complete
		// data.
		BusCount = busCount;
		GuidsParsed = true;
		OnGuidsParsed?.Invoke();
	}

#endregion


	/// <summary>
	/// Notify other classes/subscribers that AudioManager has parsed the Guids in the GuidStore.
	/// Use only if the other classes are initialized on scene load. If the class
	/// is initialized from the main menu, no event needs to be raised as Guid parsing will be done
	/// on loading into the lobby.
	/// </summary>
	public static Action OnGuidsParsed;
}

/// <summary>
/// Carries the new spectator music setting to subscribers of the broadcaster.
/// </summary>
public class SpectatorMusicSettingChanged : Events.IEvent
{
	public readonly bool value = false;

	public SpectatorMusicSettingChanged(bool value)
	{
		this.value = value;
	}
}
