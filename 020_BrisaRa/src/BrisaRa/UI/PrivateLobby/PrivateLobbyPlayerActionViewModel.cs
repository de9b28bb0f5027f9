/*
 * Shows a per-player action menu in a private lobby for the entry chosen in the player list, and
 * passes kick requests back to the list view model. Initialise must run before ToggleOpen: it
 * stores the entry and the owning list view model, copies the name and decides which buttons the
 * carousel input handler offers. ToggleOpen(true) subscribes to lobby update events, and
 * ToggleOpen(false) unsubscribes and hides the screen. While the menu is open, a lobby change
 * either closes the menu, when the chosen player leaves or is kicked, or makes the list refresh.
 */
using Events;
using FG.Common;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyPlayerActionViewModel : ScreenViewModel
    {
        [SerializeField]
        private SimpleCarrouselInputHandler _menuInputHandler = null;

        [SerializeField]
        private GameObject _viewProfileButton = null;
        [SerializeField]
        private GameObject _kickButton = null;

        private string _playerName = null;
        public string PlayerName { get { return _playerName; } set { _playerName = value; RaisePropertiesChanged("PlayerName"); } }

        private PrivateLobbyPlayerListViewModel _privateLobbyPlayerListViewModel = null;
        private PrivateLobbyPlayerListEntryViewModel _selectedPlayerViewModel = null;

        public void Initialise(PrivateLobbyPlayerListEntryViewModel playerVM, PrivateLobbyPlayerListViewModel privateLobbyPlayerListVM)
        {
            _selectedPlayerViewModel = playerVM;
            _privateLobbyPlayerListViewModel = privateLobbyPlayerListVM;

            PlayerName = playerVM.PlayerName;

            bool isLobbyHost = BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService.IsLobbyHost;
            // The view-profile button is switched off unconditionally, so the options built below
            // hold at most the kick button.
            _viewProfileButton.SetActive(false);
            // Kick is offered only when the local client hosts the lobby and the chosen player is
            // not the host; in any other case the carousel gets an empty option array.
            _kickButton.SetActive(isLobbyHost && !playerVM.IsHost);

            // Only buttons that are still active become carousel options, in view-profile then
            // kick order, with navigation starting at index 0.
            List<GameObject> activeButtons = new List<GameObject>();
            if (_viewProfileButton.activeSelf)
                activeButtons.Add(_viewProfileButton);

            if (_kickButton.activeSelf)
                activeButtons.Add(_kickButton);

            _menuInputHandler.SetOptions(activeButtons.ToArray(), 0);
        }

        public void ToggleOpen(bool value, bool playSound = true)
        {
            if (playSound)
            {
                PlaySFX(value);
            }

            // The lobby handler is live only while the menu is open; closing both deregisters it
            // and hides the screen, and CloseMenu always leads here.
            if (value)
            {
                Broadcaster.Instance.Register<PrivateLobbyUpdatedEvent>(HandlePrivateLobbyUpdated);
            }
            else
            {
                Broadcaster.Instance.Deregister<PrivateLobbyUpdatedEvent>(HandlePrivateLobbyUpdated);
                HideScreen();
            }
        }

        private void PlaySFX(bool ismenuOpen)
        {
            // The in-game menu audio parameter is set to 1 on open and 0 on close, paired with an
            // accept or cancel sound.
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMenuParam, ismenuOpen ? 1f : 0f);
            AudioManager.PlayOneShot(ismenuOpen ? AudioManager.EventMasterData.GenericAccept : AudioManager.EventMasterData.GenericCancel);
        }

        public void OnViewProfileClicked()
        {
        }

        public void OnKickClicked()
        {
            _privateLobbyPlayerListViewModel.OnKickPressed();
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            _menuInputHandler.ResetNavigation();

            // Select and Confirm are shown without callbacks; Back and TouchBack both close the
            // menu through CloseMenu.
            var promptsToShow = new Dictionary<NavPrompt, Action>()
            {
                { NavPrompt.Select, null },
                { NavPrompt.Confirm, null },
                { NavPrompt.Back, CloseMenu },
                { NavPrompt.TouchBack, CloseMenu }
            };

            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(promptsToShow));
        }

        private void CloseMenu()
        {
            ToggleOpen(false);
        }

        private void HandlePrivateLobbyUpdated(PrivateLobbyUpdatedEvent evt)
        {
            // Only membership changes matter: Left and Kicked are handled together, Joined only
            // triggers a refresh, and other reasons are ignored.
            if (evt.UpdateReason == LobbyUpdatedReason.Left || evt.UpdateReason == LobbyUpdatedReason.Kicked)
            {
                // Members are matched by the string form of the stored ID. If the player this menu
                // is for has gone, the menu closes and the list is told, so it can dismiss an open
                // kick popup. Any other departure just refreshes the list at once, without waiting
                // for its five-second throttle.
                if (evt.AffectedMemberId == _selectedPlayerViewModel.MemberId.ToString())
                {
                    CloseMenu();
                    _privateLobbyPlayerListViewModel.OnSelectedPlayerLeft();
                }
                else
                {
                    _privateLobbyPlayerListViewModel.ForceRefreshPlayerList();
                }
            }
            else if (evt.UpdateReason == LobbyUpdatedReason.Joined)
            {
                _privateLobbyPlayerListViewModel.ForceRefreshPlayerList();
            }
        }
    }
}
