/*
 * Plays an intro scale animation for a pause menu's rects. SetRects replaces the rect set, kills
 * any running tweens and resets every scale to 1. Only the first call after _animateNextSetRect is
 * set plays the intro: rect 0 grows from initialScale over 0.4s, and when it finishes the
 * remaining rects grow from buttonScale over 0.12s. Running tweens are tracked in _activeTweens so
 * they can be killed on destroy or on the next SetRects.
 */
using FG.Common;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LevelEditor_TweenPauseMenu : MonoBehaviour
{
    [SerializeField]
    private Vector3 initialScale = new Vector3(0f, 0f, 0f);

    [SerializeField]
    private Vector3 buttonScale = new Vector3(0.6f, 0.9f, 1.0f);

    [SerializeField]
    private RectTransform[] _rects = null;

    /// <summary>
    /// Cleared after the intro plays once, so later SetRects calls only reset the scales.
    /// </summary>
    [SerializeField]
    private bool _animateNextSetRect = true;

    /// <summary>
    /// Each tween is removed from this list when it completes, so the list holds only tweens still
    /// running.
    /// </summary>
    private List<Tweener> _activeTweens = new List<Tweener>();

    public void ResetToDefaultScales()
    {
        if (_rects != null)
        {
            for (int i = 0; i < _rects.Length; i++)
            {
                _rects[i].localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }

    public void StartScale()
    {
        if (_rects != null && _rects.Length > 0)
        {
            _rects[0].localScale = initialScale;

            for (int i = 1; i < _rects.Length; i++)
            {
                _rects[i].localScale = buttonScale;
            }
        }
    }

    private void AutoPlay()
    {
        StartScale();
        ScaleUp1();
    }

    private void ScaleUp1()
    {
        if (_rects != null && _rects.Length > 0)
        {
            TweenerFunc scaleFunc = transform => transform.DOScale(1.0f, 0.4f).SetEase(Ease.OutBack);
            // The remaining rects start growing only when rect 0's tween completes.
            GenericScale(scaleFunc, _rects[0], () => { ScaleUp2(); });
        }
    }

    private void ScaleUp2()
    {
        TweenerFunc scaleFunc = transform => transform.DOScale(1.0f, 0.12f).SetEase(Ease.OutBack);

        //Skip the first rect, since this has an intro animation.
        for (int i = 1; i < _rects.Length; i++)
        {
            GenericScale(scaleFunc, _rects[i]);
        }
    }

    private void OnDestroy()
    {
        KillAnimations();
    }

    private delegate Tweener TweenerFunc(RectTransform transform);

    private Tweener GenericScale(TweenerFunc func, RectTransform t, Action completeCallback = null)
    {
        // Sets a global DOTween default so tweens created afterwards ignore Time.timeScale and
        // still run while the game is paused.
        DOTween.defaultTimeScaleIndependent = true;

        // Needs at least one rect; with none, no tween is made and the completion chain never
        // runs.
        if (_rects != null && _rects.Length > 0)
        {
            Tweener tween = null;
            // The lambda captures the tween variable itself, which is assigned on the next lines,
            // so the tween can remove itself from _activeTweens when it completes.
            TweenCallback onComplete = () =>
            {
                RemoveTween(tween);
                completeCallback?.Invoke();
            };

            tween = func(t);
            tween.OnComplete(onComplete);
            _activeTweens.Add(tween);

            return tween;
        }

        return null;
    }

    private void RemoveTween(Tweener tween)
    {
        if (tween != null)
        {
            _activeTweens.Remove(tween);
        }
    }

    private void KillAnimations()
    {
        foreach (var tween in _activeTweens)
        {
            tween.Kill();
        }
        _activeTweens.Clear();
    }

    public void SetRects(RectTransform[] rects)
    {
        // Old tweens are killed before the array is swapped so they stop changing rects that are
        // no longer in use.
        KillAnimations();
        _rects = rects;
        ResetToDefaultScales();

        if (_animateNextSetRect)
        {
            AutoPlay();
            _animateNextSetRect = false;
        }
    }

    public RectTransform GetFirstRect()
    {
        if (_rects != null && _rects.Length > 0)
        {
            return _rects[0];
        }

        return null;
    }
}
