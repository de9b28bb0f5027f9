/*
 * Stores the colors and icon that show a wormhole as blocked, split between the portal itself and
 * its width indicator, as an asset created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BlockedWormholeVisualsSO", menuName = "Scriptable Objects/Blocked Wormhole Visuals")]
public class BlockedWormholeVisualsSO : ScriptableObject
{
    [Header("Wormhole Portal")]
    public Color BlockedRingColor;
    public Color BlockedBackgroundColor;
    public Color BlockedIconColor;
    public Color BlockedParticleColor;
    
    [Header("Wormhole Width Indicator")]
    public Texture2D BlockedWormholeIcon;
    public Color BlockedWormholeIconColor;
    public Color BlockedWormholeWidthColor;
}
