/*
 * Animates an input field's on/off visuals as its focus changes. Focused, the on rect (and
 * optionally a parent) punch-scales and its canvas group fades in while the off group fades out.
 * Unfocused, they shrink and the two groups swap alpha halfway through. Select, deselect and
 * disable all route to VisibilityChanged, which first cancels tracked tweens. Hover can move
 * EventSystem selection to the field, and a left click on a focused field replays the focus
 * animation with a line VFX.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Rennelor.Tools.Utils;

[RequireComponent(typeof(UICustomTMP_InputField))]
public class TweenOnTMP_InputField : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler
{
  #region Constants

  private const string AnimatorState_Empty = "EMPTY";
  private const string AnimatorState_VFX_UI_Popline = "VFX_UI_Popline";

  #endregion

  /// <summary>
  /// Static, so switching it off silences the select sound for every instance.
  /// </summary>
  public static bool CurrentlyPlayingSFX = true;

  private UICustomTMP_InputField _inputFieldToTween;

  public RectTransform _toggleOn;
  public RectTransform _toggleOff;

  [SerializeField]
  private bool _playSFXOnSelect = true;
  [SerializeField]
  private bool _playTweenOnSelect = true;
  [SerializeField]
  private bool _selectOnMouseHover = true;

  [SerializeField]
  [AudioEvent]
  private string _onSelectAudio;

  public bool _tweenParentOnly = false;
  public RectTransform _toggleOnParent = null;
  public float _bounceTime;
  public int _bounceNumber;
  public float _bouncePower;
  public Vector3 _toSize;
  public Vector3 _downScale;
  public float _downScaleTime;
  [FormerlySerializedAs("_aplahInTime")]
  public float _alphaInTime;

  public Animator _VFXPopline;

  /// <summary>
  /// Holds tweens started here so the next animation can complete and kill them first.
  /// </summary>
  private List<Tweener> _currentTweeners = new List<Tweener>();
  private CanvasGroup _activeToggleCanvasGroup;
  private CanvasGroup _inactiveToggleCanvasGroup;

  protected virtual void Awake()
  {
    _inputFieldToTween = GetComponent<UICustomTMP_InputField>();
    _activeToggleCanvasGroup = _toggleOn.GetComponent<CanvasGroup>();

    // Without an off toggle Awake stops here, leaving the inactive canvas group null and skipping
    // the initial alpha setup.
    if (_toggleOff == null)
      return;

    _inactiveToggleCanvasGroup = _toggleOff.GetComponent<CanvasGroup>();
    // An unfocused field starts with the on visuals hidden and the off visuals shown.
    if (!_inputFieldToTween.isFocused)
    {
      _activeToggleCanvasGroup.alpha = 0;
      _inactiveToggleCanvasGroup.alpha = 1;
    }
    VisibilityChanged();
  }

  void OnInputFieldPointerEnter(PointerEventData evt)
  {
    VisibilityChanged();
  }

  protected virtual void OnEnable()
  {
  }

  protected virtual void OnDisable()
  {
    // Drops EventSystem selection held by this object, then plays the unfocused animation.
    if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
    {
      EventSystem.current.SetSelectedGameObject(null);
    }

    OnDeselect(null);
  }

  protected virtual void OnDestroy()
  {
    CancelTweens();
  }

  /// <summary>
  /// Raised with true on pointer enter and false on exit, whatever the hover-select setting.
  /// </summary>
  public System.Action<bool> OnMouseHover;

  /// <summary>
  /// Skipped entirely when _playTweenOnSelect is off, leaving the visuals as they are.
  /// </summary>
  void VisibilityChanged(string evt = null)
  {
    if (!_playTweenOnSelect)
      return;

    if (_VFXPopline != null && _VFXPopline.gameObject.activeInHierarchy)
    {
      // Resets the popline VFX to its empty state so an earlier play stops showing.
      _VFXPopline.Play(AnimatorState_Empty);
    }

    // Earlier tweens are completed, then killed, so their end values apply before new tweens start
    // from them.
    CancelTweens();

    if (_inputFieldToTween.isFocused)
    {
      if (_toggleOnParent != null)
      {
        // Scale is reset to 1 because the punch is relative to the current scale.
        _toggleOnParent.localScale = new Vector3(1, 1, 1);
        _currentTweeners.Add(_toggleOnParent.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower));
      }

      if (!_tweenParentOnly)
      {
        _toggleOn.localScale = new Vector3(1, 1, 1);
        _currentTweeners.Add(_toggleOn.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower));
      }

      _currentTweeners.Add(_activeToggleCanvasGroup.DOSafeFade(1, _alphaInTime));
      _currentTweeners.Add(_inactiveToggleCanvasGroup.DOSafeFade(0, _alphaInTime));
    }
    else
    {
      if (_toggleOnParent != null)
      {
        _currentTweeners.Add(_toggleOnParent.DOScale(_downScale, _downScaleTime).SetEase(Ease.OutSine));
      }

      if (!_tweenParentOnly)
      {
        _currentTweeners.Add(_toggleOn.DOScale(_downScale, _downScaleTime).SetEase(Ease.OutSine));
      }

      // Zero-length fades delayed by half the shrink time swap the visuals midway; with
      // _downScaleTime 0.4 they swap at 0.2 s.
      _currentTweeners.Add(_activeToggleCanvasGroup.DOSafeFade(0, 0).SetDelay(_downScaleTime / 2));
      _currentTweeners.Add(_inactiveToggleCanvasGroup.DOSafeFade(1, 0).SetDelay(_downScaleTime / 2));
    }
  }

  public void OnSelect(BaseEventData eventData)
  {
    // Plays only when the event name is non-empty and both the instance flag and the shared static
    // flag are set.
    if (!string.IsNullOrEmpty(_onSelectAudio) && _playSFXOnSelect && CurrentlyPlayingSFX)
    {
      AudioManager.PlayOneShot(_onSelectAudio);
    }

    // Runs a frame later, so VisibilityChanged reads isFocused after this select event has been
    // handled.
    CoroutineUtils.ExecuteOnTheNextFrame(this, () => VisibilityChanged());
  }

  public void OnDeselect(BaseEventData eventData)
  {
    VisibilityChanged();
  }

  public virtual void OnPointerEnter(PointerEventData pointerEventData)
  {
    // Selecting through the EventSystem also sends OnSelect to this field.
    if (_selectOnMouseHover && EventSystem.current != null
    && EventSystem.current.currentSelectedGameObject != gameObject)
    {
      EventSystem.current.SetSelectedGameObject(gameObject);
    }

    OnMouseHover?.Invoke(true);
  }

  public void OnPointerExit(PointerEventData pointerEventData)
  {
    // Clears the selection on exit only while something other than this field is selected; a field
    // that is itself selected keeps it.
    if (_selectOnMouseHover && EventSystem.current != null
        && EventSystem.current.currentSelectedGameObject != gameObject)
    {
      EventSystem.current.SetSelectedGameObject(null);
    }

    OnMouseHover?.Invoke(false);
  }

  public virtual void OnPointerClick(PointerEventData pointerEventData)
  {
    // Right and middle clicks are ignored.
    if (!pointerEventData.IsLeftMouseButton())
      return;

    CancelTweens();

    if (_inputFieldToTween.isFocused)
    {
      if (_toggleOnParent != null)
      {
        _toggleOnParent.localScale = new Vector3(1, 1, 1);
        _currentTweeners.Add(_toggleOnParent.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower));
      }


      if (!_tweenParentOnly)
      {
        _toggleOn.localScale = new Vector3(1, 1, 1);
        _currentTweeners.Add(_toggleOn.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower));
      }

      _currentTweeners.Add(_activeToggleCanvasGroup.DOSafeFade(1, _alphaInTime));
      _currentTweeners.Add(_inactiveToggleCanvasGroup.DOSafeFade(0, _alphaInTime));

      // Only a click on a focused field plays the popline; an unfocused click just cancels tweens.
      if (_VFXPopline != null)
      {
        _VFXPopline.Play(AnimatorState_VFX_UI_Popline);
      }
    }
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

  private void CancelTweens()
  {
    // Null entries are skipped, and each remaining tweener is completed before it is killed.
    for (int i = 0; i < _currentTweeners.Count; ++i)
    {
      _currentTweeners[i]?.Kill(true);
    }
  }
}
