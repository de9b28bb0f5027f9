using System;
using System.Collections.Generic;
using Events;
using MIVAREX.Utility;
using BrisaRa.UI.Core;
using UnityEngine;
using TMPro;
using BrisaRa.UI.PrivateLobby;
using FG.Common;
using FG.Common.UI;

namespace BrisaRa.UI
{
    /// <summary>
    /// Lobby screen that shows the local player and party members. It opens the matchmaking or
    /// private lobby view model that matches the selected game mode.
    /// </summary>
    public class Prefab_UI_Lobby : FocusableViewModel
    {
        /// <summary>
        /// Limits how often party state and loading data are polled, to once every 500 ms.
        /// </summary>
        private static readonly TimeSpan UpdateDisplayInterval = TimeSpan.FromMilliseconds(500);
        DateTime _lastUpdate = DateTime.MinValue;

        [SerializeField] private TMP_Text _currentPlayersDynText;
        [SerializeField] private TMP_Text _lobbyPhaseText;
        [SerializeField] private TMP_Text _serverStatusMessage;
        [SerializeField] private TMP_Text _lobbyStatusMessage;
        [SerializeField] private UILobbyCharacter _playerCharacter;
        [SerializeField] private List<UILobbyCharacter> _partyCharacters;

        private LobbyScreenViewModel _activeLobbyScreenViewModel;
        private Rewired.Player _rewiredPlayer;

        protected override void Awake()
        {
            base.Awake();
            const int playerId = 0;
            _rewiredPlayer = Rewired.ReInput.players.GetPlayer(playerId);

            Broadcaster.Instance.Register<ShowSelectedChanged>(OnShowSelectedChanged);

        }

        private void OnEnable()
        {
            // The party slots are hidden first, then only the current members are shown again, so
            // members who have left do not remain visible.
            ResetPartyDisplay();
            FetchPartyData();

            _currentPlayersDynText.gameObject.SetActive(false);
            _lobbyPhaseText.gameObject.SetActive(false);
            _serverStatusMessage.gameObject.SetActive(false);
            _lobbyStatusMessage.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            if (_activeLobbyScreenViewModel != null)
            {
                // UIManager may already be gone during teardown, so the null-conditional is used
                // here.
                UIManager.Instance?.HideScreen<LobbyScreenViewModel>(_activeLobbyScreenViewModel);
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // Only one lobby view model is created per lifetime, so gaining focus again does not
            // open a second screen.
            if (_activeLobbyScreenViewModel == null)
            {
                var metaData = new ScreenMetaData
                {
                    RewiredMap = (int)RewiredConstants.MapCategory.UI,
                    Data = new LobbyScreenViewModel.Data
                    {
                        CurrentPlayersText = _currentPlayersDynText,
                        LobbyPhaseText = _lobbyPhaseText,
                        ServerStatusText = _serverStatusMessage,
                        LobbyStatusText = _lobbyStatusMessage
                    }
                };

                if (ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobbyMinimal)
                {
                    _activeLobbyScreenViewModel = UIManager.Instance.ShowScreen<PrivateLobbyScreenMinimalViewModel>(metaData);
                }
                else if (ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
                {
                    _activeLobbyScreenViewModel = UIManager.Instance.ShowScreen<PrivateLobbyScreenViewModel>(metaData);
                }
                else
                {
                    _activeLobbyScreenViewModel = UIManager.Instance.ShowScreen<MatchmakingScreenViewModel>(metaData);
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Broadcaster.Instance.Deregister<ShowSelectedChanged>(OnShowSelectedChanged);
        }

        private void OnShowSelectedChanged(ShowSelectedChanged e)
        {
            if (_activeLobbyScreenViewModel != null)
            {
                _activeLobbyScreenViewModel.UpdateLoadingScreenData();
            }

            CheckPartyMemberState();
        }

        public void Setup(GameObject playerCharacterFallGuy)
        {
            _playerCharacter.SetFallGuyGameObject(playerCharacterFallGuy);
        }

        private void FetchPartyData()
        {
            if (PartyStateManager.Instance.IsInParty())
            {
                foreach (IPartyMember member in PartyStateManager.Instance.PartyRemoteMembers.Values)
                {
                    // MenuIndex is 1-based for remote members, with slot 0 being the local player,
                    // so it maps to list index minus one. It must be within _partyCharacters.
                    UILobbyCharacter partyCharacter = _partyCharacters[member.MenuIndex - 1];
                    partyCharacter.gameObject.SetActive(true);
                    partyCharacter.SetCostume(member.Customisation);
                }
            }
        }

        private void ResetPartyDisplay()
        {
            for (int index = 0; index < _partyCharacters.Count; index++)
            {
                _partyCharacters[index].gameObject.SetActive(false);
            }
        }

        private void CheckPartyMemberState()
        {
            if (PartyStateManager.Instance.IsInParty())
            {
                foreach (IPartyMember member in PartyStateManager.Instance.PartyRemoteMembers.Values)
                {
                    bool isMatchmaking = member.GameState == FG.Common.PartyService.MemberGameState.Matchmaking;
                    UpdateMember(member, isMatchmaking);
                }
            }
        }

        private void UpdateMember(IPartyMember remoteMember, bool isMatchmaking)
        {
            //Get the corresponding person character
            UILobbyCharacter partyCharacter = _partyCharacters[remoteMember.MenuIndex - 1];

            //If the corresponding party character is falling
            if (partyCharacter.IsFalling && partyCharacter.gameObject.activeSelf)
            {
                if (!partyCharacter.PartyStateIsMatchmaking && isMatchmaking)
                {
                    partyCharacter.PartyStateIsMatchmaking = true;
                }
                else if (!isMatchmaking && partyCharacter.PartyStateIsMatchmaking)
                {
                    partyCharacter.PartyStateIsMatchmaking = false;
                    partyCharacter.TransitionOutFallGuy();
                }
            }
        }

        protected override void Update()
        {
            base.Update();

            // DateTime.MinValue makes the first frame update immediately.
            if (DateTime.UtcNow - _lastUpdate > UpdateDisplayInterval)
            {
                _activeLobbyScreenViewModel?.UpdateLoadingScreenData();
                CheckPartyMemberState();
                _lastUpdate = DateTime.UtcNow;
            }
        }
    }
}
