/*
 * Menu button that reports mouse enter and exit, with its OptionIndex, to an owning handler, and
 * exposes Select, Deselect and Click for that handler to call. Each of these plays the matching
 * tween on an optional UITweenTriggerComponent when its enable flag is set. Select and Deselect
 * then fire their UnityEvent, and Click runs the inherited InvokeComponent. The SetEnableTween
 * methods keep the flags and the tween component's own mouse toggles in step, and when one is
 * turned off they play a configured fallback animation instead.
 */
using System;
using BrisaRa.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BrisaRa.UI
{
    public class UIButtonMenuElement : UIButtonBase, IPointerEnterHandler, IPointerExitHandler
    {
        #region Header Variables
        [Header("Events")]
        #endregion

        #region Serializable Variables

        [SerializeField]
        private UnityEvent _onHighlight;

        [SerializeField]
        private UnityEvent _onDeselect;
        
        
        [Header("Navigation")] 
        
        [SerializeField]
        private Transform _cachedTransform;

        /// <summary>
        /// Sent back with every hover callback so the handler knows which option changed. SetIndex
        /// replaces it, while SetElementInRowIndex changes only ElementInRow.
        /// </summary>
        [SerializeField]
        private MultiRowMenuInputHandler.OptionIndex _optionIndex;


        [Header("Animation")]
        [Tooltip("Tweens will only play if the corresponding Enable Tween is ticked")]        
        [SerializeField] private UITweenTriggerComponent _optionalTweening;
        
        
        [SerializeField]
        private bool _enableTweenSelect = true;
        [SerializeField]
        private bool _enableTweenDeselect = true;
        [SerializeField]
        private bool _enableTweenClick = true;

        /// <summary>
        /// These three fields are played only when the matching SetEnableTween method is called
        /// with false.
        /// </summary>
        [Tooltip("Play an animation when Enable Tween Select is set to false with a function call")]
        [SerializeField]
        private UITweenTriggerType _playAnimationWhenUnselectable = UITweenTriggerType.OnDeselect;

        [Tooltip("Play an animation when Enable Tween Deselect is set to false with a function call")]
        [SerializeField]
        private UITweenTriggerType _playAnimationWhenUndeselectable = UITweenTriggerType.None;

        [Tooltip("Play an animation when Enable Tween Click is set to false with a function call")]
        [SerializeField]
        private UITweenTriggerType _playAnimationWhenUnclickable = UITweenTriggerType.None;
        #endregion
        
        #region Public Variables

        /// <summary>
        /// This value is used by MultiRowMenuInputHandler while in carousel mode
        /// </summary>
        public int VirtualIndex { get; set; }

        /// <summary>
        /// Set by SetMouseHoverCallback; while null, hover is not reported.
        /// </summary>
        private Action<bool, MultiRowMenuInputHandler.OptionIndex> _onSelectChanged;
        #endregion

        #region Properties
        public Transform CachedTransform
        {
            get => _cachedTransform;
        }
        #endregion
        
        #region Public Functions

        //--------------------------------------------------------------------------
        public void SetIndex(MultiRowMenuInputHandler.OptionIndex optionIndex)
        {
            _optionIndex = optionIndex;
        }

        /// <summary>
        /// Set the index position in a single row.
        /// </summary>
        public void SetElementInRowIndex(int elementIndex)
        {
            _optionIndex.ElementInRow = elementIndex;
        }

        public void SetMouseHoverCallback(Action<bool, MultiRowMenuInputHandler.OptionIndex> onMouseHover, MultiRowMenuInputHandler.OptionIndex? optionIndex = null)
        {
            _onSelectChanged = onMouseHover;
        }

        public void SetEnableTweenSelect(bool enable)
        {
            _enableTweenSelect = enable;

            // The flag is stored even when there is no tween component, so Select, Deselect and
            // Click still respect it.
            if (_optionalTweening == null)
                return;
            
            _optionalTweening.EnableOnMouseOver = enable;
            if (!enable)
            {
                // With the default value, turning selection tweens off plays the deselect
                // animation, so the element leaves any highlighted look.
                _optionalTweening.PlayAnimations(_playAnimationWhenUnselectable);
            }
        }
        
        public void SetEnableTweenDeselect(bool enable)
        {
            _enableTweenDeselect = enable;

            if (_optionalTweening == null)
                return;
            
            _optionalTweening.EnableOnMouseLeave = enable;
            if (!enable)
            {
                _optionalTweening.PlayAnimations(_playAnimationWhenUndeselectable);
            }
        }
        
        public void SetEnableTweenClick(bool enable)
        {
            _enableTweenClick = enable;

            if (_optionalTweening == null)
                return;
            
            _optionalTweening.EnableOnClick = enable;
            if (!enable)
            {
                _optionalTweening.PlayAnimations(_playAnimationWhenUnclickable);
            }
        }
        #endregion

        #region Navigation Functions

        public void OnPointerEnter(PointerEventData eventData)
        {
            // A non-interactable element does not report hover, so the handler never highlights it
            // by mouse.
            if (IsInteractable)
            {
                _onSelectChanged?.Invoke(true, _optionIndex);
            }
        }

        /// <summary>
        /// Because this class lists IPointerExitHandler again, pointer-exit events reach this
        /// method instead of the base one; calling the base still clears PointerDown.
        /// </summary>
        public new void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            if (IsInteractable)
            {
                _onSelectChanged?.Invoke(false, _optionIndex);
            }
        }
        #endregion

        //--------------------------------------------------------------------------
        public void Select(bool skipSFX = false)
        {
            if (_optionalTweening != null && _enableTweenSelect)
            {
                // skipSFX is passed through so callers can highlight without a sound.
                _optionalTweening.PlayAnimations(UITweenTriggerType.OnSelect, skipSFX);
            }
            
            _onHighlight?.Invoke();
        }

        //--------------------------------------------------------------------------
        public void Deselect()
        {
            if (_optionalTweening != null && _enableTweenDeselect)
            {
                _optionalTweening.PlayAnimations(UITweenTriggerType.OnDeselect);
            }
            
            _onDeselect?.Invoke();
        }

        //--------------------------------------------------------------------------
        public void Click()
        {
            if (_optionalTweening != null && _enableTweenClick)
            {
                _optionalTweening.PlayAnimations(UITweenTriggerType.PointerClick);
            }
            
            // Goes through InvokeComponent, so the interactable, once-per-frame and hold rules
            // apply; with a positive hold time, a single Click adds only one frame of progress.
            InvokeComponent();
        }
    }
}
