/*
 * Links a UICustomToggle's on/off state to selection in the EventSystem and animates each change
 * with DOTween. Selecting the object, by navigation or by mouse hover when enabled, turns the
 * toggle on and may play a select sound, and deselecting turns it off. The toggle's value-changed
 * listener then kills every tween in _currentTweeners and starts either the on animation (punch
 * scale, fade to the active group) or the off animation (shrink, then swap alphas). Inside a
 * ScrollRect, a selection not made by the mouse can scroll the list toward the item.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Rewired.Integration.UnityUI;
using Rennelor.Tools.Utils;

[RequireComponent(typeof(UICustomToggle))]
public class TweenOnToggleSubMenu : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerMoveHandler, ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// Selection event data with a mute flag; when OnSelect receives it with IsMuted set, the
    /// select sound is skipped.
    /// </summary>
    public class TweenOnToggleSelectEventData : BaseEventData
    {
        public readonly bool IsMuted;
        public TweenOnToggleSelectEventData(bool muted, EventSystem eventSystem) : base(eventSystem)
        {
            IsMuted = muted;
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance: while false, no instance plays its select sound.
    /// </summary>
    public static bool CurrentlyPlayingSFX = true;

    public bool _tweenParentOnly = false;
    public RectTransform _toggleOnParent = null;

    private const string AnimatorState_Empty = "EMPTY";
    private const string AnimatorState_VFX_UI_Popline = "VFX_UI_Popline";

    private UICustomToggle _toggleToTween;
    public RectTransform _toggleOn;
    public RectTransform _toggleOff;
    private CanvasGroup _activeToggleCanvasGroup;
    private CanvasGroup _inactiveToggleCanvasGroup;

    private List<Tweener> _currentTweeners = new List<Tweener>();
    
    [SerializeField] private bool _playSFXOnSelect = true;
    [SerializeField] private bool _playTweenOnSelect = true;
    [SerializeField] private bool _selectOnMouseHover = true;

    [SerializeField, AudioEventAttribute] private string _onSelectAudio;

    public float _bounceTime;
    public int _bounceNumber;
    public float _bouncePower;
    public Vector3 _toSize;
    public Vector3 _downScale;
    public float _downScaleTime;
    [FormerlySerializedAs("_aplahInTime")]
    public float _alphaInTime;
    public Animator _VFXPopline;

    private ScrollRect _scrollRect;

    [Header("Fill if the item is under an Scroll Rect")]
    [SerializeField] private Ease _centerItemEase = Ease.OutSine;
    [SerializeField] private float _centerDuration = 0.5f;
    [SerializeField] private bool _shouldCenterOnItem = false;

    /// <summary>
    /// Set when hover selects this object, so the OnSelect that follows skips scrolling the list;
    /// OnSelect clears it again.
    /// </summary>
    private bool _wasSelectedByMouse;
    /// <summary>
    /// Set when a pointer event deselects this object; the next value change consumes it and skips
    /// its animation once.
    /// </summary>
    private bool _deselectingWithMouseClick = false;

    private Tweener _scrollTweener = null;

    public Action<bool> OnMouseHover;
    protected virtual void Awake()
    {
        //Cache references
        _toggleToTween = GetComponent<UICustomToggle>();
        _activeToggleCanvasGroup = _toggleOn.GetComponent<CanvasGroup>();
        _scrollRect = GetComponentInParent<ScrollRect>();
        // Without an off graphic, setup stops here: no value-changed listener is added and no
        // initial state is applied.
        if (_toggleOff == null) return;

        //Setup
        _inactiveToggleCanvasGroup = _toggleOff.GetComponent<CanvasGroup>();
        _toggleToTween.onValueChanged.AddListener(delegate { ToggleValueChanged(_toggleToTween); });
        //we do this initial set here because the on value changed can be called on start if the toggle is on.
        if (!_toggleToTween.isOn)
        {
            _activeToggleCanvasGroup.alpha = 0;
            _inactiveToggleCanvasGroup.alpha = 1;
        }

        ToggleValueChanged(_toggleToTween);
    }
    protected virtual void OnEnable()
    {
        //ScrollRect seems to unhighlight this object if it is a pooled element and gets reused while the 
        //pause menu is active (closeable while fading out in the lobby).
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
        {
            SetToggle(true);
        }
    }

    protected virtual void OnDisable()
    {
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
        {
            // Clearing the selection first keeps the EventSystem from pointing at a disabled
            // object; OnDeselect(null) then turns the toggle off without setting the mouse-click
            // flag, because null is not PointerEventData.
            EventSystem.current.SetSelectedGameObject(null);
        }
        OnDeselect(null);
    }

    protected virtual void OnDestroy()
    {
        CancelTweens();
    }

    private void CancelTweens()
    {
        for (int i = 0; i < _currentTweeners.Count; i++)
        {
            // Kill(true) completes each tween before killing it, so its end value is applied
            // instead of a half-finished scale or alpha.
            _currentTweeners[i]?.Kill(true);
        }
    }

    private void ToggleValueChanged(Toggle change)
    {
        if (!_playTweenOnSelect) return;

        if (_deselectingWithMouseClick)
        {
            _deselectingWithMouseClick = false;
            return;
        }

        //Play VFX Popline Animation On Toggle
        if (_VFXPopline != null && _VFXPopline.gameObject.activeInHierarchy)
        {
            // Switches the popline animator to its EMPTY state on every value change; a left click
            // plays the popline state through HandleTweenAnimation.
            _VFXPopline.Play(AnimatorState_Empty);
        }

        CancelTweens();
        if (_toggleToTween.isOn)
        {
            StartTweenOn();
        }
        else
        {
            StartTweenOff();
        }
    }

    protected void AddCurrentTweener(Tweener tweener)
    {
        _currentTweeners.Add(tweener);
    }

    protected virtual void StartTweenOn()
    {
        if (_toggleOnParent != null)
        {
            _toggleOnParent.localScale = Vector3.one;
            // Scale is reset to one before punching because the punch oscillates around the scale
            // it starts from; otherwise a previous shrink would be the base.
            AddCurrentTweener(_toggleOnParent.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower));
        }
        if (!_tweenParentOnly)
        {
            _toggleOn.localScale = Vector3.one;
            AddCurrentTweener(_toggleOn.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower));
        }
        AddCurrentTweener(_activeToggleCanvasGroup.DOSafeFade(1, _alphaInTime));
        AddCurrentTweener(_inactiveToggleCanvasGroup.DOSafeFade(0, _alphaInTime));
    }

    protected virtual void StartTweenOff()
    {
        if (_toggleOnParent != null)
        {
            AddCurrentTweener(_toggleOnParent.DOScale(_downScale, _downScaleTime).SetEase(Ease.OutSine));
        }
        if (!_tweenParentOnly)
        {
            AddCurrentTweener(_toggleOn.DOScale(_downScale, _downScaleTime).SetEase(Ease.OutSine));
        }
        // The fades take zero time but wait half the shrink: with _downScaleTime 0.3, both alphas
        // swap at 0.15 s while the scale keeps shrinking until 0.3 s.
        AddCurrentTweener(_activeToggleCanvasGroup.DOSafeFade(0, 0).SetDelay(_downScaleTime / 2f));
        AddCurrentTweener(_inactiveToggleCanvasGroup.DOSafeFade(1, 0).SetDelay(_downScaleTime / 2f));
    }

    public virtual void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (_selectOnMouseHover && EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
        {
            _wasSelectedByMouse = true;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        OnMouseHover?.Invoke(true);
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        // The selection is cleared only if this object is not the selected one; if it still is, it
        // stays selected after the pointer leaves.
        if (_selectOnMouseHover && EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
        OnMouseHover?.Invoke(false);
    }

    public virtual void OnPointerMove(PointerEventData pointerEventData)
    {
        // Unlike pointer enter, this does not set _wasSelectedByMouse, so a selection made here
        // can still scroll the list when centering is enabled.
        if (_selectOnMouseHover && EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        OnMouseHover?.Invoke(true);
    }

    public void EnableSFXOnSelect(bool enabled)
    {
        _playSFXOnSelect = enabled;
    }

    public void EnableTweenOnSelect(bool enabled)
    {
        _playTweenOnSelect = enabled;
    }

    public void EnableSelectOnMouseHover(bool enabled)
    {
        _selectOnMouseHover = enabled;
    }

    public void OnSelect(BaseEventData eventData)
    {
        UICustomToggle toggle = _toggleToTween;
        if (toggle != null)
        {
            var extraData = eventData as TweenOnToggleSelectEventData;

            //Play select sound
            if (!string.IsNullOrEmpty(_onSelectAudio) && _playSFXOnSelect && CurrentlyPlayingSFX
                && (extraData == null || !extraData.IsMuted)) // dont play it if this was triggered automatically (like opening the pause menu)
            {
                AudioManager.PlayOneShot(_onSelectAudio);
            }

            toggle.isOn = true;

            if (!_wasSelectedByMouse && _shouldCenterOnItem)
            {
                TryCenterOnItem();
            }
            _wasSelectedByMouse = false;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        PointerEventData pointerData = eventData as PointerEventData;
        if(pointerData != null)
        {
            _deselectingWithMouseClick = true;
        }
        SetToggle(false);
    }
    
    public void SetToggle(bool toggle)
    {
        if (_toggleToTween)
        {
            _toggleToTween.isOn = toggle;
        }
    }

    public virtual void OnPointerClick(PointerEventData pointerEventData)
    {
        if (!pointerEventData.IsLeftMouseButton()) return;
        HandleTweenAnimation();
    }

    /// <summary>
    /// Replays the on animation and the popline state when the toggle is already on, for example
    /// after a click on the selected item; while off it only kills the tweens in the list.
    /// </summary>
    public void HandleTweenAnimation()
    {
        CancelTweens();
        if (_toggleToTween.isOn)
        {
            StartTweenOn();
            if (_VFXPopline != null)
            {
                _VFXPopline.Play(AnimatorState_VFX_UI_Popline);
            }
        }
    }

    private void TryCenterOnItem()
    {
        if (_scrollRect != null)
        {
            int childIndex, childCount;
            childIndex = transform.GetSiblingIndexWithoutCountDisabled();
            childCount = transform.parent.GetChildCountWithoutCountDisabled();
            // Index over the last index gives the scroll fraction: with 5 counted children, index
            // 2 gives 2/4 = 0.5 and index 4 gives 1; a single child gives 0.
            float normalizedTarget = childCount > 1 ? Mathf.Lerp(0, 1, (float)childIndex / (childCount - 1)) : 0f;
            _scrollTweener?.Kill();
            if (_scrollRect.vertical)
            {
                // Vertical normalized position 1 is the top, so the fraction is inverted: index 0
                // maps to 1 and the last item to 0.
                _scrollTweener = _scrollRect.DOVerticalNormalizedPos(1 - normalizedTarget, _centerDuration).SetEase(_centerItemEase);
            }
            else
            {
                _scrollTweener = _scrollRect.DOHorizontalNormalizedPos(normalizedTarget, _centerDuration).SetEase(_centerItemEase);
            }
        }
    }
}
