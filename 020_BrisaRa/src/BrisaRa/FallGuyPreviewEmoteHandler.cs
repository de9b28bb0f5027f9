/*
 * Plays a previewed emote on a target Animator, driving playback through IEmoteAnimationHelper
 * calls on this object. PlayEmoteAnimation stops any current emote, remembers the requested one
 * and loads its clip asynchronously. The load callback plays the clip only if that emote is still
 * the latest request and the component is active. Listeners receive started and stopped loading
 * callbacks around each load.
 */
using FG.Common;
using UnityEngine;

namespace BrisaRa
{
    public class FallGuyPreviewEmoteHandler : BasePreviewHandler, IEmoteAnimationHelper
    {
        [SerializeField] private Animator _targetAnimator;

        /// <summary>
        /// The latest requested emote. The load callback compares against it to drop results from
        /// requests that were superseded.
        /// </summary>
        EmotesOption _previewingEmote = null;

        public Animator Animator => _targetAnimator;

        public Coroutine PreviewCoroutine { get; set; }

        public Coroutine AnimationCoroutine { get; set; }

        public System.Action startedLoadingEvent { get; set; } = null;

        public System.Action stoppedLoadingEvent { get; set; } = null;

        private void Reset()
        {
            _targetAnimator = GetComponentInChildren<Animator>();
        }

        protected override void OnPreviewItemInternal(PreviewItemEvent evt)
        {
            // Items that are not emotes are ignored here, while any cancel still stops the current
            // emote.
            if (evt.Item is not EmotesOption emote)
            {
                return;
            }
            OnPreview(emote);
        }

        private void OnPreview(EmotesOption emote)
        {
            if (_targetAnimator == null)
            {
                return;
            }

            // No emote starts while a loading screen is showing.
            if (GlobalGameStateClient.Instance.IsShowingLoadingScreen)
            {
                return;
            }

            PlayEmoteAnimation(emote);
        }

        protected override void OnCancelPreviewItemInternal(CancelPreviewItemEvent evt)
        {
            CancelPreviewingEmote();
        }

        public void CancelPreviewingEmote()
        {
            // Fires on every cancel, including when nothing was loading, so listeners must
            // tolerate extra calls.
            stoppedLoadingEvent?.Invoke();
            _previewingEmote = null;
            this.CancelEmote();
        }

        public void PlayEmoteAnimation(EmotesOption emotesOption, bool? isLoopingOverride = null)
        {
            // Because of this call, passing null simply stops the current emote.
            CancelPreviewingEmote();

            if (emotesOption != null)
            {
                _previewingEmote = emotesOption;
                startedLoadingEvent?.Invoke();

                FallGuyAnimationHandler.Instance.LoadEmote(emotesOption, () =>
                {
                    // If emote A is requested and then B before A finishes loading, A's callback
                    // finds B here and does nothing.
                    if (_previewingEmote == emotesOption)
                    {
                        stoppedLoadingEvent?.Invoke();
                        if (FallGuyAnimationHandler.Instance.GetLoadedEmoteAnimation(emotesOption, out AnimationClip clip))
                        {
                            if (isActiveAndEnabled)
                            {
                                // A non-null isLoopingOverride replaces the emote's own IsLooping
                                // setting.
                                this.PlayEmote(clip,
                                               isLoopingOverride != null ? (bool)isLoopingOverride : emotesOption.IsLooping,
                                               emotesOption.AnimatorStateId,
                                               emotesOption.AnimatorStateId);
                            }
                        }
                    }
                });
            }
        }
    }
}
