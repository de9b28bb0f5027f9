/*
 * Describes one maze tile: its grid coordinate, the directions its path node may pass, and up to
 * four doors on its sides. The grid assigns Coordinate, reads PassableDirections to build nodes
 * and sets door breakability through the accessors. It then calls InitDoors so each present door
 * removes its unused components. When the tile is selected, its blocked sides are outlined in red.
 */
using FG.Common;
using static Levels.ProceduralGeneration.AStar;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.CrownMaze
{
    public class CrownMazeGridSegment : MonoBehaviour
    {
        /// <summary>
        /// Overwritten by CrownMazeGrid.InitialiseGrid with (row index, sibling position).
        /// </summary>
        public Vector2Int Coordinate;
        public PassableDirections PassableDirections;

        [Header("References")]
        [SerializeField] private CrownMazeDoor _northDoor;
        [SerializeField] private CrownMazeDoor _southDoor;
        [SerializeField] private CrownMazeDoor _eastDoor;
        [SerializeField] private CrownMazeDoor _westDoor;

        public CrownMazeDoor NorthDoor => _northDoor;
        public CrownMazeDoor SouthDoor => _southDoor;
        public CrownMazeDoor EastDoor => _eastDoor;
        public CrownMazeDoor WestDoor => _westDoor;

        /// <summary>
        /// Null doors are skipped, so a side without a door is fine.
        /// </summary>
        public void InitDoors()
        {
            if (NorthDoor != null) NorthDoor.InitComponents();
            if (SouthDoor != null) SouthDoor.InitComponents();
            if (EastDoor != null) EastDoor.InitComponents();
            if (WestDoor != null) WestDoor.InitComponents();
        }

        private const float GizmoLineLength = 4f;
        /// <summary>
        /// Corners of an octagon around the tile in world axes: the north edge lies at x = -8, east
        /// at z = +8, south at x = +8 and west at z = -8, each edge 8 units long, with diagonal
        /// edges linking them.
        /// </summary>
        private readonly Vector3 DebugNNW = new Vector3(-8f, 0, -4);
        private readonly Vector3 DebugNNE = new Vector3(-8f, 0, 4);
        private readonly Vector3 DebugENE = new Vector3(-4f, 0, 8);
        private readonly Vector3 DebugESE = new Vector3(4f, 0, 8);
        private readonly Vector3 DebugSSE = new Vector3(8f, 0, 4);
        private readonly Vector3 DebugSSW = new Vector3(8f, 0, -4);
        private readonly Vector3 DebugWSW = new Vector3(4f, 0, -8);
        private readonly Vector3 DebugWNW = new Vector3(-4f, 0, -8);

        /// <summary>
        /// For each of the eight directions the tile cannot pass, draws that octagon edge in red in
        /// the Scene view. The offsets are added without rotation, so the outline ignores the
        /// tile's own rotation.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            if (!PassableDirections.IsPassable(Direction.North)) Debug.DrawLine(transform.position + DebugNNW, transform.position + DebugNNE, Color.red);
            if (!PassableDirections.IsPassable(Direction.NorthEast)) Debug.DrawLine(transform.position + DebugNNE, transform.position + DebugENE, Color.red);
            if (!PassableDirections.IsPassable(Direction.East)) Debug.DrawLine(transform.position + DebugENE, transform.position + DebugESE, Color.red);
            if (!PassableDirections.IsPassable(Direction.SouthEast)) Debug.DrawLine(transform.position + DebugESE, transform.position + DebugSSE, Color.red);
            if (!PassableDirections.IsPassable(Direction.South)) Debug.DrawLine(transform.position + DebugSSE, transform.position + DebugSSW, Color.red);
            if (!PassableDirections.IsPassable(Direction.SouthWest)) Debug.DrawLine(transform.position + DebugSSW, transform.position + DebugWSW, Color.red);
            if (!PassableDirections.IsPassable(Direction.West)) Debug.DrawLine(transform.position + DebugWSW, transform.position + DebugWNW, Color.red);
            if (!PassableDirections.IsPassable(Direction.NorthWest)) Debug.DrawLine(transform.position + DebugWNW, transform.position + DebugNNW, Color.red);
        }
    }
}
