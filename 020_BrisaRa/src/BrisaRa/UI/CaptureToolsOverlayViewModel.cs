/*
 * Drives the capture-tools overlay by turning broadcast events into bindable properties whose
 * setters raise change notifications. Awake subscribes to initialisation, profile, camera, menu,
 * free-camera speed and debug events, then announces the new instance. The camera director arrives
 * later through the initialise event, and camera-dependent visibility is recomputed by
 * UpdateControls on Start, on camera changes and on returning to the main menu. Speed and sprint
 * events only reformat text. OnDestroy undoes every subscription made in Awake.
 */
using UnityEngine;
using Events;
using MIVAREX.Utility;
using FGDebug;
using FG.Common;
using BrisaRa.CatapultServices;

namespace BrisaRa.UI
{
    public class CaptureToolsOverlayViewModel : FGBehaviourViewModel
    {
        private ClientGameManager _clientGameManager;
        private FG.Common.CameraDirector _cameraDirector;

        /// <summary>
        /// Keeps the handle returned for the debug toggle, because that one handler is deregistered
        /// by handle rather than by delegate.
        /// </summary>
        private Events.EventSystem.Handle _debugCaptureTools;

        private bool _showCaptureToolsUI;
        public bool ShowCaptureToolsUI
        {
            get => _showCaptureToolsUI;
            // Each setter raises the change notification on every assignment, even when the value
            // is the same.
            set { _showCaptureToolsUI = value; RaisePropertyChanged(nameof(ShowCaptureToolsUI), _showCaptureToolsUI); }
        }

        private bool _showMainMenuControls;
        public bool ShowMainMenuControls
        {
            get => _showMainMenuControls;
            set { _showMainMenuControls = value; RaisePropertyChanged(nameof(ShowMainMenuControls), _showMainMenuControls); }
        }

        private string _speedText;
        public string SpeedText
        {
            get => _speedText;
            set { _speedText = value; RaisePropertyChanged(nameof(SpeedText), _speedText); }
        }

        private string _axisSpeedText;
        public string AxisSpeedText
        {
            get => _axisSpeedText;
            set { _axisSpeedText = value; RaisePropertyChanged(nameof(AxisSpeedText), _axisSpeedText); }
        }

        private string _sprintEnabledText;
        public string SprintEnabledText
        {
            get => _sprintEnabledText;
            set { _sprintEnabledText = value; RaisePropertyChanged(nameof(SprintEnabledText), _sprintEnabledText); }
        }

        private bool _showSpectatorCameraControls;
        public bool ShowSpectatorCameraControls
        {
            get => _showSpectatorCameraControls;
            set { _showSpectatorCameraControls = value; RaisePropertyChanged(nameof(ShowSpectatorCameraControls), _showSpectatorCameraControls); }
        }

        private bool _showFreeCameraControls;
        public bool ShowFreeCameraControls
        {
            get => _showFreeCameraControls;
            set { _showFreeCameraControls = value; RaisePropertyChanged(nameof(ShowFreeCameraControls), _showFreeCameraControls); }
        }

        /// <summary>
        /// This reads false until Initialise has supplied a camera director, so controls computed
        /// before that point hide the free-camera options.
        /// </summary>
        private bool IsUsingFreeCam => _cameraDirector != null ? _cameraDirector.IsUsingFreeSpectatorCam : false;

        private bool IsUsingSpectatorCam => _cameraDirector != null ? _cameraDirector.IsUsingSpectatorShot : false;

        protected override void Awake()
        {
            base.Awake();

            Broadcaster.Instance.Register<InitialiseClientOverlayEvent>(Initialise);
            Broadcaster.Instance.Register<OnPlayerProfileChangedEvent>(OnPlayerProfileChanged);
            Broadcaster.Instance.Register<CameraDirector.CameraChangedEvent>(OnCameraChanged);
            Broadcaster.Instance.Register<OnMainMenuDisplayed>(OnReturnToMainMenu);
            Broadcaster.Instance.Register<FreeSpectatorCameraController.OnBaseSpeedChanged>(OnBaseSpeedChanged);
            Broadcaster.Instance.Register<FreeSpectatorCameraController.OnAxisSpeedChanged>(OnAxisSpeedChanged);
            Broadcaster.Instance.Register<FreeSpectatorCameraController.OnSprintToggled>(OnSprintToggled);
            _debugCaptureTools = Broadcaster.Instance.Register<GlobalDebug.ToggleCaptureToolsUsableEvent>(OnToggleDebug);
            // Passes this instance in the event, so listeners can reach the view model as soon as
            // it exists.
            Broadcaster.Instance.Broadcast(new CaptureToolsOverlayViewModelCreatedEvent(this));
        }

        private void Initialise(InitialiseClientOverlayEvent evt)
        {
            _clientGameManager = evt.ClientGameManager;
            // The camera director is taken from the client game manager in the event, so the event
            // must carry a non-null manager.
            _cameraDirector = _clientGameManager.CameraDirector;
        }

        private void OnPlayerProfileChanged(OnPlayerProfileChangedEvent evt)
        {
            HandleCaptureToolsUI();
        }

        private void HandleCaptureToolsUI()
        {
            // Profile changes set visibility from the manager's rule, while the debug toggle sets
            // it directly, so whichever event arrives last decides what is shown.
            ShowCaptureToolsUI = CaptureToolsManager.Instance.CanUseCaptureTools;
        }

        private void Start()
        {
            // When Start runs before Initialise, both camera properties read false here and only
            // the main-menu flag can be true.
            UpdateControls();
        }

        private void OnCameraChanged(CameraDirector.CameraChangedEvent evt)
        {
            UpdateControls();
        }

        private void OnReturnToMainMenu(OnMainMenuDisplayed evt)
        {
            UpdateControls();
        }

        private void OnBaseSpeedChanged(FreeSpectatorCameraController.OnBaseSpeedChanged evt)
        {
            // Shows the raw number from the event with default ToString formatting.
            SpeedText = evt.SpeedValue.ToString();
        }

        private void OnAxisSpeedChanged(FreeSpectatorCameraController.OnAxisSpeedChanged evt)
        {
            AxisSpeedText = evt.SpeedValue.ToString();
        }

        private void OnSprintToggled(FreeSpectatorCameraController.OnSprintToggled evt)
        {
            // Turns the boolean into fixed English text rather than a localised string.
            SprintEnabledText = evt.SprintEnabled ? "On" : "Off";
        }

        private void UpdateControls()
        {
            // Example: in the main menu with the free camera active, the main-menu controls show
            // and the free-camera controls do not. Spectator controls show only for a spectator
            // shot while the free camera is off, so at most one of the two camera panels is
            // visible.
            ShowMainMenuControls = GlobalGameStateClient.Instance.IsInMainMenu;
            ShowFreeCameraControls = IsUsingFreeCam && !GlobalGameStateClient.Instance.IsInMainMenu;
            ShowSpectatorCameraControls = IsUsingSpectatorCam && !IsUsingFreeCam;
        }

        private void OnToggleDebug(GlobalDebug.ToggleCaptureToolsUsableEvent evt)
        {
            ShowCaptureToolsUI = evt.usable;
        }

        protected override void OnDestroy()
        {
            // Every subscription made in Awake is removed here, and all but the debug toggle are
            // removed by passing the same method again.
            base.OnDestroy();


            Broadcaster.Instance.Deregister<InitialiseClientOverlayEvent>(Initialise);
            Broadcaster.Instance.Deregister<OnPlayerProfileChangedEvent>(OnPlayerProfileChanged);
            Broadcaster.Instance.Deregister<CameraDirector.CameraChangedEvent>(OnCameraChanged);
            Broadcaster.Instance.Deregister<OnMainMenuDisplayed>(OnReturnToMainMenu);
            Broadcaster.Instance.Deregister<FreeSpectatorCameraController.OnBaseSpeedChanged>(OnBaseSpeedChanged);
            Broadcaster.Instance.Deregister<FreeSpectatorCameraController.OnAxisSpeedChanged>(OnAxisSpeedChanged);
            Broadcaster.Instance.Deregister<FreeSpectatorCameraController.OnSprintToggled>(OnSprintToggled);
            Broadcaster.Instance.Deregister(_debugCaptureTools);
        }

        /// <summary>
        /// Carries the view model created in Awake to any listener.
        /// </summary>
        public struct CaptureToolsOverlayViewModelCreatedEvent : IEvent
        {
            public CaptureToolsOverlayViewModel captureToolsOverlayVM;

            public CaptureToolsOverlayViewModelCreatedEvent(CaptureToolsOverlayViewModel captureToolsOverlayVM)
            {
                this.captureToolsOverlayVM = captureToolsOverlayVM;
            }
        }
    }
}
