/*
 * Drives the main menu's top navigation bar. On Awake it finds the live-event and level-editor
 * tabs among its menu tabs. On each Show or live-event tab change it decides which of those two
 * tabs are visible and gives alternating layout sprites to the visible tabs. Broadcaster events
 * registered in Start update the shop-subscreen flag, nav bar visibility and canvas sort order,
 * while a reload event hides the bar and sets a one-time lobby refocus that runs on the next
 * enable. Setup must supply the SwitchableView before the mobile back button is used.
 */
using System;
using Events;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using BrisaRa.LiveEvents;
using FG.Common.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using Object = UnityEngine.Object;

namespace BrisaRa
{
    public class TopBarViewModel : ScreenViewModel
    {
        /// <summary>
        /// View index the mobile back button returns to when the shop subscreen is not open.
        /// </summary>
        public const int DefaultIndex = 0;

        public enum MenuTabLayout
        {
            BottomUp,
            TopDown,
            /// <summary>
            /// Not a layout itself: its value, the number of layouts before it, is the modulus used
            /// to cycle layout images.
            /// </summary>
            Count
        }

        [Serializable]
        public struct MenuTabLayoutImages
        {
            public Sprite DisableImage;
            public Sprite ActiveImage;
        }
        
        [SerializeField] 
        private SwitchableViewToggleGroupHandler _switchableViewToggleGroupHandler;

        [SerializeField]
        private SwitchableViewRewiredNavigation _switchableViewRewiredNavigation;

        [SerializeField]
        private Toggle _lobbyToggle;

        [SerializeField]
        private GameObject[] _menuTabs;

        [Tooltip("Element0: BottomUp; Element1: TopDown")]
        [SerializeField]
        private MenuTabLayoutImages[] _layoutImages;

        [SerializeField] 
        private Canvas _topBarCanvas;
        
        [SerializeField]
        private GameObject _shopButton = null;

        private string _menuTitle;
        private bool _shopSubscreenOpen;
        private bool _showNavBar = true;
        /// <summary>
        /// int.MinValue marks the tab as absent, since no loop index can equal it; Awake overwrites
        /// it when the tab is found.
        /// </summary>
        private int _liveEventTabIndex = int.MinValue;
        private int _levelEditorTabIndex = int.MinValue;   
        
        private Events.EventSystem.Handle? _shopSubscreenOpenHandle;
        private Events.EventSystem.Handle? _shopSubscreenClosedHandle;
        private Events.EventSystem.Handle? _liveEventMenuTabChangedHandle;
        private Events.EventSystem.Handle? _reloadGameEventHandle;
        
        private SwitchableView _switchableView;
        private LiveEventsMenuTabViewModel _liveEventTab;

        /// <summary>
        /// Set by a reload event and cleared by the next OnEnable, so the lobby refocus happens at
        /// most once per reload.
        /// </summary>
        private bool _shouldForceMainMenuFocus;

        public bool ShopSubscreenOpen
        {
            get => _shopSubscreenOpen;

            private set
            {
                _shopSubscreenOpen = value;
                RaisePropertyChanged(nameof(ShopSubscreenOpen));
            }
        }

        public bool ShowNavBar
        {
            get => _showNavBar;

            private set
            {
                _showNavBar = value;
                // Copies the value into the static IsNavBarHidden so code without a reference to
                // this instance can read it; with several instances the last setter wins.
                IsNavBarHidden = !_showNavBar;
                RaisePropertyChanged(nameof(ShowNavBar));
            }
        }

        public string MenuTitle
        {
            get => _menuTitle;
            set
            {
                // The change notification is raised only when the title actually differs.
                if (_menuTitle != value)
                {
                    _menuTitle = value;
                    RaisePropertyChanged(nameof(MenuTitle), value);
                }
            }
        }
        
        public static bool IsNavBarHidden { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            if (_menuTabs == null)
            {
                return;
            }
            // If several tabs carry a live-event component, the last one found wins; a tab is
            // checked for the level-editor component only if it has no live-event component.
            for (var i = 0; i < _menuTabs.Length; i++)
            {
                if (_menuTabs[i].TryGetComponent(out LiveEventsMenuTabViewModel liveEventTab))
                {
                    _liveEventTabIndex = i;
                    _liveEventTab = liveEventTab;
                }
                else if (_menuTabs[i].TryGetComponent<LevelEditorMenuViewModel>(out _))
                {
                    _levelEditorTabIndex = i;
                }
            }
        }

        private void OnEnable()
        {
            if (_shouldForceMainMenuFocus)
            {
                _shouldForceMainMenuFocus = false;
                // Submits only when the lobby toggle is not already on, and the coroutine waits to
                // submit until IsActive returns true.
                if (_lobbyToggle != null && !_lobbyToggle.isOn)
                { 
                    StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => _lobbyToggle.IsActive(), () => _lobbyToggle.OnSubmit(null)));
                }
            }
        }

        public void Start()
        {
            _shopSubscreenOpenHandle = Broadcaster.Instance.Register<MenuSubscreenOpenCloseEvent>(OnMenuSubscreenOpenClose);
            _liveEventMenuTabChangedHandle = Broadcaster.Instance.Register<LiveEventMenuTabChangedEvent>(_ => OnLiveEventMenuTabChanged());
            _reloadGameEventHandle = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEventHandler);
        }

        private void SetMenuTabsLayout()
        {
            if (_menuTabs == null) return;
            var activeEvent = Singleton<LiveEventsManager>.Instance.GetActiveLiveEvent();
            // The live-event tab needs both the platform flag and a current event; otherwise it is
            // hidden.
            var isLiveEvent = PlayerTargetSettings.LiveEventsEnabled && activeEvent != null;
            var tabCounter = 0;
            var layoutValues = (int) MenuTabLayout.Count;

            for (var i = 0; i < _menuTabs.Length; i++)
            {
                if (i == _liveEventTabIndex)
                {
                    if (!isLiveEvent)
                    {
                        _menuTabs[i].SetActive(false);
                        // The continue skips the image assignment below, so a hidden tab does not
                        // use up a layout slot.
                        continue;
                    }

                    _liveEventTab.SetData(activeEvent);
                    _menuTabs[i].SetActive(true);
                }
                
                if (i == _levelEditorTabIndex)
                {
                    bool isLevelEditor = PlayerTargetSettings.CreativeModeEnabled;
                    if (!isLevelEditor)
                    {
                        _menuTabs[i].SetActive(false);
                        continue;
                    }
                    _menuTabs[i].SetActive(true);
                }
                
                var viewModel = _menuTabs[i].GetComponent<MenuTabViewModel>();
                // Tabs without a MenuTabViewModel also leave the counter unchanged. If
                // _layoutImages has fewer entries than the counter reaches, that tab and every
                // later one are skipped, because the counter then stops advancing.
                if (viewModel == null || _layoutImages.Length <= tabCounter) continue;

                viewModel.DisableImage = _layoutImages[tabCounter].DisableImage;
                viewModel.ActiveImage = _layoutImages[tabCounter].ActiveImage;
                tabCounter++;
                // Cycles 0, 1, 0, … so visible tabs alternate BottomUp and TopDown images; e.g.
                // tabs A, hidden live event, B, C get images 0, 1, 0.
                tabCounter %= layoutValues;
            }
        }

        public void Show()
        {
            ShowNavBar = true;

            // Tab visibility is refreshed before activation, so the bar appears with the current
            // set of tabs.
            SetMenuTabsLayout();

            // Activating an inactive object runs OnEnable, which applies any pending lobby refocus
            // after a reload.
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Setup(SwitchableView switchableView)
        {
            // Stored for OnMobileBackButtonPressed, which uses it directly, so Setup must run
            // before that call.
            _switchableView = switchableView;
            // The null-conditional calls skip a helper field that holds no reference.
            _switchableViewRewiredNavigation?.SetupSwitchableView(switchableView);
            _switchableViewRewiredNavigation?.SetupMenuTabs(_menuTabs);
            _switchableViewToggleGroupHandler?.SetupSwitchableView(switchableView, MainMenuViewModel.IsInBlockingTransition);
        }

        public void OnMenuSubscreenOpenClose(MenuSubscreenOpenCloseEvent evt)
        {
            ShopSubscreenOpen = evt.Open;
            ShowNavBar = evt.ShowNavBar;
            // Sort order comes from the event, so the bar can be layered relative to the subscreen
            // that opened or closed.
            _topBarCanvas.sortingOrder = evt.CustomSortOrder;
        }

        private void OnReloadGameEventHandler(ReloadGameEvent evt)
        {
            _shouldForceMainMenuFocus = true;
            // The bar stays hidden until the next Show, which sets it back to true.
            ShowNavBar = false;
        }

        public bool IsSeasonPassEnabled => Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled;

        // Mobile Back Button has to be in this class due to TopBar Event wiring in prefab
        // Back button is expected to be active while Shop SubMenu is opened, mobile back button work as cancel
        public void OnMobileBackButtonPressed()
        {
            // While the shop subscreen is open the current view is kept; the broadcast below is
            // sent in both cases.
            if (!ShopSubscreenOpen)
            {
                _switchableView.SetView(DefaultIndex);
            }

            Broadcaster.Instance.Broadcast(new MobileBackButtonPressed());
        }

        private void OnLiveEventMenuTabChanged()
        {
            SetMenuTabsLayout();
        }

        protected override void Update()
        {
            // Skips all focus handling, including navigation input, while any popup is active.
            if (!Singleton<PopupManager>.Instance.HasActivePopup)
            {
                InFocusUpdate();
            }
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            
            // Tab navigation input is ignored while the nav bar is hidden, e.g. after a reload or
            // for a subscreen event that hides it.
            if (ShowNavBar)
            {
                _switchableViewRewiredNavigation.UpdateInput();
            }
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // Removes the registrations from the shared Broadcaster so it no longer calls into
            // this destroyed object.
            Broadcaster.Instance.Deregister(_shopSubscreenOpenHandle);
            Broadcaster.Instance.Deregister(_shopSubscreenClosedHandle);
            Broadcaster.Instance.Deregister(_liveEventMenuTabChangedHandle);
            Broadcaster.Instance.Deregister(_reloadGameEventHandle);
        }
    }
}
