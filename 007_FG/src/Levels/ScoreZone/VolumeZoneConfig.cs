/*
 * Per-zone settings for volume score zones, given as score per second.
 */
using UnityEngine;


namespace Levels.ScoreZone
{
    [CreateAssetMenu(fileName = "VolumeZoneConfigSO", menuName = "Scriptable Objects/Levels/Score Zones/Volume Zone Config")]
    public class VolumeZoneConfig : ScriptableObject
    {
        public int ScorePerSecond;
    }
}
