/*
 * Runs the editor's test-play mode on top of LevelEditorStatePlay. Initialise swaps in a reticle
 * state and stops unless the level meets its objective criteria. Otherwise it records the start
 * pose from the start platform's checkpoint zone, prepares the character, camera, geometry hashes
 * and UI, clears the TestModeCompleted criterion, and then starts the intro audio and countdown.
 * SetUpTestState registers the test failed and complete handlers and broadcasts a
 * publish-test-started event; it runs again on each EnableState, and DisableState deregisters all
 * four stored handles. ProcessInput opens an exit popup whose confirm and cancel handlers exist
 * only while it is shown, and it also handles a publish shortcut. One publish attempt id is
 * created lazily and reused for every broadcast.
 */
using System;
using FG.Common.LevelEditor;
using BrisaRa.UI.Core;
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

namespace BrisaRa
{
    internal class LevelEditorStateTest : LevelEditorStatePlay
    {
        /// <summary>
        /// Registration handles kept so the matching Deregister calls can remove exactly these
        /// subscriptions. The two popup handles are set only while the exit popup is open.
        /// </summary>
        private Events.EventSystem.Handle? _testFailedEventHandle;
        private Events.EventSystem.Handle? _testCompleteEventHandle;
        private Events.EventSystem.Handle? _exitPopupConfirmedEventHandle;
        private Events.EventSystem.Handle? _exitPopupCancelledEventHandle;
        private LevelEditorPlaceableObject _startPlatform = null;
        private LevelEditorPlaceableObject _finishPlatform = null;
        /// <summary>
        /// Guid.Empty means that no attempt id has been created yet. GetPublishAttemptId fills it
        /// on first use.
        /// </summary>
        private Guid _publishAttemptId = Guid.Empty;

        public LevelEditorStateTest() : base() { }

        public override void Initialise()
        {
            base.Initialise();
            LevelEditorCheckpointManager.Instance.SetAtLowestPlaceablePoint();

            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;
            // Fills _startPlatform and _finishPlatform. GetRandomSpawnPoint and GetTargetPosition
            // read them later.
            levelEditorManager.GetStartAndEndPlatforms(this, out _startPlatform, out _finishPlatform);
            var hasMetCriteria = levelEditorManager.HasMetObjectiveCriteria();

            levelEditorManager.EnablePlaceableObjectOptionalColliders(true);

            // The spawn point and start pose are captured only when the criteria are met.
            // Otherwise the state replaces itself with a reticle state and returns, so none of the
            // setup below runs.
            if (hasMetCriteria)
            {
                levelEditorManager.SetCheckpointReached(null);

                Transform transform = GetRandomSpawnPoint();
                _playerGameObject = levelEditorManager.GetPlayerGameObject();
                // This pose is what PositionFallGuyForStart applies once the character is
                // initialised with it as the callback.
                _playerStartPosition = transform.position;
                _playerStartDirection = transform.rotation;
            }
            else
            {
                GDbg.DebugLogError("Exiting LevelEditorStateTest - start or end platforms are null. This shouldn't happen.");
                levelEditorManager.ReplaceCurrentLevelEditorState(new LevelEditorStateReticle(levelEditorManager.Camera.GetReticleStateCameraDirection()), true);

                return;
            }

            LevelEditorRandomManager levelEditorRandomManager = LevelEditorRandomManager.Instance;
            // A new seed is generated on every entry into test mode, but only when a random
            // manager instance exists.
            if (Helpers.IsNotNull(levelEditorRandomManager))
            {
                levelEditorRandomManager.GenerateNewSeed();
            }

            levelEditorManager.CleanupNonPlaceableObjects();
            // The same PositionFallGuyForStart delegate is passed to UninitializeLocalCharacter in
            // Teardown.
            InitializeLocalCharacter(PositionFallGuyForStart);
            SetCameraAvoidance();
            levelEditorManager.SetObjectGridsActive(false);
            levelEditorManager.EditorBoundsVisible = false;

            GetFallGuysCharacterInput().enabled = true;
            // The input component is enabled but its AcceptInput flag is off at this point.
            GetFallGuysCharacterInput().AcceptInput = false;
            LevelEditorGizmoManager.Instance.ReturnAllGizmos();

            LevelEditorGeometryHashUtils.GenerateUniqueHashesForGeometries();


            // Cleared on every entry, so a TestModeCompleted value from an earlier run does not
            // carry over into this one.
            levelEditorManager.SetCompletionCriteriaValue(FG.Common.LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted, false);

            SetUpTestState();
            StartIntro();
        }

        public override void EnableState()
        {
            base.EnableState();

            // Re-registers the test failed and complete handlers that DisableState removed. The
            // started event is broadcast again with the same attempt id.
            SetUpTestState();

            if (Helpers.IsNotNull(_playerUpdateManager))
            {
                _playerUpdateManager.enabled = true;
            }
        }

        public override void DisableState(FG.Common.ILevelEditorState nextState)
        {
            base.DisableState(nextState);

            if (Helpers.IsNotNull(_playerUpdateManager))
            {
                _playerUpdateManager.enabled = false;
            }

            // Closes any open exit popup and its listeners before the four handles are
            // deregistered.
            OnExitPopupCancelled();
            Events.Broadcaster.Instance.Deregister(ref _testFailedEventHandle);
            Events.Broadcaster.Instance.Deregister(ref _testCompleteEventHandle);
            Events.Broadcaster.Instance.Deregister(ref _exitPopupConfirmedEventHandle);
            Events.Broadcaster.Instance.Deregister(ref _exitPopupCancelledEventHandle);
        }

        private void SetUpTestState()
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;
            levelEditorManager.UI.SetUIModeToTest();
            // The same map call runs again in OnExitPopupCancelled. This undoes the map 5 that the
            // exit popup requests.
            Singleton<RewiredManager>.Instance.SetActiveMap(0, 0, false, false);
            levelEditorManager.UI.HideHudMessages();
            levelEditorManager.UI.ShowPlayPrompt(false);
            levelEditorManager.UI.ShowCheckList(false);
            levelEditorManager.UI.ShowEscapePrompt(false);
            levelEditorManager.UI.ShowLibraryPrompt(false);

            _testFailedEventHandle = Events.Broadcaster.Instance.Register<LevelEditorTestFailedEvent>(OnTestFailed);
            _testCompleteEventHandle = Events.Broadcaster.Instance.Register<LevelEditorTestCompleteEvent>(OnTestComplete);

            // Because the id is created once per instance, every started event from this state
            // carries the same attempt id.
            Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishTestStartedEvent(GetPublishAttemptId()));
        }

        private void OnTestFailed(LevelEditorTestFailedEvent failedEvent)
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            // OnTestComplete runs the same sequence; only the animation that is triggered differs.
            Events.Broadcaster.Instance.RaiseEvent(new LevelEditorCancelSkipTestEvent());

            OnExitPopupCancelled();

            levelEditorManager.GameMode.PauseSlimeMovement(true);
            levelEditorManager.TriggerTestFailedAnim();
        }

        private void OnTestComplete(LevelEditorTestCompleteEvent completeEvent)
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            Events.Broadcaster.Instance.RaiseEvent(new LevelEditorCancelSkipTestEvent());

            OnExitPopupCancelled();

            levelEditorManager.GameMode.PauseSlimeMovement(true);
            levelEditorManager.TriggerTestCompleteAnim();
        }

        private void OnExitPopupConfirmed()
        {
            FG.Common.LevelEditorManager.Instance.HideSkipTestPrompt();

            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);

            Singleton<UIManager>.Instance.HideScreen<LevelEditorExitPopupViewModel>(ScreenStackType.Popup);

            // go to an intermediate setting page state before gettting back to build mode
            levelEditorManager.ReturnToSettings();

            levelEditorManager.GameMode.SlimeReset = true;

            DeregisterPopupListeners();

            Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishTestExitedEvent());
        }

        /// <summary>
        /// Can be called when no popup is open: the skip-test prompt is then only hidden.
        /// DisableState, both result handlers and the publish shortcut use it to close the popup.
        /// </summary>
        private void OnExitPopupCancelled()
        {
            FG.Common.LevelEditorManager.Instance.HideSkipTestPrompt();

            if (Helpers.IsNotNull(Singleton<UIManager>.Instance.GetScreen<LevelEditorExitPopupViewModel>(ScreenStackType.Popup)))
            {
                AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel, Vector3.zero);

                DeregisterPopupListeners();
                Singleton<UIManager>.Instance.HideScreen<LevelEditorExitPopupViewModel>(ScreenStackType.Popup);
                Singleton<RewiredManager>.Instance.SetActiveMap(0, 0, false, false);

                // Resumes the slime movement that ProcessInput paused when it opened the popup.
                FG.Common.LevelEditorManager.Instance.GameMode.PauseSlimeMovement(false);
            }
        }

        private void DeregisterPopupListeners()
        {
            Events.Broadcaster.Instance.Deregister(ref _exitPopupConfirmedEventHandle);
            Events.Broadcaster.Instance.Deregister(ref _exitPopupCancelledEventHandle);
        }

        private void StartIntro()
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            // Build music and ambiences are swapped for the preparation music and the gameplay
            // ambiences before the countdown starts.
            levelEditorManager.Audio.StopBuildMusic();
            levelEditorManager.Audio.StartPreparationMusic();

            levelEditorManager.Audio.StopAllAmbiences();
            levelEditorManager.Audio.StartGameplayAmbiences();

            Events.Broadcaster.Instance.Broadcast(new FG.Common.Fraggle.LevelEditorEnteredExploreModeEvent());

            levelEditorManager.TriggerTestModeCountdown();
        }

        public override void ProcessInput()
        {
            // All input is ignored during the publish flow, including the camera controls handled
            // below.
            if (Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInPublishFlow)
                return;
            
            base.ProcessInput();

            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;
            levelEditorManager.Camera.Director.HandlePlayerCameraControls();

            // Action 57 opens the exit popup only when both result animations have finished, the
            // intro camera is not transitioning and no countdown is running.
            if (_rewiredPlayer.GetButtonDown(57) &&
                levelEditorManager.TestCompleteAnimFinished && levelEditorManager.TestFailedAnimFinished &&
                !levelEditorManager.Camera.GetIntroCameraController().IsTransitioning && !levelEditorManager.CountdownTimerActive)
            {
                FG.Common.LevelEditorManager.Instance.ShowSkipTestPrompt();

                LevelEditorExitPopupData exitPopData = new LevelEditorExitPopupData
                {
                    PopUpTitle = "wle_testquit_prompt_1",
                    PopUpDescription = "wle_testquit_prompt_2"
                };

                // Subscribe to popup events
                _exitPopupConfirmedEventHandle = Events.Broadcaster.Instance.Register<LevelEditorExitPopupConfirmed>(eventData =>
                    OnExitPopupConfirmed());
                // Both popup handles are stored so DeregisterPopupListeners can remove them on
                // confirm or cancel.
                _exitPopupCancelledEventHandle = Events.Broadcaster.Instance.Register<LevelEditorExitPopupCancelled>(eventData =>
                    OnExitPopupCancelled());

                // Slime movement stays paused while the popup is open; OnExitPopupCancelled
                // resumes it.
                levelEditorManager.GameMode.PauseSlimeMovement(true);

                Singleton<UIManager>.Instance.ShowScreen<LevelEditorExitPopupViewModel>(new ScreenMetaData()
                {
                    ScreenStack = ScreenStackType.Popup,
                    RewiredMap = 5,
                    UseScrim = true,
                    TransitionTime = 0f,
                    AudioOnShow = AudioConsts.LevelEditorEvents.LevelEditorPopUp,
                    Data = exitPopData,
                });
            }

            // Action 239 opens the publish popup. It does nothing if that popup is already shown.
            // It closes the exit popup first when that popup is open. Without the exit popup, it
            // works only while the countdown is active.
            if (_rewiredPlayer.GetButtonDown(239))
            {
                // don't allow publish shortcut to work if the publish popup is up
                if (Helpers.IsNotNull(Singleton<UIManager>.Instance.GetScreen<LevelEditorPublishPopupViewModel>(ScreenStackType.Popup)))
                    return;

                // exit popup is open
                if (Helpers.IsNotNull(Singleton<UIManager>.Instance.GetScreen<LevelEditorExitPopupViewModel>(ScreenStackType.Popup)))
                {
                    OnExitPopupCancelled();
                    FG.Common.LevelEditorManager.Instance.ShowPublishPopUp();
                }
                else if (levelEditorManager.CountdownTimerActive)
                {
                    FG.Common.LevelEditorManager.Instance.ShowPublishPopUp();
                }
            }
        }

        public override void Teardown(FG.Common.ILevelEditorState nextState)
        {
            FG.Common.LevelEditorManager.Instance.Audio.StopPreparationMusic();
            FG.Common.LevelEditorManager.Instance.Audio.StopGameplayMusic();

            // Uses the same callback that Initialise passed in. Base Teardown runs last, after the
            // music has stopped.
            UninitializeLocalCharacter(PositionFallGuyForStart);

            base.Teardown(nextState);
        }

        public Transform GetRandomSpawnPoint()
        {
            // Returns GetNextPlayerPosition from the first LevelEditorCheckpointZone found under
            // the start platform. This needs _startPlatform to have been set in Initialise.
            return _startPlatform.GetComponentInChildren<LevelEditorCheckpointZone>().GetNextPlayerPosition();
        }

        public Vector3 GetTargetPosition()
        {
            return _finishPlatform.gameObject.transform.position;
        }

        public Guid GetPublishAttemptId()
        {
            //If a current testAttempt doesn't exist start a new one.
            if (_publishAttemptId == Guid.Empty)
            {
                _publishAttemptId = System.Guid.NewGuid();
            }

            //Return the current test attempt
            return _publishAttemptId;
        }

        private void PositionFallGuyForStart()
        {
            var motorFunctionTeleport = _characterController.TeleportMotorFunction as FG.Common.Character.OfflineMotorFunctionTeleport;
            // The teleport runs only when the motor function is an OfflineMotorFunctionTeleport.
            // The desired rotation is set in either case.
            if (Helpers.IsNotNull(motorFunctionTeleport))
            {
                motorFunctionTeleport.RepositionImmediately(_playerStartPosition, _playerStartDirection);
            }

            _characterController.MotorAgent.Character.SetDesiredRotation(_playerStartDirection);
        }

        public void SnapCameraToFallGuy()
        {
            // The character is added as a close camera target before the camera is teleported, so
            // the teleport happens with that target registered.
            FG.Common.LevelEditorManager.Instance.Camera.Director.AddCloseCameraTarget(_characterController.CachedGameObject, true);
            FG.Common.LevelEditorManager.Instance.Camera.TeleportPlayerCamera();
        }
    }
}
