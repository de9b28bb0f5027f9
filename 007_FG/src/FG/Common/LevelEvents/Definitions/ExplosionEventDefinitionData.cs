/*
 * Payloads for explosions: the input to ExplosionEventDefinition.Execute, and the record of a
 * recent hit on a character or numeric ID.
 */
using UnityEngine;

namespace FG.Common.LevelEvents.Definitions
{
    public class ExplosionEventDefinitionData : LevelEventDefinitionData
    {
        public IGameStateView GameState { get; set; }
        public Vector3 Position { get; set; }
    }

    public class ExplosionHitData
    {
        public FallGuysCharacterController FGCC { get; set; }
        public float Timestamp { get; set; }
        /// <summary>
        /// int.MaxValue means the entry has no ID.
        /// </summary>
        public int ID { get; set; } = int.MaxValue;
    }
}
