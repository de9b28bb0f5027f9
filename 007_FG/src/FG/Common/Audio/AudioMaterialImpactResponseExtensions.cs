/*
 * Throttles material-hit sounds. IsAudioMaterialInCooldown reports whether a hit on a material
 * should be held back, and ResetAudioMaterialCooldown records the material and the Time.time of a
 * hit, which the next check measures against.
 */
using UnityEngine;

namespace FG.Common.Audio
{
    public static class AudioMaterialImpactResponseExtensions
    {
        private const float AudioHitSameMaterialCooldown = 0.3f;
        private const float AudioHitDifferentMaterialCooldown = 0.1f;

        public static bool IsAudioMaterialInCooldown(this IAudioMaterialImpactResponse response, AudioConsts.AudioMaterialType materialType)
        {
            if (materialType == AudioConsts.AudioMaterialType.None)
            {
                // A hit with material None always counts as in cooldown, so it never clears the
                // check.
                return true;
            }

            if (response.LastHitSurface == AudioConsts.AudioMaterialType.None)
            {
                return false;
            }

            // A different material waits only 0.1 s and the same material 0.3 s. For a hit at 1.0
            // checked at 1.2, the same material is blocked but a different one is allowed.
            if(materialType != response.LastHitSurface)
            {
                return Time.time - response.LastMaterialHitTimestamp < AudioHitDifferentMaterialCooldown;
            }

            return Time.time - response.LastMaterialHitTimestamp < AudioHitSameMaterialCooldown;
        }

        public static void ResetAudioMaterialCooldown(this IAudioMaterialImpactResponse response, AudioConsts.AudioMaterialType materialType)
        {
            response.LastHitSurface = materialType;
            response.LastMaterialHitTimestamp = Time.time;
        }
    }
}
