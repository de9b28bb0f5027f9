/*
 * Gives a button a punch-scale bounce after a short delay each time it is enabled. Disabling or
 * destroying it restores the scale saved on enable. That saved scale is reapplied before each
 * punch, so repeated plays do not drift.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class TweenOnButton : MonoBehaviour
{
    public RectTransform _buttonOn;

    [SerializeField]
    private bool autoPlayOnEnable = true;
    [SerializeField]
    private float _bounceTime;
    [SerializeField]
    private int _bounceNumber;
    [SerializeField]
    private float _bouncePower;
    [SerializeField]
    private Vector3 _toSize;
    [SerializeField]
    private int loops;
    [Tooltip("Time for the Coroutine to delay the Tween so it fits with the Camera Transition system, that activates the GameObjects before it does the full transition")]
    [SerializeField]
    private float _transitionTime = 0.3f;

    private Tween _punchTween;
    private Vector3 _originalScale;

    private void OnEnable()
    {
        _originalScale = _buttonOn.localScale;

        if (autoPlayOnEnable)
        {
            // Started by name, so a StopCoroutine call for it must use the same string.
            StartCoroutine("ScaleUp");
        }
    }

    private void OnDisable()
    {
        ResetScale();
        return;
    }

    private void OnDestroy()
    {
        ResetScale();
    }

    private void ResetScale() {
        _punchTween?.Kill();
        _buttonOn.localScale = _originalScale;
    }

    public IEnumerator ScaleUp()
    {
        // WaitForSeconds uses scaled time, so with timeScale 0 the punch never starts.
        yield return new WaitForSeconds(_transitionTime);
        _buttonOn.localScale = _originalScale;
        _punchTween = _buttonOn.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower);
    }    
}
