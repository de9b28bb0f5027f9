/*
 * A client game state that loads an offline playground scene through Addressables and gives it a
 * non-playing client manager. Initialise creates that manager, hands it to the game state view,
 * registers for the debug offline-playground event, and then starts the asynchronous scene load.
 * When loading completes, the main menu builder is removed, music stops, the loading screen is
 * hidden, and every found GameObject gets a GeometryHashID before the hashes are made unique in
 * one pass. A later debug event replaces this state with a reload to the main menu, and Teardown
 * shuts the manager down and deregisters that handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using FG.Common;
using BrisaRa.UI;

namespace BrisaRa
{
    class StateGameOfflinePlayground : ClientGameState
    {
        const string OfflinePlaygroundScene = "FallGuy_Obstacles_Offline_Playground";

        private MainMenuManager _mainMenuManager;

        private ClientGameManager _clientGameManager;

        public StateGameOfflinePlayground(GameStateMachine gsm, ClientGameStateData gameStateData) : base(gsm, gameStateData)
        {
            // The main menu manager is fetched when the state is constructed because the
            // scene-load callback needs it later.
            _mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();
        }

        public override void Initialise()
        {
            // Client manager is required to contain auxiliary data such as player profiles
            _clientGameManager = new ClientGameManager(GamePermission.NonPlaying, _gameStateData.clientPlayerManager, _gameStateData.configuration.VFXPrefabs, _gameStateData.netObjectManager, false);
            GlobalGameStateClient.Instance.GameStateView.SetClientGameManager(_clientGameManager);

            // While this state is active, a DebugLoadOfflinePlayground broadcast makes it leave.
            // Teardown deregisters the same method group.
            Events.Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugLoadOfflinePlayground>(ProceedToNextState);

            LoadOfflineScene();
        }

        private void ProceedToNextState(FGDebug.GlobalDebug.DebugLoadOfflinePlayground evt)
        {
            _gsm.ReplaceCurrentState(new StateReloadingToMainMenu(_gsm, _gameStateData));
        }

        public override void Teardown()
        {
            _clientGameManager.Shutdown();

            Events.Broadcaster.Instance.Deregister<FGDebug.GlobalDebug.DebugLoadOfflinePlayground>(ProceedToNextState);
        }

        private void LoadOfflineScene()
        {
            // OnSceneLoaded runs from the Completed callback, so the menu, music and hashing steps
            // wait until the scene has finished loading.
            Addressables.LoadSceneAsync(OfflinePlaygroundScene).Completed += handle => OnSceneLoaded(handle.Result);
            return;
        }

        private void OnSceneLoaded(SceneInstance result)
        {
            _mainMenuManager.RemoveMainMenuBuilder();
            _mainMenuManager.StopMusic();

            HideLoadingScreenEvent reloadEvent = new HideLoadingScreenEvent(false, null);
            Events.Broadcaster.Instance.Broadcast(reloadEvent);

            // Hashing runs only after the load so that FindObjectsOfType can see the playground
            // objects.
            ApplyHashesToGeometryInScene();
        }

        /// <summary>
        /// Collects or adds one GeometryHashID per game object in the scene and then assigns unique
        /// hashes across the whole set in a single pass.
        /// </summary>
        private void ApplyHashesToGeometryInScene()
        {
            // FindObjectsOfType returns active objects from every loaded scene, not only from the
            // playground scene.
            GameObject[] geometryInScene = Object.FindObjectsOfType<GameObject>();
            List<GeometryHashID> addedHashID = new List<GeometryHashID>();

            foreach(GameObject geometryBeingProcessed in geometryInScene)
            {
                GameObject associatedGameObject = geometryBeingProcessed;

                bool shouldApplyOfflineGrabTargetHash = GeometryHashUtils.ShouldApplyOfflineGrabTargetHash(associatedGameObject);
                bool shouldApplyStaticGeometry = GeometryHashUtils.ShouldApplyStaticGeometry(associatedGameObject);
                bool shouldApplyDynamicGeometry = GeometryHashUtils.ShouldApplyDynamicGeometry(associatedGameObject);

                GeometryHashID addedGeometryHashID = null;

                GeometryHashID[] attachedGeometryHashes = associatedGameObject.GetComponents<GeometryHashID>();

                // An object that already carries GeometryHashID components reuses the first one
                // and gets no new component.
                if(attachedGeometryHashes.Length > 0)
                {
                    addedGeometryHashID = attachedGeometryHashes[0];
                }
                else
                {
                    // The three flags computed above only affect newly added components. A null
                    // return adds nothing to the list.
                    addedGeometryHashID = GeometryHashUtils.AddGeometryHash(associatedGameObject, shouldApplyStaticGeometry, shouldApplyDynamicGeometry, shouldApplyOfflineGrabTargetHash);
                }

                if(addedGeometryHashID != null)
                {
                    addedHashID.Add(addedGeometryHashID);
                }
            }

            // Uniqueness is resolved across the whole collected list in one call, so it must run
            // after every object has been gathered.
            GeometryHashUtils.GenerateUniqueHashesForGeometry(addedHashID);
        }

        public override void ProcessDebugInput()
        {
            // this state just handles general debug keys in the bulk debug input processing. There is no separate point to implement this.
        }

        public override void ProcessInput()
        {
            // player director is needed for the camera transition
            if(_clientGameManager != null && _clientGameManager.CameraDirector != null)
            {
                _clientGameManager.CameraDirector.HandlePlayerCameraControls();
            }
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
