using FG.Common;
using UnityEngine;

namespace Levels.CrownMaze
{
    /// <summary>
    /// Visually represents a CrownMaze room.
    /// </summary>
    public class CrownMazeRoom : FGBehaviour
    {
        /// <summary>
        /// Indicates if this room is enabled in its own prefab, not the containing grid.
        /// </summary>
        public bool IsRoomEnabledThroughVariation => _variationEnabledIndicatorGO.activeSelf;

        /// <summary>
        /// Its active state, not the room's own state, drives IsRoomEnabledThroughVariation, so it
        /// must be assigned.
        /// </summary>
        [SerializeField, HideInNormalInspector] private GameObject _variationEnabledIndicatorGO;
    }
}
