using System;
using DG.Tweening;

namespace BrisaRa.Tweening
{
    /// <summary>
    /// A data container class containing fields for a tween's durations and ease options
    /// </summary>
    [Serializable]
    public class TweenConfigSimple
    {
        /// <summary>
        /// Only holds data; the code that reads it decides how isEnabled, duration and ease are
        /// used.
        /// </summary>
        public bool isEnabled = true;
        public float duration = 0.25f;
        public Ease ease = Ease.OutCubic;
    }
}
