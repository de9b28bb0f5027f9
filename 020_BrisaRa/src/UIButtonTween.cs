/*
 * Scales a parent RectTransform in answer to pointer events on the Button. Entering eases it to
 * 1.05 over 0.1 seconds, exiting snaps it back to unit scale, and clicking resets it and plays a
 * punch-scale bounce from the serialized settings. One tween field is shared, so each handler
 * kills the running tween before starting another, and OnDestroy kills it too.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Obsolete("This class causes loads of exceptions, please stop using it", false)]
[RequireComponent(typeof(Button))]
public class UIButtonTween : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    public RectTransform _buttonParent;
    public float _bounceTime;
    public int _bounceNumber;
    public float _bouncePower;
    public Vector3 _toSize;

    private Button _button;
    private bool _buttonIsInteractable;

    private Tween _scaleTween;

    private void Start()
    {
        _button = GetComponent<Button>();
        // A missing Button counts as interactable; otherwise the flag starts false and LateUpdate
        // refreshes it every frame.
        if (_button == null || _button.interactable)
        {
            _buttonIsInteractable = true;
        }
    }

    private void LateUpdate()
    {
        if (_button != null)
        {
            _buttonIsInteractable = _button.interactable;
        }
    }

    void OnDestroy()
    {
        _scaleTween?.Kill();
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        if (!_buttonIsInteractable)
        {
            return;
        }

        _scaleTween?.Kill();
        _scaleTween = _buttonParent.DOScale(1.05f, 0.1f);
    }
    
    public void OnPointerExit(PointerEventData pointerEventData)
    {
        if (!_buttonIsInteractable)
        {
            return;
        }

        _scaleTween?.Kill();
        _buttonParent.localScale = new Vector3(1, 1, 1);
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if (!_buttonIsInteractable)
        {
            return;
        }

        _scaleTween?.Kill();
        // Resetting to unit scale first makes each punch start from the same size, even if a hover
        // tween was midway.
        _buttonParent.localScale = new Vector3(1, 1, 1);
        _scaleTween = _buttonParent.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower);
    }


}
