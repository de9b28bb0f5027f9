using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rennelor.Tools.Utils
{
    /// <summary>
    /// Shared yield instructions and small coroutine helpers.
    /// </summary>
    public static partial class CoroutineUtils
    {
        public static readonly UnityEngine.WaitForEndOfFrame WaitForEndOfFrame = new UnityEngine.WaitForEndOfFrame();
        public static readonly UnityEngine.WaitForFixedUpdate WaitForFixedUpdate = new UnityEngine.WaitForFixedUpdate();

        /// <summary>
        /// Reuses one WaitForSeconds per duration: the instruction holds no state of its own.
        /// </summary>
        public static class WaitForSeconds
        {
            private static readonly Dictionary<float, UnityEngine.WaitForSeconds> Cache = new Dictionary<float, UnityEngine.WaitForSeconds>();

            public static UnityEngine.WaitForSeconds Get(float seconds)
            {
                if (!Cache.TryGetValue(seconds, out UnityEngine.WaitForSeconds wait))
                {
                    wait = new UnityEngine.WaitForSeconds(seconds);
                    Cache[seconds] = wait;
                }

                return wait;
            }
        }

        /// <summary>
        /// A realtime wait counts from its first use, so each call gets its own instance.
        /// </summary>
        public static class WaitForSecondsRealtime
        {
            public static UnityEngine.WaitForSecondsRealtime Get(float seconds)
            {
                return new UnityEngine.WaitForSecondsRealtime(seconds);
            }
        }

        public static IEnumerator WaitUntil(Func<bool> predicate)
        {
            while (!predicate())
            {
                yield return null;
            }
        }

        public static IEnumerator ExecuteAfterPredicate(Func<bool> predicate, Action action)
        {
            yield return WaitUntil(predicate);
            action?.Invoke();
        }

        public static Coroutine ExecuteAfterPredicate(this MonoBehaviour owner, Func<bool> predicate, Action action)
        {
            return owner.StartCoroutine(ExecuteAfterPredicate(predicate, action));
        }

        public static IEnumerator ExecuteAfterXSeconds(float seconds, Action action)
        {
            yield return WaitForSeconds.Get(seconds);
            action?.Invoke();
        }

        public static IEnumerator ExecuteOnTheNextFrame(Action action)
        {
            yield return null;
            action?.Invoke();
        }

        public static Coroutine ExecuteOnTheNextFrame(this MonoBehaviour owner, Action action)
        {
            return owner.StartCoroutine(ExecuteOnTheNextFrame(action));
        }

        /// <summary>
        /// Waits the given game-time seconds, or less if <paramref name="skip"/> turns true.
        /// </summary>
        public static IEnumerator WaitForSecondsSkippable(float seconds, Func<bool> skip)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !skip())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Waits the given real seconds, or less if <paramref name="skip"/> turns true.
        /// </summary>
        public static IEnumerator WaitForSecondsRealtimeSkippable(float seconds, Func<bool> skip)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end && !skip())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Waits while the tween plays, or less if <paramref name="skip"/> turns true; a skipped
        /// tween is completed at once when <paramref name="completeOnSkip"/> is set.
        /// </summary>
        public static IEnumerator WaitWhileSkippable(this DG.Tweening.Tween tween, Func<bool> skip, bool completeOnSkip = false)
        {
            while (DG.Tweening.TweenExtensions.IsActive(tween) && DG.Tweening.TweenExtensions.IsPlaying(tween))
            {
                if (skip())
                {
                    if (completeOnSkip)
                    {
                        DG.Tweening.TweenExtensions.Complete(tween);
                    }
                    yield break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Stops the routine if it runs and clears the reference.
        /// </summary>
        public static void SafeStopCoroutine(MonoBehaviour owner, ref Coroutine routine)
        {
            if (routine != null)
            {
                if (owner != null)
                {
                    owner.StopCoroutine(routine);
                }

                routine = null;
            }
        }
    }
}
