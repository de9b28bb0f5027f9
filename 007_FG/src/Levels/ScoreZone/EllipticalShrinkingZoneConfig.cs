/*
 * Settings for a shrinking elliptical score zone, added to the volume zone settings.
 */
using Levels.ScoreZone;
using UnityEngine;


namespace Levels.ScoreZone
{
    public class EllipticalShrinkingZoneConfig : VolumeZoneConfig
    {
        public uint ScoreCapacity;
        public float MinWidth;
        public AnimationCurve ScaleCurve;
    }
}
