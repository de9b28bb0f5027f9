/*
 * Shows the victory scene for the round winner and waits for the victory animation to finish.
 * Initialise registers for the VictoryAnimationFinished event, then loads the victory scene. Once
 * the scene has loaded, it shows the victory view model and initialises it with the winner id, the
 * player manager and the optional time-attack time. When the event arrives, the screen is hidden
 * and this state is replaced by the waiting-for-rewards state, which receives the view model's
 * music event and whether the connection is still up.
 */
using MIVAREX.Utility;
using Events;
using FG.Common;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
    /// <summary>
    /// Empty marker event; raising it through the broadcaster ends the victory state.
    /// </summary>
    public class VictoryAnimationFinished : Events.IEvent
    { }
    
    // State flow logic for an interactive victory pose
    internal class StateVictoryScreen : ClientGameState
    {
        Events.EventSystem.Handle _animFinishedEventHandler;
        bool _registeredEvents = false;
        VictoryScreenViewModel _victoryScreenViewModel;
        uint _winnerPlayerId;
        string _winningTimeAttackTime;
        ClientPlayerManager _clientPlayerManager;
        /// <summary>
        /// Cleared by OnDisconnect, and passed to the waiting-for-rewards state as its
        /// wait-for-disconnect flag.
        /// </summary>
        bool stillConnected = true;
        public StateVictoryScreen(GameStateMachine gsm, ClientGameStateData gameStateData, uint winnerPlayerId, string winningTime = null) : base(gsm, gameStateData)
        {
            _clientPlayerManager = gameStateData.clientPlayerManager;
            _winnerPlayerId = winnerPlayerId;
            _winningTimeAttackTime = winningTime;
        }

        public override void Initialise()
        {
            _animFinishedEventHandler = Broadcaster.Instance.Register<VictoryAnimationFinished>(ProceedToNextState);
            _registeredEvents = true;

            Addressables.LoadSceneAsync("Fallguy_Victory_Scene", LoadSceneMode.Single, true, 100).Completed +=
                op =>
                {
                    ScreenMetaData viewMetaData = new ScreenMetaData
                    {
                        RewiredMap = RewiredConsts.Category.Menu
                    };
                    // The view model is assigned only in this load callback, and
                    // ProceedToNextState reads it.
                    _victoryScreenViewModel = Singleton<UIManager>.Instance.ShowScreen<VictoryScreenViewModel>(viewMetaData);

                    _victoryScreenViewModel.Init(_winnerPlayerId, _clientPlayerManager, _winningTimeAttackTime);
                };
        }

        void ProceedToNextState(VictoryAnimationFinished obj)
        {
            _victoryScreenViewModel.HideScreen();
            StateWaitingForRewards newState = new StateWaitingForRewards(_gsm, _gameStateData, stillConnected);
            newState.SetMusicEvent(_victoryScreenViewModel.MusicEvt);
            _gsm.ReplaceCurrentState(newState);
        }

        public override void ProcessDebugInput()
        {
            
        }

        public override void ProcessInput()
        {
            
        }

        public override void OnDisconnect()
        {
            // We're disconnected - the next state should not wait for a disconnect
            stillConnected = false;
        }

        public override void Update(float deltaTime)
        {
            
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
            
        }

        public override void Teardown()
        {
            DeregisterEvents();
        }
        
        void DeregisterEvents()
        {
            // The flag stops a handle from being deregistered twice, or from being deregistered
            // when it was never registered.
            if(_registeredEvents)
                Broadcaster.Instance.Deregister(_animFinishedEventHandler);
            _registeredEvents = false;
        }
    }
}
