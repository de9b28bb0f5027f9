/*
 * Builds the achievements screen each time it is enabled. It creates one tab per achievement from
 * AchievementManager, unlocked ones first and marked unlocked, then locked ones. It passes the
 * full tab list to the input handler, fills the progress bar and label, and highlights the first
 * tab. Disabling destroys every tab and shows the top-right group again, so tabs never carry over
 * between visits. While the screen has focus it polls Rewired player 0 to exit, and on gaining
 * focus it publishes nav prompts that map Back and TouchBack to ExitScreen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using FG.Common;

using BrisaRa;
using BrisaRa.UI;
using TMPro;

// This script handles the setup of the achievements UI.
public class Prefab_UI_AchievementsMenu : OptionsViewModel
{
    [SerializeField]
    private Prefab_UI_AchievementTab _achievementTabPrefab;
    [SerializeField]
    private Transform _achievementTabParent;
    [SerializeField]
    private GameObject _topRightGroup;
    [SerializeField]
    private Image _progressBarMask;
    [SerializeField]
    private TextMeshProUGUI _achievementProgressText;
    [SerializeField]
    private AchievementDataSO _achievementDataSO;

    /// <summary>
    /// Holds only the tabs made by the latest SetupAchievementTabs; cleared when they are
    /// destroyed.
    /// </summary>
    private List<Prefab_UI_AchievementTab> _achievementTabsList = new List<Prefab_UI_AchievementTab>();
    private AchievementsScreenInputHandler _achievementInputHandler;
    private MainMenuManager _mainMenuManager;
    private AchievementManager _achievementsManager;
    private Rewired.Player _rewiredPlayer;

    /// <summary>
    /// When true, the next focused update recomputes the progress bar and label once.
    /// </summary>
    private bool _updateProgressBarOnce = true;
    /// <summary>
    /// Captured from the label's own text on the first update and reused after that.
    /// </summary>
    private string _progressTextFormat;

    public void Start()
    {
        _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
        _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
    }

    public void OnEnable()
    {
        // Fetched here rather than in Start, because Unity calls OnEnable before Start and
        // SetupAchievementTabs needs the manager right away.
        if (_achievementsManager == null)
            _achievementsManager = ServiceLocator.Service<AchievementManager>.Get();

        SetupAchievementTabs();

        // Set after SetupAchievementTabs, which has already cleared it, so the first focused frame
        // refreshes the progress a second time.
        _updateProgressBarOnce = true;
        _topRightGroup?.SetActive(false);
    }

    // Sets up all the achievement tabs by creating a new instance of the its prefab
    public void SetupAchievementTabs()
    {
        // The input handler is looked up on this GameObject once and then cached.
        if (_achievementInputHandler == null)
        {
            _achievementInputHandler = GetComponent<AchievementsScreenInputHandler>();
        }

        foreach (AchievementManager.AchievementData achievementUnlocked in _achievementsManager.UnlockedAchievementsList)
        {
            // Unlocked tabs are created first, so they come before locked tabs both as siblings
            // under the parent and in the list the input handler receives.
            Prefab_UI_AchievementTab newAchievementTab = Instantiate(_achievementTabPrefab.gameObject, _achievementTabParent).GetComponent<Prefab_UI_AchievementTab>();
            newAchievementTab.SetInputHandler(_achievementInputHandler);
            newAchievementTab.SetAchievementData(achievementUnlocked);
            // Only unlocked achievements get this call; locked tabs stay in whatever state
            // SetAchievementData leaves them.
            newAchievementTab.UnlockAchievement();

            _achievementTabsList.Add(newAchievementTab);
        }

        foreach (AchievementManager.AchievementData achievementLocked in _achievementsManager.LockedAchievementsList)
        {
            Prefab_UI_AchievementTab newAchievementTab = Instantiate(_achievementTabPrefab.gameObject, _achievementTabParent).GetComponent<Prefab_UI_AchievementTab>();

            newAchievementTab.SetInputHandler(_achievementInputHandler);
            newAchievementTab.SetAchievementData(achievementLocked);

            _achievementTabsList.Add(newAchievementTab);
        }

        _achievementInputHandler.AddAchievementTabs(_achievementTabsList);      // Add all our achievement tabs to our input handler
        UpdateAchievementProgress();                                            // Update the bar
        // Runs after the tabs are handed to the input handler, so index 0 is the first unlocked
        // tab, or the first locked one when none are unlocked.
        ResetAchievementHighlight();                                            // Reset whats highlighted
    }


    public void DestroyAchievementTabs()
    {
        foreach (Prefab_UI_AchievementTab achievementTabToDelete in _achievementTabsList)
        {
            Destroy(achievementTabToDelete.gameObject);
        }

        // Clearing keeps the next SetupAchievementTabs from starting with references to destroyed
        // tabs.
        _achievementTabsList.Clear();
    }

    public void OnDisable()
    {
        _topRightGroup?.SetActive(true);
        DestroyAchievementTabs();
    }

    /// <summary>
    /// Called in the update loop if the achievement screen is in focus
    /// </summary>
    protected override void InFocusUpdate()
    {
        base.InFocusUpdate();

        // Checking if we want to exit out of the screen
        if (_rewiredPlayer.GetButtonDown(16))
        {
            ExitScreen();
        }

        if (_updateProgressBarOnce)
        {
            // Once this update clears the flag, the bar stays unchanged until the next OnEnable
            // sets it again.
            UpdateAchievementProgress();
        }
    }

    private void UpdateAchievementProgress()
    {
        int totalAchievements = _achievementsManager.AchievementDataDictCount;
        int unlockedAchievements = _achievementsManager.UnlockedAchievementsList.Count;
        // Example: 3 unlocked of 12 total gives 25, and 2 of 3 gives 66.67, which the int cast
        // below truncates to 66.
        float achievementPercentage = Mathf.Clamp((float)unlockedAchievements / totalAchievements * 100, 0, 100);
        // The same ratio, unscaled, drives the mask fill: 3 of 12 gives 0.25.
        _progressBarMask.fillAmount = Mathf.Clamp((float)unlockedAchievements / totalAchievements, 0, 100);

        // The label's original text is the format string, kept aside so every update formats
        // from it.
        if (_progressTextFormat == null)
            _progressTextFormat = _achievementProgressText.text;
        // The format's slots are {0} unlocked count, {1} total count and {2} whole-number
        // percentage.
        _achievementProgressText.text = string.Format(_progressTextFormat, unlockedAchievements, totalAchievements, (int)achievementPercentage);
        _updateProgressBarOnce = false;
    }

    private void ResetAchievementHighlight()
    {
        _achievementInputHandler.SelectSettingIndex(0, true);
    }

    public override void OnGainFocus()
    {
        base.OnGainFocus();

        // Select is listed with no action, while both Back prompts close the screen.
        Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>
        {
            {NavPrompt.Select, null},
            {NavPrompt.Back, ExitScreen},
            {NavPrompt.TouchBack, ExitScreen}
        }));

    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
        // Raised with no prompt map, the counterpart of the event raised in OnGainFocus.
        Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
    }

    public void ExitScreen()
    {
        // The highlight goes back to the first tab before the screen closes.
        ResetAchievementHighlight();
        Close();
    }
}
