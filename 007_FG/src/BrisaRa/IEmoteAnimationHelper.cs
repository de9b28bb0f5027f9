/*
 * Exposes an emote's Animator and two settable Coroutine slots, one for preview and one for the
 * main animation.
 */
using UnityEngine;

namespace BrisaRa
{
    public interface IEmoteAnimationHelper  
    {
        Animator Animator { get; }
        Coroutine PreviewCoroutine { get; set; }
        Coroutine AnimationCoroutine { get; set; }
    }
}
