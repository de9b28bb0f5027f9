using UnityEngine;

namespace Tween_Machine
{
    /// <summary>
    /// Which end of the tween the easing profile starts from.
    /// </summary>
    public enum EaseOrder
    {
        In
    }

    /// <summary>
    /// Maps normalised time to normalised completion. The plain ease is linear: equal time, equal
    /// share of the path, which is what a choreography timed by length over velocity needs.
    /// </summary>
    public class Ease
    {
        protected readonly EaseOrder _order;

        public Ease(EaseOrder order)
        {
            _order = order;
        }

        public virtual float GetNormalisedCompletion(float normalisedTime)
        {
            return normalisedTime;
        }
    }

    /// <summary>
    /// Completion follows uniform acceleration: the distance covered by time t (s = ut + at²/2)
    /// over the whole distance.
    /// </summary>
    public class SUVATEase : Ease
    {
        private readonly SUVAT _suvat;

        public SUVATEase(SUVAT suvat, EaseOrder order) : base(order)
        {
            _suvat = suvat;
        }

        public override float GetNormalisedCompletion(float normalisedTime)
        {
            if (_suvat.Distance == 0f) return normalisedTime;
            float t = normalisedTime * _suvat.Duration;
            float s = _suvat.InitialVelocity * t + 0.5f * _suvat.Acceleration * t * t;
            return s / _suvat.Distance;
        }
    }
}
