/*
 * Moves in a straight line by adding the end-minus-origin offset, scaled by eased completion, to
 * the origin. Duration comes from distance over speed, a SUVAT's duration, or is given directly.
 */
using UnityEngine;

namespace Tween_Machine
{
    public class LinearChoreography : TweenChoreography
    {
        private Vector3 _path;
        private Vector3 _origin;

        public LinearChoreography(Vector3 origin, Vector3 end, float velocity)
        {
            Init(origin, end);
            _ease = new Ease(EaseOrder.In);
            // A velocity of zero gives an infinite duration in float division, or NaN when origin
            // equals end.
            _duration = _path.magnitude / velocity;
        }

        public LinearChoreography(Vector3 origin, Vector3 end, SUVAT suvat)
        {
            Init(origin, end);
            _ease = new SUVATEase(suvat, EaseOrder.In);
            _duration = suvat.Duration;
        }

        public LinearChoreography(Vector3 origin, Vector3 end, Ease ease, float duration)
        {
            Init(origin, end);
            _ease = ease;
            _duration = duration;
        }

        private void Init(Vector3 origin, Vector3 end)
        {
            _path = end - origin;
            _origin = origin;
        }

        public override Vector3 GetPosition(float normalisedTime)
        {
            // Not clamped, unlike the Bezier version, so an ease returning more than 1 carries the
            // position past end.
            float easeCompletion = _ease.GetNormalisedCompletion(normalisedTime);
            return _origin + _path * easeCompletion;
        }
    }
}
