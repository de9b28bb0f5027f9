/*
 * Runs a menu soak that opens each top-bar tab in the main menu, times how long the tab's page
 * takes to load, profiles it for a fixed number of seconds and writes the results. Init parses the
 * launch arguments and builds two lookups that MainMenuBehaviour later joins: tab to toggle name,
 * then, once the top bar exists, toggle name to Toggle. ProfileMenuPages then walks the chosen
 * tabs in order. Per-page state (loading time, loaded flag, current profile) is shared between
 * these steps and cleared by Reset after each page. The match and spectator phases do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Rennelor;
using Rennelor.Tools.ParsingUtils;

using MIVAREX.Utility;

using Levels;
using Levels.ScoreZone;


using FG.Common;
using FG.Common.UI;

using FallGuys.Store.Protocol.Client;
using FallGuys.Common.Targeting.Protocol;

using BrisaRa;
using BrisaRa.Store;
using BrisaRa.UI;


public class AutomatedClientProfileMenuBehaviour : AutomatedClientProfileBehaviour
{
    private RoundProfile _currentMenuProfile;
    /// <summary>
    /// Loading time is added up in 0.1-second steps while polling rather than read from a clock, so
    /// three polls record 0.3; Reset sets it back to zero after each page.
    /// </summary>
    private float _currentPageLoadingTime = 0.0f;
    /// <summary>
    /// Set by the IsPageLoaded overloads and read by ProfileMenuPages to decide whether the page
    /// gets profiled.
    /// </summary>
    private bool _isPageLoaded = false;

    private List<TopBarTabNames> _allPagesToProfile;
    private TopBarViewModel _topBarVM;
    private Toggle[] _topBarOptions;
    private WaitForSeconds _waitDuration;
    private enum TopBarTabNames
    {
        Lobby,
        Customiser,
        LiveEvents,
        SeasonPath,
        Store
    }

    private Dictionary<string, Toggle> _pageToggleButtons;
    private Dictionary<TopBarTabNames, string> _pageToggleNames;

    /// <summary>
    /// _waitDuration is built after ParseArguments, so it uses the parsed soak duration; the same
    /// WaitForSeconds instance serves both the first menu wait and every page's profiling window.
    /// </summary>
    public override void Init(AutomatedClient client)
    {
        Debug.Log("[soak] Setting up Menu Soak");
        ParseArguments();
        base.Init(client);
        CreateResultsDirectory();
        DisableFPSCounter();
        SetFakeClientType();
        CreateMenuPageDictionary();
        SetupPagesToProfile();
        SetupSoakTimeout();
        _profileType = "Menus";
        _waitDuration = new WaitForSeconds(_menuSoakDuration);
    }

    private string _menuSoakDurationParam = "-menuSoakDuration";
    /// <summary>
    /// Seconds to stay on each page, and also the wait before profiling starts; default 10.
    /// </summary>
    private int _menuSoakDuration = 10;

    private string _pageToProfileParam = "-pageToProfile";
    /// <summary>
    /// Empty means every tab is profiled; see SetupPagesToProfile.
    /// </summary>
    private string _pageToProfile = "";
    protected override void ParseArguments()
    {
        base.ParseArguments();

        _menuSoakDuration = AutomatedClient.TryLoadParameter(_menuSoakDurationParam, _menuSoakDuration);
        _pageToProfile = AutomatedClient.TryLoadParameter(_pageToProfileParam, _pageToProfile);
    }

    private void CreateMenuPageDictionary()
    {
        // Values are the GameObject names of the top-bar toggles, which LoadMenuPage matches
        // against Toggle.name.
        _pageToggleNames = new Dictionary<TopBarTabNames, string>{
            {TopBarTabNames.Lobby, "HomeButton"}, {TopBarTabNames.Customiser, "CustomiserButton"},
            {TopBarTabNames.LiveEvents, "LiveEventButton"}, {TopBarTabNames.SeasonPath, "SeasonPassButton"},
            {TopBarTabNames.Store, "ShopButton"}
        };
    }

    private void SetupPagesToProfile()
    {
        _allPagesToProfile = new List<TopBarTabNames>();
        TopBarTabNames page;

        // Enum.TryParse is case-sensitive here, so "Store" profiles only the store, while "store",
        // an empty value or an unknown name profiles all five tabs in declaration order, Lobby
        // first.
        if (!String.IsNullOrEmpty(_pageToProfile) && Enum.TryParse<TopBarTabNames>(_pageToProfile, out page))
        {
            _allPagesToProfile.Add(page);
        }
        else
        {
            _allPagesToProfile = Enum.GetValues(typeof(TopBarTabNames)).Cast<TopBarTabNames>().ToList();
        }
    }

    public override IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
        yield return _waitDuration;
        // Without a TopBarViewModel the menu is not ready, so nothing is profiled on this call.
        if (AutomatedClient.IsComponentPresent<TopBarViewModel>())
        {
            SetVsync();
            CreateMenuReferences();
            _initComplete = true;
            if (!_soakComplete)
            {
                yield return ProfileMenuPages(_allPagesToProfile);
            }
        }
        // Checked outside the top-bar branch, so a soak that finished on an earlier call is still
        // reported.
        if (_soakComplete)
        {
            SoakComplete(_client);
        }
    }

    private void CreateMenuReferences()
    {
        _topBarVM = UnityEngine.Object.FindObjectOfType<TopBarViewModel>();
        _topBarOptions = _topBarVM.gameObject.GetComponentsInChildren<Toggle>();
        CreatePageToggleDictionary(_topBarOptions);
    }
    /// <summary>
    /// Dictionary.Add throws if two toggles under the top bar share a name, so toggle names must be
    /// unique.
    /// </summary>
    protected void CreatePageToggleDictionary(Toggle[] toggleList)
    {
        _pageToggleButtons = new Dictionary<string, Toggle>();
        foreach (Toggle toggle in toggleList)
        {
            _pageToggleButtons.Add(toggle.name, toggle);
        }
    }

    /// <summary>
    /// For each page: select its tab, wait for it to load, profile it for the soak duration and
    /// write its stats, then wait a frame and Reset so the loading time and profiler counters start
    /// fresh. A page whose toggle is not found is skipped without a Reset. _soakComplete is set
    /// once the list is exhausted, whether or not any page loaded.
    /// </summary>
    private IEnumerator ProfileMenuPages(List<TopBarTabNames> pageCollection)
    {
        foreach (TopBarTabNames page in pageCollection)
        {
            Debug.Log($"[Soak] Attempting to load page: {page}");
            if (LoadMenuPage(page))
            {
                yield return RecordPageLoadingTime(page);
                if (_isPageLoaded)
                {
                    yield return ProfileMenuPage();
                    RecordProfileStats();
                }
                yield return null;
                Reset();
            }
        }
        _soakComplete = true;

    }

    /// <summary>
    /// Two lookups, tab to name and name to Toggle. Turning the toggle on lets the toggle's own
    /// handlers switch the page. A true result only means the tab was selected, not that its page
    /// has loaded.
    /// </summary>
    private bool LoadMenuPage(TopBarTabNames page)
    {
        if (_pageToggleNames.TryGetValue(page, out string toggleName))
        {
            if (_pageToggleButtons.TryGetValue(toggleName, out Toggle toggle))
            {
                toggle.isOn = true;
                return true;
            }
            else
            {
                Debug.Log($"[Soak] failed to find Toggle button: {toggleName} for {page} page");
                return false;
            }
        }
        else
        {
            Debug.Log($"[Soak] failed to find button name for {page} page. Page references may need updating");
            return false;
        }
    }

    /// <summary>
    /// The store counts as loaded once HasLoadedStore is true, and its bundles are then listed.
    /// Every other tab counts as loaded once its FocusableViewModel is on top.
    /// </summary>
    private IEnumerator RecordPageLoadingTime(TopBarTabNames pageName)
    {
        switch (pageName)
        {
            case TopBarTabNames.Store:
                yield return IsPageLoaded(UnityEngine.Object.FindObjectOfType<SymphonyStoreManagerViewModel>());
                if (_isPageLoaded)
                {
                    GetStoreBundles();
                }
                break;
            default:
                // The selected tab's page is the view its switchable view now shows.
                FG.Common.UI.SwitchableView pages = UnityEngine.Object.FindObjectOfType<MainMenuBuilder>().SwitchableView;
                // Passing true includes inactive children, so the view model is found even while
                // its view is still inactive.
                yield return IsPageLoaded(pages.Views[pages.CurrentViewIndex].GetComponentInChildren<FocusableViewModel>(true));
                break;
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds until the view is on top, for up to 60 seconds from the call. The
    /// flag is set first and cleared on timeout. A null view model skips the wait and leaves
    /// _isPageLoaded as it was.
    /// </summary>
    private IEnumerator IsPageLoaded(FocusableViewModel pageVM)
    {
        if (pageVM != null)
        {
            _isPageLoaded = true;
            float timeout = Time.time + 60.0f;

            while (!pageVM.IsViewOnTop)
            {
                if (Time.time > timeout)
                {
                    Debug.Log($"[Soak] failed to load page within {timeout} second Timeout.");
                    _isPageLoaded = false;
                    break;
                }
                _currentPageLoadingTime += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    /// <summary>
    /// Same polling and 60-second limit as the other overload, but it waits for HasLoadedStore.
    /// </summary>
    private IEnumerator IsPageLoaded(SymphonyStoreManagerViewModel pageVM)
    {
        if (pageVM != null)
        {
            _isPageLoaded = true;
            float timeout = Time.time + 60.0f;

            while (!pageVM.HasLoadedStore)
            {
                if (Time.time > timeout)
                {
                    Debug.Log($"[Soak] failed to load page within {timeout} second Timeout.");
                    _isPageLoaded = false;
                    break;
                }
                _currentPageLoadingTime += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    private string storeBundles;
    /// <summary>
    /// Builds one string in which each storefront id appears once, followed by "|", and every
    /// bundle adds its CMS id and ", ". For example, two bundles in storefront A with ids 1 and 2
    /// give "A|1, 2, ".
    /// </summary>
    private void GetStoreBundles()
    {
        SymphonyStoreBundleViewModel[] bundles = UnityEngine.Object.FindObjectsOfType<SymphonyStoreBundleViewModel>();
        storeBundles = "";
        foreach (SymphonyStoreBundleViewModel bundle in bundles)
        {
            string storefrontId = bundle.BundleData.StorefrontId;
            if (!storeBundles.Contains(storefrontId))
            {
                storeBundles += storefrontId + "|";
            }
            storeBundles += bundle.BundleData.BundleCMS.Id + ", ";
        }
    }

    /// <summary>
    /// The menu soak only uses the main menu phase; the other phases yield a single frame.
    /// </summary>
    public override IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    public override IEnumerator MatchBehaviour()
    {
        yield return null;
    }

    public override IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    /// <summary>
    /// storeBundles is not cleared here, so pages profiled after the store still carry the last
    /// store listing in Variations.
    /// </summary>
    public override void Reset()
    {
        _profilerLogger?.ProfilerStatsReset();
        _currentMenuProfile = null;
        _currentPageLoadingTime = 0.0f;
    }

    /// <summary>
    /// Names the profile after the top bar's current MenuTitle, then stays on the page for the soak
    /// duration before the stats are read.
    /// </summary>
    private IEnumerator ProfileMenuPage()
    {
        Debug.Log("[Soak] Profiling menu page " + _topBarVM.MenuTitle);
        _currentMenuProfile = CreateProfileObject($"MainMenu_{_topBarVM.MenuTitle}", 1, "Client");
        yield return _waitDuration;
    }

    /// <summary>
    /// Writes only when ProfileMenuPage has created a profile. Init and boot times are refreshed
    /// from BootTimeLogger when one exists; otherwise the values already held are written.
    /// </summary>
    private void RecordProfileStats()
    {
        Debug.Log("[Soak] writing out log stats");
        if (_currentMenuProfile != null)
        {
            _currentMenuProfile.LogStats(_profilerLogger?.GetProfilerStats());
            _currentMenuProfile.Source = "Client";
            _currentMenuProfile.LoadingTime = _currentPageLoadingTime;
            _currentMenuProfile.Variations = storeBundles;

            if (Singleton<GlobalGameStateClient>.Instance.BootTimeLogger != null)
            {
                _initTime = Singleton<GlobalGameStateClient>.Instance.BootTimeLogger.InitCompleteTime;
                _bootTime = Singleton<GlobalGameStateClient>.Instance.BootTimeLogger.BootCompleteTime;
            }

            ProfileStats.WriteProfileResults(_profileType, _currentMenuProfile, _resultsFileQualifiedPath, _clientBuildType, _initTime, _bootTime, _commitHash);
        }
    }
}
