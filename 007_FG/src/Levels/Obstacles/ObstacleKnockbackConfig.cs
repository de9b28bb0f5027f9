/*
 * Asset of knockback tuning: horizontal direction mode and force, vertical force, whether to
 * ragdoll, and a world direction (negative Z by default) used by the constant-direction mode.
 */
using UnityEngine;

namespace Levels.Obstacles
{
    [CreateAssetMenu(fileName = "KnockbackConfigSO", menuName = "Scriptable Objects/Levels/Knockback Config" ) ]
    public class ObstacleKnockbackConfig : ScriptableObject
    {
        [Header("Knockback")]
        public ObstacleKnockbackDirection KnockbackXZDirection = ObstacleKnockbackDirection.OppositeOfObjectForwardVelocity;
        public float KnockbackXZForce = 30f;
        public float KnockbackYForce = 25f;
        public bool KnockbackShouldRagdoll = false;
        [Tooltip("Only relevant when the KnockbackXZDirection is set to \"ConstantGlobalDirection\"")]
        public Vector3 GlobalKnockbackDirection = new Vector3(0f, 0f, -1f);
    }
}
