/*
 * Binds one row of the private lobby show list to a show held by the shared manager singleton,
 * identified only by the integer index passed to SetData. Its properties are read from the manager
 * on every access, so the row keeps no show data of its own. Manager DataChanged events,
 * subscribed only while the row is enabled, raise change notifications for the selection highlight
 * and the favourite state. Selection, clicks and favourite toggles are forwarded to the manager.
 */
using Events;
using Rennelor.Tools.MVVM;
using System;
using UnityEngine;

namespace BrisaRa.UI.PrivateLobby
{
    public class PrivateLobbyShowListEntryViewModel : ViewModel
    {
        private EventSystem.Handle? _dataChangedHandler;
        private FragglePlobbiesManager _dataManager;
        private int _index;

        /// <summary>
        /// Each read looks the show up by index again, so the value follows whatever the manager
        /// holds at that index.
        /// </summary>
        public string ShowName => _dataManager.GetShowFromIndex(_index).ShowName;

        public bool Selected => _dataManager.IsCurrentShow(_index);

        public bool IsFavourite => _dataManager.IsShowFavourite(_index);

        public bool IsFraggle => _dataManager.GetShowFromIndex(_index).IsFraggle();

        private void Awake()
        {
            _dataManager = FragglePlobbiesManager.Instance;
        }

        private void OnEnable()
        {
            // The handler is registered on each enable and dropped on disable, so disabled rows
            // ignore changes.
            _dataChangedHandler = Broadcaster.Instance.Register<FragglePlobbiesManager.DataChanged>((e) => RespondToDataChange(e.Reason));
        }

        private void OnDisable()
        {
            if (_dataChangedHandler.HasValue)
            {
                Broadcaster.Instance.Deregister(_dataChangedHandler);
                _dataChangedHandler = null;
            }
        }

        private void RespondToDataChange(FragglePlobbiesManager.DataChanged.DataChangedReason reason)
        {
            switch (reason)
            {
                // A highlight change only affects the Selected binding, which compares this row's
                // index with the manager's current show.
                case FragglePlobbiesManager.DataChanged.DataChangedReason.Highlighted:
                    RaisePropertyChanged("Selected");
                    break;

                case FragglePlobbiesManager.DataChanged.DataChangedReason.ShowSelected:
                case FragglePlobbiesManager.DataChanged.DataChangedReason.ShowDataUpdated:
                case FragglePlobbiesManager.DataChanged.DataChangedReason.ShowSelectedFailed:
                    //nothing to do
                    break;

                case FragglePlobbiesManager.DataChanged.DataChangedReason.FavouritesChanged:
                    RaisePropertyChanged("IsFavourite");
                    break;

                // Any reason not listed throws, so a new reason value needs a case here.
                default:
                    throw new ArgumentOutOfRangeException("reason", reason, null);
            }
        }

        public override void SetData(object data)
        {
            base.SetData(data);
            // Only an int is accepted, and all bound properties are raised at once so the row
            // redraws for its new index; any other data logs an error and keeps the old index.
            if (data is int index)
            {
                _index = index;
                RaiseAllPropertiesChanged();
            }
            else
            {
                Debug.LogError("[LobbyShowsListEntryViewModel.SetData] ERROR. Data is not LobbyShowsListData as expected");
            }
        }

        public void OnSelectionStateChanged(bool selected)
        {
            if (selected)
            {
                // Moving selection onto the row highlights its index; a click then confirms
                // through SelectShow, which takes no index.
                FragglePlobbiesManager.Instance.ShowHighlighted(_index);
            }
        }

        public void OnClicked()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);

            FragglePlobbiesManager.Instance.SelectShow();
        }

        public void OnToggleFavourite()
        {
            // Favourite toggling acts on the manager's selected show rather than on this row's
            // index.
            FragglePlobbiesManager.Instance.ToggleSelectedShowFavourite();
        }
    }
}
