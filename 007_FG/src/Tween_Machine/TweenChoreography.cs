/*
 * Base for the paths a tween follows: subclasses give position for a normalised time and set
 * duration and ease in their constructors. Rotation is optional; GetRotation returns false with
 * identity when none is set, and callers then leave rotation alone.
 */
using Unity.Mathematics;
using UnityEngine;


namespace Tween_Machine
{
    public abstract class TweenChoreography
    {
        protected float _duration;
        protected Ease _ease;
        private RotationChoreography _rotationChoreography;

        public float Duration { get => _duration; }

        public abstract Vector3 GetPosition(float normalisedTime);

        public bool GetRotation(float normalisedTime, out Quaternion rotation)
        {
            if (_rotationChoreography == null)
            {
                rotation = Quaternion.identity;
                return false;
            }

            rotation = _rotationChoreography.GetRotation(normalisedTime);
            return true;
        }

        public void SetRotationChoreography(RotationChoreography choreography)
        {
            _rotationChoreography = choreography;
        }
    }
}
