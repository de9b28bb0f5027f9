/*
 * Backs a debug lobby screen where the host picks one show, a human player cap and a bot count,
 * then sends them to the lobby service. On Start it builds the show list from CMS data, sets the
 * nav prompts and, for a debug lobby with a stored config, pre-fills the fields. Each property
 * setter raises change notifications only when the stored value changes, and the numeric ones also
 * refresh their paired text properties. Changing ShowFilter rebuilds the list. ApplyConfig sends
 * the request and closes the screen at once; a failure later shows an error popup.
 */
using System.Collections.Generic;
using Catapult;
using Catapult.Protocol;
using Events;
using FG.Common;
using FG.Common.CMS;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.Utils;
using BrisaRa.UI.Core;
using BrisaRa.UI.PrivateLobby;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa.UI {
  public class DebugLobbyMenuViewModel : ScreenViewModel {
    private string _showFilter;
    /// <summary>
    /// Starts at 60 and is kept when no debug config or CMS size overrides it.
    /// </summary>
    private int _maxHumanPlayers = 60;
    private int _botCount = 0;
    private List<EpisodeListViewModelItemData> _showList;
    private string _selectedShow;
    private PrivateLobbyScreenViewModel _privateLobbyViewModel;

    /// <summary>
    /// Filter string for the episode list.
    /// </summary>
    public string ShowFilter {
      get { return _showFilter; }
      set {
        if(!string.Equals(value, _showFilter)) {
          _showFilter = value;
          // Runs before the notification, so listeners see the list already filtered.
          FilterShowList(_showFilter);
          RaisePropertyChanged(propertyName: nameof(ShowFilter));
        }
      }
    }

    /// <summary>
    /// All eligible shows
    /// </summary>
    public List<EpisodeListViewModelItemData> ShowList {
      get { return _showList; }
      set {
        _showList = value;
        RaisePropertyChanged(propertyName: nameof(ShowList));
      }
    }

    public float MaxHumanPlayers {
      get { return _maxHumanPlayers; }
      set {
        // The float is truncated toward zero, so a slider value of 59.8 stores 59; a value that
        // truncates to the current int raises no notification.
        if((int)value != _maxHumanPlayers) {
          _maxHumanPlayers = (int)value;
          RaisePropertyChanged(propertyName: nameof(MaxHumanPlayers));
          RaisePropertyChanged(propertyName: nameof(MaxHumanPlayersText));
        }
      }
    }

    public string MaxHumanPlayersText {
      get { return _maxHumanPlayers.ToString(); }
    }

    public float BotCount {
      get { return _botCount; }
      set {
        if((int)value != _botCount) {
          _botCount = (int)value;
          RaisePropertyChanged(propertyName: nameof(BotCount));
          RaisePropertyChanged(propertyName: nameof(BotCountText));
        }
      }
    }

    public string BotCountText {
      get { return _botCount.ToString(); }
    }

    public string SelectedShow {
      get { return _selectedShow; }
      set {
        if(!string.Equals(_selectedShow, value)) {
          _selectedShow = value;
          RaisePropertyChanged(propertyName: nameof(SelectedShow));
        }
      }
    }

    /********************************************************************
    * Unity Overrides
    ********************************************************************/
    #region Unity Components
    public void Start() {
      _privateLobbyViewModel = GetComponentInParent<PrivateLobbyScreenViewModel>();

      GenerateShowList();
      UpdateNavPrompts();
      SetCurrentValues();
    }
    #endregion

    private void SetCurrentValues() {
      ILobbyService lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
      // Only a debug lobby with a stored config pre-fills the fields; otherwise the defaults of 60
      // players and 0 bots stay.
      if(lobbyService != null && lobbyService.IsDebugLobby && lobbyService.Lobby.DebugLobbyConfig != null) {
        SelectedShow = lobbyService.Lobby.DebugLobbyConfig.ShowContentId;
        MaxHumanPlayers = lobbyService.Lobby.DebugLobbyConfig.MaxPlayerCount.Value;
        BotCount = lobbyService.Lobby.DebugLobbyConfig.BotCount;
      }
    }

    /// <summary>
    /// Update nav button states and functions to their current values
    /// </summary>
    private void UpdateNavPrompts() {
      Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action> {
      { NavPrompt.Select, null },
      { NavPrompt.Confirm, null },
      { NavPrompt.Back, OnBackPressed },
      { NavPrompt.TouchBack, OnBackPressed },
    }));
    }

    /// <summary>
    /// Builds list of game episodes and sets the episode list
    /// </summary>
    private void GenerateShowList() {
      ShowsData shows = ((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).Shows;

      List<EpisodeListViewModelItemData> tempList = new List<EpisodeListViewModelItemData>();
      foreach(string showKey in shows.Keys) {
        // String.Contains is ordinal and case-sensitive, so the filter "Show" does not match the
        // key "show_x"; a null or empty filter lets every key through.
        if(!string.IsNullOrEmpty(_showFilter) && !showKey.Contains(_showFilter)) {
          continue;
        }

        string showName = "";
        Show show;
        if(shows.TryGetValue(showKey, out show)) {
          // The display name goes on a second line under the key, and a show without a name shows
          // the key alone.
          showName = !string.IsNullOrEmpty(show.ShowName) ? "\n" + show.ShowName : "";
        }
        // The foreach variable is fresh on each iteration, so each click callback selects its own
        // key.
        tempList.Add(new EpisodeListViewModelItemData() {
          EpisodeName = showKey + showName,
          ClickCallback = () => { OnShowSelected(showKey); }
        });
      }

      // A new list is always assigned, so ShowList raises a change even when the entries are
      // identical.
      ShowList = tempList;
    }

    private void OnShowSelected(string showKey) {
      SelectedShow = showKey;
    }

    /// <summary>
    /// The argument is not read; GenerateShowList reads _showFilter, which the ShowFilter setter
    /// assigns just before calling here.
    /// </summary>
    private void FilterShowList(string filter) {
      GenerateShowList();
    }

    public void ApplyConfig() {
      ILobbyService lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
      if(lobbyService != null) {
        List<string> showsList = new List<string>() { SelectedShow };
        // Exactly one show is sent, with the current truncated player and bot counts.
        lobbyService.HostChangeSelectedShows(showsList, null, 1, (int)MaxHumanPlayers, (int)BotCount)
          .SubscribeWithOnError<Result<LobbyDto>>(OnChangeSelectedShowsError);
      }
      // Runs without waiting for the request, so the screen closes even if the call later fails.
      OnBackPressed();
    }

    private void OnChangeSelectedShowsError(System.Exception obj) {
      PopupUtils.ShowErrorPopup("private_lobbies_error_title", "lobby_unknown_error_message", null, null);
    }

    public void OnBackPressed() {
      AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);
      HideScreen();
    }

    public void SetDefaultMatchMaxSize(bool usePublicMatchSettings) {
      int maxPlayers = 60; // Default.
      Show show;
      // If the selected show is not in the CMS data, the default of 60 is kept.
      if(((FallGuysCMSCommonData)CMSLoader.Instance.CMSData).Shows.TryGetValue(SelectedShow, out show)) {
        SizeSwitch sizeSwitch = show.PrivateLobbySize; // Private lobby setting by default.

        if(usePublicMatchSettings) {
          sizeSwitch = show.Size; // Public match setting.
        }

        // Only an ExplicitMax switch gives a fixed count; a null switch or any other subtype falls
        // back to the matchmaking profile.
        if(sizeSwitch != null && sizeSwitch.SizeSubType == SizeSwitch.ESizeSubType.ExplicitMax) {
          maxPlayers = sizeSwitch.MaxPlayers;
        } else {
          // For random shows, get the player count default value from matchmaking settings.
          string matchmakingProfileId = GlobalGameStateClient.Instance.PlayerProfile.serverSettings.MatchmakingEnvironmentProfile;
          SettingsMatchmakingMultiplayProfiles matchmakingMultiplayProfile;
          // With a blank or unknown profile id, or a null config for the show's solo or squad
          // type, maxPlayers stays 60.
          if(!string.IsNullOrWhiteSpace(matchmakingProfileId) && CMSUtils.TryGetProfileById(matchmakingProfileId, out matchmakingMultiplayProfile)) {
            if(show.IsSquadShow && matchmakingMultiplayProfile.SquadsConfig != null) {
              maxPlayers = matchmakingMultiplayProfile.SquadsConfig.GetDefaultMaxPlayerCount();
            } else if(!show.IsSquadShow && matchmakingMultiplayProfile.SoloConfig != null) {
              maxPlayers = matchmakingMultiplayProfile.SoloConfig.DefaultShowMax;
            }
          }
        }
      }

      // Goes through the setter, so the player count text refreshes only when the value differs.
      MaxHumanPlayers = maxPlayers;
    }
  }
}
