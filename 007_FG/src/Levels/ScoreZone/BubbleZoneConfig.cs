/*
 * Tuning asset for a bubble score zone. It covers score capacity, bubble counts and the delay
 * before bubbles respawn.
 */
using Rennelor.Tools.Utils;
using UnityEngine;


namespace Levels.ScoreZone
{
    [CreateAssetMenu(fileName = "BubbleZoneConfigSO", menuName = "Scriptable Objects/Levels/Score Zones/Bubble Zone Config")]
    public class BubbleZoneConfig : ScriptableObject
    {
        public uint ScoreCapacity;
        public float BubblesPerPlayer;
        public uint MinActiveBubbles;
        [Min(0)] public float BubbleRespawnTime;
        public WaitForSeconds BubbleRespawnWait;


        private void Awake()
        {
            // The wait is fetched from a shared cache once, using BubbleRespawnTime's value at
            // Awake. Later edits to the time do not change it.
            BubbleRespawnWait = CoroutineUtils.WaitForSeconds.Get(BubbleRespawnTime);
        }
    }
}
