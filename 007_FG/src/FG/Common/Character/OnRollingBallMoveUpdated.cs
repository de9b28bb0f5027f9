/*
 * Event payload for one rolling-ball movement step: input, downhill flag, slope factors, boost and
 * speed-curve multiplier.
 */
using UnityEngine;

namespace FG.Common.Character
{
    public class OnRollingBallMoveUpdated : Events.IEvent
    {
        public Vector3 PlayerInput;
        public bool IsDownhill;
        public float MaxSpeedSlopeFactor;
        public float AccelerationSlopeFactor;
        public float SpeedBoostFactor;
        public float VelocityScaleCurveMult;

        /// <summary>
        /// Overwrites every field and returns this, so a reused instance can be refilled and raised
        /// in one expression; it holds only the latest step's values.
        /// </summary>
        public OnRollingBallMoveUpdated Init(Vector3 playerInput, bool isDownhill, float maxSpeedSlopeFactor,
            float accelerationSlopeFactor, float speedBoostFactor, float velocityScaleCurveMult)
        {
            PlayerInput = playerInput;
            IsDownhill = isDownhill;
            MaxSpeedSlopeFactor = maxSpeedSlopeFactor;
            AccelerationSlopeFactor = accelerationSlopeFactor;
            SpeedBoostFactor = speedBoostFactor;
            VelocityScaleCurveMult = velocityScaleCurveMult;
            return this;
        }
    }
}
