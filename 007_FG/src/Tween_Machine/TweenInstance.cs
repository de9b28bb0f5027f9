/*
 * Drives one transform along a choreography from a start time. Each update turns elapsed time into
 * a fraction clamped to 0 to 1, sets position and any rotation, and at 1 passes the time past the
 * end to OnComplete: duration 2, start 10, now 12.5 gives 0.5.
 */
using System;
using UnityEngine;

namespace Tween_Machine
{
    public class TweenInstance
    {
        private float _timeElapsed;
        private float _startTime;
        private Transform _transform;
        private TweenChoreography _choreography;

        public float Duration => _choreography.Duration;
        public float OverflowedTime => Mathf.Max(0, _timeElapsed - Duration);
        public Action<float> OnComplete { get; private set; }

        public TweenInstance(Transform transform, TweenChoreography choreography, float startTime, Action<float> onComplete = null)
        {
            _transform = transform;
            _choreography = choreography;
            _startTime = startTime;
            OnComplete = onComplete;
        }

        public bool UpdateAndCheckCompletion(float currentTime)
        {
            // A null or destroyed transform counts as complete without calling OnComplete.
            if (_transform == null) return true;

            _timeElapsed = currentTime - _startTime;
            // A zero duration maps straight to 1, so the transform lands at the end on the first
            // update.
            float normalisedTime = _choreography.Duration == 0 ? 1f : Mathf.Clamp(_timeElapsed / _choreography.Duration, 0f, 1f);

            _transform.position = _choreography.GetPosition(normalisedTime);
            if (_choreography.GetRotation(normalisedTime, out Quaternion rotation))
                _transform.rotation = rotation;
            if (normalisedTime >= 1f)
            {
                OnComplete?.Invoke(OverflowedTime);
                return true;
            }

            return false;
        }
    }
}
