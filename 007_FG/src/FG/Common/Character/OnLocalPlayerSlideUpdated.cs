/*
 * Event types for sliding. OnLocalPlayerSlideUpdated is a reusable class carrying the slope,
 * forward and sideways factors, speeds, downhill flag and surface name, and Clear resets it
 * between uses. LocalPlayerSlideEvent carries a time and distance pair.
 * LocalPlayerSlideTopSpeedEvent carries no data, so only its arrival matters.
 */
using Events;
using Levels;
using UnityEngine;

namespace FG.Common.Character
{    
    public sealed class OnLocalPlayerSlideUpdated : IFallGuysCharacterEvent
    {
        public float Angle;
        public float SlopeFactor;
        public float SlideForwardFactor;
        public float SlideSidewaysFactor;
        
        public float SlideSpeed;
        public float SlideMaxSpeed;

        public bool IsSlidingDownhill;

        public string CurrentSurfaceModifierName;
        
        /// <summary>
        /// Zeroes the factors and max speed, clears the downhill flag and empties the surface name,
        /// so a reused instance holds no stale values.
        /// </summary>
        public void Clear()
        {
            Angle = 0f;
            SlopeFactor = 0f;
            SlideForwardFactor = 0f;
            SlideSidewaysFactor = 0f;
            SlideMaxSpeed = 0;
            IsSlidingDownhill = false;
            CurrentSurfaceModifierName = string.Empty;
        }
    }
    
    /// <summary>
    /// A value type, so each broadcast carries its own copy of the time and distance.
    /// </summary>
    public struct LocalPlayerSlideEvent : IEvent
    {
        public float seconds;
        public float distance;

        public LocalPlayerSlideEvent(float seconds, float distance)
        {
            this.seconds = seconds;
            this.distance = distance;
        }
    }

    /// <summary>
    /// Sent once per slide when the local player's slide reaches its top speed.
    /// </summary>
    public struct LocalPlayerSlideTopSpeedEvent : IEvent
    {
    }
}
