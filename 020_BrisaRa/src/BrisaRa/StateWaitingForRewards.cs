/*
 * Holds the client after the last round until episode rewards have arrived and, where required,
 * until the server allows disconnecting; it then chooses the next state. Rewards are awaited only
 * when an episode guid is cached and the mode is challenge mode or a private lobby that processes
 * rewards. The constructor records which waits were needed, and those records, not the live flags,
 * decide the next state. Update polls the cached episode data and the end-of-round orchestrator
 * each frame, against a 35-second limit while rewards are pending and 8 seconds otherwise,
 * measured in real time from construction. A rewards timeout shows an error popup whose dismissal
 * disconnects; otherwise the next state is a disconnect, the reward screen, or a reload to the
 * main menu.
 */
using System.Diagnostics;
using Events;
using FG.Common;
using FallGuys.Player.Protocol.Client.Episodes;
using FMOD.Studio;
using FMODUnity;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace BrisaRa
{
    internal class StateWaitingForRewards : ClientGameState
    {
        /// <summary>
        /// Broadcast with the cached episode guid when the wait for rewards times out.
        /// </summary>
        public struct TimedOutEvent : Events.IEvent
        {
            public string EpisodeId;
            
            public TimedOutEvent(string episodeId)
            {
                EpisodeId = episodeId;
            }
        }
        
        const float WaitForRewardsTimeoutTime = 35f;
        const float WaitForDisconnectTimeoutTime = 8f;
        
        /// <summary>
        /// Limit in seconds, compared against real time since construction and not since the last
        /// condition was met.
        /// </summary>
        float _timeToWait;
        /// <summary>
        /// Update clears these live flags as each condition is met, while the readonly copies below
        /// keep the values from construction.
        /// </summary>
        bool _waitingForRewards;
        bool _waitingForDisconnect;
        readonly bool _needsToWaitForRewards = false; // to track the cause of the timeout
        readonly bool _needsToDisconnect = false; // to track the cause of the timeout
        readonly float _initTimestamp = -1f; // to track the cause of the timeout
        
        EventInstance _musicEvt;
        /// <summary>
        /// Once this is set, Update returns at once, so nothing else happens until the popup is
        /// dismissed.
        /// </summary>
        bool _showingTimeoutPopup;

        public StateWaitingForRewards(FG.Common.GameStateMachine gsm, ClientGameStateData gameStateData, bool waitForDisconnect = true) : base(gsm, gameStateData)
        {
            // For example, a cached guid in ChallengeMode waits for rewards, while a null guid
            // never waits, whatever the mode.
            _waitingForRewards = Singleton<GlobalGameStateClient>.Instance.CachedEpisodeGuid != null && (Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.ChallengeMode || Singleton<ShowsManager>.Instance.ProcessRewardsInPrivateLobby);
            _waitingForDisconnect = waitForDisconnect;

            // Real time since startup is not affected by the time scale.
            _initTimestamp = Time.realtimeSinceStartup;
            _needsToWaitForRewards = _waitingForRewards;
            _needsToDisconnect = _waitingForDisconnect;

            if (_waitingForRewards)
                _timeToWait = WaitForRewardsTimeoutTime;
            else
                _timeToWait = WaitForDisconnectTimeoutTime;
            
            Debug.Log($"[StateWaitingForRewards] Init: waitingForRewards = {_waitingForRewards}, waitingForDisconnect = {_waitingForDisconnect}, timeToWait: = {_timeToWait}s");
        }

        public override void Initialise()
        {
            // The loading screen gets a debug cause only when rewards are awaited.
            string debugCause = _needsToWaitForRewards ? "waiting_for_rewards" : null;
            
            ShowLoadingScreenEvent loadingScreenEvent = new ShowLoadingScreenEvent(false, debugCause);
            Broadcaster.Instance.Broadcast(loadingScreenEvent);
            
            QuitAnywhere.HideQuitButton();

            HideRoundRevealFromExistingScreen();
        }

        public void SetMusicEvent(EventInstance musicEvt)
        {
            _musicEvt = musicEvt;
        }

        void HideRoundRevealFromExistingScreen()
        {
            RoundRevealCarouselViewModel existingScreen = Singleton<GlobalGameStateClient>.Instance.GetRoundRevealFromExistingScreen();
            // Hides the round reveal carousel left over from the ready-up phase, when one exists.
            if (existingScreen)
                Singleton<UIManager>.Instance.HideScreen<RoundRevealCarouselViewModel>(existingScreen);
        }

        public override void Update(float deltaTime)
        {
            if (_showingTimeoutPopup)
                return;
            
            // Check if we've received the rewards
            if (_waitingForRewards && Singleton<GlobalGameStateClient>.Instance.CachedCompleteEpisodeDto != null)
            {
                _waitingForRewards = false;
                // The timer is not restarted: if rewards arrive at 10s while the disconnect is
                // still awaited, 10 >= 8, so the timeout check below moves on in the same frame.
                _timeToWait = WaitForDisconnectTimeoutTime;
                
                Debug.Log($"[StateWaitingForRewards] Rewards received, setting timeToWait to {_timeToWait}s");
            }

            // Check if the server is ready to disconnect
            if (_waitingForDisconnect && (!_gameStateData.endOfRoundFlowOrchestrator.ExpectsAnotherRound || _gameStateData.endOfRoundFlowOrchestrator.ServerReadyForLogins))
            {
                _waitingForDisconnect = false;
                Debug.Log("[StateWaitingForRewards] Finished waiting to be told we can disconnect");
            }

            // Continue when all completion requirements are met
            if (!_waitingForRewards && !_waitingForDisconnect)
            {
                GoToNextState();
                return;
            }

            // See if we've hit the timeout - we haven't got confirmation of rewards/disconnect ready yet.
            float timeInState = Time.realtimeSinceStartup - _initTimestamp;
            if (timeInState >= _timeToWait)
            {
                Debug.LogWarning($"[StateWaitingForRewards] Hit timeout waiting for the CompletedEpisodeDto from Catapult ({_waitingForRewards}) or WantsToDisconnect to be true ({_waitingForDisconnect})");
                
                // If only the disconnect wait timed out, the state moves on anyway; a rewards
                // timeout shows the popup, sends a failure report and stays in this state.
                if (!_waitingForRewards)
                {
                    GoToNextState();
                }
                else
                {
                    ShowTimeoutPopup();
                    Debug.LogWarning("[StateWaitingForRewards] Timed out waiting for rewards from Catapult");
                    FGReporting.SendReportForFailedRequest("WaitingForRewardsTimeout", null);
                }
            }
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }
        
        void GoToNextState()
        {
            // The reward banks are loaded before any branch is chosen, including the branches that
            // later stop the music and unload the victory banks.
            Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(AudioManager.EventMasterData.RewardSoundBanks));
            // Music handed over from the victory screen is reused; otherwise the victory music is
            // started here.
            if (!_musicEvt.isValid())
            {
                EventInstance? victoryScreenMusicEvt = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.VictoryScreenMusic);
                if (victoryScreenMusicEvt != null)
                {
                    _musicEvt = victoryScreenMusicEvt.Value;
                    _musicEvt.start();
                }
            }

            // Chooses the next state from the wants recorded at construction: disconnect and
            // rewards lead to a disconnect followed by the reward screen with the music;
            // disconnect alone leads to a disconnect with the music stopped; rewards alone go
            // straight to the reward screen; neither reloads the main menu.
            if (_needsToDisconnect)
            {
                if (_needsToWaitForRewards)
                {
                    EnumDisconnectReasonGraceful reason = EnumDisconnectReasonGraceful.UhcOpen;
                    // The reward screen follows the disconnect, and the music event is handed to
                    // the disconnecting state.
                    StateDisconnectingFromServer state = Singleton<GlobalGameStateClient>.Instance.SwitchToDisconnectingState(reason,2f,PostDisconnectState.RewardScreen, true);
                    state.SetRewardsMusicEvent(_musicEvt);
                }
                else
                {
                    EnumDisconnectReasonGraceful reason = EnumDisconnectReasonGraceful.UhcClosed;
                    Singleton<GlobalGameStateClient>.Instance.SwitchToDisconnectingState(reason, 2f, null, true);
                    StopMusicImmediately();
                }
            }
            else
            {
                if (_needsToWaitForRewards)
                {
                    // Built with isDebug false, so the reward screen starts no music of its own
                    // and uses the event handed over here.
                    StateRewardScreen newState = new StateRewardScreen(_gsm, _gameStateData, Singleton<GlobalGameStateClient>.Instance.CachedCompleteEpisodeDto, false);
                    newState.SetMusicEvent(_musicEvt);
                    _gsm.ReplaceCurrentState(newState);
                }
                else
                {
                    StopMusicImmediately();
                    _gsm.ReplaceCurrentState(new StateReloadingToMainMenu(_gsm, _gameStateData, true));
                }
            }
        }

        void ShowTimeoutPopup()
        {
            _showingTimeoutPopup = true;
            ModalMessageData messageData = new ModalMessageData
            {
                Title = "episode_rewards_not_received_error_title",
                Message = "episode_rewards_not_received_error_message",
                ModalType = UIModalMessage.ModalType.MT_OK,
                Priority = PopupMessagePriority.ReturnToMainMenu,
                OnCloseButtonPressed = HandleTimeoutPopupDismissed
            };
            Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, messageData);
            // Hides the loading screen that Initialise showed.
            Broadcaster.Instance.Broadcast(new HideLoadingScreenEvent());

            string episodeId = Singleton<GlobalGameStateClient>.Instance.CachedEpisodeGuid;
            Broadcaster.Instance.Broadcast(new TimedOutEvent(episodeId));
        }

        /// <summary>
        /// The wasOk argument is not read, so any dismissal stops the music and disconnects.
        /// </summary>
        void HandleTimeoutPopupDismissed(bool wasOk)
        {
            StopMusicImmediately();

            EnumDisconnectReasonGraceful reason = EnumDisconnectReasonGraceful.HostContractSuccess;
            Singleton<GlobalGameStateClient>.Instance.SwitchToDisconnectingState(reason, 2.0f);
        }

        /// <summary>
        /// Calls are removed from builds without FMOD_ENABLED, so in those builds neither the music
        /// stop nor the victory bank unload happens.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        void StopMusicImmediately()
        {
            AudioManager.StopAudioEvent(ref _musicEvt);
            Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(AudioManager.EventMasterData.VictorySoundBanks));
        }
        
        public override void OnDisconnect()
        {
        }

        public override void Teardown()
        {
        }

        public override void ProcessDebugInput()
        {
            
        }

        public override void ProcessInput()
        {
            
        }
    }
}
