/*
 * Limits sounds by distance to the listener. InitDistanceLimit has to run first to store the
 * AudioManager listener and the squared maximum distance. ShouldPlayAudio then needs both the game
 * to be playing and the listener to be within range.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Audio
{
    public static class DistanceLimitAudioExtensions
    {
        public static void InitDistanceLimit(this IDistanceLimitAudio distanceLimit)
        {
            distanceLimit.Listener = AudioManager.HasInstance ? AudioManager.Instance.Listener : null;
            // Squaring once lets the range test skip a square root: a maximum of 20 gives 400.
            distanceLimit.MaxDistanceToListenerToPlaySoundSqr = distanceLimit.MaxDistanceToListenerToPlaySound * distanceLimit.MaxDistanceToListenerToPlaySound;
        }

        public static bool ShouldPlayAudio<T>(this T behaviour) where T : FGBehaviour, IDistanceLimitAudio
        {
            return behaviour.GameState.IsGamePlaying && ((IDistanceLimitAudio)behaviour).InRangeOfListener();
        }

        private static bool InRangeOfListener(this IDistanceLimitAudio distanceLimit)
        {
            if (distanceLimit.Listener == null)
            {
                // If no AudioManager existed when InitDistanceLimit ran, Listener stays null and
                // no sound plays.
                return false;
            }

            float listenerDistanceSqr = (distanceLimit.Listener.transform.position - distanceLimit.ObjectTransform.position).sqrMagnitude;
            return listenerDistanceSqr <= distanceLimit.MaxDistanceToListenerToPlaySoundSqr;
        }
    }
}
