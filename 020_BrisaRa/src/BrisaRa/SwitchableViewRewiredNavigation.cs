using Events;
using FG.Common.UI;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa
{
    public class SwitchableViewRewiredNavigation : MonoBehaviour
    {
        /// <summary>
        /// Rewired action ids for the previous and next tab buttons; TabbedNavigation uses the same
        /// values.
        /// </summary>
        private const int PreviousTabAction = 9;
        private const int NextTabAction = 10;

        [FormerlySerializedAs("_switchingView")] [SerializeField] private SwitchableView _switchableView;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private GameObject[] _menuTabs;
        [SerializeField] private bool _useMenuTabs = false;

        [Space]
        [Tooltip("Disable the rewired navigation for an specific amount of time after calling OnEnable()")]
        [SerializeField] private bool _disableNavigationOnEnable;
        /// <summary>
        /// With the default of 0.25, tab input is ignored for a quarter second of unscaled time
        /// after each enable.
        /// </summary>
        [SerializeField] private float _disableNavigationOnEnableTime = 0.25f;

        public SwitchableView SwitchableView => _switchableView;

        private Player _rewiredPlayer;

        private float _enabledTime;
        private bool _shouldDisableNavigation;

        void Start()
        {
            UnityEngine.Assertions.Assert.IsNotNull(_switchableView, "SwitchableViewRewiredNavigation doesn't have an attached SwitchableView!");
            _rewiredPlayer = ReInput.players.GetPlayer(0);

            SetupSwitchableView(_switchableView);
        }

        void OnEnable()
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.interactable = true;
            }

            // Registered on every enable and removed on disable, so the top bar block event only
            // reaches this object while it is active.
            Broadcaster.Instance.Register<TopBarBlockEvent>(OnDisableInput);
            _enabledTime = Time.unscaledTime;
            _shouldDisableNavigation = _disableNavigationOnEnable;
        }

        void OnDisable()
        {
            Broadcaster.Instance.Deregister<TopBarBlockEvent>(OnDisableInput);
        }

        private void OnDisableInput(TopBarBlockEvent data)
        {
            // Like OnEnable, this checks _canvasGroup for null.
            if (_canvasGroup != null)
            {
                _canvasGroup.interactable = data.IsInteractable;
            }
        }

        /// <summary>
        /// Polled by the caller, as this component has no Update of its own.
        /// </summary>
        public void UpdateInput()
        {
            // Should we disable navigation for a specific amount of time?
            if (_shouldDisableNavigation)
            {
                float timeSinceEnable = Time.unscaledTime - _enabledTime;

                // If we're still in the disable time, return, without doing anything
                if (timeSinceEnable < _disableNavigationOnEnableTime)
                {
                    return;
                }
                // The delay is cleared once, so later frames skip the time check.
                _shouldDisableNavigation = false;
            }

            // Previous wins when both buttons go down on the same frame.
            if (_rewiredPlayer.GetButtonDown(PreviousTabAction))
            {
                GetPreviousAvailableMenuTab();
            }
            else if (_rewiredPlayer.GetButtonDown(NextTabAction))
            {
                GetNextAvailableMenuTab();
            }
        }

        public void GetNextAvailableMenuTab()
        {
            // We don't want to switch far too quickly
            if(MainMenuViewModel.IsInBlockingTransition() || _switchableView == null)
            {
                return;
            }

            int nextView = GetNextAvailableMenuTab(NextTabAction);
            ChangeTab(nextView);
        }

        public void GetPreviousAvailableMenuTab()
        { 
           // We don't want to switch far too quickly
            if(MainMenuViewModel.IsInBlockingTransition() || _switchableView == null)
            {
                return;
            }

            int nextView = GetNextAvailableMenuTab(PreviousTabAction);
            ChangeTab(nextView);
        }

        private void ChangeTab(int nextViewIndex)
        {
            // int.MaxValue counts as no target, though the tab search shown never returns it.
            if (nextViewIndex != int.MaxValue)
            {
                _switchableView.SetView(nextViewIndex, true);
            }
        }

        public void SetView(int viewIndex) => _switchableView.SetView(viewIndex);

        public void SetupSwitchableView(SwitchableView switchableView)
        {
            _switchableView = switchableView;
            if (_switchableView != null)
                _switchableView.wrapIndex = true;
        }

        public void SetupMenuTabs(GameObject[] menuTabs)
        {
            _menuTabs = menuTabs;
            _useMenuTabs = true;
        }

        /// <summary>
        /// The step is +1 for the next action and -1 for anything else. Without menu tabs it
        /// returns the raw neighbour index; with them it skips inactive tabs and wraps, so with 4
        /// tabs and index 3, next gives 0.
        /// </summary>
        private int GetNextAvailableMenuTab(int action)
        {        
            int currentIndex = _switchableView.CurrentViewIndex;
            int index = currentIndex;

            int multiply = action == NextTabAction ? 1 : -1;    

            // If we don't want to make any rule for the tabs, we'll use the default one
            if(!_useMenuTabs)
            {
                 return index += multiply;
            }

            // This loop start in the current tab and go through all of them.
            // Once it finds a tab that is enabled, it returns the current index.
            for(int i = 0; i < _menuTabs.Length; ++i)
            {  
                // The loop runs at most Length times, so every tab, the current one included, is
                // checked once.
                index += multiply;

                // If the next index is bigger that the number of tabs, return to the first one
                if(index >= _menuTabs.Length)
                {
                    index = 0;
                }
                // If the next index is -1, it means a move to the left from the first tab
                // So we'll return to the end of the loop
                else if(index == -1)
                {
                    index = _menuTabs.Length - 1;
                }

                // If the selected tab is active, return the new index
                if(_menuTabs[index].gameObject.activeSelf)
                {
                    return index;
                }
            }

            return currentIndex; // All the tabs are disabled, so we stay in the current one 
        }
    }
}
