/*
 * Each frame, places the object at its Awake-time world position plus the waveform offset along
 * the oscillation direction.
 */
using UnityEngine;

namespace FG.Common
{
    public class PositionWaveform : COMMON_Waveform
    {
        private Vector3 _originalPosition;

        protected override void Awake()
        {
            base.Awake();

            _originalPosition = transform.position;
        }

        protected override void Update()
        {
            base.Update();

            transform.position = _originalPosition + _offset * _oscillationDirection;
        }
    }
}
