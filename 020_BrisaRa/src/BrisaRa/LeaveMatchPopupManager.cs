/*
 * Shows an OK/cancel popup for leaving or abandoning a match, then disconnects the client if the
 * player confirms. Init must supply the ClientGameManager before ShowScreen or
 * GetAppropriateLeaveMatchPrompt runs, because both read elimination and show state from it.
 * ShowScreen refreshes the collectable state from data stored by OnCollectableDataLoaded, then
 * calls ResolvePopupText, then shows either an image popup or a plain popup. OnClose starts
 * LeaveMatchCoroutine on OK, and that coroutine switches the game into its disconnecting state.
 * CloseScreen is the single cleanup point, and it also runs when the victory screen transition is
 * broadcast. While _leaveMatchCoroutine is set, ShowScreen refuses to open another popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Events;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using BrisaRa.UI;
using LiveOps.Collections;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class LeaveMatchPopupManager : Singleton<LeaveMatchPopupManager>
    {
        /// <summary>
        /// Selects which text set ResolvePopupText uses: None is the normal leave flow, and
        /// PartyJoined uses the party-joined messages.
        /// </summary>
        public enum PopupContext
        {
            None,
            PartyJoined,
        }

        /// <summary>
        /// Seconds LeaveMatchCoroutine waits before it switches to the disconnecting state.
        /// </summary>
        private const float InGameMenuLeaveMatchDelay = 0.2f;

        // Solo text
        private const string LeaveShowTitle = "ingame_menu_leave_title";

        /// <summary>
        /// These constants are string identifiers passed as the popup Title and Message.
        /// ResolvePopupText chooses among them.
        /// </summary>
        private const string LeaveShowEliminatedMessage = "ingame_menu_leave_eliminated";
        private const string LeaveShowQualifiedMessage = "ingame_menu_leave_qualified";

        private const string AbandonSoloTitle = "exit_show_title";

        private const string AbandonSoloMessage = "abandon_show_message";

        private const string AbandonSoloWithCollectablesMessage = "abandon_show_collectables_message";

        private const string AbandonSoloMultipleCollectablesMessage =
            "abandon_show_collectables_message_mult"; //mult = multiple

        private const string AbandonShowPrivateLobbyMessage = "abandon_show_private_lobby_message";

        private const string AbandonSquadTitle = "squads_exit_title";
        private const string AbandonSquadMessage = "squads_exit_message";

        private const string LeaveShowJoinedPartyAbandonMessage = "ingame_menu_leave_party_joined_abandon_message";
        private const string LeaveShowJoinedPartyEliminatedMessage = "ingame_menu_leave_party_joined_eliminated_message";

        private ClientGameManager _clientGameManager;
        /// <summary>
        /// Nullable handles are kept so OnDestroy deregisters only what was registered.
        /// </summary>
        private EventSystem.Handle? _onEpisodeCompleteHandle;
        private EventSystem.Handle? _onCollectableDataLoadedHandle;

        /// <summary>
        /// Set by LeaveMatch and cleared only by CloseScreen, so it also acts as the flag that
        /// blocks ShowScreen during a leave.
        /// </summary>
        private IEnumerator _leaveMatchCoroutine;
        /// <summary>
        /// Captured only when PopupManager.Show succeeds. While it is null, CloseScreen has nothing
        /// to hide or release.
        /// </summary>
        private ModalMessageBaseViewModel _leaveMatchPopup;

        private CollectableData _collectableData;
        private string _defaultCollectableTypeName;
        /// <summary>
        /// Holds the icon's loadable reference so it can be released when the icon callback
        /// replaces it and in CloseScreen.
        /// </summary>
        private LoadableReference? _collectableIconReference;

        private string _leaveMatchTitle;
        private string _leaveMatchMessage;
        /// <summary>
        /// Assigned only in the single-collectable-type case, and passed only to the image popup.
        /// </summary>
        private string[] _leaveMatchMessageParams;

        /// <summary>
        /// Recomputed by SetupCollectablesData, and only when collectable data has arrived. It
        /// decides both the popup variant and the collectable message branch.
        /// </summary>
        private bool _useCollectables;
        private Sprite _collectableIconSprite;
        private bool _collectableImageOverrideFound;
        private string _collectableIconOverride;

        /// <summary>
        /// Defaults to the standard style until ResolvePopupText sets it for the current context.
        /// </summary>
        private UIModalMessage.OKButtonType _okButtonType = UIModalMessage.OKButtonType.Default;
        private string _okTextOverrideId;

        /// <summary>
        /// Registration happens here rather than in Init, so collectable data broadcast before Init
        /// is still recorded.
        /// </summary>
        private void Awake()
        {
            _onCollectableDataLoadedHandle =
                Broadcaster.Instance.Register<CollectableDataLoaded>(OnCollectableDataLoaded);
        }

        /// <summary>
        /// Must run before any popup is requested. It also makes the victory screen transition
        /// close an open popup.
        /// </summary>
        public void Init(ClientGameManager clientGameManager)
        {
            _clientGameManager = clientGameManager;
            _onEpisodeCompleteHandle =
                Broadcaster.Instance.Register<OnTransitionToVictoryScreen>(OnEpisodeCompleted);
        }

        private void OnCollectableDataLoaded(CollectableDataLoaded obj)
        {
            _collectableData = obj.CollectableData;
        }

        /// <summary>
        /// The prompt is chosen from the elimination state at the time of the call, while the
        /// returned action calls ShowScreen later. For example, an eliminated player gets
        /// NavPrompt.LeaveMatch.
        /// </summary>
        public KeyValuePair<NavPrompt, Action> GetAppropriateLeaveMatchPrompt(PopupContext context = PopupContext.None)
        {
            NavPrompt prompt =
                _clientGameManager.PlayerEliminated ? NavPrompt.LeaveMatch : NavPrompt.AbandonMatch;
            return new KeyValuePair<NavPrompt, Action>(prompt, () => ShowScreen(context));
        }

        public void ShowScreen(PopupContext context = PopupContext.None)
        {
            // A leave is already in progress, so no second popup is opened.
            if (_leaveMatchCoroutine != null)
            {
                return;
            }

            // Without collectable data the collectable fields keep their earlier values. If the
            // round expects collectables, only a warning is logged.
            if (_collectableData != null)
            {
                SetupCollectablesData();
            }
            else if (CollectableManager.CollectablesEnabledInRound)
            {
                Debug.LogWarning($"[{nameof(LeaveMatchPopupManager)}] Collectables enabled but no data available");
            }

            // Must follow SetupCollectablesData, because the collectable message branch reads
            // _useCollectables and _defaultCollectableTypeName.
            ResolvePopupText(context);

            if (_useCollectables)
            {
                // Carries the icon sprite last set by the GetIconWhenReady callback, together with
                // any DLC icon override.
                ModalMessageImageData data = new ModalMessageImageData
                {
                    ImageType = ModalMessageImagePopupViewModel.ImageType.LeaveMatchCollectable,
                    Title = _leaveMatchTitle,
                    Message = _leaveMatchMessage,
                    MessageParams = _leaveMatchMessageParams,
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OnCloseButtonPressed = OnClose,
                    OkButtonType = _okButtonType,
                    OkTextOverrideId = _okTextOverrideId,
                    CancelTextOverrideId = "stay",
                    IconSprite = _collectableIconSprite,
                    ImageOverrideFound = _collectableImageOverrideFound,
                    IconOverride = _collectableIconOverride
                };
                // If Show returns false, _leaveMatchPopup keeps its previous value and the popup
                // is not tracked.
                if (PopupManager.Instance.Show(PopupInteractionType.Query, data))
                {
                    _leaveMatchPopup = PopupManager.Instance.ActivePopup;
                }
            }
            else
            {
                ModalMessageData data = new ModalMessageData
                {
                    Title = _leaveMatchTitle,
                    Message = _leaveMatchMessage,
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OnCloseButtonPressed = OnClose,
                    OkButtonType = _okButtonType,
                    OkTextOverrideId = _okTextOverrideId,
                    CancelTextOverrideId = "stay"
                };
                if (PopupManager.Instance.Show(PopupInteractionType.Query, data))
                {
                    _leaveMatchPopup = PopupManager.Instance.ActivePopup;
                }
            }
        }

        /// <summary>
        /// Resets the override and collectable flags, then looks up the current round by its ID in
        /// the CMS round table. Collectables are used only when they are enabled for the round and
        /// the round has spawn data. If the round is not found, everything stays off.
        /// </summary>
        private void SetupCollectablesData()
        {
            _collectableIconOverride = string.Empty;
            _collectableImageOverrideFound = false;
            _useCollectables = false;

            if (CMSLoader.Instance.CMSCommonData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID,
                    out Round r))
            {
                if (CollectableManager.CollectablesEnabledInRound && r.CollectableSpawnData != null)
                {
                    CollectableSpawnSchema collectableSpawnSchema = r.CollectableSpawnData;
                    _useCollectables = true;
                    // Takes the first zone's first collectable type spawn for the variant matching
                    // the final-round flag and round index. A missing link anywhere in the chain
                    // yields null.
                    CollectableTypeCMSSchema colType = collectableSpawnSchema
                        .FindCorrectRound(NetworkGameData.currentGameOptions_.IsFinalRound,
                            NetworkGameData.currentGameOptions_.RoundIndex)
                        ?.Zones?.FirstOrDefault()?.CollectableTypeSpawns?.FirstOrDefault()?.CollectableType;
                    // A null type gives an empty name, which is then used as the message
                    // parameter.
                    _defaultCollectableTypeName = colType?.Name.Text ?? "";

                    // The icon is requested only when a type was found and the collectable data
                    // has an entry for its Id.
                    if (colType != null && _collectableData.TryToGetEntry(colType.Id, out CollectableSOEntry soEntry))
                    {
                        soEntry.GetIconWhenReady(this,
                            (sprite, loadableReference) =>
                            {
                                // The previous reference is released before the new one is stored,
                                // so at most one icon reference is held.
                                _collectableIconReference.ReleaseReference();
                                _collectableIconReference = loadableReference;
                                _collectableIconSprite = sprite;
                            });
                    }

                    // Only a non-empty DLC item Id marks the override as found. Otherwise the icon
                    // sprite is used.
                    _collectableIconOverride = collectableSpawnSchema.DlcItem?.Id;

                    if (!_collectableIconOverride.IsNullOrEmpty())
                    {
                        _collectableImageOverrideFound = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the title, message, OK button style and OK text for the popup. For PartyJoined,
        /// both outcomes use LeaveShowTitle and the OK text "quit", and only the message and button
        /// style depend on elimination. For None, an eliminated player gets the exit title with
        /// "exit_to_title". A remaining player gets the first matching case in order: private
        /// lobby, squad (which also changes the title), collectables, qualified. For example, a
        /// non-eliminated player in a squad show who is not in a private lobby gets
        /// AbandonSquadTitle and AbandonSquadMessage.
        /// </summary>
        private void ResolvePopupText(PopupContext popupContext)
        {
            switch (popupContext)
            {
                case PopupContext.PartyJoined:
                    _okButtonType = _clientGameManager.PlayerEliminated
                        ? UIModalMessage.OKButtonType.Default
                        : UIModalMessage.OKButtonType.Disruptive;
                    _okTextOverrideId = "quit";
                    _leaveMatchTitle = LeaveShowTitle;
                    _leaveMatchMessage = _clientGameManager.PlayerEliminated
                        ? LeaveShowJoinedPartyEliminatedMessage
                        : LeaveShowJoinedPartyAbandonMessage;
                    break;
                case PopupContext.None:
                    if (_clientGameManager.PlayerEliminated)
                    {
                        _okButtonType = UIModalMessage.OKButtonType.Default;
                        _okTextOverrideId = "exit_to_title";
                        _leaveMatchTitle = AbandonSoloTitle;
                        _leaveMatchMessage = ShowsManager.Instance.IsPrivateLobbyShowSelected
                            ? AbandonShowPrivateLobbyMessage
                            : LeaveShowEliminatedMessage;
                    }
                    else
                    {
                        // These defaults apply unless a later branch overrides them. A spectator
                        // who matches no branch keeps AbandonSoloMessage.
                        _okButtonType = UIModalMessage.OKButtonType.Disruptive;
                        _okTextOverrideId = "quit";
                        _leaveMatchTitle = LeaveShowTitle;
                        _leaveMatchMessage = AbandonSoloMessage;

                        if (ShowsManager.Instance.IsPrivateLobbyShowSelected)
                        {
                            _leaveMatchMessage = AbandonShowPrivateLobbyMessage;
                        }
                        else if (_clientGameManager.IsSquadShow)
                        {
                            _leaveMatchTitle = AbandonSquadTitle;
                            _leaveMatchMessage = AbandonSquadMessage;
                        }
                        else if (_useCollectables)
                        {
                            // With several collectable types the message takes no parameter. With
                            // one type, its name is supplied as the only format parameter.
                            if (CollectableManager.MultipleCollectableTypesFound)
                            {
                                _leaveMatchMessage = AbandonSoloMultipleCollectablesMessage;
                            }
                            else
                            {
                                _leaveMatchMessage = AbandonSoloWithCollectablesMessage;
                                _leaveMatchMessageParams = new string[] {_defaultCollectableTypeName};
                            }
                        }
                        else if (_clientGameManager.PlayerSucceeded)
                        {
                            _leaveMatchMessage = LeaveShowQualifiedMessage;
                        }
                        else if (!_clientGameManager.IsSpectatorMode)
                        {
                            _leaveMatchMessage = AbandonSoloMessage;
                        }
                    }

                    break;
                // The fields keep their previous values, so the popup shows whatever text was
                // resolved last.
                default:
                    Debug.LogError($"[{nameof(LeaveMatchPopupManager)}] Unhandled ShowPopupContext: {popupContext}");
                    break;
            }
        }

        private void OnEpisodeCompleted(OnTransitionToVictoryScreen obj)
        {
            CloseScreen();
        }

        /// <summary>
        /// On OK, the event broadcast carries the PlayerAbandonedRound reason and the leave
        /// coroutine starts, while the popup stays open until the coroutine calls CloseScreen. On
        /// cancel, the popup closes immediately, and the party menu reopens only for a public show
        /// when the player is in a party with others and the in-game options menu is active.
        /// </summary>
        private void OnClose(bool wasOk)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);

            if (wasOk)
            {
                Broadcaster.Instance.Broadcast(
                    new LeaveLobbySilentlyIfNecessaryEvent("PartyStateManager_Core_HandlePartyEntered",
                        LeaveLobbyReason.PlayerAbandonedRound));

                LeaveMatch();
                PartyStateManager.Instance.HidePartyMenu();
            }
            else
            {
                CloseScreen();

                bool isPublicShow = ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.Public;

                if (PartyStateManager.Instance.IsInPartyWithOthers() && InGameOptionsMenuManager.Instance.IsScreenActive && isPublicShow)
                {
                    PartyStateManager.Instance.ShowPartyMenu();
                }
            }
        }

        /// <summary>
        /// Only the first call starts the coroutine. Later calls do nothing until CloseScreen
        /// clears the stored enumerator.
        /// </summary>
        private void LeaveMatch()
        {
            Debug.Log("LeaveMatchPopupViewModel.LeaveMatch");
            if (_leaveMatchCoroutine == null)
            {
                _leaveMatchCoroutine = LeaveMatchCoroutine();
                StartCoroutine(_leaveMatchCoroutine);
            }
        }

        /// <summary>
        /// Waits the short delay, then picks the disconnect reason: squad shows give
        /// ImplicitAbandon, otherwise spectators give StopSpectating, and everyone else gives
        /// Abandon. Squad therefore wins over spectator. Eliminated players disconnect into the
        /// WaitingForRewards state. Other players use the overload without a post-disconnect state.
        /// Both paths use a zero delay.
        /// </summary>
        private IEnumerator LeaveMatchCoroutine()
        {
            Debug.Log("LeaveMatchPopupViewModel.LeaveMatchCoroutine");
            yield return CoroutineUtils.WaitForSeconds.Get(InGameMenuLeaveMatchDelay);

            EnumDisconnectReasonGraceful disconnectReason = EnumDisconnectReasonGraceful.Abandon;

            if (_clientGameManager.IsSquadShow)
            {
                disconnectReason = EnumDisconnectReasonGraceful.ImplicitAbandon;
            }
            else if (_clientGameManager.IsSpectatorMode)
            {
                disconnectReason = EnumDisconnectReasonGraceful.StopSpectating;
            }

            if (_clientGameManager.PlayerEliminated)
            {
                GlobalGameStateClient.Instance.SwitchToDisconnectingState(disconnectReason,
                    0f,
                    PostDisconnectState.WaitingForRewards);
            }
            else
            {
                GlobalGameStateClient.Instance.SwitchToDisconnectingState(disconnectReason,
                    0f);
            }

            CloseScreen();
        }

        /// <summary>
        /// Public so other code can dismiss the popup, and it is also called on the victory
        /// transition. It releases the icon reference, hides the popup, and clears both tracking
        /// fields so ShowScreen works again.
        /// </summary>
        public void CloseScreen()
        {
            if (_leaveMatchPopup == null)
            {
                return;
            }

            _collectableIconReference.ReleaseReference();
            _leaveMatchPopup.HideScreen();
            _leaveMatchPopup = null;
            _leaveMatchCoroutine = null;
        }

        /// <summary>
        /// Deregisters each broadcaster handle that was registered and nulls it, so a repeated call
        /// skips it.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_onEpisodeCompleteHandle.HasValue)
            {
                Broadcaster.Instance.Deregister(_onEpisodeCompleteHandle);
                _onEpisodeCompleteHandle = null;
            }

            if (_onCollectableDataLoadedHandle.HasValue)
            {
                Broadcaster.Instance.Deregister(_onCollectableDataLoadedHandle);
                _onCollectableDataLoadedHandle = null;
            }
        }
    }
}
