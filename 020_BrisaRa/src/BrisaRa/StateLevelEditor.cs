/*
 * A client game state for the level editor. Initialise turns on level-editor mode and clears
 * rulebook values. Unless the active scene is already the standalone front end, it also broadcasts
 * a build-scene load, listens for request-state changes, registers exit and navigation-setup
 * handlers, and disables LodManager. After navigation setup, party events lead to an invite popup.
 * That popup is held back while requests are running and is shown once they finish. Accepting the
 * popup saves the level and exits on success. The exit event cleans up and replaces this state,
 * and Teardown restores the flags, LOD and handlers before broadcasting a level-unloaded event.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LODs;
using static FG.Common.PartyService;
using FG.Common.UGCNetworking;
using BrisaRa;
using BrisaRa.UI;
using MIVAREX.Utility;
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
    public class LevelEditorExitEvent : Events.IEvent { }

    public class LevelEditorBuildNavigationSetupComplete : Events.IEvent { }

    public class LevelEditorLoadBuildScene : Events.IEvent { }

    class StateLevelEditor : ClientGameState
    {

        AsyncOperationHandle<SceneInstance> _asyncLoading;
        /// <summary>
        /// This handle is nullable because it stays null when Initialise skips registration on
        /// re-entry. Teardown passes it by ref to Deregister.
        /// </summary>
        Events.EventSystem.Handle? _exitEventHandle = null;
        Events.EventSystem.Handle _onSaveHandle;
        Events.EventSystem.Handle _buildNavigationSetupCompleteHandle;

        /// <summary>
        /// This property mirrors the latest value from OnRequestStateChanged. IsPartyPopupWaiting
        /// records a popup that was held back while requests were running.
        /// </summary>
        private bool IsUGCNRequestRunning { get; set; }
        private bool IsPartyPopupWaiting { get; set; }
        private bool _initState = false;
        /// <summary>
        /// These text ids are passed into the party popup's title, message and OK button override.
        /// </summary>
        private readonly string _partyPopupTitleText = "wle_party_mode_invited_to_party";
        private readonly string _partyPopupMessageText = "wle_party_mode_join_party";
        private readonly string _partyPopupSaveAndQuitText = "wle_party_mode_save_quit";

        public StateLevelEditor(GameStateMachine gsm, ClientGameStateData gameStateData, global::LevelEditorEnterEvent evt) : base(gsm, gameStateData)
        {

        }

        public override void Initialise()
        {
            Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = true;

            // Rulebook values are cleared only when an options instance already exists.
            if (Singleton<LevelEditorOptionsSingleton>.HasInstance)
            {
                Singleton<LevelEditorOptionsSingleton>.Instance.ClearGameModeRulebookValues();
            }

            // When the editor front end is already active, nothing below is registered, so this
            // instance gets no exit, party or request-state handling.
            if (SceneManager.GetActiveScene().name != "FallGuy_Editor_StandaloneFrontEnd") //It is dirty to capture the level editor itself but we we need to allow re-entry for editing existing levels.
            {
                GDbg.DebugLog("[StateLevelEditor] Loading scene LevelEditor");

                Events.Broadcaster.Instance.Broadcast(new LevelEditorLoadBuildScene());
                // This subscription is removed in HandleExitLevelEditorEvent, not in Teardown.
                Singleton<UGCNRequestManager>.Instance.ActiveRequestsStateChanged += OnRequestStateChanged;

                _exitEventHandle = Events.Broadcaster.Instance.Register<LevelEditorExitEvent>(HandleExitLevelEditorEvent);
                _buildNavigationSetupCompleteHandle = Events.Broadcaster.Instance.Register<LevelEditorBuildNavigationSetupComplete>(HandleBuildNavigationSetupComplete);

                // LodManager is disabled while editing, and Teardown re-enables it
                // unconditionally.
                LodManager.Instance.enabled = false;
            }
        }

        private void HandleBuildNavigationSetupComplete(LevelEditorBuildNavigationSetupComplete evt)
        {
            // Party hooks are attached only after navigation setup completes, so the invite popup
            // cannot appear before then.
            PartyStateManager.Instance.OnPartyCreated += HandlePartyCreated;
            PartyStateManager.Instance.OnPartyJoined += HandlePartyJoined;

            // A party that already has other members gets the popup straight away instead of
            // waiting for a party event.
            if (PartyStateManager.Instance.IsInPartyWithOthers())
                TryShowPartyPopup();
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

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        public override void Teardown()
        {
            Events.Broadcaster.Instance.Deregister(ref _exitEventHandle);

            // The party and broadcaster instances are null-checked before unsubscribing, while
            // LodManager and FraggleCommonManager are used directly.
            if (PartyStateManager.Instance != null)
            {
                PartyStateManager.Instance.OnPartyCreated -= HandlePartyCreated;
                PartyStateManager.Instance.OnPartyJoined -= HandlePartyJoined;
            }

            if (Events.Broadcaster.Instance != null)
            {
                Events.Broadcaster.Instance.Deregister(_buildNavigationSetupCompleteHandle);
            }
            
            LodManager.Instance.enabled = true;
            Singleton<FraggleCommonManager>.Instance.IsInLevelEditor = false;

            // The unload broadcast comes last, after the level-editor flag and LOD state have been
            // restored.
            Events.Broadcaster.Instance.Broadcast(new global::LevelLoadEvents.GameLevelUnloadedEvent(inWasLevelEditor: true));
        }

        private void HandlePartyCreated(CreatePartySource source)
        {
            // A created party triggers the popup without the IsInPartyWithOthers check that
            // HandlePartyJoined applies.
            TryShowPartyPopup();
        }

        private void HandlePartyJoined()
        {
            if(PartyStateManager.Instance != null && PartyStateManager.Instance.IsInPartyWithOthers())
            {
                TryShowPartyPopup();
            }
        }

        /// <summary>
        /// Any state other than NoRequestsActive counts as a request in progress. When
        /// the state returns to that value, a popup that was held back is shown.
        /// </summary>
        private void OnRequestStateChanged(UGCNRequestManager.EActiveRequestsState evt)
        {
            // Trace: a request starts, so running becomes true, and a popup attempt then only sets
            // the waiting flag. NoRequestsActive sets running to false, and because waiting is
            // true, the popup is shown.
            if(evt != UGCNRequestManager.EActiveRequestsState.NoRequestsActive)
            {
                IsUGCNRequestRunning = true;
            }
            else
            {
                IsUGCNRequestRunning = false;

                if (IsPartyPopupWaiting)
                    TryShowPartyPopup();
            }
        }

        private void TryShowPartyPopup()
        {
            // The popup is shown only when no request is running. Otherwise it is marked as
            // waiting for OnRequestStateChanged to show it later.
            if (!IsUGCNRequestRunning)
            {
                ShowPartyPopup();
                IsPartyPopupWaiting = false;
            }
            else
            {
                IsPartyPopupWaiting = true;
            }
        }

        private void ShowPartyPopup()
        {
            // The OK button is labelled with the save-and-quit text and runs TryToSaveLevel.
            ShowPartyPopup(_partyPopupSaveAndQuitText, TryToSaveLevel);
        }

        private void ShowPartyPopup(string okButtonText, Action okAction)
        {
            PopupManager.Instance.Show(PopupInteractionType.Query, new ModalMessageImageData
            {
                Priority = PopupMessagePriority.ReturnToMainMenu,
                ImageType = ModalMessageImagePopupViewModel.ImageType.LevelEditorFallGuy,
                Title = _partyPopupTitleText,
                Message = _partyPopupMessageText,
                ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                OkButtonType = UIModalMessage.OKButtonType.Default,
                OkTextOverrideId = okButtonText,
                OnCloseButtonPressed = (bool wasOk) => {
                    // OK runs the given action. Cancel hides the party menu and leaves the party
                    // with AbortEditor, and this state is not replaced.
                    if (wasOk)
                    {
                        okAction();
                    }
                    else
                    {                       
                        PartyStateManager.Instance.HidePartyMenu();
                        PartyStateManager.Instance.LeaveParty(LeaveReason.AbortEditor);
                    }
                },                
            });
        }

        private void TryToSaveLevel()
        {
            // The result handler is registered before the save is raised, so a result that arrives
            // during RaiseEvent is not missed.
            _onSaveHandle = Events.Broadcaster.Instance.Register<LevelEditorLevelSavedEvent>(OnLevelSavedResult);
            Events.Broadcaster.Instance.RaiseEvent(new LevelEditorSaveLevelEvent(SaveLevelOrigin.ManualSave));
        }

        private void OnLevelSavedResult(LevelEditorLevelSavedEvent evt)
        {
            // The handler is removed on the first result, so each save attempt handles exactly one
            // result, and a retry registers it again.
            Events.Broadcaster.Instance.Deregister(_onSaveHandle);

            // A successful save raises the exit event. A failure whose origin is ManualSave offers
            // a retry. Any other failure is ignored here.
            if (evt.Results == LevelEditorSavedEvent.Result.No_Error)
            {
                Events.Broadcaster.Instance.RaiseEvent(new UGCExitLevelEditorEvent());
            }
            else if (evt.origin == SaveLevelOrigin.ManualSave)
            {
                PopupManager.Instance.Show(PopupInteractionType.Query, new ModalMessageImageData
                {
                    ImageType = ModalMessageImagePopupViewModel.ImageType.LevelEditorFallGuy,
                    Title = "wle_save_failed",
                    Message = "wle_save_failed_message",
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OkButtonType = UIModalMessage.OKButtonType.Default,
                    OkTextOverrideId = "wle_retry_save",
                    OnCloseButtonPressed = (bool wasOk) => {
                        if (wasOk)
                        {
                            TryToSaveLevel();
                        }
                        else
                        {
                            // Cancelling after a failed save leaves the party but, unlike the
                            // invite popup, does not hide the party menu.
                            PartyStateManager.Instance.LeaveParty(LeaveReason.AbortEditor);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Handle the exit event by putting the client back to the start.  
        /// </summary>
        /// <param name="evt">LevelEditorExitEvent</param>
        void HandleExitLevelEditorEvent(LevelEditorExitEvent evt)
        {
            // Cleanup runs before the state replacement: the HTTP client is cleared, the
            // request-state subscription is removed, and the scene cleanup routine is started.
            UGCHttpClientWebRequest.ClearUGCHttpClientWebRequest();
            Singleton<UGCNRequestManager>.Instance.ActiveRequestsStateChanged -= OnRequestStateChanged;
            CoroutineRunner.Instance.StartCoroutine(GlobalGameStateClient.Instance.TransitionSceneCleanupRoutine());
            StateReloadingToMainMenu newState = new StateReloadingToMainMenu(_gsm, _gameStateData);
            _gsm.ReplaceCurrentState(newState);
        }

        public override void Update(float deltaTime)
        {
        }

    }

}
