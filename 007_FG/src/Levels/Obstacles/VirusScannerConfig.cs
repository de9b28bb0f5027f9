/*
 * Asset of virus scanner tuning values: a movement threshold, a delay before detection and an
 * invulnerability duration, defaulting to 0.01, 0.75 s and 1 s.
 */
using UnityEngine;

namespace Levels.Obstacles
{
    [CreateAssetMenu(fileName = "VirusScannerConfig", menuName = "Scriptable Objects/Levels/Virus Scanner Config")]
    public class VirusScannerConfig : ScriptableObject
    {
        [Header("Settings")] 
        public float MovementThreshold = 0.01f;
        public float DelayBeforeDetectionDuration = 0.75f;
        public float InvulnerabilityDuration = 1.0f;
    }
}
