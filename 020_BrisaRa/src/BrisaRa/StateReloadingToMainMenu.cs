/*
 * Client game state that takes the client back to the main menu after a game. Initialise resets
 * the round orchestrator, hides the quit button and, unless the splash screen is skipped, hides
 * popups. Outside a server process it moves to StateMainMenu at once; inside one, Update polls
 * until the active scene is StartUp or MainMenu. Before switching it clears the current level name
 * and passes on the splash-screen choice, and Teardown clears loaded emotes and unloads unused
 * assets.
 */
using System.Runtime.CompilerServices;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Loadables;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
    internal class StateReloadingToMainMenu : ClientGameState
    {
        private readonly bool _skipSplashScreen;

        public StateReloadingToMainMenu(GameStateMachine gsm, ClientGameStateData gameStateData, bool skipSplashScreen = true) : base(gsm, gameStateData)
        {
            _skipSplashScreen = skipSplashScreen;
        }

        public override void ProcessDebugInput()
        {
        }

        public override void ProcessInput()
        {
        }

        public override void Initialise()
        {
            // Entering here while the orchestrator still expects a round fails the assert.
            GDbg.assert(!_gameStateData.endOfRoundFlowOrchestrator.ExpectsAnotherRound, "We're in StateReloadingToMainMenu but we expected another round");

            Debug.Log("[StateReloadingToMainMenu] unloading game level and prompting for connection");
            // A network manager that still exists only raises a warning; the reset goes ahead.
            if (GlobalGameStateClient.Instance.NetworkManager != null)
            {
                Debug.LogWarning("[StateReloadingToMainMenu] Resetting scene before we've disconnected - this may mean we can't reconnect cleanly");
            }

            if(!GlobalGameStateClient.Instance.IsInServerProcess)
            {
                ProgressToNextState();
            }
            else
            {
                Debug.Log("[StateReloadingToMainMenu] Waiting for server to switch scene for us");
            }

            _gameStateData.endOfRoundFlowOrchestrator.ResetToRoundStart();
            
            QuitAnywhere.HideQuitButton();

            if (!_skipSplashScreen)
            {
                UIManager.Instance.HideAllPopups();
            }
        }

        public override void Update(float deltaTime)
        {
            // Polled because in this mode the server, not this state, performs the scene switch.
            if(GlobalGameStateClient.Instance.IsInServerProcess)
            {
                string activeScene = SceneManager.GetActiveScene().name;
                if(activeScene == "StartUp" || activeScene == "MainMenu")
                {
                    Debug.Log("[StateReloadingToMainMenu] server has switched scene for us");
                    ProgressToNextState();
                }
            }
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        public override void Teardown()
        {
            FallGuyAnimationHandler.Instance.ClearLoadedEmotes();
            LoadableAssetManager.Instance.UnloadUnusedAssets();
        }

        public override void OnDisconnect()
        { 
            Debug.LogError("[StateReloadingToMainMenu] Disconnected from server when connection should already be down");
        }

        void ProgressToNextState()
        {
            Debug.Log("[StateReloadingToMainMenu] ProgressToNextState");
            GlobalGameStateClient.Instance.GameStateView.CurrentGameLevelName = "";
            // Comes from the constructor, where it defaults to true.
            GlobalGameStateClient.Instance.SkipSplashScreen = _skipSplashScreen;

            _gsm.ReplaceCurrentState(new StateMainMenu(_gsm, _gameStateData, false));
        }
    }
}
