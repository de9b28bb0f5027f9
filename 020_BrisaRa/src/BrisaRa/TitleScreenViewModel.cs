/*
 * Drives the title screen from the splash animation through login to handing control to the main
 * menu. Unity calls Awake to start the splash-in animation, Start to wire the play button and show
 * the terms-of-service or session-closed popups, and Update each frame to decide whether to leave
 * the splash by input or automatically. Leaving plays the splash-out animation, whose callback
 * requests a loading screen; when that screen finishes fading in, login starts through the
 * services manager. Success either shows an age rating for a while or exits to the main menu, and
 * failure shows an error popup. A private State value gates input and UI, and each change goes
 * through SetState so the start button and loading screen stay in step.
 */
namespace BrisaRa
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Catapult.Network.Gateway;
    using FallGuys;
    using BrisaRa.CatapultServices;
    using BrisaRa.UI;
    using BrisaRa.UI.Core;
    using FG.Common;
    using FG.Common.CMS;
    using FG.Common.Definition;
    using FG.Benchmarking;
    using Rennelor.Tools.Utils;
    using MIVAREX.Utility;
    using Rewired;
    using UniRx;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using static CatapultAnalyticsClient.Boot;
    using Scripts.Util.Attributes;

    /// <summary>
    /// Handles displaying a logo on boot up, and allows the player to "enter" the game 
    /// by pressing a button on the controller.
    /// </summary>
    public class TitleScreenViewModel : ScreenViewModel
    {
        /// <summary>
        /// Order matters: BeginLogin and UpdateStateDependantUI compare with &gt;= State.LoggingIn,
        /// so LoginSucceeded, LoginFailed and AgeRating count as at or past login, and a new value
        /// must be placed with that in mind.
        /// </summary>
        private enum State
        {
            Idle,
            TransitionToBlack,
            LoggingIn,
            LoginSucceeded,
            LoginFailed,
            AgeRating,
        }

        private const string SupportIDLabelLocalisationKey = "support_id_settings";

        private const float LoadTabTimeOut = 3f;

        /// <summary>
        /// Seconds that _counter must exceed before a press may leave the splash; a press 0.2
        /// seconds after OnEnable or ResetState is ignored, one at 0.35 seconds is accepted.
        /// </summary>
        private const float PressCheckDelay = 0.3f;

        [SerializeField]
        private PlatformServices _platformServices;

        [Header("References")]
        [SerializeField]
        private Animator _anim = null;

        [SerializeField]
        private Button _playButton = null;

        [SerializeField]
        private GameObject _supportIDViewModelPrefab = null;

        private GameObject _supportIDViewModelGameObject = null;
        private SupportIDViewModel _supportIDViewModel = null;

        // animation hashes
        private static readonly HashedAnimatorString SplashScreenInAnimator = new HashedAnimatorString("SplashScreenIn");
        private static readonly HashedAnimatorString SplashScreenOutAnimator = new HashedAnimatorString("SplashScreenOut");

        /// <summary>
        /// Static, so other code can read it without a reference; it is reset to true in Awake and
        /// OnEnable and set false once the splash is left or login succeeds.
        /// </summary>
        public static bool IsBeforeLogin = true;

        /// <summary>
        /// Not assigned in this class; here it decides whether a successful login shows the age
        /// rating and is forwarded in LoginSuccessfulEvent.
        /// </summary>
        public static bool CameFromSplashScreen = false;

        protected MainMenuManager _mainMenuManager;

        // state
        private State _state = State.Idle;
        public bool ShowPlayButton = true;
        protected Player _rewiredPlayer;
        private bool _loginAttemptHasFailed;

        private bool _disableStartButton;
        /// <summary>
        /// The setter raises change notifications for both properties because ShowStartButton is
        /// derived from this value.
        /// </summary>
        public bool DisableStartButton
        {
            get => _disableStartButton;
            set
            {
                _disableStartButton = value;
                RaisePropertyChanged("DisableStartButton");
                RaisePropertyChanged("ShowStartButton");
            }
        }
        /// <summary>
        /// The start button shows only while idle and not disabled; SetState raises this property's
        /// notification so bindings refresh when the state moves.
        /// </summary>
        public bool ShowStartButton => !DisableStartButton && _state == State.Idle;

        /// <summary>
        /// Seconds since the last OnEnable or ResetState, advanced in Update and compared against
        /// PressCheckDelay.
        /// </summary>
        private float _counter = 0;

        private Coroutine _ageRatingCoroutine;

        public GameObject backing;
        public GameObject splashScreenContainer;
        public GameObject ageRatingContainer;

        /// <summary>
        /// Region codes checked with HasLockedRegion after login; a match, together with
        /// CameFromSplashScreen, routes through the age rating display.
        /// </summary>
        private readonly string[] _ageRatingRegion = { "KR" };

        private bool _areTabsContentLoaded;

        public override void SetData(object data)
        {
            // The as-cast gives null for any other data type; ExitSplashScreen calls into
            // _mainMenuManager, so it must have been set to a MainMenuManager by then.
            _mainMenuManager = data as MainMenuManager;
        }

        protected override void Awake()
        {
            base.Awake();
            // The support ID view is created as a child of this screen, and OnDestroy destroys
            // that instance explicitly.
            if (_supportIDViewModelPrefab != null)
            {
                _supportIDViewModelGameObject = Instantiate(_supportIDViewModelPrefab, this.transform);
                _supportIDViewModel = _supportIDViewModelGameObject.GetComponent<SupportIDViewModel>();
            }
            else
            {
                Debug.LogError("[TitleScreenViewModel] Missing prefab supportIDViewModelPrefab");
            }

            IsBeforeLogin = true;
            // Called before Start, so the splash-in plays at once; it also hides any loading
            // screen and stops a pending age rating coroutine.
            TitleScreenInTransition(); // starts animation right away
            // A static guard makes the saved branch override apply at most once per run, not once
            // per title screen instance.
            ReadContentBranchOverrideFromPrefs();
        }

        private void Start()
        {
            _playButton.onClick.AddListener(HandlePlayButtonDown);
            _playButton.gameObject.SetActive(ShowPlayButton);
            // Player 0's input serves both the splash button check and the content branch override
            // chord.
            _rewiredPlayer = ReInput.players.GetPlayer(0);

            if (PlatformServices.Current != null)
            {
                // The session-closed popup is shown only when no terms popup appeared and the
                // splash is not skipped, so the two popups do not stack.
                var didShowTermsOfServicePopup = TryShowTermsOfServicePopup();

                if (!didShowTermsOfServicePopup && !PlatformServices.Current.SkipSplash)
                {
                    TryShowSessionClosedPopup();
                }
            }
        }

        /// <summary>
        /// A bit of a hacky way to deal with re-joining games straight in to the battleground, but deals with
        /// re-fetching the avatar in correct spot, and prevents user input being queued during the quick bootup
        /// hitting the main-menu and popping up the input labels tutorial
        /// history: FG-22179
        /// </summary>
        private void OnEnable()
        {
            // Re-enabling returns to Idle and restarts the press delay, so the screen accepts no
            // start press in its first PressCheckDelay seconds each time it is shown.
            IsBeforeLogin = true;
            SetState(State.Idle);
            _counter = 0.0f;
            RewiredManager.Instance.InitJoystickLayout(); //Joystick layout needs to be reloaded when enteringthe main menu FGBL-791
        }

        private bool TryShowTermsOfServicePopup()
        {
            // The terms entry to check depends on the platform service provider and the platform.
            TermsOfService.LoadCurrentCMSId(ClientBuildDetails.PlatformServiceProvider, ClientBuildDetails.Platform);

            if (!TermsOfService.Accepted)
            {
                // Automated clients accept the terms on the spot, passing int.MaxValue as the
                // second argument, and still report true, which skips the session-closed popup in
                // Start.
                if (GlobalGameStateClient.Instance.IsAutomatedClient)
                {
                    TermsOfService.SetAccepted(true, int.MaxValue);
                    return true;
                }

                Singleton<UIManager>.Instance.ShowScreen<TermsOfServicePopupViewModel>(new ScreenMetaData
                {
                    ScreenStack = ScreenStackType.Popup,
                    RewiredMap = RewiredConsts.Category.Menu,
                    UseScrim = true,
                });

                // Returning true also suppresses the session-closed popup; Update stays blocked
                // until the terms are accepted.
                return true;
            }

            return false;
        }

        private void TryShowSessionClosedPopup()
        {
            if (CatapultServicesManager.Instance != null && CatapultServicesManager.Instance.SessionClosedInfo.HasValue)
            {
                CatapultServicesManager.Instance.ShowSessionClosedPopup();
            }
        }

        public void ResetState()
        {
            SetState(State.Idle);
            _counter = 0.0f;
        }

        public bool IsLoginAttemptActive()
        {
            // TransitionToBlack counts as an active attempt because the splash-out animation leads
            // straight into login.
            return _state == State.TransitionToBlack || _state == State.LoggingIn;
        }

        protected override void Update()
        {
            base.Update();
            // The counter advances even while the terms check below returns early, so the press
            // delay may already have passed once that popup closes.
            _counter += Time.deltaTime;

            // Nothing else runs until the terms popup is closed and the terms are accepted, which
            // blocks both leaving the splash and the override popup.
            if (TermsOfService.PopupIsVisible || !TermsOfService.Accepted)
            {
                return;
            }

            if (_state == State.Idle)
            {
                // The override popup opens only while idle and when no override popup is tracked
                // already.
                if (_cmsContentOverrideScreen == null && ContentBranchOverrideButtonDown())
                {
                    ShowContentBranchOverridePopup();
                }
            }

            // While an override popup is tracked, the splash cannot be left by input or
            // automatically.
            if (_cmsContentOverrideScreen != null)
            {
                return;
            }

            if (ShouldLeaveSplashScreen())
            {
                LeaveSplashScreen();
            }
        }

        #region Content Branch Override feature

        public const string ContentBranchOverridePrefsKey = "ContentBranchOverride";

        private ScreenViewModel _cmsContentOverrideScreen;

        private bool IsCMSReady => CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Ready;

        private static bool HasReadContentBranchOverrideFromPrefs = false;

        private static void ReadContentBranchOverrideFromPrefs()
        {
            if (HasReadContentBranchOverrideFromPrefs)
            {
                return;
            }

            // A null default means a missing key yields null, which the whitespace check skips
            // just like an empty value.
            var branch = PlayerPrefsWrapper.GetString(ContentBranchOverridePrefsKey, null);

            if (!string.IsNullOrWhiteSpace(branch))
            {
                // A saved branch goes through the same setter that the override popup uses.
                CatapultServicesManager.Instance.SetContentBranchOverrideAndDisconnectFromGateway(branch);
            }

            // Set even when nothing was saved, so prefs are read at most once per run.
            HasReadContentBranchOverrideFromPrefs = true;
        }

        private bool ContentBranchOverrideButtonDown()
        {
            bool zeroKeyDown = Input.GetKeyDown(KeyCode.Alpha0);
            // Either the 0 key alone, or both named menu buttons at once; GetButton reads the held
            // state, so the chord works whichever button is pressed first.
            return zeroKeyDown || (_rewiredPlayer.GetButton(RewiredConsts.Action.Menu_Button_Left_Single_ContentBranchOverrideSquareSquare)
                && _rewiredPlayer.GetButton(RewiredConsts.Action.Menu_Button_Bottom_ContentBranchOverrideCrossX));
        }

        public void TryShowContentBranchOverridePopup()
        {
            // This public entry repeats the idle and no-popup checks that Update makes before it
            // opens the popup.
            if (_state != State.Idle)
            {
                Debug.LogWarning("[TitleScreenViewModel] Failed to show the content branch override popup: state is not idle.");
                return;
            }

            if (_cmsContentOverrideScreen != null)
            {
                Debug.LogWarning("[TitleScreenViewModel] Failed to show the content branch override popup: it already exists.");
                return;
            }

            ShowContentBranchOverridePopup();
        }

        private void ShowContentBranchOverridePopup()
        {
            // The input field starts with the current override, so the user can edit or confirm
            // it.
            var data = new ModalMessageWithInputFieldData
            {
                Title = "Content Branch Override",
                LocaliseTitle = UIModalMessage.LocaliseOption.NotLocalised,
                Message = "Please insert the name of a content branch and press confirm",
                LocaliseMessage = UIModalMessage.LocaliseOption.NotLocalised,
                InputText = CatapultServicesManager.Instance.ContentBranchOverride,
                OkTextOverrideId = "submit",
                CancelTextOverrideId = "cancel",
                OnInputFieldModalClosed = OnContentBranchOverrideScreenClosed,
            };

            // The popup is tracked only if Show reports success, so a failed show leaves the
            // splash free to proceed.
            if (PopupManager.Instance.Show(PopupInteractionType.Query, data))
            {
                _cmsContentOverrideScreen = PopupManager.Instance.ActivePopup;
            }
        }

        private void OnContentBranchOverrideScreenClosed(bool wasOk, string input)
        {
            // Cancelling leaves the current override as it is and skips the save prompt.
            if (!wasOk)
            {
                return;
            }

            // The override takes effect for this session at once; the follow-up popup only decides
            // whether it is saved.
            CatapultServicesManager.Instance.SetContentBranchOverrideAndDisconnectFromGateway(input);
            ShowSaveContentBranchOverridePopup(input);
        }

        private void ShowSaveContentBranchOverridePopup(string branch)
        {
            // The branch is captured in the OnClosed lambda, so the save handler still receives it
            // after this method returns.
            var data = new ModalMessageData
            {
                Title = "Content Branch Override",
                LocaliseTitle = UIModalMessage.LocaliseOption.NotLocalised,
                Message = "Do you want to save this override for future sessions?",
                LocaliseMessage = UIModalMessage.LocaliseOption.NotLocalised,
                ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                OkTextOverrideId = "yes",
                CancelTextOverrideId = "no",
                OnClosed = (bool wasOk) => OnSaveContentBranchOverrideScreenClosed(wasOk, branch)
            };

            // On success the tracked popup reference is replaced by this save prompt.
            if (PopupManager.Instance.Show(PopupInteractionType.Info, data))
            {
                _cmsContentOverrideScreen = PopupManager.Instance.ActivePopup;
            }
        }

        private void OnSaveContentBranchOverrideScreenClosed(bool wasOk, string branch)
        {
            // Answering no writes null, which ReadContentBranchOverrideFromPrefs treats as no
            // override on the next launch.
            PlayerPrefsWrapper.SetString(ContentBranchOverridePrefsKey, wasOk ? branch : null);
        }

        #endregion

        private bool ShouldLeaveSplashScreen()
        {
            // Input is checked first, so the start event is tracked only for exits the user
            // triggers, not for automatic ones.
            if (SplashScreenButtonDown() && CanLeaveSplashScreenOnUserInput())
            {
                BootStartTappedEvent.TrackEvent();
                return true;
            }

            // Automatic leaving also needs Idle, so it fires once and stops after the state moves
            // to TransitionToBlack.
            return CanLeaveSplashScreenAutomatically() && _state == State.Idle;
        }

        private void OnShowSupportIdButtonPressed()
        {
            if(_supportIDViewModel != null)
            {
                _supportIDViewModel.gameObject.SetActive(true);
                _supportIDViewModel.ToggleSupportID(true);
            }
        }

        private bool CanLeaveSplashScreenOnUserInput()
        {
            // All four must hold: the press delay has passed, the screen is idle, the start button
            // is shown and no popup is open.
            return _counter > PressCheckDelay && _state == State.Idle && ShowStartButton && !UIHelper.HasAnyActivePopups();
        }

        private bool CanLeaveSplashScreenAutomatically()
        {
            // After a failed login the splash is not skipped automatically again, so a retry needs
            // a user press.
            if (_loginAttemptHasFailed)
            {
                return false;
            }
            // && binds tighter than ||, so this reads as a launch with an invite, or platform
            // services present with SkipSplash set.
            return PartyStateManager.Instance.WasLaunchedWithInvite() || PlatformServices.Current != null && PlatformServices.Current.SkipSplash;
        }
        
        /// <summary>
        /// FullScreenCanvasJustDisplayingText links to here, as they can't pass a parameter.
        /// </summary>
        public void OnFullScreenButtonClicked()
        {
            // Uses the same gate as a controller press, so a click within the press delay or over
            // a popup does nothing.
            if (CanLeaveSplashScreenOnUserInput())
            {
                BootStartTappedEvent.TrackEvent();
                LeaveSplashScreen();
            }
        }

        private void HandlePlayButtonDown()
        {
            if (CanLeaveSplashScreenOnUserInput())
            {
                BootStartTappedEvent.TrackEvent();
                LeaveSplashScreen();
            }
        }

        private void LeaveSplashScreen()
        {
            // Cleared before the transition, so readers see that the splash was left even before
            // login completes.
            IsBeforeLogin = false;
            ProceedToTransition();
        }

        public void ProceedToTransition()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.SplashScreenAccept, Vector3.zero);
            // When the splash-out animation finishes, its callback requests the loading screen,
            // and login starts only after that fade completes.
            _anim.PlayAnimationWithCallback(SplashScreenOutAnimator, HandleSplashScreenOutAnimationFinished, this);
            // TransitionToBlack hides the start button and stops Update from triggering a second
            // exit.
            SetState(State.TransitionToBlack);
        }

        public void TitleScreenInTransition()
        {
            Events.Broadcaster.Instance.Broadcast(new HideLoadingScreenEvent());
            // Stopping the age rating coroutine keeps it from calling ExitSplashScreen after the
            // title screen has been shown again.
            if(_ageRatingCoroutine != null)
            {
                StopCoroutine(_ageRatingCoroutine);
                _ageRatingCoroutine = null;
            }
            ageRatingContainer.SetActive(false);
            _anim.Play(SplashScreenInAnimator);
            backing.SetActive(true);
        }

        private bool SplashScreenButtonDown()
        {
            var buttonPressed = false;
            // Any controller button counts, not one specific action.
            buttonPressed = _rewiredPlayer.GetControllerButtonDown();

            return buttonPressed;
        }

        private void OnFadeInComplete()
        {
            // The login phase timing starts here and is ended in OnLoginSucceeded.
            RuntimeProfiler.StartRecording();
            RuntimeProfiler.Begin<FG.Benchmarking.MainMenuLoad.Login>();
            BeginLogin(false);
        }

        public void BeginLogin(bool skipTransition = false)
        {
            splashScreenContainer.SetActive(false);
            backing.SetActive(false);
            // With skipTransition the loading screen is shown directly, because the splash-out
            // animation that normally requests it is not played.
            if(skipTransition)
            {
                var loadingScreen = new ShowLoadingScreenEvent(true, null, false, false, false, true, null);
                Events.Broadcaster.Instance.Broadcast(loadingScreen);
            }

            // The panels above are hidden either way, but a login that is in progress or has
            // succeeded is not started again; Idle, TransitionToBlack and LoginFailed go on to
            // start one.
            if(_state >= State.LoggingIn && _state != State.LoginFailed)
                return;
            
            SetState(State.LoggingIn);
            StartCoroutine(BeginLoginRoutine());
        }

        private void HandleSplashScreenOutAnimationFinished()
        {
            // gets passed to when the Title Screen has faded out, to clean up title screen
            var loadingScreen = new ShowLoadingScreenEvent(false, null, false, false, true, true, OnFadeInComplete);
            // OnFadeInComplete is the completion callback, so login begins only once the loading
            // screen has faded in.
            Events.Broadcaster.Instance.Broadcast(loadingScreen);
        }

        private IEnumerator BeginLoginRoutine()
        {
            Debug.Log("[CATAPULT] Attempting login");

            // The manager's routine reports the outcome through the two callbacks rather than a
            // return value.
            yield return CatapultServicesManager.Instance.BeginLoginRoutine(OnLoginSucceeded, OnLoginFailed);
        }

        private void OnLoginSucceeded()
        {
            RuntimeProfiler.End<FG.Benchmarking.MainMenuLoad.Login>();
            IsBeforeLogin = false;
            SetState(State.LoginSucceeded);
            Debug.Log("[CATAPULT] Login Succeeded");
            // The region must be set before HasLockedRegion is checked below.
            RegionLockingManager.Instance.SetRegion();
            if (RegionLockingManager.Instance.HasLockedRegion(_ageRatingRegion) && CameFromSplashScreen)
            {
                // The handle is kept so TitleScreenInTransition can stop the coroutine before it
                // exits the splash.
                _ageRatingCoroutine = StartCoroutine(ShowAgeRating());
            }
            else
            {
                PlayerProfile localProfile = GlobalGameStateClient.Instance.PlayerProfile;
                // Missing graphics settings only log a warning; the exit to the main menu still
                // happens.
                if (localProfile.GraphicsSettings != null)
                {
                    localProfile.GraphicsSettings.InitializeAutoHangSettingBasedOnAccountCreationDate();
                }
                else
                {
                    GDbg.DebugLogWarning("[TitleScreenViewModel][OnLoginSucceeded] GraphicsSettings are NULL. Cannot initialize AutoHang setting.");
                }
                ExitSplashScreen();
            }
        }
        IEnumerator ShowAgeRating()
        {
            // The loading screen is hidden so the age rating container stays visible for the set
            // duration before the main menu takes over.
            var evt = new HideLoadingScreenEvent(false, null);
            Events.Broadcaster.Instance.Broadcast(evt);

            SetState(State.AgeRating);
            ageRatingContainer.SetActive(true);
            // The display duration comes from the CMS global settings.
            yield return CoroutineUtils.WaitForSeconds.Get(CMSGlobalSettings.AgeRatingDisplayDuration);
            ExitSplashScreen();
        }

        private void ExitSplashScreen()
        {
            // hides Title Screen
            BootCompleteEvent.TrackEvent();
            if (GlobalGameStateClient.Instance.BootTimeLogger != null)
            {
                GlobalGameStateClient.Instance.BootTimeLogger.BootComplete();
            }

            var isMainScreenLoaded = true;
            if (isMainScreenLoaded)
            {
                // The main menu is told the splash is done before the loading screen is hidden.
                _mainMenuManager.OnSplashScreenComplete();

                var evt = new HideLoadingScreenEvent(false, null);
                Events.Broadcaster.Instance.Broadcast(evt);
            }

            // The screen hides itself before the post-login events and popups below are raised.
            ClearViewModel();

            if (CatapultGatewayConnection.Instance.AccountCreatedThisSession)
            {
                // An account created this session turns off the crown rank first-time flow.
                CrownRankManager.Instance.SetShouldShowFtue(false);
            }
            string accountId;
            if (CatapultGatewayConnection.Instance.TryGetAccountId(out accountId))
            {
                // The login event is broadcast only when an account id can be read.
                Events.Broadcaster.Instance.Broadcast(new LoginSuccessfulEvent(accountId, CameFromSplashScreen));
            }

            CheckToShowLinkedProgressPopup();
        }

        private const string PrefsIdShownLegacyProgressPopup = "{0}_PrefsIdHasLegacyProgressPopup";
        private const string AdditionalPropertyEosAccountIdKey = "EosAccountId";
        private const string AdditionalPropertyHasMultipleCatapultAccountsKey = "HasMultipleCatapultAccounts";

        /// <summary>
        /// Check to see if player is legacy and has linked accounts.
        /// </summary>
        private void CheckToShowLinkedProgressPopup()
        {
            var uniquePlayerAccountId = "unknown";
            // The account id is hashed to build a per-account prefs key; without a usable id, all
            // such players share the key built from "unknown".
            if (CatapultGatewayConnection.Instance.TryGetAdditionalProperty(AdditionalPropertyEosAccountIdKey, out var EosAccountId) && !string.IsNullOrWhiteSpace(EosAccountId))
            {
                uniquePlayerAccountId = EosAccountId.GetHashCode().ToString();
            }
            // For example, an id hashing to 12345 gives the key
            // 12345_PrefsIdHasLegacyProgressPopup.
            var popupShownPrefs = string.Format(PrefsIdShownLegacyProgressPopup, uniquePlayerAccountId);

            // Once the popup was shown for that key, it is not shown again on this device.
            if (PlayerPrefsUtils.GetBool(popupShownPrefs))
            {
                return;
            }

            // The property arrives as a string, so only a value that parses as true shows the
            // popup; a missing or unparseable value sets no flag, and the check runs again at the
            // next login.
            if (CatapultGatewayConnection.Instance.TryGetAdditionalProperty(AdditionalPropertyHasMultipleCatapultAccountsKey, out var hasMultipleCatapultAccounts) &&
                bool.TryParse(hasMultipleCatapultAccounts, out var HasMultipleCatapultAccounts) &&
                HasMultipleCatapultAccounts)
            {
                // show the popup
                Singleton<PopupManager>.Instance.Show(PopupInteractionType.Info, new ModalMessageData
                {
                    Title = "linked_progress_popup_title",
                    Message = "linked_progress_popup_message",
                    ModalType = UIModalMessage.ModalType.MT_OK,
                    Priority = PopupMessagePriority.Default
                });
                // Prefs are saved at once, so the flag survives the game being closed right after.
                PlayerPrefsUtils.SetBool(popupShownPrefs, true);
                PlayerPrefsWrapper.Save();
            }
        }

        public void ClearViewModel()
        {
            HideScreen();
        }

        private const string _RealIDValidationFailedTitle = "real_id_validation_failed_title";
        private const string _RealIDValidationFailedMessage = "real_id_validation_failed_message";
        private const string _EpicRealIDURL = "https://www.epicgames.com/realid/identity";

        private void OnLoginFailed(Exception error, ErrorPopupInfo errorInfo, string popupTitle, string popupMessage,
            bool disableMessageLocalisation = false, UIModalMessage.ModalType popupType = UIModalMessage.ModalType.MT_OK,
            bool disablePopup = false, bool disableTracking = false, float acceptDelayInSecs = 0f)
        {
            // Only single-button or blocking popups are expected, since each close path here leads
            // to a reload or a quit and none to a cancel.
            GDbg.assert(popupType != UIModalMessage.ModalType.MT_OK_CANCEL, "Unable to support cancelling the login popup");
            // This stops the automatic splash skip on later frames.
            _loginAttemptHasFailed = true;
            SetState(State.LoginFailed);
            // The splash panel is shown again behind the error popup, undoing the hide in
            // BeginLogin.
            splashScreenContainer.SetActive(true);
            Debug.Log("[CATAPULT] Login Failed " + error.Message);

            IObservable<Unit> acceptWaitObs = null;
            // A positive delay creates an observable that is passed to the popup as its accept
            // wait; zero or less passes null.
            if (acceptDelayInSecs > 0f)
            {
                acceptWaitObs = ModalMessageBaseData.CreateTimerObservable(acceptDelayInSecs);
            }

            // By default, closing the popup reloads the game.
            Action<bool> onModalClosedCallback = _ => Events.Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
            if (popupType == UIModalMessage.ModalType.MT_BLOCKING)
            {
                // A blocking popup quits instead where quitting is possible, and drops the accept
                // delay; otherwise it keeps the reload callback.
                if (ApplicationUtils.CanQuitGame)
                {
                    onModalClosedCallback = _ => ApplicationUtils.Quit();
                    acceptWaitObs = null;
                }
            }

            // For the missing real ID result, closing the first popup reloads, opens the identity
            // page through Process.Start and shows a second popup whose close button also reloads.
            if (error is EOSException eosException
                && eosException.EOSResult == Epic.OnlineServices.Result.AuthNoRealId)
            {
                onModalClosedCallback = _ =>
                {
                    Events.Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
                    System.Diagnostics.Process.Start(_EpicRealIDURL);
                    Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, new ModalMessageData
                    {
                        Title = popupTitle,
                        Message = popupMessage,
                        LocaliseMessage = disableMessageLocalisation ? UIModalMessage.LocaliseOption.NotLocalised : UIModalMessage.LocaliseOption.Localised,
                        ModalType = UIModalMessage.ModalType.MT_OK,
                        Priority = PopupMessagePriority.ReturnToSplash,
                        AcceptWaitObservable = acceptWaitObs,
                        OkTextOverrideId = "real_id_finished_identity_authentication_button",
                        ErrorInfo = errorInfo,
                        OnCloseButtonPressed = __ => Events.Broadcaster.Instance.Broadcast(new ReloadGameEvent(false))
                    });
                };
            }

            // With disablePopup set, no popup is shown, so the close callbacks built above are
            // unused and only state and tracking change.
            if(!disablePopup)
            {
                Singleton<PopupManager>.Instance.Show(PopupInteractionType.Error, new ModalMessageData
                {
                    Title = popupTitle,
                    Message = popupMessage,
                    LocaliseMessage = disableMessageLocalisation ? UIModalMessage.LocaliseOption.NotLocalised : UIModalMessage.LocaliseOption.Localised,
                    ModalType = popupType,
                    Priority = popupType == UIModalMessage.ModalType.MT_BLOCKING ? PopupMessagePriority.UnclosableBlocker : PopupMessagePriority.ReturnToSplash,
                    AcceptWaitObservable = acceptWaitObs,
                    ErrorInfo = errorInfo,
                    OnCloseButtonPressed = onModalClosedCallback,
                });
            }

            // Failure tracking does not depend on whether the popup was shown.
            if(!disableTracking)
            {
                BootFailedEvent.TrackEvent();
            }
        }

        private void SetState(State state)
        {
            // Each state change refreshes the dependent UI, so assigning _state directly would
            // leave the start button and loading screen out of date.
            _state = state;
            UpdateStateDependantUI();
        }

        private void UpdateStateDependantUI()
        {
            RaisePropertyChanged("ShowStartButton");
            if (_state >= State.LoggingIn)
            {
                // For example, LoginFailed passes true for both flags and LoggingIn passes false,
                // while Idle and TransitionToBlack broadcast nothing.
                var isFailed = _state == State.LoginFailed;
                var evt = new ModifyLoadingScreenEvent(null, isFailed, isFailed, true);
                Events.Broadcaster.Instance.Broadcast(evt);
            }
        }

        protected override void OnDestroy()
        {
            _supportIDViewModel = null;
            // The support ID instance made in Awake is destroyed together with this screen.
            Destroy(_supportIDViewModelGameObject);

            base.OnDestroy();
        }
    }
}
