/*
 * Exposes the currently highlighted or selected show from the FragglePlobbiesManager singleton to
 * bound views, and pushes its image, creator and share code to child view models. Every public
 * property reads straight from the manager, so a change notification is all the views need to
 * refresh. The component subscribes to the manager's DataChanged broadcast in Awake, unsubscribes
 * in OnDestroy, and reacts differently to each change reason.
 */
using System.Collections.Generic;
using FG.Common.CMS;
using FG.Common.UI;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class PrivateLobbyShowInfoViewModel : ViewModel
    {
        [SerializeField] private DlcImageViewModel _dlcImageVM = null;
        [SerializeField] private NameTagViewModel _nameTagVM = null;
        [SerializeField] private CodeViewModel _codeViewModel = null;
        
        /// <summary>
        /// Set in Awake; every public property dereferences it, so they can only be read after
        /// Awake has run.
        /// </summary>
        private FragglePlobbiesManager _dataManager = null;
        /// <summary>
        /// Handle returned by the registration, kept so OnDestroy can deregister this exact
        /// handler.
        /// </summary>
        private Events.EventSystem.Handle? _dataChangedHandler = null;

        public bool HasShows => _dataManager.HasShows;
        public string ShowId => _dataManager.ShowId;
        public string ShowName => _dataManager.ShowName;
        public string ShowDescription => _dataManager.ShowDescription;    
        public string PlayersRequirementText => _dataManager.PlayersRequirementText;
        public bool HasTags => _dataManager.TagsCount > 0;
        public List<FragglePlobbiesLevelData.TagData> Tags => _dataManager.ShowTags;
        public bool IsFraggleTab => _dataManager.IsFraggleTab;
        /// <summary>
        /// Requires both the Fraggle tab and the target setting, whereas the share code below needs
        /// only one of its two tabs.
        /// </summary>
        public bool ShouldShowCreatorId => _dataManager.IsFraggleTab && PlayerTargetSettings.FraggleCreatorIdEnabled;    
        public bool ShouldShowSharecode => _dataManager.IsFraggleTab || _dataManager.IsMyLevelsTab;
        

        private void Awake()
        {
            _dataManager = Singleton<FragglePlobbiesManager>.Instance;
            _dataChangedHandler = Events.Broadcaster.Instance.Register<FragglePlobbiesManager.DataChanged>(e => RespondToDataChange(e.Reason));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_dataChangedHandler != null)
            {
                Events.Broadcaster.Instance.Deregister(_dataChangedHandler);
                _dataChangedHandler = null;
            }
        }

        private void RespondToDataChange(FragglePlobbiesManager.DataChanged.DataChangedReason dataChangedReason)
        {
            switch (dataChangedReason)
            {
                // Highlighted has no body, so it falls through to ShowDataUpdated and gets the
                // same full refresh.
                case FragglePlobbiesManager.DataChanged.DataChangedReason.Highlighted:

                case FragglePlobbiesManager.DataChanged.DataChangedReason.ShowDataUpdated:
                    // Refreshes every bound property, then updates each optional child view model
                    // that was assigned.
                    RaiseAllPropertiesChanged();

                    if (_dlcImageVM != null)
                    {
                        _dlcImageVM.SetImage(_dataManager.ShowImage);
                    }

                    if (_nameTagVM != null)
                    {
                        // Passes the creator's name, nickname and nameplate to the name tag.
                        _nameTagVM.UpdateDisplay(_dataManager.CreatorName, _dataManager.CreatorNickname,  _dataManager.CreatorNameplate);
                    }

                    if (_codeViewModel != null)
                    {
                        _codeViewModel.SetData(_dataManager.ShareCode);
                    }
                    break;

                case FragglePlobbiesManager.DataChanged.DataChangedReason.ShowSelectedFailed:
                    // This really shouldn't happen, might never
                    break;

                case FragglePlobbiesManager.DataChanged.DataChangedReason.ShowSelected:
                    // Selection refreshes only the show count flag; the show details wait for a
                    // ShowDataUpdated or Highlighted event.
                    RaisePropertyChanged(nameof(HasShows));
                    break;

                case FragglePlobbiesManager.DataChanged.DataChangedReason.FavouritesChanged:
                    // No UI changes on this dataChange event type
                    break;

                // Any reason not listed above is logged as an error and otherwise ignored.
                default:
                    GDbg.DebugLogError("Unknown Reason To Update");
                    break;
            }
        }
    }
}
