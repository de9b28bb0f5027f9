using System;
using UnityEngine;

/// <summary>
/// Fades the alpha of the CanvasGroup beside it from one value to another over a duration, after an optional delay,
/// and calls back when the fade ends. Starting a new fade replaces the one running, whose callback is dropped.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFader : MonoBehaviour
{
    public enum Status
    {
        FadedOut,
        FadingIn,
        FadedIn,
        FadingOut
    }

    private CanvasGroup _canvasGroup;
    private float _delay;
    private float _duration;
    private float _elapsed;
    private float _fromAlpha;
    private float _toAlpha;
    private Action _onComplete;

    public Status CurrentStatus { get; private set; } = Status.FadedOut;

    private CanvasGroup Group
    {
        get
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
                // Before any fade the status follows what the group shows.
                CurrentStatus = _canvasGroup.alpha > 0f ? Status.FadedIn : Status.FadedOut;
            }
            return _canvasGroup;
        }
    }

    private void Awake()
    {
        _ = Group;
    }

    public void initialiseFader(float delay, float duration, float fromAlpha = 0f, float toAlpha = 1f, Action onComplete = null)
    {
        Group.alpha = fromAlpha;
        _delay = delay;
        _duration = duration;
        _elapsed = 0f;
        _fromAlpha = fromAlpha;
        _toAlpha = toAlpha;
        _onComplete = onComplete;
        CurrentStatus = toAlpha >= fromAlpha ? Status.FadingIn : Status.FadingOut;

        // A fade with no delay and no duration lands at once.
        if (delay <= 0f && duration <= 0f)
        {
            Finish();
        }
    }

    private void Update()
    {
        if (CurrentStatus != Status.FadingIn && CurrentStatus != Status.FadingOut)
        {
            return;
        }

        // Screens fade on real time, so a paused game still shows and hides its UI.
        _elapsed += Time.unscaledDeltaTime;
        float t = _duration > 0f ? (_elapsed - _delay) / _duration : (_elapsed >= _delay ? 1f : 0f);
        if (t >= 1f)
        {
            Finish();
            return;
        }
        Group.alpha = Mathf.Lerp(_fromAlpha, _toAlpha, Mathf.Max(0f, t));
    }

    private void Finish()
    {
        Group.alpha = _toAlpha;
        CurrentStatus = CurrentStatus == Status.FadingIn ? Status.FadedIn : Status.FadedOut;
        Action onComplete = _onComplete;
        _onComplete = null;
        onComplete?.Invoke();
    }
}
