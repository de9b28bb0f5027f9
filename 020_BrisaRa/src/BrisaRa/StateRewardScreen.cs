/*
 * Shows the end-of-episode reward screen for a completed episode. The episode data is first
 * checked against the cached episode id; if it matches, the previous scene is cleaned up, the
 * reward scene replaces all loaded scenes, and the reward view model is shown while the episode
 * data is broadcast to it. That broadcast carries a callback that sets a flag, and Update polls
 * the flag to replace this state with the reload-to-main-menu state. Music either comes in from
 * the previous state through SetMusicEvent or, in debug mode, is started here once the scene has
 * loaded. Teardown stops the music, unloads the victory and reward sound banks and asks for the
 * loading screen.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Catapult.Modules.Items.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using Events;
using FallGuys.Player.Protocol.Client.Episodes;
using FG.Common;
using FMOD.Studio;
using FMODUnity;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
    internal class StateRewardScreen : ClientGameState
    {
        /// <summary>
        /// Addressable key of the scene loaded by StartSceneLoading in single mode, so it replaces
        /// every loaded scene.
        /// </summary>
        public const string TargetSceneName = "FallGuy_Reward_Screen";
        
        FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto _completedEpisodeDto;
        /// <summary>
        /// Set only by the callback passed in RewardScreenPreparedEvent; Update polls it, so the
        /// state replacement runs from the state machine's Update and not from inside that
        /// callback.
        /// </summary>
        bool _doGoToReloadState = false;

        bool _isDebug;
        
        EventInstance _musicEvt;
        /// <summary>
        /// Sized to hold both bank lists end to end, and filled by StopMusic with the victory banks
        /// first. For example, 2 victory banks and 3 reward banks give 5 slots, with the reward
        /// banks at indices 2 to 4.
        /// </summary>
        string[] _soundBanksToUnload = new string[AudioManager.EventMasterData.VictorySoundBanks.Length + AudioManager.EventMasterData.RewardSoundBanks.Length];

        public StateRewardScreen(FG.Common.GameStateMachine gsm, ClientGameStateData gameStateData, FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto completedEpisodeDto, bool isDebug) : base(gsm, gameStateData)
        {
            _completedEpisodeDto = completedEpisodeDto;
            _isDebug = isDebug;
        }

        public void SetMusicEvent(EventInstance musicEvt)
        {
            _musicEvt = musicEvt;
        }

        public override void Initialise()
        {
            Singleton<PopupManager>.Instance.HideActivePopup();
            
            // A missing episode, or one whose id differs from the cached episode guid, leads to a
            // graceful disconnect with the corrupt-reward reason, and no scene is loaded.
            if (_completedEpisodeDto == null || _completedEpisodeDto.EpisodeId != Singleton<GlobalGameStateClient>.Instance?.CachedEpisodeGuid)
            {
                Singleton<GlobalGameStateClient>.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.RewardScreenCorrupt, 0f);
            }
            else
                Singleton<CoroutineRunner>.Instance.StartCoroutine(StartSceneLoading());
        }

        IEnumerator StartSceneLoading()
        {
            // The scene load starts only after cleanup of the previous scene has finished.
            yield return Singleton<GlobalGameStateClient>.Instance.TransitionSceneCleanupRoutine();
            var asyncHandle = Addressables.LoadSceneAsync(TargetSceneName, LoadSceneMode.Single, true, 100);
            asyncHandle.Completed += _ => OnSceneLoaded();
        }

        void OnSceneLoaded()
        {
            // In debug mode no earlier state hands over music, so the victory banks are loaded and
            // the victory music is started here.
            if (_isDebug)
            {
                Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(AudioManager.EventMasterData.VictorySoundBanks));
                EventInstance? musicEvt = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.VictoryScreenMusic);
                if (musicEvt != null)
                {
                    _musicEvt = musicEvt.Value;
                    _musicEvt.start();
                }
            }

            ScreenMetaData viewmetaData = new ScreenMetaData();
            viewmetaData.RewiredMap = (int)RewiredConsts.Category.Rewards;
            Singleton<UIManager>.Instance.ShowScreen<RewardScreenViewModel>(viewmetaData);
            // The callback passed with this event is what lets Update leave this state, once the
            // reward screen invokes it.
            Broadcaster.Instance.Broadcast(new RewardScreenPreparedEvent(_completedEpisodeDto, _isDebug, () => _doGoToReloadState = true));
        }

        public override void Update(float deltaTime)
        {
            if (_doGoToReloadState)
            {
                GoToReloadState();
            }
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        public override void Teardown()
        {
            StopMusic();
            
            ShowLoadingScreenEvent loadingScreenEvent = new ShowLoadingScreenEvent(true);
            Broadcaster.Instance.Broadcast(loadingScreenEvent);
        }

        public override void OnDisconnect()
        {
            
        }

        /// <summary>
        /// Calls to StopMusic are removed from builds without FMOD_ENABLED, so in those builds
        /// Teardown neither stops the music nor unloads the banks.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        void StopMusic()
        {
            AudioManager.StopAudioEvent(ref _musicEvt);
            
            AudioManager.EventMasterData.VictorySoundBanks.CopyTo(_soundBanksToUnload, 0);
            AudioManager.EventMasterData.RewardSoundBanks.CopyTo(_soundBanksToUnload, AudioManager.EventMasterData.VictorySoundBanks.Length);

            Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(_soundBanksToUnload));
        }
        
        void GoToReloadState()
        {
            _gsm.ReplaceCurrentState(new StateReloadingToMainMenu(_gsm, _gameStateData, true));
        }

        public override void ProcessDebugInput()
        {
            
        }

        public override void ProcessInput()
        {
            
        }
    }
}
