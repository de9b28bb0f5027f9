/*
 * A Unity menu panel that offers three lobby actions and hides itself after any of them. While
 * enabled, it switches input to the menu and private-lobby map categories, and on disable it
 * restores the earlier map state for the first Rewired player. Clearing the lobby takes two steps:
 * a confirmation popup, then the host-clear request, which runs only when OK is chosen. A flag
 * stays set until that request succeeds or fails, so a repeated attempt meanwhile only shows an
 * informational popup.
 */
using System;
using BrisaRa.CatapultServices;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using Rewired;
using UnityEngine;
using UniRx;
using Catapult.Protocol;

namespace BrisaRa.UI.PrivateLobby
{
    public class LobbyOptionsViewModel : ViewModel
    {
        [SerializeField] private PrivateLobbyPlayerListViewModel _playerListViewModel = null;
        /// <summary>
        /// Set only after the confirmation is accepted and reset by either request callback; while
        /// true, OnClearLobby shows the "request active" popup instead of a new confirmation.
        /// </summary>
        private bool _isClearingLobby;

        private Player RewiredPlayer
        {
            get
            {
                // Index 0 is the first player; OnDisable uses its id to restore that player's map
                // state.
                return ReInput.players.GetPlayer(0);
            }
        }

        private void Awake()
        {
            CanvasGroupFader fader = GetComponent<CanvasGroupFader>();
            if (fader != null)
            {
                fader.initialiseFader(0f, 1f);
            }
        }

        private void OnEnable()
        {
            Singleton<RewiredManager>.Instance.SetActiveMaps(new System.Collections.Generic.HashSet<int> { RewiredConsts.Category.Menu, RewiredConsts.Category.PrivateLobbies });
        }

        private void OnDisable()
        {
            Singleton<RewiredManager>.Instance.RestorePreviousMapState(RewiredPlayer.id);
        }

        public void OnCancelPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
            CloseWindow();
        }

        public void OnViewPlayerList()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);

            // Activating the player list before hiding this panel swaps one view for the other.
            _playerListViewModel.gameObject.SetActive(true);
            CloseWindow();
        }

        public void OnClearLobby()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);

            // Every choice here keys on the same flag: a pending clear gets an OK-only exclusive
            // popup with no close callback, otherwise an OK/Cancel confirmation routes its answer
            // to HandleClearLobbyPopupClosed.
            string titleKey = _isClearingLobby ? "lobby_clear_request_active_title" : "lobby_clear_confirmation_title";
            string messageKey = _isClearingLobby ? "lobby_clear_request_active_message" : "lobby_clear_confirmation_message";
            var modalType = _isClearingLobby ? UIModalMessage.ModalType.OK : UIModalMessage.ModalType.OK_Cancel;
            var okButtonType = _isClearingLobby ? UIModalMessage.OKButtonType.Positive : UIModalMessage.OKButtonType.Default;
            var closeCallback = _isClearingLobby ? null : new System.Action<bool>(HandleClearLobbyPopupClosed);

            Singleton<PopupManager>.Instance.Show(
                _isClearingLobby
                    ? PopupInteractionType.Exclusive_DismissesWhenShown
                    : PopupInteractionType.DoesNotDismissOtherPopups,
                new ModalMessageData
                {
                    Title = titleKey,
                    Message = messageKey,
                    ModalType = modalType,
                    OkButtonType = okButtonType,
                    OnCloseButtonPressed = closeCallback
                });

            // The panel hides straight away; the popup alone stays on screen for the answer.
            CloseWindow();
        }

        private void HandleClearLobbyPopupClosed(bool wasOk)
        {
            // Cancelling sends no request and leaves the flag clear.
            if (!wasOk)
                return;

            // Raised before subscribing, so reopening this panel during the request shows the
            // request-active popup.
            _isClearingLobby = true;

            CatapultServices.CatapultServices.Instance.LobbyService.HostClearLobby()
                .Subscribe(
                    HandleClearLobbyRequestSucceeded,
                    HandleClearLobbyRequestFailed);
        }

        private void HandleClearLobbyRequestSucceeded(Result<LobbyDto> result)
        {
            // The result is not inspected; any success just allows the next clear.
            _isClearingLobby = false;
        }

        private void HandleClearLobbyRequestFailed(System.Exception error)
        {
            _isClearingLobby = false;
        }

        private void CloseWindow()
        {
            gameObject.SetActive(false);
        }
    }
}
