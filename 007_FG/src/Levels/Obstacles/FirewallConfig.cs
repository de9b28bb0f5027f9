/*
 * Asset holding firewall tuning: the life change applied on contact (removing one by default), the
 * knockback cooldown per object, and the colour used while the firewall is inactive.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    [CreateAssetMenu(fileName = "FirewallConfig", menuName = "Scriptable Objects/Levels/Firewall Config")]
    public class FirewallConfig : ScriptableObject
    {
        [Header("Settings")] 
        [Tooltip("Life modification to apply on touching the Firewall trigger")]
        [SerializeField]
        public LifeModification LifeModification = new LifeModification { Type = LifeModificationType.Remove, Amount = 1 };
        
        [Tooltip("How often in seconds can the same object be knocked back by the same Firewall")]
        [Space, SerializeField]
        public float KnockbackCooldownSeconds = 1.0f;
        
        [Header("Visuals")]
        public Color InactiveColor = Color.white;
    }
}
