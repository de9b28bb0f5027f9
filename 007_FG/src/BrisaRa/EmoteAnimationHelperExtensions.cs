/*
 * Extension methods that play an animation clip as an emote on any MonoBehaviour implementing
 * IEmoteAnimationHelper. PlayEmote starts a coroutine and stores it in PreviewCoroutine; that
 * coroutine cancels earlier emote and animation coroutines, waits a fixed update and any
 * base-layer transition, swaps the clip into the placeholder slot of a new override controller,
 * then calls PlayEmoteAnimationCoroutine with the placeholder name. CancelEmote and
 * CancelEmoteAnimation split the cleanup: one stops the preview coroutine and zeroes both emote
 * animator integers, the other stops only the animation coroutine.
 */
using System.Collections;
using MIVAREX.Utility;
using UnityEngine;
using Rennelor.Tools.Utils;
using UnityEngine.Animations;

namespace BrisaRa
{
    public static partial class EmoteAnimationHelperExtensions
    {
        public const string EmoteNamePrefix = "FG_Emote_";
        public const string EmoteParamKey = "Emotes";
        public const string EmoteIndexParamKey = "EmotesIndex";
        
        private const string BaseLayer = "Base Layer";
        
        /// <summary>
        /// Hashed once so every animator call uses integer ids instead of strings.
        /// </summary>
        public static readonly int EmotesParam = Animator.StringToHash(EmoteParamKey);
        public static readonly int EmotesIndexParam = Animator.StringToHash(EmoteIndexParamKey);
        /// <summary>
        /// One cached yield instruction, reused by every emote coroutine.
        /// </summary>
        private static readonly WaitForFixedUpdate _waitForFixedUpdate = CoroutineUtils.WaitForFixedUpdate;
        
        /// <summary>
        /// The override replaces the clip with this name in the controller, so it has to match the
        /// placeholder clip name used there.
        /// </summary>
        private const string _EmotePlaceholderName = "EmotePlaceholder0";

        public static void PlayEmote<T>(this T previewer, AnimationClip clip, bool isLooping, int emoteParamValue,
            int emoteIndexParamValue) where T : MonoBehaviour, IEmoteAnimationHelper
        {
            // A null clip logs and returns without cancelling whatever emote is already playing.
            if (clip == null)
            {
                GDbg.DebugLogWarning("[EmoteAnimationHelperExtension] Failed to play emote as provided clip is null.", previewer);
                return;
            }

            // StartCoroutine runs the coroutine up to its first yield before returning, so its
            // CancelEmote call still sees the previous PreviewCoroutine and stops that one, not
            // the new coroutine.
            previewer.PreviewCoroutine = previewer.StartCoroutine(
                previewer.PlayEmoteCoroutine(
                    clip, 
                    isLooping,
                    emoteParamValue,
                    emoteIndexParamValue));
        }

        private static IEnumerator PlayEmoteCoroutine<T>(this T previewer, AnimationClip clip,
            bool isLooping, int emoteParamValue, int emoteIndexParamValue) where T : MonoBehaviour, IEmoteAnimationHelper
        {
            // Cancel any playing animations
            previewer.CancelEmote();
            previewer.CancelEmoteAnimation();
            
            // Wait 1 frame, to allow animator state machine to reset
            yield return _waitForFixedUpdate;
            
            // Wait for animator to complete transition 
            int layerIndex = previewer.Animator.GetLayerIndex(BaseLayer);
            while (previewer.Animator.IsInTransition(layerIndex))
            {
                yield return null;
            } 
            
            // Override the emote with new clip
            var overrideController = new AnimatorOverrideController(previewer.Animator.runtimeAnimatorController);
            overrideController[_EmotePlaceholderName] = clip;
            previewer.Animator.runtimeAnimatorController = overrideController;
            
            // Now play that emote
            previewer.PlayEmoteAnimationCoroutine(
                isLooping,
                emoteParamValue, 
                emoteIndexParamValue,
                _EmotePlaceholderName);
        }

        /// <summary>
        /// Does nothing to coroutines when none is stored, and the animator reset is skipped when
        /// Animator is null.
        /// </summary>
        public static void CancelEmote<T>(this T previewer) where T : MonoBehaviour, IEmoteAnimationHelper
        {
            if (previewer.PreviewCoroutine != null)
            {
                previewer.StopCoroutine(previewer.PreviewCoroutine);
                previewer.PreviewCoroutine = null;
            }

            if (previewer.Animator != null)
            {
                previewer.Animator.SetInteger(EmotesParam, 0);
                previewer.Animator.SetInteger(EmotesIndexParam, 0);
            }
        }

        /// <summary>
        /// Unlike CancelEmote, leaves the animator parameters untouched.
        /// </summary>
        public static void CancelEmoteAnimation<T>(this T previewer) where T : MonoBehaviour, IEmoteAnimationHelper
        {
            if (previewer.AnimationCoroutine != null)
            {
                previewer.StopCoroutine(previewer.AnimationCoroutine);
                previewer.AnimationCoroutine = null;
            }
        }
    }
}
