using UnityEngine;

namespace Levels.Obstacles
{
    /// <summary>
    /// A volume that switches between low and high gravity; at its lowest it scales gravity by
    /// MinGravityModifier.
    /// </summary>
    public class COMMON_GravityModifierVolume : MonoBehaviour
    {
        public enum State
        {
            Low,
            High
        }

        [SerializeField] private float _minGravityModifier = 1f;

        public float MinGravityModifier => _minGravityModifier;
    }
}
