/*
 * Handles up/down navigation and mouse selection for a vertical list of achievement tabs. Move
 * events from the MenuInputHandler base are hooked up only while the object is enabled. They step
 * the selection with wrap-around, skipping null or inactive tabs. Both move events and mouse
 * selection go through SelectSettingIndex, which deselects the old tab, selects the new one and
 * can scroll the list to match. The tab list comes from outside through AddAchievementTabs, and
 * the selected index is the state all these paths share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaRa.UI;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class AchievementsScreenInputHandler : MenuInputHandler
    {
        /// <summary>
        /// Scrolled to follow the selection; when left unassigned, selection still works but
        /// nothing scrolls.
        /// </summary>
        [SerializeField] private ScrollRect _scrollRect = null;
        [SerializeField] private List<Prefab_UI_AchievementTab> _tabElements = new List<Prefab_UI_AchievementTab>();

        /// <summary>
        /// Index into _tabElements of the selected tab. AddAchievementTabs and the clamp in
        /// SelectSettingIndex keep it inside the list.
        /// </summary>
        private int _selectedAchievementIndex = 0;

        #region Unity Callbacks

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable means move input reaches this handler
        /// only while it is active. It also keeps handlers from stacking when the object is
        /// re-enabled.
        /// </summary>
        private void OnEnable()
        {
            onMoveUp += OnMoveUp;
            onMoveDown += OnMoveDown;
        }

        private void OnDisable()
        {
            onMoveUp -= OnMoveUp;
            onMoveDown -= OnMoveDown;
        }

        /// <summary>
        /// Takes the caller's list reference as is. If the old selection lies past the new end, it
        /// is pulled back to the last tab, e.g. index 7 with 5 tabs becomes 4, and an empty list
        /// gives 0. No select or deselect callbacks fire here.
        /// </summary>
        public void AddAchievementTabs(List<Prefab_UI_AchievementTab> achievementTabList)
        {
             _tabElements = achievementTabList;
             if (_tabElements != null && _selectedAchievementIndex >= _tabElements.Count)
             {
                 _selectedAchievementIndex = Mathf.Max(0, _tabElements.Count - 1);
             }
        }
        #endregion

        protected override bool UpdateNavigationInput()
        {
            return base.UpdateNavigationInput();
        }

        private void OnMoveUp()
        {
            //Ignore input while holding the mouse button down for best drag experience.
            if (Input.GetMouseButton((int) MouseButton.Left))
            {
                return;
            }

            if (_tabElements.Count == 0)
            {
                return;
            }
            
            // Steps backward, wrapping from 0 to the last tab, until it finds a tab that is
            // non-null and active in the hierarchy. Coming back to the start index means no other
            // tab qualifies, so the selection stays. For example, with 4 tabs, 0 selected and tab
            // 3 inactive, the walk goes 0, 3 (skipped), 2 and selects 2.
            int startIndex = _selectedAchievementIndex;
            int currIndex = _selectedAchievementIndex;        
            do
            {
                currIndex--;            
                if (currIndex < 0)
                {
                    currIndex = _tabElements.Count - 1;
                }
            
                if (currIndex == startIndex)
                {
                    return;
                }
            } while (_tabElements[currIndex] == null || !_tabElements[currIndex].gameObject.activeInHierarchy);

            SelectSettingIndex(currIndex);            
        }
        
        private void OnMoveDown()
        {
            //Ignore input while holding the mouse button down for best drag experience.
            if (Input.GetMouseButton((int) MouseButton.Left))
            {
                return;
            }

            if (_tabElements.Count == 0)
            {
                return;
            }

            
            // Mirrors OnMoveUp in the forward direction. The modulo does the wrap, so with 3 tabs
            // index 2 steps to 0.
            int startIndex = _selectedAchievementIndex;
            var currIndex = _selectedAchievementIndex;        
            
            do
            {
                currIndex++;
                currIndex %= _tabElements.Count;
                
                // If we loop back around we stop - prevents infinite loop
                if (currIndex == startIndex)
                {
                    return;
                }
            } while (_tabElements[currIndex] == null || !_tabElements[currIndex].gameObject.activeInHierarchy);

            SelectSettingIndex(currIndex);
        }

        //Mouse dragging handler is separated so select animation may happen while holding down the mouse button.
        public void SelectSettingIndex(int index, bool modifyScrollPos = true)
        {
            // A null or empty list leaves the selection and scroll untouched.
            if (_tabElements == null || _tabElements.Count <= 0)
            {
                return;
            }

            // The old tab is deselected before the new index is clamped, so OnDeselected runs even
            // when the same index is selected again.
            if (_tabElements[_selectedAchievementIndex] != null)
            {
                _tabElements[_selectedAchievementIndex].OnDeselected();
            }

            // Out-of-range requests select the nearest end of the list instead of being rejected.
            index = Mathf.Clamp(index, 0, _tabElements.Count - 1);
            _selectedAchievementIndex = index;

            if (_tabElements[_selectedAchievementIndex] != null)
            {
                _tabElements[_selectedAchievementIndex].OnSelected();
            }
            
            if (modifyScrollPos && _scrollRect != null)
            {
                // Maps the index to a vertical scroll position where 1 is the top. With 5 tabs,
                // index 0 gives 1.0, index 2 gives 0.5 and index 4 gives 0.0. A single tab avoids
                // the division by zero and stays at the top.
                _scrollRect.verticalNormalizedPosition = _tabElements.Count > 1
                    ? 1.0f - (float) _selectedAchievementIndex / (_tabElements.Count - 1)
                    : 1.0f;
            }
        }

        /// <summary>
        /// Finds the tab by reference and selects it without moving the scroll view. Nothing
        /// happens if the tab is null, the left button is held, the tab is not in the list, or it
        /// is already selected.
        /// </summary>
        public void SelectElementWithMouse(Prefab_UI_AchievementTab achievementTab)
        {
            if (achievementTab == null)
            {
                return;
            }
            
            if (Input.GetMouseButton((int) MouseButton.Left))
            {
                return;
            }
            
            for (int i = 0; i < _tabElements.Count; i++)
            {
                if (_tabElements[i] == achievementTab)
                {
                    if (_selectedAchievementIndex != i)
                    {
                        SelectSettingIndex(i, false);
                    }
                    break;
                }
            }
        }
    }
}
