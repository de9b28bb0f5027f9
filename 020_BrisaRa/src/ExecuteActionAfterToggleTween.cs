/*
 * Runs an action after a short wait so a toggle's animation can play first, keeping one shared
 * coroutine handle for the pending action. DoAction ignores non-left clicks and calls made during
 * a blocking menu transition, then starts the wait on the shared coroutine runner. The wait is one
 * frame plus the length of the selected object's VFX clip, or 0.2 seconds without one.
 * CancelAction stops the pending wait so the action does not run.
 */
using System;
using System.Collections;
using BrisaRa;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.EventSystems;

public static class ExecuteActionAfterToggleTween
{
    private static Coroutine _waitingCoroutine;
    private const float kDefaultWaitingTime = 0.2f;

    /// <summary>
    /// Stays true from DoAction until the action has run or CancelAction clears the handle.
    /// </summary>
    public static bool IsExecuting => _waitingCoroutine != null;

    public static void DoAction(Action action, BaseEventData eventData)
    {
        if(eventData is PointerEventData pointerEventData && !pointerEventData.IsLeftMouseButton())
        {
            return;
        }

        if(MainMenuViewModel.IsInBlockingTransition())
        {
            return;
        }
        
        _waitingCoroutine = CoroutineRunner.Instance.StartCoroutine(DoActionAfterTweenCoroutine(action, eventData.selectedObject));
    }

    public static void CancelAction()
    {
        if (_waitingCoroutine != null)
        {
            CoroutineRunner.Instance.StopCoroutine(_waitingCoroutine);
            _waitingCoroutine = null;
        }
    }

    private static IEnumerator DoActionAfterTweenCoroutine(Action action, GameObject go)
    {
        // Some toggle animations can needs a frame delay.
        // E.g toggle the toggle graphic in one frame, and toggle the text in another frame.
        yield return null;
        
        float waitingTime = kDefaultWaitingTime;

        if (go != null)
        {
            TweenOnToggleSubMenu tweenComponent = go.GetComponent<TweenOnToggleSubMenu>();
            if (tweenComponent && tweenComponent._VFXPopline)
            {
                Animator vfxAnimator = tweenComponent._VFXPopline;
                AnimatorClipInfo[] clipsInfo = vfxAnimator.GetCurrentAnimatorClipInfo(0);
                if (clipsInfo.Length > 0)
                {
                    // Example: a 0.5 second clip on layer 0 delays the action by one frame plus
                    // 0.5 seconds.
                    waitingTime = clipsInfo[0].clip.length;
                }
            }
        }

        yield return CoroutineUtils.WaitForSeconds.Get(waitingTime);
        action.Invoke();
        _waitingCoroutine = null;
    }
}
