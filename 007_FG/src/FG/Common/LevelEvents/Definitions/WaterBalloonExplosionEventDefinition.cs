/*
 * A water balloon variant of the explosion event. It plays the pooled effect, and when the effect
 * has the water balloon colour component it tints it with the payload's HTML colour string. It
 * then runs the shared explosion outcomes, passing along the flag that skips pushing locally
 * controlled characters.
 */
using UnityEngine;

namespace FG.Common.LevelEvents.Definitions
{
    [CreateAssetMenu(fileName = "WaterBalloonExplosionLevelEventSO", menuName = MenuPath + "WaterBalloonExplosion")]
    [System.Serializable]
    public class WaterBalloonExplosionEventDefinition : ExplosionEventDefinition
    {
        public override void Execute(LevelEventDefinitionData data)
        {
            WaterBalloonExplosionEventDefinitionData explosionData = data as WaterBalloonExplosionEventDefinitionData;
            if (explosionData != null)
            {
                ParticleSystem particleSystem = ApplyVFX(explosionData.Position);

                if (particleSystem != null)
                {
                    if (particleSystem.TryGetComponent(out VfxWaterballoonImpactColor zzWaterBalloon))
                    {
                        // When the colour string does not parse, the effect keeps its current
                        // tint.
                        if (ColorUtility.TryParseHtmlString(explosionData.HTMLColor, out Color color))
                        {
                            zzWaterBalloon.SetTintColor(color);
                        }
                    }
                }

                // Explosion detection is not skipped here, so detectors in range are still
                // notified.
                HandleExplosionOutcomes(explosionData.GameState, explosionData.Position, explosionData.IgnoreLocalPlayer);
            }
        }
    }
}
