using System;
using System.Collections;
using UnityEngine;

namespace Rennelor.Tools.Utils
{
    /// <summary>
    /// Plays an animation and runs a callback when it is over, on a coroutine of the behaviour
    /// handed in (stopping that coroutine cancels the callback).
    /// </summary>
    public static class AnimationUtils
    {
        private const string BaseLayer = "Base Layer";

        /// <summary>
        /// Sets the int parameter to value so the animator moves into stateName, sets it to
        /// stateValue once the state is entered, and calls onFinished when the animator leaves it.
        /// </summary>
        public static Coroutine PlayAnimationWithInt(this Animator animator, string intParameter, int value, int stateValue, string stateName, MonoBehaviour coroutineHelper, Action onFinished = null, string layerName = BaseLayer)
        {
            animator.SetInteger(intParameter, value);
            return coroutineHelper.StartCoroutine(WaitForIntState(animator, intParameter, stateValue, Animator.StringToHash(stateName), Mathf.Max(0, animator.GetLayerIndex(layerName)), onFinished));
        }

        private static IEnumerator WaitForIntState(Animator animator, string intParameter, int stateValue, int stateHash, int layer, Action onFinished)
        {
            while (animator.GetCurrentAnimatorStateInfo(layer).shortNameHash != stateHash)
                yield return null;
            animator.SetInteger(intParameter, stateValue);
            while (animator.GetCurrentAnimatorStateInfo(layer).shortNameHash == stateHash)
                yield return null;
            onFinished?.Invoke();
        }

        /// <summary>
        /// Plays the state on the base layer and calls callback once it has played through or
        /// the animator has moved to another state.
        /// </summary>
        public static Coroutine PlayAnimationWithCallback(this Animator animator, HashedAnimatorString state, Action callback, MonoBehaviour coroutineHelper)
        {
            animator.Play(state, 0, 0f);
            return coroutineHelper.StartCoroutine(WaitForAnimatorState(animator, state, callback));
        }

        private static IEnumerator WaitForAnimatorState(Animator animator, int stateHash, Action callback)
        {
            AnimatorStateInfo info;
            do
            {
                yield return null;
                info = animator.GetCurrentAnimatorStateInfo(0);
            }
            while (info.shortNameHash == stateHash && info.normalizedTime < 1f);
            callback?.Invoke();
        }

        /// <summary>
        /// Plays the legacy animation clip and calls callback once it has stopped playing.
        /// </summary>
        public static Coroutine PlayAnimationWithCallback(Animation animation, string clipName, Action callback, MonoBehaviour coroutineHelper)
        {
            animation.Play(clipName);
            return coroutineHelper.StartCoroutine(WaitForClip(animation, clipName, callback));
        }

        private static IEnumerator WaitForClip(Animation animation, string clipName, Action callback)
        {
            do
            {
                yield return null;
            }
            while (animation.IsPlaying(clipName));
            callback?.Invoke();
        }
    }
}
