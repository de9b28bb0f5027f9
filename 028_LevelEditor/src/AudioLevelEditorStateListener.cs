/*
 * Drives the level editor's audio from broadcast messages. It loads and unloads sound banks,
 * starts, pauses and stops the menu, build, preparation and gameplay music, and plays one-shots
 * and looping cues for editor actions. Awake registers every handler and requests the default
 * banks. OnDestroy stops all music and ambience, unloads the banks and deregisters the same
 * handlers. Each music kind is tracked by an EventInstance plus a bool flag, so a repeated start
 * message doesn't layer a second copy. Ambience is handed to two handler objects, and build-music
 * parameters follow which kinds of objects are placed in the level.
 */
using FMOD.Studio;

using FMODUnity;

using FG.Common.Fraggle;
using FG.Common;

using System.Collections.Generic;

using UnityEngine;

using Events;
using MIVAREX.Utility;


public class AudioLevelEditorStateListener : MonoBehaviour
{
    #region FIELDS
    /// <summary>
    /// Window in seconds during which a repeat of the same attach or detach sound is suppressed.
    /// Update counts it down by frame time.
    /// </summary>
    private const float kAttachDetachAudioCooldown                                                                  = 0.75f;

    /// <summary>
    /// FMOD instances owned by this listener. A default, never-created instance is invalid, which
    /// is why handlers test isValid before touching one.
    /// </summary>
    private EventInstance _menuMusicEvent;
    private EventInstance _editingMusicEvent;
    /// <summary>
    /// Created from the pause snapshot when build music is paused, and stopped on unpause or when
    /// build music stops.
    /// </summary>
    private EventInstance _settingsMenuSnapshot;
    private EventInstance _playingMusicEvent;
    private EventInstance _preparationMusicEvent;
    /// <summary>
    /// Looping cues that live between a start message and its matching stop message for a
    /// transmitter connection or a dynamic item placement.
    /// </summary>
    private EventInstance _movingTransmitter;
    private EventInstance _movingDynamicItem;
    private EventInstance _buildModeSnapshot;

    /// <summary>
    /// Last normalized budget value handled, so a repeated message with the same value neither
    /// re-sends the global parameter nor replays the full-budget cue.
    /// </summary>
    private float _previousResources                                                                                = 0f;
    /// <summary>
    /// These flags are set only after an instance was created and started. Start handlers check
    /// them to avoid a duplicate, and stop handlers clear them unconditionally.
    /// </summary>
    private bool _isMenuMusicPlaying                                                                                = false;
    private bool _isEditingMusicPlaying                                                                             = false;
    private bool _isPlayingMusicPlaying                                                                             = false;
    private bool _isPlayingPreparationMusic                                                                         = false;
    
    /// <summary>
    /// Banks requested at gameplay load, kept until the matching unload so that exactly the loaded
    /// list is released.
    /// </summary>
    private List<string> _specificSoundBanksToload                                                                  = new List<string>();
    /// <summary>
    /// Banks requested once in Awake and released once in OnDestroy.
    /// </summary>
    private List<string> _defaultSoundBanksToload                                                                   = new List<string>();

    /// <summary>
    /// Direction of the last attach/detach sound actually played. A change of direction bypasses
    /// the cooldown.
    /// </summary>
    private bool _lastEventWasDetach                                                                                = false;
    private float _attachDetachRemainingCooldown                                                                    = 0f;

    /// <summary>
    /// Music event chosen at gameplay load and played by OnStartGameplayMusic. If it is null or
    /// empty, gameplay music won't start.
    /// </summary>
    private string _musicEvent                                                                                      = null;

    private EditorAmbienceHandler _editorAmbienceHandler                                                            = new EditorAmbienceHandler();
    private GameplayAmbienceHandler _gameplayAmbienceHandler                                                        = new GameplayAmbienceHandler();

    /// <summary>
    /// Filled in Awake with the six known parameter names, all false. Each recount uses it as the
    /// key set to reset before marking the categories present.
    /// </summary>
    private static Dictionary<string, bool> _berlinistParamValuesToRestore                                          = null;
    /// <summary>
    /// Working map rebuilt on each recount and then sent parameter by parameter to the build music.
    /// </summary>
    private static Dictionary<string, bool> _berlinistParamValues                                                   = new Dictionary<string, bool>();
    #endregion FIELDS

    #region METHODS
    private void Awake()
    {
        // Only the first listener survives. A later one removes just this component, not its
        // GameObject, and returns before registering anything.
        if (_instance != null)
        {
            Destroy(this);
            return;
        }

        _instance = this;

        // Keyed by all six parameter names, so a recount can return every one of them to 0,
        // including the one reachable only through an override.
        _berlinistParamValuesToRestore = new Dictionary<string, bool>() {
            { AudioManager.EventMasterData.BerlinistParamRules, false },
            { AudioManager.EventMasterData.BerlinistParamBasics, false },
            { AudioManager.EventMasterData.BerlinistParamBlocks, false },
            { AudioManager.EventMasterData.BerlinistParamObstacles, false },
            { AudioManager.EventMasterData.BerlinistParamComplex, false },
            { AudioManager.EventMasterData.BerlinistParamDecor, false }
        };

        // This list must match the Deregister list in OnDestroy. A handler left out of one side
        // either never fires or stays registered after this object is gone.
        Broadcaster.Instance.Register<StartMenuMusic>(OnStartMenuMusic);
        Broadcaster.Instance.Register<StopMenuMusic>(OnStopMenuMusic);
        Broadcaster.Instance.Register<LoadBuildMusicAndAmbience>(OnLoadBuildMusicAndAmbience);
        Broadcaster.Instance.Register<UnloadBuildMusicAndAmbience>(OnUnloadBuildMusicAndAmbience);
        Broadcaster.Instance.Register<StartBuildMusic>(OnStartBuildMusic);
        Broadcaster.Instance.Register<StopBuildMusic>(OnStopBuildMusic);
        Broadcaster.Instance.Register<PauseBuildMusic>(OnPauseBuildMusic);
        Broadcaster.Instance.Register<UnpauseBuildMusic>(OnUnpauseBuildMusic);
        Broadcaster.Instance.Register<StartBuildAmbiences>(OnStartBuildAmbiences);
        Broadcaster.Instance.Register<StopAllAmbiences>(OnStopAllAmbiences);

        Broadcaster.Instance.Register<LoadGameplayMusicAmbienceAndPreparationPhaseMusic>(OnLoadGameplayMusicAmbienceAndPreparationPhaseMusic);
        Broadcaster.Instance.Register<UnloadGameplayMusicAmbienceAndPreparationPhaseMusic>(OnUnloadGameplayMusicAmbienceAndPreparationPhaseMusic);
        Broadcaster.Instance.Register<StartGameplayMusic>(OnStartGameplayMusic);
        Broadcaster.Instance.Register<StopGameplayMusic>(OnStopGameplayMusic);
        Broadcaster.Instance.Register<StartGameplayAmbiences>(OnStartGameplayAmbiences);

        Broadcaster.Instance.Register<StartPreparationMusic>(OnStartPreparationMusic);
        Broadcaster.Instance.Register<StopPreparationMusic>(OnStopPreparationMusic);
        
        Broadcaster.Instance.Register<BudgetResourcesBarChanged>(OnResourcesBarChanged);

        Broadcaster.Instance.Register<AttachAudioEvent>(OnAttachAudioEvent);
        Broadcaster.Instance.Register<DetachAudioEvent>(OnDetachAudioEvent);
        Broadcaster.Instance.Register<StartTransmitterAudioEvent>(OnStartTransmitterAudioEvent);
        Broadcaster.Instance.Register<StopTransmitterAudioEvent>(OnStopTransmitterAudioEvent);
        Broadcaster.Instance.Register<StartDynamicItemPlacementAudioEvent>(OnStartDynamicItemPlacementAudioEvent);
        Broadcaster.Instance.Register<MoveDynamicItemPlacementAudioEvent>(OnMoveDynamicItemPlacementAudioEvent);
        Broadcaster.Instance.Register<StopDynamicItemPlacementAudioEvent>(OnStopDynamicItemPlacementAudioEvent);

        Broadcaster.Instance.Register<LevelEditorEnteredExploreModeEvent>(OnBuildTestModeEntered);
        Broadcaster.Instance.Register<LevelEditorEnteredBuildModeFromExploreModeEvent>(OnBuildTestModeExit);

        Broadcaster.Instance.Register<BerlinistParamChangedAudioEvent>(OnBerlinistParamChangedAudioEvent);

        Broadcaster.Instance.Register<UpdateSkyboxAmbienceEvent>(OnUpdateSkyboxAmbienceEvent);

        // The default banks are the common level banks followed by the menu and UI banks below.
        // The same array is unloaded in OnDestroy.
        for (int i = 0; i < AudioManager.EventMasterData.CommonLevelSoundBanks.Length; ++i)
        {
            _defaultSoundBanksToload.Add(AudioManager.EventMasterData.CommonLevelSoundBanks[i]);
        }

        //menu sound banks
        _defaultSoundBanksToload.Add("BNK_Music_SplashScreen");
        _defaultSoundBanksToload.Add("BNK_Music_Menu_Season_09");

        _defaultSoundBanksToload.Add("BNK_Music_Fraggle_Preview");

        _defaultSoundBanksToload.Add("BNK_UI_MainMenu");
        _defaultSoundBanksToload.Add("BNK_UI_Fraggle");

        Broadcaster.Instance.Broadcast(new FMODUnity.LoadSoundBanksEvent(_defaultSoundBanksToload.ToArray(), true));
    }

    private void OnDestroy()
    {
        // Duplicates destroyed in Awake also reach here. Returning early keeps them from stopping
        // the live listener's audio and deregistering handlers they never registered.
        if (_instance != this)
        {
            return;
        }

        // The handlers are called directly with default messages because none of them reads its
        // argument. Playback is stopped before the banks holding the events are unloaded.
        OnStopBuildMusic(default);
        OnStopAllAmbiences(default);
        OnStopPreparationMusic(default);
        OnStopGameplayMusic(default);
        OnUnloadBuildMusicAndAmbience(default);
        OnUnloadGameplayMusicAmbienceAndPreparationPhaseMusic(default);

        Broadcaster.Instance.Broadcast(new FMODUnity.UnloadSoundBanksEvent(_defaultSoundBanksToload.ToArray()));

        Broadcaster.Instance.Deregister<StartMenuMusic>(OnStartMenuMusic);
        Broadcaster.Instance.Deregister<StopMenuMusic>(OnStopMenuMusic);
        Broadcaster.Instance.Deregister<LoadBuildMusicAndAmbience>(OnLoadBuildMusicAndAmbience);
        Broadcaster.Instance.Deregister<UnloadBuildMusicAndAmbience>(OnUnloadBuildMusicAndAmbience);
        Broadcaster.Instance.Deregister<StartBuildMusic>(OnStartBuildMusic);
        Broadcaster.Instance.Deregister<StopBuildMusic>(OnStopBuildMusic);
        Broadcaster.Instance.Deregister<PauseBuildMusic>(OnPauseBuildMusic);
        Broadcaster.Instance.Deregister<UnpauseBuildMusic>(OnUnpauseBuildMusic);
        Broadcaster.Instance.Deregister<StartBuildAmbiences>(OnStartBuildAmbiences);
        Broadcaster.Instance.Deregister<StopAllAmbiences>(OnStopAllAmbiences);

        Broadcaster.Instance.Deregister<LoadGameplayMusicAmbienceAndPreparationPhaseMusic>(OnLoadGameplayMusicAmbienceAndPreparationPhaseMusic);
        Broadcaster.Instance.Deregister<UnloadGameplayMusicAmbienceAndPreparationPhaseMusic>(OnUnloadGameplayMusicAmbienceAndPreparationPhaseMusic);
        Broadcaster.Instance.Deregister<StartGameplayMusic>(OnStartGameplayMusic);
        Broadcaster.Instance.Deregister<StopGameplayMusic>(OnStopGameplayMusic);
        Broadcaster.Instance.Deregister<StartGameplayAmbiences>(OnStartGameplayAmbiences);

        Broadcaster.Instance.Deregister<StartPreparationMusic>(OnStartPreparationMusic);
        Broadcaster.Instance.Deregister<StopPreparationMusic>(OnStopPreparationMusic);

        Broadcaster.Instance.Deregister<BudgetResourcesBarChanged>(OnResourcesBarChanged);

        Broadcaster.Instance.Deregister<AttachAudioEvent>(OnAttachAudioEvent);
        Broadcaster.Instance.Deregister<DetachAudioEvent>(OnDetachAudioEvent);
        Broadcaster.Instance.Deregister<StartTransmitterAudioEvent>(OnStartTransmitterAudioEvent);
        Broadcaster.Instance.Deregister<StopTransmitterAudioEvent>(OnStopTransmitterAudioEvent);
        Broadcaster.Instance.Deregister<StartDynamicItemPlacementAudioEvent>(OnStartDynamicItemPlacementAudioEvent);
        Broadcaster.Instance.Deregister<MoveDynamicItemPlacementAudioEvent>(OnMoveDynamicItemPlacementAudioEvent);
        Broadcaster.Instance.Deregister<StopDynamicItemPlacementAudioEvent>(OnStopDynamicItemPlacementAudioEvent);

        Broadcaster.Instance.Deregister<LevelEditorEnteredExploreModeEvent>(OnBuildTestModeEntered);
        Broadcaster.Instance.Deregister<LevelEditorEnteredBuildModeFromExploreModeEvent>(OnBuildTestModeExit);

        Broadcaster.Instance.Deregister<BerlinistParamChangedAudioEvent>(OnBerlinistParamChangedAudioEvent);

        Broadcaster.Instance.Deregister<UpdateSkyboxAmbienceEvent>(OnUpdateSkyboxAmbienceEvent);
    }

    private void Update()
    {
        // Clamped at zero, and handlers treat zero as expired. Example: 0.75 at 60 fps runs out
        // after about 45 frames.
        _attachDetachRemainingCooldown = Mathf.Max(_attachDetachRemainingCooldown - Time.deltaTime, 0f);
    }

    private void OnStartMenuMusic(StartMenuMusic evt)
    {
        string MENU_MUSIC_EVENT = "MUS_MainMenu_Season_09_LP";

        // The flag prevents a second copy. If creation fails, the flag stays false, so a later
        // start message can try again.
        if (!_isMenuMusicPlaying && !string.IsNullOrEmpty(MENU_MUSIC_EVENT))
        {
            var instance = AudioManager.CreateAudioEvent(MENU_MUSIC_EVENT, Vector3.zero);

            if (instance != null)
            {
                _isMenuMusicPlaying = true;
                _menuMusicEvent = (EventInstance)instance;
                _menuMusicEvent.start();
            }
        }
    }

    private void OnStopMenuMusic(StopMenuMusic evt)
    {
        // The flag is cleared before the stop, so the next start always creates a fresh instance.
        _isMenuMusicPlaying = false;

        AudioManager.StopAudioEvent(ref _menuMusicEvent, false);
    }

    private void OnLoadBuildMusicAndAmbience(LoadBuildMusicAndAmbience evt)
    {
        // Load and unload each read the theme's bank at call time, so the theme is expected to be
        // the same when both are called.
        var bankPath = ThemeManager.CurrentThemeData.EditorMusicBank;

        Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(new string[] { bankPath }, true));

        // The skybox is refreshed before the ambience is loaded, the same order the gameplay load
        // uses.
        _editorAmbienceHandler.UpdateCurrentSkyBox();
        _editorAmbienceHandler.LoadAmbience();
    }

    private void OnUnloadBuildMusicAndAmbience(UnloadBuildMusicAndAmbience evt)
    {
        var bankPath = ThemeManager.CurrentThemeData.EditorMusicBank;

        Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(new string[] { bankPath }));

        _editorAmbienceHandler.UnloadAmbience();
    }

    private void OnStartBuildMusic(StartBuildMusic evt)
    {
        // Music and snapshot are guarded separately. A repeated start neither restarts the music
        // nor adds a second snapshot, and a snapshot dropped on entering explore mode is recreated
        // here.
        if (!_isEditingMusicPlaying)
        {
            string EDITING_MUSIC_EVENT = ThemeManager.CurrentThemeData.EditorMusicEvent;

            if (!string.IsNullOrEmpty(EDITING_MUSIC_EVENT))
            {
                var instance = AudioManager.CreateAudioEvent(EDITING_MUSIC_EVENT, Vector3.zero);

                if (instance != null)
                {
                    _isEditingMusicPlaying = true;
                    _editingMusicEvent = (EventInstance)instance;
                    _editingMusicEvent.start();
                }
            }
        }

        // The snapshot has no bool flag, so its isValid state is the only guard.
        if (!_buildModeSnapshot.isValid())
        {
            var instance = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeBuildModeSnapshot);

            if (instance != null)
            {
                _buildModeSnapshot = (EventInstance)instance;
                _buildModeSnapshot.start();
            }
        }
    }

    private void OnStopBuildMusic(StopBuildMusic evt)
    {
        bool fadeOut = false;

        // Applies only when the music is currently paused by OnPauseBuildMusic and getPaused
        // succeeded. Example: stopping with the settings menu open unpauses the music, stops the
        // pause snapshot and stops with fadeOut true. Stopping during normal play keeps fadeOut
        // false.
        if (_isEditingMusicPlaying && _editingMusicEvent.isValid() && _editingMusicEvent.getPaused(out bool isPaused) == FMOD.RESULT.OK && isPaused)
        {
            _editingMusicEvent.setPaused(false);

            if (_settingsMenuSnapshot.isValid())
            {
                AudioManager.StopAudioEvent(ref _settingsMenuSnapshot, false);
            }

            fadeOut = true;
        }

        // Cleared whether or not the instance was valid, so the next StartBuildMusic always tries
        // to create music.
        _isEditingMusicPlaying = false;

        AudioManager.StopAudioEvent(ref _editingMusicEvent, fadeOut);

        if (_buildModeSnapshot.isValid())
        {
            AudioManager.StopAudioEvent(ref _buildModeSnapshot, false);
        }
    }

    private void OnPauseBuildMusic(PauseBuildMusic evt)
    {
        // Ignored unless build music is flagged as playing, so no pause snapshot is created
        // outside build mode.
        if (_isEditingMusicPlaying)
        {
            // The pause snapshot is created once if missing and then started on each pause.
            if (!_settingsMenuSnapshot.isValid())
            {
                var instance = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModePauseSnapshot);

                if (instance != null)
                {
                    _settingsMenuSnapshot = (EventInstance)instance;
                }
            }

            if (_settingsMenuSnapshot.isValid())
            {
                _settingsMenuSnapshot.start();
            }

            if (_editingMusicEvent.isValid())
            {
                _editingMusicEvent.setPaused(true);
            }
        }
    }

    private void OnUnpauseBuildMusic(UnpauseBuildMusic evt)
    {
        if (_isEditingMusicPlaying)
        {
            // Unpausing reverses the pause: the snapshot is stopped first, then the music resumes.
            if (_settingsMenuSnapshot.isValid())
            {
                AudioManager.StopAudioEvent(ref _settingsMenuSnapshot, false);
            }

            if (_editingMusicEvent.isValid())
            {
                _editingMusicEvent.setPaused(false);
            }
        }
        // This check sits outside the flag check, so ambience is restarted after any unpause if
        // the handler reports it isn't playing, even with no build music flagged.
        if (!_editorAmbienceHandler.IsPlaying())
        {
            _editorAmbienceHandler.StartAmbience();
        }
    }

    private void OnStartBuildAmbiences(StartBuildAmbiences evt)
    {
        _editorAmbienceHandler.StartAmbience();
    }

    /// <summary>
    /// Stops both editor and gameplay ambience. OnDestroy also calls it.
    /// </summary>
    private void OnStopAllAmbiences(StopAllAmbiences evt)
    {
        _editorAmbienceHandler.StopAmbience();
        _gameplayAmbienceHandler.StopAmbience();
    }

    private void OnLoadGameplayMusicAmbienceAndPreparationPhaseMusic(LoadGameplayMusicAmbienceAndPreparationPhaseMusic evt)
    {
        // Cleared first, so a second load replaces the list instead of adding to it, and the
        // unload releases only the latest list.
        _specificSoundBanksToload.Clear();

        _musicEvent = LevelEditorManager.Instance.IO.SelectedMusic;

        var musicBank = Singleton<AudioManager>.Instance.GetSoundtrackBankFromEvent(_musicEvent);

        // A music event with no known soundtrack bank adds nothing. The theme's preparation bank
        // is always added, so the list holds one or two entries.
        if (!string.IsNullOrEmpty(musicBank))
        {
            _specificSoundBanksToload.Add(musicBank);
        }

        _specificSoundBanksToload.Add(ThemeManager.CurrentThemeData.EditorPreparationPhaseMusicBank);

        Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(_specificSoundBanksToload.ToArray(), true));

        _gameplayAmbienceHandler.UpdateCurrentSkyBox();
        _gameplayAmbienceHandler.LoadAmbience();
    }

    private void OnUnloadGameplayMusicAmbienceAndPreparationPhaseMusic(UnloadGameplayMusicAmbienceAndPreparationPhaseMusic evt)
    {
        // Broadcasts the list built by the last load. If no load happened, as in an early
        // OnDestroy, the list is empty.
        Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(_specificSoundBanksToload.ToArray()));

        _gameplayAmbienceHandler.UnloadAmbience();
    }

    private void OnStartGameplayMusic(StartGameplayMusic evt)
    {
        // Needs a prior gameplay load to have set _musicEvent. Before that, or with no selected
        // music, nothing starts.
        if (!_isPlayingMusicPlaying && !string.IsNullOrEmpty(_musicEvent))
        {
            var instance = AudioManager.CreateAudioEvent(_musicEvent, Vector3.zero);

            if (instance != null)
            {
                _isPlayingMusicPlaying = true;
                _playingMusicEvent = (EventInstance)instance;
                _playingMusicEvent.start();
            }
        }
    }

    private void OnStopGameplayMusic(StopGameplayMusic evt)
    {
        _isPlayingMusicPlaying = false;

        AudioManager.StopAudioEvent(ref _playingMusicEvent, false);
    }

    private void OnStartGameplayAmbiences(StartGameplayAmbiences evt)
    {
        _gameplayAmbienceHandler.StartAmbience();
    }

    private void OnStartPreparationMusic(StartPreparationMusic evt)
    {
        // Same guard as the other music: one instance at a time, and a failed creation can be
        // retried.
        if (!_isPlayingPreparationMusic)
        {
            var PREPARATION_MUSIC_EVENT = ThemeManager.CurrentThemeData.EditorPreparationPhaseMusicEvent;

            if (!string.IsNullOrEmpty(PREPARATION_MUSIC_EVENT))
            {
                var instance = AudioManager.CreateAudioEvent(PREPARATION_MUSIC_EVENT, Vector3.zero);

                if (instance != null)
                {
                    _isPlayingPreparationMusic = true;
                    _preparationMusicEvent = (EventInstance)instance;
                    _preparationMusicEvent.start();
                }
            }
        }
    }

    private void OnStopPreparationMusic(StopPreparationMusic evt)
    {
        _isPlayingPreparationMusic = false;

        AudioManager.StopAudioEvent(ref _preparationMusicEvent, false);
    }

    private void OnResourcesBarChanged(BudgetResourcesBarChanged evt)
    {
        // Only a changed value is forwarded. Example: 0.5 then 0.5 is ignored. 0.8 then 1.0 plays
        // the back cue once and sets the parameter to 1. A further 1.0 is filtered, so the cue
        // doesn't repeat while the budget stays full.
        if (evt.ResourcesNormalized != _previousResources)
        {
            if (evt.ResourcesNormalized >= 1f)
            {
                AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorBack);
            }

            AudioManager.SetGlobalParam(AudioManager.EventMasterData.CreativeModeBudgetParam, evt.ResourcesNormalized);

            _previousResources = evt.ResourcesNormalized;
        }
    }

    private void OnAttachAudioEvent(AttachAudioEvent evt)
    {
        // An attach plays if the window has expired or the previous played sound was a detach.
        // Example: attach at 0 s plays, attach at 0.3 s is skipped, detach at 0.4 s plays and
        // restarts the 0.75 s window, and attach at 0.5 s plays again.
        if (_attachDetachRemainingCooldown <= 0f || _lastEventWasDetach)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemSnapAttach);

            _attachDetachRemainingCooldown = kAttachDetachAudioCooldown;

            _lastEventWasDetach = false;
        }
    }

    private void OnDetachAudioEvent(DetachAudioEvent evt)
    {
        // Mirror of the attach gate. A detach plays if the window has expired or the previous
        // played sound was an attach.
        if (_attachDetachRemainingCooldown <= 0f || !_lastEventWasDetach)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemSnapDetach);

            _attachDetachRemainingCooldown = kAttachDetachAudioCooldown;

            _lastEventWasDetach = true;
        }
    }

    private void OnStartTransmitterAudioEvent(StartTransmitterAudioEvent evt)
    {
        // Plays a one-shot for the start, then keeps a looping 2D move cue in _movingTransmitter
        // until the stop message.
        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeButtonStartConnection);

        var instance = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeButtonMoveConnection);

        if (instance != null)
        {
            _movingTransmitter = (EventInstance)instance;
            _movingTransmitter.start();
        }
    }

    private void OnStopTransmitterAudioEvent(StopTransmitterAudioEvent evt)
    {
        // On cancel, the move cue is stopped outright. On confirm, a confirmation one-shot plays
        // and the cue is keyed off instead of stopped.
        if (!evt.Confirmed)
        {
            AudioManager.StopAudioEvent(ref _movingTransmitter, false);
        }
        else
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeButtonConfirmConnection);

            AudioManager.KeyOffAudioEvent(ref _movingTransmitter);
        }
    }

    private void OnStartDynamicItemPlacementAudioEvent(StartDynamicItemPlacementAudioEvent evt)
    {
        var instance = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeDynamicItemMove);

        if (instance != null)
        {
            _movingDynamicItem = (EventInstance)instance;
            _movingDynamicItem.start();
        }
    }

    private void OnMoveDynamicItemPlacementAudioEvent(MoveDynamicItemPlacementAudioEvent evt)
    {
        // Parameter updates are dropped when no placement cue is running.
        if (_movingDynamicItem.isValid())
        {
            _movingDynamicItem.setParameterByName(AudioManager.EventMasterData.CreativeModeDynamicItemParam, evt.ParamValue);
        }
    }

    private void OnStopDynamicItemPlacementAudioEvent(StopDynamicItemPlacementAudioEvent evt)
    {
        // Same cancel/confirm split as the transmitter cue, but a confirm plays no extra one-shot.
        if (!evt.Confirmed)
        {
            AudioManager.StopAudioEvent(ref _movingDynamicItem, false);
        }
        else
        {
            AudioManager.KeyOffAudioEvent(ref _movingDynamicItem);
        }
    }

    private void OnBuildTestModeEntered(LevelEditorEnteredExploreModeEvent evt)
    {
        // Entering explore mode sets the test-mode parameter to 1 and drops the build-mode
        // snapshot. OnBuildTestModeExit undoes both and also stops gameplay ambience.
        if (_editingMusicEvent.isValid())
        {
            _editingMusicEvent.setParameterByName(AudioManager.EventMasterData.BuildTestModeChangedParam, 1f);
        }

        if (_buildModeSnapshot.isValid())
        {
            AudioManager.StopAudioEvent(ref _buildModeSnapshot, false);
        }
    }

    private void OnBuildTestModeExit(LevelEditorEnteredBuildModeFromExploreModeEvent evt)
    {
        _gameplayAmbienceHandler.StopAmbience();

        if (_editingMusicEvent.isValid())
        {
            _editingMusicEvent.setParameterByName(AudioManager.EventMasterData.BuildTestModeChangedParam, 0f);
        }

        // Recreated only if absent, with the same guard as OnStartBuildMusic.
        if (!_buildModeSnapshot.isValid())
        {
            var instance = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeBuildModeSnapshot);

            if (instance != null)
            {
                _buildModeSnapshot = (EventInstance)instance;
                _buildModeSnapshot.start();
            }
        }
    }

    private void OnBerlinistParamChangedAudioEvent(BerlinistParamChangedAudioEvent evt)
    {
        // The parameters live on the build music instance, so nothing is counted while it doesn't
        // exist.
        if (_editingMusicEvent.isValid())
        {
            // start is used below to leave the start platform out of the count.
            LevelEditorManager.Instance.GetStartAndEndPlatforms(LevelEditorManager.Instance.CurrentState, out var start, out var end);

            // Every known parameter is reset to false, so a category whose last object was removed
            // goes back to 0.
            _berlinistParamValues.Clear();

            foreach (var kvp in _berlinistParamValuesToRestore)
            {
                _berlinistParamValues[kvp.Key] = false;
            }

            foreach (var obj in LevelIO.PlaceableObjects)
            {
                if (obj == start)
                {
                    continue;
                }

                // An object's override wins, and otherwise its category picks the parameter. Rules
                // can be set only through an override, and categories not listed count toward
                // nothing. Example: one Platforms object and one Decoration object give Basics 1
                // and Decor 1, and the other four 0.
                var berlinistParamToUse = obj.OverridenBerlinistParam;

                if (string.IsNullOrEmpty(berlinistParamToUse))
                {
                    switch (obj.ObjectDataOwner.Category)
                    {
                        case LevelEditorPlaceableObject.Category.Platforms:
                        case LevelEditorPlaceableObject.Category.Walls:
                            berlinistParamToUse = AudioManager.EventMasterData.BerlinistParamBasics;
                            break;
                        case LevelEditorPlaceableObject.Category.MovingSurfaces:
                        case LevelEditorPlaceableObject.Category.Obstacles:
                            berlinistParamToUse = AudioManager.EventMasterData.BerlinistParamObstacles;
                            break;
                        case LevelEditorPlaceableObject.Category.Decoration:
                            berlinistParamToUse = AudioManager.EventMasterData.BerlinistParamDecor;
                            break;
                        case LevelEditorPlaceableObject.Category.BasicBlocks:
                            berlinistParamToUse = AudioManager.EventMasterData.BerlinistParamBlocks;
                            break;
                        case LevelEditorPlaceableObject.Category.Advanced:
                            berlinistParamToUse = AudioManager.EventMasterData.BerlinistParamComplex;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(berlinistParamToUse))
                {
                    // An override name outside the six keys is still added here and sent to the
                    // music below.
                    _berlinistParamValues[berlinistParamToUse] = true;
                }
            }

            foreach (var kvp in _berlinistParamValues)
            {
                // Every entry is sent, zeros included, so the music reflects the whole current set
                // and not just the categories that changed.
                _editingMusicEvent.setParameterByName(kvp.Key, kvp.Value ? 1f : 0f);
            }
        }
    }

    private void OnUpdateSkyboxAmbienceEvent(UpdateSkyboxAmbienceEvent evt)
    {
        // Both handlers are asked; each one decides whether its ambience changes.
        _gameplayAmbienceHandler.CheckAndUpdateAmbience();
        _editorAmbienceHandler.CheckAndUpdateAmbience();
    }
    #endregion METHODS


    #region SINGLETON
    /// <summary>
    /// Not cleared in OnDestroy. A later listener still passes the Awake check because Unity's
    /// overloaded == treats a destroyed component as null.
    /// </summary>
    private static AudioLevelEditorStateListener _instance = null;
    #endregion SINGLETON
}
