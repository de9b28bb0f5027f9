/*
 * Works out which show name, image and player-count text the show selector displays. Show data
 * comes from the selected-show dictionary, from CMS show ids in a private or debug lobby, or from
 * a playlist level fetched asynchronously. Each of these paths first refills _cachedShowsData and
 * then calls UpdateSelectedShowText, which turns the list into properties: blank for none, full
 * details for one, and a shared "multiple shows" label for more than one. Handlers are registered
 * in OnEnable and removed in OnDisable, and the private-lobby flag set along the way decides
 * EnableShowTitle.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using FG.Common.CatapultServices;
using FG.Common.Fraggle;
using UniRx;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using Rennelor.Tools.MVVM;
using Events;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI
{
    public class CurrentSelectedShowViewModel : ViewModel
    {

        /// <summary>
        /// Rebuilt from scratch by each display path; the asynchronous level callback also clears
        /// and refills it, so the most recent writer wins.
        /// </summary>
        private List<CurrentSelectedShowViewModelData> _cachedShowsData = new List<CurrentSelectedShowViewModelData>();
        /// <summary>
        /// Loaded only on the playlist path, before the level request is sent, because the callback
        /// reads the minimum player count from it.
        /// </summary>
        private FG.Common.CMS.FragglePrivateLobbiesSettings _privateLobbySettings;

        /// <summary>
        /// Reset in OnEnable and set either by the joined-lobby event or on finding a private lobby
        /// config.
        /// </summary>
        private bool _joinedPrivateLobby = false;

        private const string kMultipleShowsKey = "show_selector_multiple_shows";

        /// <summary>
        /// Example: a host in a private lobby whose mode is not PrivateLobbyMinimal sees the title
        /// only once a private-lobby show is selected. Non-hosts and minimal-mode hosts always see
        /// it. Outside a private lobby, the title shows only in Public mode.
        /// </summary>
        public bool EnableShowTitle
        {
            get
            {
                if(_joinedPrivateLobby)
                {
                    if(BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService.IsLobbyHost && ShowsManager.Instance.SelectedGameMode != ShowsManager.GameMode.PrivateLobbyMinimal)
                    {
                        return ShowsManager.Instance.IsPrivateLobbyShowSelected;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.Public;
                }
            }
        }

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings    _localisedStrings;

        private bool _showPlayerRequirements = false;
        public bool ShowPlayerRequirements
        {
            get => _showPlayerRequirements;
            set
            {
                // Trying to set to True, and there are no FrageLobbies? Don't do it...
                if (ShowsManager.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby && PlayerTargetSettings.FragglePlobbiesEnabled)
                {
                    // The requested value is kept only when the mode is PrivateLobby and the
                    // feature flag is on; in every other case, including a request for false, the
                    // property becomes false and the change is still raised.
                    _showPlayerRequirements = value;
                }
                else
                {
                    _showPlayerRequirements = false;
                }
                RaisePropertiesChanged(nameof(ShowPlayerRequirements));
            }
        }

        private string  _currentSelectedShowImageId = null;
        public  string  CurrentSelectedShowImageId
        {
            get => _currentSelectedShowImageId;
            set 
            {
                _currentSelectedShowImageId = value;
                RaisePropertyChanged(nameof(CurrentSelectedShowImageId));
            }
        }

        private string _currentSelectedShowName = null;
        public string CurrentSelectedShowName
        {
            get => _currentSelectedShowName;
            set
            {
                // When the show selector is turned off, any assigned name is stored as an empty
                // string.
                _currentSelectedShowName = PlayerTargetSettings.ShowSelectorEnabled ? value : "";
                RaisePropertyChanged(nameof(CurrentSelectedShowName));
            }
        }

        private string _currentSelectedPlayerRequirements = null;
        public string CurrentSelectedPlayerRequirements
        {
            get => _currentSelectedPlayerRequirements;
            set
            {
                _currentSelectedPlayerRequirements = value;
                RaisePropertyChanged(nameof(CurrentSelectedPlayerRequirements));
            }
        }

        private void OnEnable()
        {
            Broadcaster.Instance.Register<ShowSelectedChanged>(OnShowSelectedChanged);
            Broadcaster.Instance.Register<PrivateLobbyUpdatedEvent>(OnLobbyShowChanged);
            Broadcaster.Instance.Register<JoinedPrivateLobbyEvent>(OnJoinedPrivateLobby);
            Broadcaster.Instance.Register<OnSuccessfulLogin>(OnLoginToServer);
            Broadcaster.Instance.Register<PrivateLobbyHostShowSelectedEvent>(OnPrivateLobbyHostShowChanged);
            Broadcaster.Instance.Register<FragglePlobbiesManager.DataChanged>(OnPrivateLobbyDataChanged);
            Broadcaster.Instance.Register<DefaultShowSelected>(OnDefaultShowSelected);
            // The flag is cleared before UpdateShowNameFromPrivateLobbyData runs, which sets it
            // back to true if the client is still in a private lobby with a config.
            _joinedPrivateLobby = false;

            PartyStateManager.Instance.OnPlayerJoinedOrLeft += OnPartySizeChanged;
            // Fills the display from the selected shows first; a lobby config found by the next
            // call then replaces it.
            DisplayShowNameFromDict( ShowsManager.Instance.SelectedShowDef );
            UpdateShowNameFromPrivateLobbyData();
            RaisePropertyChanged(nameof(EnableShowTitle));
        }

        private void OnDisable()
        {
            // The name is blanked when disabled, so nothing stale appears before OnEnable refills
            // it.
            CurrentSelectedShowName = string.Empty;
            Broadcaster.Instance.Deregister<ShowSelectedChanged>(OnShowSelectedChanged);
            Broadcaster.Instance.Deregister<PrivateLobbyUpdatedEvent>(OnLobbyShowChanged);
            Broadcaster.Instance.Deregister<DefaultShowSelected>(OnDefaultShowSelected);
            Broadcaster.Instance.Deregister<PrivateLobbyHostShowSelectedEvent>(OnPrivateLobbyHostShowChanged);
            Broadcaster.Instance.Deregister<FragglePlobbiesManager.DataChanged>(OnPrivateLobbyDataChanged);
            Broadcaster.Instance.Deregister<OnSuccessfulLogin>(OnLoginToServer);
            Broadcaster.Instance.Deregister<JoinedPrivateLobbyEvent>(OnJoinedPrivateLobby);
            // The same handlers that OnEnable added are removed here, including the party event.
            PartyStateManager.Instance.OnPlayerJoinedOrLeft -= OnPartySizeChanged;
        }

        private void CachePrivateLobbySettings()
        {
            // Reads the "singleton" entry of the fraggle settings, so that key must exist in the
            // loaded CMS data.
            _privateLobbySettings = CMSLoader.Instance.CMSData.FraggleSettingsData["singleton"].PrivateLobbiesSettings;
        }

        private void OnPartySizeChanged(IPartyMember memberDetails, PartyService.RemoteMemberLoginState state)
        {
            // Party size decides which shows pass the filter, so the selected shows are filtered
            // again whenever someone joins or leaves.
            DisplayShowNameFromDict(ShowsManager.Instance.SelectedShowDef);
        }

        private void OnDefaultShowSelected(DefaultShowSelected e)
        {
            DisplayShowNameFromDict(e.ShowDefs);
        }

         private void OnLobbyShowChanged(PrivateLobbyUpdatedEvent e)
         {
             UpdateShowNameFromPrivateLobbyData();        
         }

        private void OnShowSelectedChanged(ShowSelectedChanged e)
        {
            DisplayShowNameFromDict(e.ShowDefs);
        }

        private void OnJoinedPrivateLobby(JoinedPrivateLobbyEvent e)
        {
            _joinedPrivateLobby = true;
            RaisePropertyChanged(nameof(EnableShowTitle));
            UpdateShowNameFromPrivateLobbyData();
        }

        private void OnPrivateLobbyHostShowChanged(PrivateLobbyHostShowSelectedEvent e)
        {
            // The host's choice is shown at once, then lobby data, when present, overwrites it
            // through the usual path.
            CurrentSelectedShowName = e.ShowName;
            CurrentSelectedShowImageId = e.ShowImageCMS;
            UpdateShowNameFromPrivateLobbyData();
        }

        private void OnPrivateLobbyDataChanged(FragglePlobbiesManager.DataChanged evt)
        {
            // Only a failed show selection clears the display; every other reason is ignored.
            if (evt.Reason == FragglePlobbiesManager.DataChanged.DataChangedReason.ShowSelectedFailed)
            {
                CurrentSelectedShowName = null;
                CurrentSelectedShowImageId = null;
                UpdateShowNameFromPrivateLobbyData();
            }
        }

        private void OnLoginToServer(OnSuccessfulLogin e)
        {
            // The update is deferred to a coroutine so the selected show is read one frame after
            // login.
            StartCoroutine(initialiseShowViewModel());
        }

        private void DisplayShowNameFromDict(Dictionary<ShowData, bool> dict)
        {
            _cachedShowsData.Clear();

            foreach (KeyValuePair<ShowData, bool> show in dict)
            {
                // Entries whose value is false are skipped, so only selected shows are listed.
                if (show.Value)
                {
                    ShowSelectorShow showFromDict = show.Key.ShowSelectorShow;

                    // Outside a party with others, every selected show is kept. Otherwise the
                    // member count must be greater than MinPartySize and at most MaxPartySize.
                    // Example: with 3 members, a show with sizes 2 and 4 is kept, but a show with
                    // sizes 3 and 4 is not.
                    if (!PartyStateManager.Instance.IsInPartyWithOthers() ||
                        (PartyStateManager.Instance.GetNumMembers() > showFromDict.MinPartySize && PartyStateManager.Instance.GetNumMembers() <= showFromDict.MaxPartySize))
                    {
                        _cachedShowsData.Add(new CurrentSelectedShowViewModelData()
                        {
                            ShowName = showFromDict.ShowName,
                            ShowImageCMS = showFromDict.ShowImageCMS?.Id,
                            PlayerRequirementString = PlayerRequirementsFormat(showFromDict.PrivateLobbySize, showFromDict.MinPartySize, showFromDict.MaxPartySize)
                        });
                    }
                }
            }

            UpdateSelectedShowText(_cachedShowsData);
        }

        private void UpdateShowNameFromPrivateLobbyData()
        {
            // Comparing with true covers a null service instance, a null lobby service and not
            // being in a lobby, and all three leave the display as it is.
            if (BrisaRa.CatapultServices.CatapultServices.Instance?.LobbyService?.IsInLobby == true)
            {
                var lobbyDto = BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService.Lobby;
                if (lobbyDto != null)
                {
                    switch (BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService.Lobby.LobbyType)
                    {
                        case FallGuys.Lobby.Protocol.Client.LobbyType.Private:
                            if (lobbyDto.PrivateLobbyConfig != null)
                            {
                                // Finding a private config has the same effect as the joined-lobby
                                // event, even if that event was not received.
                                _joinedPrivateLobby = true;

                                if (lobbyDto.PrivateLobbyConfig.ShowType == FallGuys.Lobby.Protocol.Client.LobbyShowType.Cms && lobbyDto.PrivateLobbyConfig.CmsShowConfig != null)
                                {
                                    // A CMS show goes through the id path, which refills the cache
                                    // and updates the display itself.
                                    DisplayShowNameFromIdsList(new List<string>() { lobbyDto.PrivateLobbyConfig.CmsShowConfig.ShowContentId });
                                }
                                else if (lobbyDto.PrivateLobbyConfig.ShowType == FallGuys.Lobby.Protocol.Client.LobbyShowType.Playlist && lobbyDto.PrivateLobbyConfig.PlaylistShowConfig != null)
                                {
                                    // For a playlist, the cache is emptied, so the update below
                                    // blanks the display until the level data callback fills it.
                                    _cachedShowsData.Clear();

                                    LevelInfoDto levelInfoDto = null;
                                    if (PlaylistDto.TryGetLevelFromAuthTokenPlaylistJson(lobbyDto.PrivateLobbyConfig.PlaylistShowConfig.PlaylistJson?.Value, out levelInfoDto))
                                    {
                                        if (levelInfoDto != null)
                                        {
                                            if (_privateLobbySettings == null)
                                            {
                                                CachePrivateLobbySettings();
                                            }
                                            // The request is asynchronous, and the result arrives
                                            // later in OnFraggleLevelDataReceived.
                                            FraggleCommonManager.Instance.FraggleLevelRepository.RequestFraggleLevelData(new LevelLookupKey(levelInfoDto.ShareCode, levelInfoDto.Version), OnFraggleLevelDataReceived);
                                        }                                    
                                    }
                                }

                                // Runs for every private config. After the CMS path it shows the
                                // same list again; if the show type matches neither branch, it
                                // redisplays whatever the cache already held.
                                UpdateSelectedShowText(_cachedShowsData);
                            }
                            break;
                        // A debug lobby shows its single content id. Other lobby types leave the
                        // display unchanged.
                        case FallGuys.Lobby.Protocol.Client.LobbyType.Debug:
                            if (lobbyDto.DebugLobbyConfig != null)
                            {
                                DisplayShowNameFromIdsList(new List<string>() { lobbyDto.DebugLobbyConfig.ShowContentId });
                            }
                            break;
                    }
                }
            }
        }

        private void OnFraggleLevelDataReceived(FraggleLevelData levelData)
        {
            LevelInfoDto lobbyPlaylistDto = levelData.LevelInfoDto;
            // A null level info leaves the cache and the display untouched.
            if (lobbyPlaylistDto != null)
            {
                _cachedShowsData.Clear();
                _cachedShowsData.Add(new CurrentSelectedShowViewModelData()
                {
                    ShowName = lobbyPlaylistDto.Title,
                    ShowImageCMS = LevelInfoDto.ShowImageCMS(lobbyPlaylistDto),
                    PlayerRequirementString = $"{_privateLobbySettings.MinPlayersOverridden} - {lobbyPlaylistDto.MaxPlayers}"
                });
                UpdateSelectedShowText(_cachedShowsData);
            }
        }

        /// <summary>
        /// Ids not found in the show data are logged and skipped. Here a party member count must be
        /// at most the maximum, as in the check in the dictionary path.
        /// </summary>
        private void DisplayShowNameFromIdsList(List<string> showIds)
        {
            _cachedShowsData.Clear();

            if( showIds != null )
            {
                ShowsData  shows        = CMSLoader.Instance.CMSData.Shows;
                int        count        = showIds.Count;

                for( int i = 0; i < count; ++i )
                {
                    string id = showIds[ i ];
                    if(shows.TryGetValue(id, out Show show))
                    {                    
                        // This path checks IsInParty, while the dictionary path checks
                        // IsInPartyWithOthers, so a member count is compared here whenever any
                        // party exists. The lower bound is still exclusive.
                        if (!PartyStateManager.Instance.IsInParty() ||
                            (PartyStateManager.Instance.GetNumMembers() > show.MinPartySize && PartyStateManager.Instance.GetNumMembers() <= show.MaxPartySize))
                        {
                            _cachedShowsData.Add(new CurrentSelectedShowViewModelData()
                            {
                                ShowName = show.ShowName,
                                ShowImageCMS = show.ShowImageCMS?.Id,
                                PlayerRequirementString = PlayerRequirementsFormat(show.PrivateLobbySize, show.MinPartySize, show.MaxPartySize)
                            });
                        }
                    }
                    else
                    {
                        // Unknown ids only cause a warning, so a bad id can leave the list empty,
                        // which blanks the display.
                        Debug.LogWarning($"[{nameof(CurrentSelectedShowViewModel)}] Unable to find show with id: {id}");
                    }
                }

                UpdateSelectedShowText(_cachedShowsData);
            }

            UpdateSelectedShowText(_cachedShowsData);
        }

        private void UpdateSelectedShowText(List<CurrentSelectedShowViewModelData> showsData)
        {
            // A null list counts as zero shows.
            int showsAvailable = showsData?.Count ?? 0;
            if (showsAvailable == 0)
            {
                CurrentSelectedShowName = string.Empty;
                CurrentSelectedShowImageId = string.Empty;
                ShowPlayerRequirements = false;
            }
            else
            {
                // The first entry's image is used for one show and for several.
                CurrentSelectedShowImageId = showsData[0].ShowImageCMS;
                if (showsAvailable == 1)
                {
                    CurrentSelectedShowName = showsData[0].ShowName;
                    CurrentSelectedPlayerRequirements = showsData[0].PlayerRequirementString;
                    ShowPlayerRequirements = true;
                }
                else
                {
                    // With several shows, the name becomes the localised multiple-shows string,
                    // and CurrentSelectedPlayerRequirements is not changed but is hidden.
                    CurrentSelectedShowName = _localisedStrings.GetString(kMultipleShowsKey);
                    ShowPlayerRequirements = false;
                }
            }
            // EnableShowTitle is computed from other state, so it is raised after every display
            // update.
            RaisePropertyChanged(nameof(EnableShowTitle));
        }

        private string PlayerRequirementsFormat(SizeSwitch privateLobbySize, int minPartySize, int maxPartySize)
        {
            // A numeric lobby size wins over party sizes. Example: a non-numeric or null size with
            // party sizes 1 and 4 gives "1 - 4".
            if (privateLobbySize?.SizeSubType == SizeSwitch.ESizeSubType.Numeric)
            {
                return $"{privateLobbySize.MinPlayers} - {privateLobbySize.MaxPlayers}";
            }
            return $"{minPartySize} - {maxPartySize}";
        }

        /// <summary>
        /// co-routine used to delay the update to the current selected show.
        /// </summary>
        private IEnumerator initialiseShowViewModel()
        {
            yield return null;
            // With no selected show, nothing changes. When the show has no image, only the name is
            // updated and the previous image id stays.
            if (GlobalGameStateClient.Instance.SelectedShow != null)
            {
                CurrentSelectedShowName = GlobalGameStateClient.Instance.SelectedShow.ShowName;
                if (GlobalGameStateClient.Instance.SelectedShow.ShowImageCMS != null)
                {
                    CurrentSelectedShowImageId = GlobalGameStateClient.Instance.SelectedShow.ShowImageCMS.Id;
                }
            }
        }

        /// <summary>
        /// Holds the values for one display row until UpdateSelectedShowText copies them into the
        /// bound properties.
        /// </summary>
        private class CurrentSelectedShowViewModelData
        {
            public string ShowName;
            public string ShowImageCMS;
            public string PlayerRequirementString;
        }
    }
}
