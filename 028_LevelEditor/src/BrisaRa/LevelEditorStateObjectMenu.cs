/*
 * Runs the editor's object library state. Initialise picks Rewired player 0, switches input maps,
 * shows the object carousel in library UI mode, activates the reticle's camera controller and
 * disables the game cameras. EnableState and DisableState show or hide the carousel and switch the
 * controller and game cameras on or off, consuming any pending state-change input so the key that
 * opened or closed the menu does not act again. GetInputHeldForQuickNavigation turns a held axis
 * into single steps and then timed repeats. The back action returns to the previous state.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

namespace BrisaRa
{
    internal class LevelEditorStateObjectMenu : FG.Common.ILevelEditorState
    {
        /// <summary>
        /// Time that the axis has been held outside the dead zone. Once it exceeds the manager's
        /// quick navigation time, quick mode turns on.
        /// </summary>
        float _startQuickNavigationTimer;
        /// <summary>
        /// True once the hold has lasted long enough for repeat stepping.
        /// </summary>
        bool _quickMenuNavigation;
        /// <summary>
        /// Time since the last repeat step in quick mode.
        /// </summary>
        float _quickMoveTimer;

        private Rewired.Player _rewiredPlayer = null;

        /// <summary>
        /// Allows one step per push before quick mode. It resets only when the axis returns to the
        /// dead zone.
        /// </summary>
        private bool _quickNavigationInputReset = true;

        public LevelEditorStateObjectMenu()
        {
        }

        public void Initialise()
        {
            _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

            HashSet<int> mapsIDsToEnable = new HashSet<int>();
            mapsIDsToEnable.Add(19);
            mapsIDsToEnable.Add(18);
            Singleton<RewiredManager>.Instance.SetActiveMaps(mapsIDsToEnable, 0, false);

            Albenia.Framework.LevelEditorPlatformHelpers.ActivateJoystickMapForPlatform();



            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;



            levelEditorManager.UI.ShowObjectCarrousel(true);

            levelEditorManager.UI.SetUIModeToLibrary();
            LevelEditorCameraController _cameraController = levelEditorManager.GetReticleGameObject().GetComponent<LevelEditorCameraController>();
            _cameraController.GameActivate();

            levelEditorManager.GameMode.EnableGameCameras(false);
            levelEditorManager.UI.ShowPlayPrompt(false);
            levelEditorManager.UI.ShowLibraryPrompt(false);
            levelEditorManager.UI.ShowEscapePrompt(false);

            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeLibraryOpen, Vector3.zero);
        }

        public void EnableState()
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            levelEditorManager.UI.ShowObjectCarrousel(true);

            LevelEditorCameraController _cameraController = levelEditorManager.GetReticleGameObject().GetComponent<LevelEditorCameraController>();
            _cameraController.GameActivate();

            levelEditorManager.GameMode.EnableGameCameras(false);

            // The pending state-change input is consumed so the press that entered does not also
            // trigger a change.
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);
        }

        public void DisableState(FG.Common.ILevelEditorState nextState)
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            levelEditorManager.UI.ShowObjectCarrousel(false);

            LevelEditorCameraController _cameraController = levelEditorManager.GetReticleGameObject().GetComponent<LevelEditorCameraController>();
            _cameraController.GameDeactivate();

            levelEditorManager.GameMode.EnableGameCameras(true);


            // The pending state-change input is consumed here as well, on the way out.
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);

        }

        public void ProcessDebugInput()
        {
        }

        /// <summary>
        /// Reads an axis and reports a next or previous step through the out flags. It returns
        /// whether quick mode is on, not whether a step happened. Example with a hold time of 0.5
        /// and a speed of 0.1: pushing to 0.9 gives next on the first frame, then no steps until
        /// 0.5 s have passed, then next each time the repeat timer passes 0.1.
        /// </summary>
        private bool GetInputHeldForQuickNavigation(int inputAction, out bool next, out bool previous)
        {
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;

            float inputAxis = _rewiredPlayer.GetAxis(inputAction);

            float quickNavigationThreshold = 0.7f;
            next = false;
            previous = false;

            // The dead zone covers values strictly between -0.2 and 0.2, and resets all timers and
            // flags.
            if (inputAxis > -0.2f && inputAxis < 0.2f)
            {
                _quickNavigationInputReset = true;
                _startQuickNavigationTimer = 0.0f;
                _quickMenuNavigation = false;
                _quickMoveTimer = 0.0f;
            }
            else
            {
                _startQuickNavigationTimer += Time.deltaTime;

                // A push between 0.2 and 0.7 still counts toward quick mode, even though it is too
                // weak to step.
                if (_startQuickNavigationTimer > levelEditorManager.UIQuickNavigationTime)
                {
                    _quickMenuNavigation = true;
                }
            }

            if (_quickMenuNavigation)
            {
                _quickMoveTimer += Time.deltaTime;

                // Each repeat window resets the timer even if the axis has fallen below the 0.7
                // threshold, so such a window makes no step.
                if (_quickMoveTimer > levelEditorManager.UIQuickNavigationSpeed)
                {
                    if (inputAxis > quickNavigationThreshold)
                    {
                        next = true;
                    }
                    else if (inputAxis < -quickNavigationThreshold)
                    {
                        previous = true;
                    }

                    _quickMoveTimer = 0.0f;
                }
            }
            else if (_quickNavigationInputReset == true)
            {
                if (inputAxis > quickNavigationThreshold)
                {
                    next = true;
                    _quickNavigationInputReset = false;
                }
                else if (inputAxis < -quickNavigationThreshold)
                {
                    previous = true;
                    _quickNavigationInputReset = false;
                }
            }

            return _quickMenuNavigation;
        }

        public void ProcessInput()
        {
        }

        public void Update(float deltaTime)
        {
        }

        public void FixedUpdate(float fixedDeltaTime)
        {
        }

        public void Teardown(FG.Common.ILevelEditorState nextState)
        {
            // Hides the carousel and re-enables the game cameras when the state is torn down.
            FG.Common.LevelEditorManager levelEditorManager = FG.Common.LevelEditorManager.Instance;
            levelEditorManager.UI.ShowObjectCarrousel(false);
            levelEditorManager.GameMode.EnableGameCameras(true);
        }

        public void OnMenuItemSelected()
        {
            // Forwards the selection to the manager with true.
            FG.Common.LevelEditorManager.Instance.OnObjectPlacementMenuItemSelected(true);
        }
        /// <summary>
        /// Counts as an edit-gameplay state, unlike the menus state.
        /// </summary>
        public bool IsEditGameplayState() => true;

        public void ProcessBackClick()
        {
            // Back returns straight to the previous state, with no checks.
            FG.Common.LevelEditorManager.Instance.LoadPreviousLevelEditorState();
        }

    }
}
