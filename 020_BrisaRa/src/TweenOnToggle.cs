/*
 * Animates a toggle's on-graphic with DOTween: turning on punches its scale and fades it in over
 * _bounceTime, and turning off resets its scale and fades it out. Start subscribes to the toggle's
 * value change and applies the current state once, so the graphic matches from the first frame.
 * Hovering grows the off-graphic to _highlightSize and leaving restores it. Highlight pins the
 * on-graphic at the highlight size and blocks hover scaling until Reset clears the flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[RequireComponent(typeof(Toggle))]
public class TweenOnToggle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Toggle _toggle;
    private Image _toggleOnImage;
    public RectTransform _toggleOn;
    public RectTransform _toggleOff;
    private CanvasGroup _toggleOnCanvasGroup;
    [SerializeField]
    private bool _fadeCanvasGroup;
    public float _bounceTime;
    public int _bounceNumber;
    public float _bouncePower;
    public Vector3 _toSize;
    public Vector3 _highlightSize;

    private bool _isHighlighted;
    private Tweener _toggleOnPunchTween;
    private Tweener _toggleOnFadeTween;
    private Tweener _toggleOffScaleTween;

    void Start()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(delegate { ToggleValueChanged(_toggle); });
        _toggleOnImage = _toggleOn.GetComponent<Image>();
        // The CanvasGroup is only fetched when _fadeCanvasGroup is set; otherwise the Image's own
        // alpha is faded.
        if(_fadeCanvasGroup)
        {
            _toggleOnCanvasGroup = _toggleOn.GetComponent<CanvasGroup>();
        }
        ToggleValueChanged(_toggle);
    }

    public void ToggleValueChanged(Toggle change)
    {
        if (_toggle.isOn)
        {
            // Killing the old punch first keeps two punches from stacking on one scale; while
            // highlighted the scale is not reset, so the punch starts from the highlight size.
            _toggleOnPunchTween?.Kill();
            if(!_isHighlighted)
            {
                _toggleOn.localScale = Vector3.one;
            }
            _toggleOnPunchTween = _toggleOn.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower);
            _toggleOnFadeTween?.Kill();
            if(_fadeCanvasGroup)
            {
                _toggleOnFadeTween = _toggleOnCanvasGroup.DOFade(1f, _bounceTime);
            }
            else
            {
                _toggleOnFadeTween = _toggleOnImage.DOFade(1f, _bounceTime);
            }            
        }
        else
        {
            _toggleOnPunchTween?.Kill();
            // A killed punch can stop mid-bounce, so the scale is snapped back to one.
            _toggleOn.localScale = Vector3.one;
            _toggleOnFadeTween?.Kill();
            if(_fadeCanvasGroup)
            {
                _toggleOnFadeTween = _toggleOnCanvasGroup.DOFade(0f, _bounceTime);
            }
            else
            {
                _toggleOnFadeTween = _toggleOnImage.DOFade(0f, _bounceTime);
            }
        }
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        if(_isHighlighted)
            return;
        _toggleOffScaleTween?.Kill();
        _toggleOffScaleTween = _toggleOff.DOScale(_highlightSize, .1f);
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        if (_isHighlighted)
            return;
        _toggleOffScaleTween?.Kill();
        _toggleOff.localScale = Vector3.one;
    }

    public void Highlight()
    {
        _toggleOn.localScale = _highlightSize;
        _isHighlighted = true;
    }

    public void Reset()
    {
        _toggleOn.localScale = Vector3.one;
        _isHighlighted = false;
    }
}
