/*
 * Tab button that routes mouse input to an owning handler by its serialized _index. It tracks two
 * bound flags: IsCurrentTab for the confirmed tab and IsHighlightedTab for the hovered or
 * navigated one. A left pointer down reports the click to the handler instead of invoking
 * directly, and enter and exit report hover. While a tab is current, Select and Deselect do
 * nothing, so SetNotCurrentTab must run first before the highlight can be cleared. Click marks the
 * tab current, plays the click tween and runs the inherited InvokeComponent.
 */
using System;
using BrisaRa.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa.UI
{
    /// <summary>
    /// Listing IPointerDownHandler and IPointerExitHandler again sends Unity's pointer events to
    /// this class's methods instead of UIButtonBase's, so a pointer down here never sets
    /// PointerDown.
    /// </summary>
    public class UIButtonMenuTab : UIButtonBase, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
    {
        #region Serializable Variables        
        /// <summary>
        /// Sent to the handler's callbacks as the tab's identity; it must match the tab's position
        /// in the handler's list.
        /// </summary>
        [SerializeField]
        private int _index;


        [Header("Animation")]
        [Tooltip("Tweens will only play if the corresponding Enable Tween is ticked")]        
        [SerializeField] private UITweenTriggerComponent _optionalTweening;

        [SerializeField]
        private bool _enableTweenSelect = true;
        [SerializeField]
        private bool _enableTweenDeselect = true;
        [SerializeField]
        private bool _enableTweenClick = true;
        #endregion
        
        #region Private variables

        private Action<bool, int>   _onSelectChanged;
        private Action<int>         _onClicked;

        private bool                _isCurrentTab;
        private bool                _isHighlightedTab;
        #endregion

        #region Public Properties

        public bool IsCurrentTab
        {
            get { return _isCurrentTab; }
            set
            {
                _isCurrentTab = value;
                RaisePropertyChanged(nameof(IsCurrentTab));
            }
        }

        public bool IsHighlightedTab
        {
            get { return _isHighlightedTab; }
            set
            {
                _isHighlightedTab = value;
                RaisePropertyChanged(nameof(IsHighlightedTab));
            }
        }

        #endregion

        #region Public Functions

        //--------------------------------------------------------------------------
        public void SetMouseCallbacks(Action<bool, int> onMouseHover, Action<int> onMouseClick)
        {
            _onSelectChanged    = onMouseHover;
            _onClicked          = onMouseClick;
        }
        #endregion

        #region Mouse Functions

        public void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable && eventData.button == PointerEventData.InputButton.Left)
            {
                // The handler then switches tabs, which clicks this tab when automatic confirm is
                // on.
                _onClicked?.Invoke(_index);
            }
        }

        //--------------------------------------------------------------------------
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (IsInteractable)
            {
                _onSelectChanged?.Invoke(true, _index);
            }
        }

        //--------------------------------------------------------------------------
        public void OnPointerExit(PointerEventData eventData)
        {
            // The base call clears PointerDown before the hover loss is reported.
            base.OnPointerExit(eventData);
                
            if (IsInteractable)
            {
                _onSelectChanged?.Invoke(false, _index);
            }
        }
        #endregion

        //--------------------------------------------------------------------------
        public void Select(bool skipSFX = false)
        {
            // Hovering over or navigating onto the current tab leaves its look unchanged.
            if (IsCurrentTab)
                return;

            IsHighlightedTab = true;
                
            if (_optionalTweening != null && _enableTweenSelect)
            {
                _optionalTweening.PlayAnimations(UITweenTriggerType.OnSelect, skipSFX);
            }
        }

        //--------------------------------------------------------------------------
        public void Deselect()
        {
            if (IsCurrentTab)
                return;

            IsHighlightedTab = false;
                
            if (_optionalTweening != null && _enableTweenDeselect)
            {
                _optionalTweening.PlayAnimations(UITweenTriggerType.OnDeselect);
            }
        }

        //--------------------------------------------------------------------------
        public void SetNotCurrentTab()
        {
            // Unlike Deselect, this runs even when the tab is not current, so the deselect tween
            // always plays.
            IsCurrentTab = false;
                
            if (_optionalTweening != null && _enableTweenDeselect)
            {
                _optionalTweening.PlayAnimations(UITweenTriggerType.OnDeselect);
            }
        }

        //--------------------------------------------------------------------------
        public void Click()
        {
            // Set before the tween and the action, so bound views see the tab as current when the
            // click handlers run.
            IsCurrentTab = true;
                
            if (_optionalTweening != null && _enableTweenClick)
            {
                _optionalTweening.PlayAnimations(UITweenTriggerType.PointerClick);
            }

            InvokeComponent();
        }
    }
}
