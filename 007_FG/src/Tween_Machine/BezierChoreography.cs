/*
 * Moves along a Bezier curve by passing normalised time through an ease and sampling the curve at
 * the result. Duration comes from curve length over speed (a 10-unit curve at 5 units/s lasts 2
 * s), from a SUVAT's duration with a matching ease, or is given directly.
 */
using Unity.Mathematics;
using UnityEngine;

namespace Tween_Machine
{
    public class BezierChoreography : TweenChoreography
    {
        private BezierCurve _bezier;

        public BezierChoreography(BezierCurve bezier, float velocity)
        {
            _bezier = bezier;
            _ease = new Ease(EaseOrder.In);
            _duration = bezier.Length / velocity;
        }

        public BezierChoreography(BezierCurve bezier, SUVAT suvat)
        {
            _bezier = bezier;
            _ease = new SUVATEase(suvat, EaseOrder.In);
            _duration = suvat.Duration;
        }

        public BezierChoreography(BezierCurve bezier, Ease ease, float duration)
        {
            _bezier = bezier;
            _ease = ease;
            _duration = duration;
        }

        public override Vector3 GetPosition(float normalisedTime)
        {
            // Clamped so an ease outside 0 to 1 still samples only the curve's own range.
            float easeCompletion = math.clamp(_ease.GetNormalisedCompletion(normalisedTime), 0f, 1f);
            return _bezier.GetPointOnCurve(easeCompletion);
        }
    }
}
