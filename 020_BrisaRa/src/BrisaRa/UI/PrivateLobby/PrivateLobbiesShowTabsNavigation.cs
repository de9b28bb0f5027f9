using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using BrisaRa.Fraggle.Permissions;

namespace BrisaRa.UI.PrivateLobby
{
  /**
   * Handles navigating the show toggles
  */
  public class PrivateLobbiesShowTabsNavigation : MonoBehaviour
  {
    [SerializeField]
    Toggle[] _toggles;

    int _activeIndex = 0;
    int _defaultIndex = 0;
    TweenOnToggle[] _tweeners;
    Player _rewiredPlayer;

    // Start is called before the first frame update
    void Start()
    {
      _rewiredPlayer = ReInput.players.GetPlayer(0);
      ConfigureToggles();

      // Either cabin mode or missing UGC permission moves the default tab off the Fraggle tabs.
      if(CabinModeStatusHelper.IsUserInCabinMode())
      {
        SetDefaultToFirstNonFraggleTab();
      }
      
      //User has lost access to Player UGC
      if (UGCPlatformPermissionsHandler.HasPermission != true)
      {
        SetDefaultToFirstNonFraggleTab();
      }
    }

    void SetDefaultToFirstNonFraggleTab()
    {
      // Picks the first tab that is neither Fraggle nor "mylevels"; if none qualifies, the default
      // stays at 0.
      GDbg.assert(FragglePlobbiesManager.Instance.TabData.Count > 0, "No show tabs!!!");
      _defaultIndex = 0;
      bool didFailToFindTab = false;
      for(int i=0; i<FragglePlobbiesManager.Instance.TabData.Count; ++i)
      {
        PrivateLobbyShowTabData tab = FragglePlobbiesManager.Instance.TabData[i];
        if( !tab.IsFraggle && tab.Id != "mylevels" )
        {
          _defaultIndex = i;
          break;
        }

        // Set only when an earlier tab was skipped, so a qualifying first tab (index 0) is not
        // reported as a failure.
        didFailToFindTab = true;
      }

      if( _defaultIndex == 0 && didFailToFindTab )
      {
        GDbg.DebugLogWarning($"[{nameof(PrivateLobbiesShowTabsNavigation)}] No non-Fraggle tabs available to default to for cabined user");
      }


    }

    private void ConfigureToggles()
    {
      int i = 0;
      _tweeners = new TweenOnToggle[_toggles.Length];

      foreach (var toggle in _toggles)
      {
        // The index is copied per iteration so each listener captures its own value rather than
        // the shared counter.
        var localIndex = i++;
        // Listeners are cleared first so calling SetToggles again does not stack duplicate
        // handlers.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener((on) => HandleToggled(on, localIndex));
        _tweeners[localIndex] = toggle.GetComponent<TweenOnToggle>();
      }
    }

    /// <summary>
    /// Sets up the toggles after the fact, for instance after dynamically changing them, could be wedding cake or similar
    /// </summary>
    /// <param name="toggles"></param>
    public void SetToggles(Toggle[] toggles)
    {
      _toggles = toggles;
      ConfigureToggles();
      ResetTabSelected();
      SetTabSelected(_defaultIndex);
    }

    // Update is called once per frame
    void Update()
    {
      if (MainMenuViewModel.IsInBlockingTransition())
        return;

      // Rewired action ids 9 and 10 step one tab left and right, wrapping at both ends.
      if (_rewiredPlayer.GetButtonDown(9))
      {
        SetTabSelected(_activeIndex - 1);
      }
      else if (_rewiredPlayer.GetButtonDown(10))
      {
        SetTabSelected(_activeIndex + 1);
      }
    }

    public void ResetTabSelected()
    {
      for (int i = 0; i < _toggles.Length; i++)
      {
        _toggles[i].interactable = true;
        _toggles[i].isOn = false;
      }
    }

    // <summary>
    /// Selectes the tab to the right, if the right most one is selected, moves to the left most one
    /// </summary>
    public void CycleTabRight()
    {
     
      SetTabSelected(_activeIndex + 1);
    }

    // <summary>
    /// Selectes the tab to the left, if the left most one is selected, moves to the right most one
    /// </summary>
    public void CycleTabLeft()
    {
     
      SetTabSelected(_activeIndex - 1);
    }

    public void SetTabSelected(int index)
    {
      index = WrapIndex(index);
      // A non-interactable tab is skipped with no fallback, so the selection stays where it is.
      if (_toggles[index].interactable)
      {
        _toggles[index].isOn = true;
      }
    }

    int WrapIndex(int index)
    {
      if(_toggles == null || _toggles.Length == 0)
      {
        return 0;
      }
      else if (index < 0)
      {
        // Only correct for values down to minus the length; for example, with 4 toggles, -1 gives
        // 3, but -5 gives 1 instead of 3.
        return Mathf.Abs(_toggles.Length - Mathf.Abs(index));
      }
      else
      {
        return (index % _toggles.Length);
      }
    }

    void HandleToggled(bool isOn, int index)
    {
      //Handle the big animations
      var tweener = _tweeners[index];
      if (tweener != null)
      {
        if (isOn)
        {
          tweener.Highlight();
        }
        else
        {
          tweener.Reset();
        }

        tweener.ToggleValueChanged(_toggles[index]);
      }

      // A toggle that is already active still refreshes its tween, but does not reselect the tab
      // in the manager.
      if (index == _activeIndex)
        return;

      //Handle the small animations
      if (isOn)
      {
        _activeIndex = index;
        FragglePlobbiesManager.Instance.SelectTab(_activeIndex, playAudioEvent: true);
      }

    }
  }
}
