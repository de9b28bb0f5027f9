/*
 * Binds one row of the private lobby player list to a PrivateLobbyPlayerData item and forwards
 * selection and clicks to the owning list view model. SetData resolves the display name through
 * the platform player-details service, then copies the member ID and host flag. It also keeps a
 * reference to the list view model and shows a controller prompt only when that list would allow
 * the actions menu for this row.
 */
using FG.Common;
using Rennelor.Tools.MVVM;
using System;
using UniRx;
using UnityEngine;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyPlayerListEntryViewModel : ViewModel
    {
        public CrossPlatformMemberID MemberId { get { return _memberId; } set { _memberId = value; RaisePropertyChanged("MemberId"); } }
        public string PlayerName { get { return _playerName; } set { _playerName = value; RaisePropertyChanged("PlayerName"); } }
        public bool IsHost { get { return _isHost; } set { _isHost = value; RaisePropertyChanged("IsHost"); } }

        private PrivateLobbyPlayerListViewModel _privateLobbyPlayerListVM = null;
        [SerializeField]
        private GameObject _controllerPrompt = null;
        private CrossPlatformMemberID _memberId = CrossPlatformMemberID.Unknown;
        private string _playerName = null;
        private bool _isHost = false;

        public override void SetData(object data)
        {
            base.SetData(data);

            // Data of any other type is ignored after the base call, leaving the previous values
            // in place.
            if (data is PrivateLobbyPlayerData)
            {
                var privateLobbyPlayerListData = (PrivateLobbyPlayerData)data;

                FG.Common.PlayerDetailsService.PlayerDetails playerDetails;
                // When the platform service is missing or has no details for the key, the name
                // falls back to the placeholder "...".
                if (PlatformServices.Current != null
                    && PlatformServices.Current.PlayerDetailsService != null
                    && PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(privateLobbyPlayerListData.PlayerKey, out playerDetails))
                {
                    var isCrossplayEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();

                    // Names that can change are followed live. TakeUntilDisable ends the
                    // subscription when this component is disabled, and the subscription is only
                    // made here in SetData.
                    if (playerDetails.ShouldSubscribeToName())
                    {
                        playerDetails.Name.TakeUntilDisable(this)
                        .Subscribe(name =>
                        {
                            // The crossplay flag is read once in SetData and captured by the
                            // lambda, so later name updates use the value from that moment.
                            PlayerName = PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(name, playerDetails.PlatformId, isCrossplayEnabled);
                        });
                    }
                    else
                    {
                        PlayerName = PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(playerDetails.Name.Value, playerDetails.PlatformId, isCrossplayEnabled);
                    }
                }
                else
                {
                    PlayerName = "...";
                }

                MemberId = privateLobbyPlayerListData.MemberId;
                IsHost = privateLobbyPlayerListData.IsHost;
                _privateLobbyPlayerListVM = privateLobbyPlayerListData.PrivateLobbyPlayerListVM;
                // This must come after the list reference is set, because the check asks the list
                // view model whether the local host may act on this row.
                _controllerPrompt.SetActive(_privateLobbyPlayerListVM.CanOpenPlayerActionsMenu(this));
            }
        }

        public void OnSelectionStateChanged(bool selected)
        {
            if (selected)
            {
                _privateLobbyPlayerListVM.PlayerSelected(this);
            }
        }

        /// <summary>
        /// Clicking records this row before opening the menu, because the list opens the menu for
        /// whichever entry it last recorded; nothing happens before SetData has supplied the list.
        /// </summary>
        public void OnClicked()
        {
            if (_privateLobbyPlayerListVM != null)
            {
                _privateLobbyPlayerListVM.PlayerSelected(this);
                _privateLobbyPlayerListVM.OpenPlayerActionsMenu();
            }
        }
    }
}
