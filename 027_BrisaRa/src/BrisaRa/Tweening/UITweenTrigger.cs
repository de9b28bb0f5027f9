/*
 * A named point in a preset's 0–1 progression, paired by index with a runtime proxy holding its
 * UnityEvent and a flag that keeps it from firing twice per cycle.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa.Tweening
{
    [Serializable]
    public class UITweenTrigger
    {
        public string TriggerName;
        public float ProgressionPosition;
        
        public UITweenTrigger(string name)
        {
            TriggerName = name; 
        }
    }

    [Serializable]
    public class UITweenTriggerProxy
    {
        [HideInInspector] public bool Triggered;
        public UnityEvent Action;
    }
}
