/*
 * Rotates about a fixed axis from a starting orientation by the full angle times eased completion;
 * a 90 degree rotation at completion 0.5 applies 45 degrees. The write-only Origin property
 * replaces the start orientation after construction.
 */
using UnityEngine;

namespace Tween_Machine
{
    public class RotationChoreography
    {
        private AngleAxis _rotation;
        private Ease _ease;
        private Quaternion _origin;

        public Quaternion Origin
        {
            set
            {
                _origin = value;
            }
        }

        public RotationChoreography(AngleAxis rotation, Quaternion origin)
        {
            _rotation = rotation;
            _origin = origin;
            _ease = new Ease(EaseOrder.In);
        }

        public RotationChoreography(AngleAxis rotation, Quaternion origin, Ease ease)
        {
            _rotation = rotation;
            _origin = origin;
            _ease = ease;
        }

        public Quaternion GetRotation(float normalisedTime)
        {
            float easeCompletion = _ease.GetNormalisedCompletion(normalisedTime);
            float targetAngle = _rotation.Angle * easeCompletion;
            // The angle-axis rotation is multiplied on the left, so the axis is taken in world
            // space rather than in the origin's local frame.
            return Quaternion.AngleAxis(targetAngle, _rotation.Axis) * _origin;
        }
    }
}
