/*
 * Runs the ready-up phase between rounds. On entry the client tells the server it is ready and
 * starts the qualification music. It then waits for the server's ready response and
 * start-loading-level message, which arrive through handlers attached in the constructor and
 * detached in Teardown. The response sets whether the player joins as a participant or a spectator
 * and creates local player instances; a server-not-ready response instead schedules a resend.
 * Update keeps the qualification screen up for a few seconds, then either shows the round reveal
 * carousel or goes straight to the game loading state. After sixty seconds it gives up and returns
 * to the main menu, either directly or through an error popup.
 */
using System;
using System.Diagnostics;
using Catapult.Modules.Items.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using Events;
using FallGuys.Player.Protocol.Client.Episodes;
using FG.Common;
using BrisaRa.UI.Core;
using FMOD.Studio;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using BrisaRa.UI;
using Debug = UnityEngine.Debug;

namespace BrisaRa
{
    internal class StateRoundReadyUp : ClientGameState
    {
        private EventInstance _qualificationMusicEvtInstance;
        
        /// <summary>
        /// Stays Pending until a participant or spectator response arrives; while it is Pending,
        /// Update neither starts the carousel nor skips to loading through that branch.
        /// </summary>
        GamePermission _gamePermission = GamePermission.Pending;

        private const float QualificationMusicMaxDuration = 5f;
        private const float QualificationMusicMinDuration = 3f; 
        private const float CarouselMinDuration = 0.5f;
        private const float ReadyUpRetryInterval = 2f;
        private const float HardTimeout = 60f;
        
        bool _loadLevelReceived;
        /// <summary>
        /// Records whether the server had already started loading the level when this state began;
        /// such a round skips the carousel.
        /// </summary>
        bool _loadLevelReceivedInQualificationScreen;
        bool _retryReadyUp;
        private float _retryReadyUpTime;

        bool _carouselIsRunning;
        /// <summary>
        /// Starts equal to HardTimeout, so without a carousel the fallback load check in Update can
        /// only fire past sixty seconds. StartCarousel lowers it to half a second after the
        /// carousel starts.
        /// </summary>
        float _carouselTimeout = HardTimeout;
        bool _timedOut;
        bool _willReturnToMainMenuFromUI;

        /// <summary>
        /// Accumulated from Update's deltaTime, and every duration here is compared against it; the
        /// ready-up retry alone uses Time.time.
        /// </summary>
        float _timeInState;

        public StateRoundReadyUp(FG.Common.GameStateMachine gsm, ClientGameStateData gameStateData) : base(gsm, gameStateData)
        {
            // Attached at construction, so messages that arrive before Initialise already update
            // this state; Teardown detaches both handlers.
            CGMDespatcher.HandleReadyRoundResponse += HandleReadyRoundResponse;
            CGMDespatcher.HandleStartLoadingLevel += HandleStartLoadingLevelGameMessage;
        }

        public override void Initialise()
        {
            // The orchestrator may already know that the server started loading before this state
            // began; both flags start from that value.
            _loadLevelReceived = _gameStateData.endOfRoundFlowOrchestrator.ServerStartedLoadingLevel;
            _loadLevelReceivedInQualificationScreen = _loadLevelReceived;
           
            // The same request is sent again from Update after a server-not-ready response.
            Singleton<GlobalGameStateClient>.Instance.SendReadyForNextRound();
            
            var qualMusicEvt = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.QualificationMusic);
            if (qualMusicEvt != null)
            {
                _qualificationMusicEvtInstance = qualMusicEvt.Value;
                _qualificationMusicEvtInstance.start();
            }
        }

        public override void ProcessDebugInput()
        {
            
        }
        
        public override void ProcessInput()
        {
        }

        public override void Update(float deltaTime)
        {
            _timeInState += deltaTime;

            // A cancel request from the UI is acted on before the timeout check, so it still works
            // after the hard timeout has fired.
            if (_willReturnToMainMenuFromUI)
            {
                ReturnToMainMenu(EnumDisconnectReasonGraceful.QualificationScreenPlayerCancel);
                return;
            }
            
            // Once the hard timeout has fired, Update does nothing more besides handling a UI
            // cancel, while the return to the menu goes through the popup or the disconnect.
            if (_timedOut)
                return;
            
            // For example, a ServerNotReady response at Time.time 10 sets the retry time to 12;
            // the first Update after 12 resends once and clears the flag.
            if (_retryReadyUp && Time.time > _retryReadyUpTime)
            {
                Singleton<GlobalGameStateClient>.Instance.SendReadyForNextRound();
                _retryReadyUp = false;
                GDbg.DebugLog("[StateRoundReadyUp] retrying to ready-up with the server");
            }
            

            // A spectator who has already been told to load needs only the minimum qualification
            // wait.
            bool isQualifying = _gamePermission == GamePermission.NotEntitled && _loadLevelReceived;
            // For example, at 4s a spectator with the load message proceeds past this point, while
            // anyone else keeps returning here until 5s.
            if (_timeInState < QualificationMusicMaxDuration && (!isQualifying || _timeInState <= QualificationMusicMinDuration))
                return;
            
            // Show carousel (or skip to loading)
            if (_gamePermission != GamePermission.Pending && !_carouselIsRunning)
            {
                // Loading already under way at entry, or a spectator being told to load, goes
                // straight to level loading without the carousel.
                if (_loadLevelReceivedInQualificationScreen || isQualifying)
                {
                    GDbg.DebugLog("[StateRoundReadyUp] Start loading the level instead of the carousel");
                    StartLoadingLevel();
                }
                else
                {
                    // Setting the flag first means the carousel is started once only, even though
                    // Update keeps running this check.
                    _carouselIsRunning = true;
                    StartCarousel();
                }
            }
            // After a carousel, this starts loading once the half-second minimum has passed and
            // the load message has arrived.
            if (_loadLevelReceived && _timeInState > _carouselTimeout)
            {
                StartLoadingLevel();
            }

            if (_timeInState >= HardTimeout)
            {
                _timedOut = true;
                // When no further round is expected, the timeout simply ends the episode, and
                // private lobbies use their own disconnect reason.
                if (!_gameStateData.endOfRoundFlowOrchestrator.ExpectsAnotherRound)
                {
                    Debug.Log("[StateQualificationScreen] Reached timeout at end of episode, returning to main menu.");
                    if (Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
                    {
                        ReturnToMainMenuPrivateLobby();
                    }
                    else
                    {
                        ReturnToMainMenuFromTimeout();
                    }
                }
                else
                {
                    Debug.Log("[StateQualificationScreen] We've spent too long in this state - the server is probably down.");
                    
                    // Closing the popup returns to the main menu with the timeout reason.
                    ModalMessageData modalMessageData = new ModalMessageData
                    {
                        Title = "connection_error",
                        Message = "connection_error_server_timeout",
                        ModalType = UIModalMessage.ModalType.MT_OK,
                        OnCloseButtonPressed = (bool ignoreMe) => { ReturnToMainMenuFromTimeout(); },
                        Priority = PopupMessagePriority.ReturnToMainMenu
                    };
                    // A false result means the popup could not be shown, so the return to menu
                    // happens straight away.
                    if (!Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, modalMessageData))
                    {
                        Debug.Log("[StateQualificationScreen] Failed to show popup - returning to main menu");
                        ReturnToMainMenuFromTimeout();
                    }
                }
            }
        }

        void ReturnToMainMenuPrivateLobby()
        {
            ReturnToMainMenu(EnumDisconnectReasonGraceful.QualificationScreenPartyRoomOnTimeout);
        }
        
        void ReturnToMainMenuFromTimeout()
        {
            ReturnToMainMenu(EnumDisconnectReasonGraceful.QualificationScreenTimeout);
        }

        /// <summary>
        /// Only sets a flag; the return itself happens on the next Update.
        /// </summary>
        public void RequestReturnToMainMenuFromUI()
        {
            _willReturnToMainMenuFromUI = true;
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        void HandleReadyRoundResponse(GameMessageServerReadyRoundResponse msg)
        {
            Debug.Log($"[StateRoundReadyUp] ReadyRoundResponse received with response: {msg.responseCode}, playerID: {msg.playerIds[0]}");
            switch (msg.responseCode)
            {
                case GameMessageServerReadyRoundResponse.EnumReadyResponse.AllowParticipant:
                    _gamePermission = GamePermission.Entitled;
                    break;
                case GameMessageServerReadyRoundResponse.EnumReadyResponse.AllowSpectator:
                    // A spectator gets NotEntitled, which leads to the spectating party state and
                    // the shorter qualification wait.
                    _gamePermission = GamePermission.NotEntitled;
                    break;
                case GameMessageServerReadyRoundResponse.EnumReadyResponse.ServerNotReady:
                    // Returns before any player instances are created; the permission keeps its
                    // current value and the request is resent after ReadyUpRetryInterval.
                    _retryReadyUp = true;
                    _retryReadyUpTime = Time.time + ReadyUpRetryInterval;
                    return;
                default:
                    break;
            }
            
            // Participant instances are created only for Entitled; every other outcome that
            // reaches this line creates them as non-participants.
            Singleton<GlobalGameStateClient>.Instance.CreateLocalPlayerInstances(_gamePermission == GamePermission.Entitled, msg.playerIds);
        }

        void StartCarousel()
        {
            GDbg.DebugLog("[StateRoundReadyUp] Start carousel");
            StopAudio();

            Broadcaster.Instance.RaiseEvent<NavPromptChanged>(new NavPromptChanged());
            
            // Loads an empty scene in place of all loaded scenes while the carousel screen is
            // shown; the returned handle is not awaited.
            Addressables.LoadSceneAsync("Empty_Loading_Scene", LoadSceneMode.Single, true, 100);
            
            UI.Core.ScreenMetaData viewMetaData = new UI.Core.ScreenMetaData
            {
                Transition = ScreenTransitionType.FadeInAndOut,
                RewiredMap = (int)RewiredConsts.Category.Menu
            };
            Singleton<UIManager>.Instance.ShowScreen<RoundRevealCarouselViewModel>(viewMetaData);
            // Gives the carousel a minimum run time; for example, a carousel started at 5.2s
            // allows loading after 5.7s if the load message has arrived.
            _carouselTimeout = _timeInState + CarouselMinDuration;
        }

        private void HandleStartLoadingLevelGameMessage()
        {
            _loadLevelReceived = true;
            // Only a warning is logged here; the flag is still set and acted on by Update.
            if (_gamePermission.Equals(GamePermission.Pending))
                Debug.LogWarning("[StateRoundReadyUp] HandleStartLoadingLevelGameMessage called before RoundReadyResponse was received");
        }
        
        void StartLoadingLevel()
        {
            Broadcaster.Instance.Broadcast(new OnGameStartingEvent());
            
            // The null-conditional call skips deregistration when there is no matchmaker handler.
            PartyStateManager.Instance.MatchmakerHandler?.DeregisterEvents();
            SetLocalMemberPartyStateGameStart();
            Debug.Log("[StateRoundReadyUp] Server is asking us to start loading the level - Switching to loading game state.");
            Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Success));
            _gsm.ReplaceCurrentState(new StateGameLoading(_gsm, _gameStateData, _gamePermission, Singleton<GlobalGameStateClient>.Instance.IsAutomatedClient, Singleton<GlobalGameStateClient>.Instance.IsInServerProcess));
        }
        
        private void SetLocalMemberPartyStateGameStart()
        {
            // If round client started from default LPAD in Client dev build (indicated by LocalPlayerJoin, there is no need to set member state here)
            if (!PartyStateManager.Instance.IsLocalPlayerJoining())
            {
                // Participants are marked as in game and everyone else as spectating.
                PartyService.MemberGameState gameState = _gamePermission == GamePermission.Entitled 
                    ? PartyService.MemberGameState.InGame 
                    : PartyService.MemberGameState.Spectating;
                PartyStateManager.Instance.SetLocalMemberGameState(gameState);
            }
        }

        public override void Teardown()
        {
            // Resets the end-of-round orchestrator before the handlers are detached and the state
            // is replaced.
            _gameStateData.endOfRoundFlowOrchestrator.ResetToRoundStart();
            StopAudio();
            CGMDespatcher.HandleReadyRoundResponse -= HandleReadyRoundResponse;
            CGMDespatcher.HandleStartLoadingLevel -= HandleStartLoadingLevelGameMessage;
        }

        public override void OnDisconnect()
        {
            // There's nothing more we can get from the server - give up.
            Broadcaster.Instance.Broadcast(new SessionStatusUpdateEvent(SessionStatusUpdateEvent.Status.Error));

            Singleton<GlobalGameStateClient>.Instance.HandleUnexpectedDisconnection();
        }
        
        /// <summary>
        /// Calls to StopAudio are removed from builds without FMOD_ENABLED.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        void StopAudio()
        {
            AudioManager.StopAudioEvent(ref _qualificationMusicEvtInstance);       
        }
    }
}
