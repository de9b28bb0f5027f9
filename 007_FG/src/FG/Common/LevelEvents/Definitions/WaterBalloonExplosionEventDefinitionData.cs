/*
 * Payload for the water balloon explosion: the game state, the position, an HTML colour string for
 * the tint, and a flag to skip local characters.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.LevelEvents.Definitions
{
    public class WaterBalloonExplosionEventDefinitionData : LevelEventDefinitionData
    {
        public IGameStateView GameState { get; set; }
        public Vector3 Position { get; set; }
        public string HTMLColor { get; set; }
        public bool IgnoreLocalPlayer { get; set; }
    }
}
