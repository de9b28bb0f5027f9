using UnityEngine;
using Rennelor.Tools.Utils;

namespace BrisaRa
{
    public static partial class EmoteAnimationHelperExtensions
    {
        /// <summary>
        /// Drives the emote parameters into the named state and keeps the running coroutine in
        /// AnimationCoroutine. When the animator leaves the state a looping emote starts again;
        /// any other zeroes both parameters.
        /// </summary>
        private static void PlayEmoteAnimationCoroutine<T>(this T previewer, bool isLooping, int emoteParamValue,
            int emoteIndexParamValue, string stateName) where T : MonoBehaviour, IEmoteAnimationHelper
        {
            previewer.Animator.SetInteger(EmotesIndexParam, emoteIndexParamValue);
            previewer.AnimationCoroutine = previewer.Animator.PlayAnimationWithInt(EmoteParamKey, emoteParamValue, emoteParamValue, stateName, previewer, () =>
            {
                previewer.AnimationCoroutine = null;
                if (isLooping)
                {
                    previewer.PlayEmoteAnimationCoroutine(true, emoteParamValue, emoteIndexParamValue, stateName);
                    return;
                }
                previewer.Animator.SetInteger(EmotesParam, 0);
                previewer.Animator.SetInteger(EmotesIndexParam, 0);
            }, BaseLayer);
        }
    }
}
