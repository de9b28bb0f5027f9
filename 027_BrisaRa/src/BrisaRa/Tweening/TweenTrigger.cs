/*
 * A serializable request to play the UITween whose UniqueId equals AnimationID, started after
 * Delay seconds by UITweenData.PlayAnimation.
 */
using System;
using UnityEngine;

namespace BrisaRa.Tweening
{
    [Serializable] 
    public class TweenTrigger
    {
        public int AnimationID;
        public float Delay;
        [AudioEvent]
        public string AudioEvent;
        
        public TweenTrigger(int id, float delay, string audioEvent)
        {
            AnimationID = id;
            Delay = delay;
            AudioEvent = audioEvent;
        }
    }
}
