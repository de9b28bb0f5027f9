/*
 * Turns left and right menu input, plus mouse hover and click, into the choice of one tab from a
 * list of UIButtonMenuTab. Awake wires each tab's mouse callbacks and subscribes to the inherited
 * move and select events, and Reset unsubscribes them. ChangeToTab is the single path for
 * switching: it clears the old tab's current and highlighted state, stores the new index, and then
 * either clicks the new tab or, outside mouse mode, only highlights it. Tabs wrap at either end
 * only when _loopTabs is set. Every input update calls InFocusUpdate on each tab so that hold
 * timing keeps running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.UI
{
    public class TabsMenuInputHandler : MenuInputHandler
    {
        #region Public Variables
        #endregion

        #region Serializable Variables
        /// <summary>
        /// List position is the tab index. Mouse clicks arrive with the tab's own serialized
        /// _index, so each tab's _index must equal its position here.
        /// </summary>
        [SerializeField]
        protected List<UIButtonMenuTab> _tabs;


        [SerializeField]
        private bool _deselectOnPointerExit = true;
        /// <summary>
        /// When true, arriving at a tab clicks it at once; when false, the tab is only highlighted
        /// and needs the select input to be confirmed.
        /// </summary>
        [SerializeField]
        private bool _confirmTabAutomatically = true;
        /// <summary>
        /// When true, re-enabling returns to the last tab instead of tab 0, and disabling leaves
        /// the current tab's highlight in place.
        /// </summary>
        [SerializeField]
        private bool _keepTabSelectedOnExit;
        [SerializeField]
        private bool _loopTabs;
        
        /// <summary>
        /// Used by Start and ResetTabSelection; OnEnable does not use it.
        /// </summary>
        [SerializeField]
        private int _defaultTabIndex = 0;
        #endregion
        
        #region Private variables
        private int _currentTabIndex = 0;

        private bool _tabCurrentlySelected = false;
        #endregion
        
        /// <summary>
        /// Assumes _tabs is non-empty; _currentTabIndex only ever takes values that passed
        /// IsTabIndexValid.
        /// </summary>
        private UIButtonMenuTab   CurrentTabButton => _tabs[_currentTabIndex];

        #region Unity Functions

        private void Awake()
        {
            SetupInput();
        }

        //--------------------------------------------------------------------------
        private void Start()
        {
            // Start runs after OnEnable, so on first activation tab 0 (or the kept tab) is chosen
            // first and then replaced by the default tab.
            ChangeToTab(_defaultTabIndex);
        }
        #endregion

        #region Event Handling
        //--------------------------------------------------------------------------
        private void SelectCurrentTab()
        {
            if (_confirmTabAutomatically)
                ConfirmTab();
            else
            {
                //we only need to select tab on startup, if we are in mouse mode,
                //we want to make sure the tab starts off unselected
                if (!IsCurrentlyUsingMouse())
                    CurrentTabButton.Select();
            }
        }

        //--------------------------------------------------------------------------
        private void SetupInput()
        {
            for (int i = 0; i < _tabs.Count; i++)
            {
                // The click callback is ChangeToTab itself, so a mouse click goes through the same
                // switch-and-confirm path as keyboard or pad input.
                _tabs[i].SetMouseCallbacks(HandleTabHoveredWithMouse, ChangeToTab);
            }

            onMoveLeft      += ChangeToPreviousTab;
            onMoveRight     += ChangeToNextTab;
            onSelect        += ConfirmTab;
        }

        //--------------------------------------------------------------------------
        public void Reset() 
        {
            // Unity also calls a method with this name in the editor when the component is added
            // or reset.
            onMoveLeft  -= ChangeToPreviousTab;
            onMoveRight -= ChangeToNextTab;
            onSelect    -= ConfirmTab;
        }

        //--------------------------------------------------------------------------
        private void ConfirmTab()
        {
            // Clicking marks the tab current and runs its button action.
            CurrentTabButton.Click();
        }
        #endregion
        

        #region UI States

        //--------------------------------------------------------------------------
        private void OnEnable()
        {
            ChangeToTab(_keepTabSelectedOnExit ? _currentTabIndex : 0);
        }

        //--------------------------------------------------------------------------
        private void OnDisable() 
        {
            if (!_keepTabSelectedOnExit) 
            {
                // Skipped while the tab is current, because UIButtonMenuTab.Deselect does nothing
                // for the current tab.
                CurrentTabButton.Deselect();
            }
        }

        //--------------------------------------------------------------------------
        public void ResetTabSelection()
        {
            ChangeToTab(_defaultTabIndex);
        }
        #endregion

        //--------------------------------------------------------------------------
        protected override void UpdateInput()
        {
            base.UpdateInput();

            int tabCount = _tabs.Count;
            for (int i = 0; i < tabCount; i++)
            {
                // Each tab's InFocusUpdate advances its hold timing, so tabs are only ticked while
                // this handler updates input.
                _tabs[i].InFocusUpdate();
            }
        }

        //--------------------------------------------------------------------------
        protected override bool UpdateNavigationInput()
        {
            // Navigation goes to the base only while HorizontalAction is above -1; otherwise no
            // navigation is reported.
            return HorizontalAction > -1 ? base.UpdateNavigationInput() : false;
        }

        //--------------------------------------------------------------------------
        private void HandleTabHoveredWithMouse(bool selected, int tabIndex)
        {
            if (selected)
            {
                // Hover only changes the highlight; it does not change _currentTabIndex.
                _tabs[tabIndex].Select();
            }
            else if (_deselectOnPointerExit)
            {
                _tabs[tabIndex].Deselect();
            }
        }

        //--------------------------------------------------------------------------
        private void ChangeToTab(int tabIndex)
        {
            // Out-of-range requests are ignored. For example, a default index of 5 with three tabs
            // keeps the current tab.
            if (!IsTabIndexValid(tabIndex))
                return;

            // This must come before Deselect: Deselect returns early while IsCurrentTab is true,
            // so clearing the flag first lets the old highlight drop.
            CurrentTabButton.SetNotCurrentTab();
            CurrentTabButton.Deselect();

            _currentTabIndex = tabIndex;
            
            SelectCurrentTab();
        }

        //--------------------------------------------------------------------------
        private bool IsTabIndexValid(int tabIndex)
        {
            return tabIndex >= 0 && tabIndex < _tabs.Count;
        }

        //--------------------------------------------------------------------------
        private void ChangeToPreviousTab()
        {
            // Example: on tab 0 of four with looping on, this moves to tab 3; with looping off,
            // nothing happens.
            int newTab = _currentTabIndex - 1;
            if (newTab < 0)
            {
                if (_loopTabs)
                {
                    newTab = _tabs.Count - 1;
                }
                else
                {
                    return;
                }
            }

            ChangeToTab(newTab);
        }

        //--------------------------------------------------------------------------
        private void ChangeToNextTab()
        {
            // Example: on tab 3 of four with looping on, this moves to tab 0; with looping off,
            // nothing happens.
            int newTab = _currentTabIndex + 1;
            if (newTab >= _tabs.Count)
            {
                if (_loopTabs)
                {
                    newTab = 0;
                }
                else
                {
                    return;
                }
            }

            ChangeToTab(newTab);
        }
    }
}
