/*
 * Schedules an action on a MonoBehaviour's coroutines, after a delay in seconds or after a number
 * of frames. The returned Coroutine can be passed to StopCoroutine, and the action never runs if
 * the owner is deactivated or destroyed first.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Rennelor.Tools.Utils
{
    /// <summary>
    /// Runs an action later on a behaviour's coroutines.
    /// </summary>
    public static class ActionsUtils
    {
        public static Coroutine PerformAction(this MonoBehaviour owner, float delaySeconds, Action action)
        {
            return owner.StartCoroutine(CoroutineUtils.ExecuteAfterXSeconds(delaySeconds, action));
        }

        public static Coroutine PerformActionWithFrameDelay(MonoBehaviour owner, int frames, Action action)
        {
            return owner.StartCoroutine(AfterFrames(frames, action));
        }

        private static IEnumerator AfterFrames(int frames, Action action)
        {
            // Zero or negative frames run the action before StartCoroutine returns, and a null
            // action just ends the coroutine.
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }

            action?.Invoke();
        }
    }
}
