/*
 * A client game state that looks up the tutorial scene name in CMS data and loads that scene
 * through Addressables. Initialise registers for TutorialFinished before the load starts. When
 * loading completes, the main menu builder is removed, music stops and the loading screen is
 * hidden. A TutorialFinished broadcast replaces this state with a reload to the main menu, and
 * Teardown deregisters that handler.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.UI;

namespace BrisaRa
{
    public class TutorialFinished : Events.IEvent { }
    class StateGameTutorial : ClientGameState
    {
        private Events.EventSystem.Handle _tutorialFinishedHandler;
        private MainMenuManager _mainMenuManager;

        public const string TutorialLevelID = "tutorial_01";

        public StateGameTutorial(GameStateMachine gsm, ClientGameStateData gameStateData) : base(gsm, gameStateData)
        {
            _mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
        }

        public override void Initialise()
        {
            // The handler is registered before the load starts, so a TutorialFinished broadcast
            // raised by the loaded scene is caught.
            _tutorialFinishedHandler = Events.Broadcaster.Instance.Register<TutorialFinished>(ProceedToNextState);

            StartTutorial();
        }

        private void ProceedToNextState(TutorialFinished obj)
        {
            _gsm.ReplaceCurrentState(new StateReloadingToMainMenu(_gsm, _gameStateData));
        }

        public override void Teardown()
        {
            Events.Broadcaster.Instance.Deregister<TutorialFinished>(ProceedToNextState);
        }

        private void StartTutorial()
        {
            string tutorialSceneName = GetTutorialSceneName();
            // The scene name comes from the CMS lookup below, and the load result is handled in
            // OnSceneLoaded.
            Addressables.LoadSceneAsync(tutorialSceneName).Completed += handle => OnSceneLoaded(handle.Result);
            return;
        }

        private void OnSceneLoaded(SceneInstance result)
        {
            _mainMenuManager.RemoveMainMenuBuilder();
            _mainMenuManager.StopMusic();

            HideLoadingScreenEvent reloadEvent = new HideLoadingScreenEvent(false, null);
            Events.Broadcaster.Instance.Broadcast(reloadEvent);
        }

        /// <summary>
        /// Each missing step returns null: no CMS loader, data or tutorial table, no "tutorial_01"
        /// entry, a null schema or Settings array, an index outside the array, or a null setup. For
        /// example, with three Settings and tutorialSetupIndex 2, the result is
        /// Settings[2].SceneName, while an index of 3 or -1 returns null.
        /// </summary>
        private string GetTutorialSceneName()
        {
            TutorialData tutorial = CMSLoader.Instance?.CMSData?.Tutorial;

            if (tutorial == null)
            {
                return null;
            }

            if (!tutorial.TryGetValue(TutorialLevelID, out CMSTutorialSchema schema))
            {
                return null;
            }

            if (schema == null || schema.Settings == null)
            {
                return null;
            }

            int setupIndex = schema.tutorialSetupIndex;

            // The index is checked against the array bounds before it is used, so a bad CMS value
            // gives null instead of an exception.
            if (setupIndex < 0 || setupIndex >= schema.Settings.Length)
            {
                return null;
            }

            CMSTutorialSetupSchema setupSchema = schema.Settings[setupIndex];
            return setupSchema?.SceneName;
        }

        public override void ProcessDebugInput()
        {
            // this state just handles general debug keys in the bulk debug input processing. There is no separate point to implement this.
        }

        public override void ProcessInput()
        {
        }

        public override void OnDisconnect()
        {
        }

        public override void Update(float deltaTime)
        {
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

    }
}
