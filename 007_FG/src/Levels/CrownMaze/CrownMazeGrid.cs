/*
 * Generates a seeded maze route across a square grid of segments and marks the doors along it as
 * breakable. Awake builds the segment and PathNode grids from the row parents, picks a seed and
 * calls GeneratePath. GeneratePath chooses two waypoint rooms and finds a path between them, then
 * a return path while the first path's tiles are impassable, forming a loop. It then joins that
 * loop to the start and crown tiles. The shared _nodeGrid is reset and re-marked between steps, so
 * the order of these marking calls matters. On failure, ResetPaths rebuilds everything before a
 * retry with an incremented or fallback seed.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using static Levels.ProceduralGeneration.AStar;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.CrownMaze
{
    public class CrownMazeGrid : FGBehaviour
    {
        [Header("References")]
        [SerializeField] private List<GameObject> _rowParents;
        [SerializeField] private CrownMazeDoor _startingDoor;
        [SerializeField] private CrownMazeGridSegment _startingSegment;
        [SerializeField] private CrownMazeGridSegment _crownSegment;
        [SerializeField] private List<CrownMazeGridSegment> _waypointRooms;

        [Header("Generation Settings")]
        [SerializeField] private Direction _crownSegmentExitDirection;
        [Range(2, 8)] public int minNodeDistance = 2;
        [Range(2, 8)] public int maxNodeDistance = 8;
        [SerializeField, Tooltip("Only use if you want to hardcode a specific seed/generation.")] private bool _usePredeterminedSeed = false;
        [ShowIf(nameof(_usePredeterminedSeed))] public int seed;
        [SerializeField, Tooltip("If the generation fails the first time, increment the seed by 1 and then try again.")]
        private bool _incrementIfSeedFails = false;
        [SerializeField, Tooltip("If the generation fails, use a fallback seed instead.")] private bool _useFallbackSeed = false;
        [ShowIf(nameof(_useFallbackSeed))] public int fallbackSeed;

        private CrownMazeGridSegment[,] _segmentGrid;
        private PathNode[,] _nodeGrid;
        /// <summary>
        /// Separate PathNode objects built from the start and crown segments, distinct from the
        /// _nodeGrid entries at those coordinates.
        /// </summary>
        private PathNode _startNode;
        private PathNode _endNode;

        /// <summary>
        /// Results of the last generation, used only by the path gizmos; ResetPaths nulls them.
        /// </summary>
        private List<PathNode> _startPath;
        private List<PathNode> _midPath1;
        private List<PathNode> _midPath2;
        private List<PathNode> _endPath;

        /// <summary>
        /// Second opening for the crown room, drawn on each generation and opened alongside the
        /// fixed exit.
        /// </summary>
        private Direction _randomCrownDirection;

        public void Awake()
        {
            InitialiseGrid();
            GeneratePathOnLoad();            
        }

        /// <summary>
        /// A failure with a predetermined seed is logged as an error. Then, if enabled, there is
        /// one retry with seed + 1, and after that, if enabled, one retry with fallbackSeed. A
        /// successful increment retry returns before the fallback is tried. Each retry calls
        /// ResetPaths first, because the failed attempt changed node states and the end node's
        /// directions.
        /// </summary>
        private void GeneratePathOnLoad()
        {
            // if we're NOT using a hardcoded seed, assign one from GameState here. Note that this should
            // only be done once, not reassigned on outer seed failures (there are two inner seed failsafes currently)
            if (!_usePredeterminedSeed)
            {
                seed = GameState.RoundRandomSeed;
            }
            bool success = GeneratePath(false);
            if (!success)
            {
                if (_usePredeterminedSeed)
                {
                    Debug.LogError($"[CrownMaze] Path generation failed with predetermined seed {seed}. DO NOT IGNORE, PREDETERMINED SHOULD BE A VALID SEED.");
                }
                else
                {
                    if (!_incrementIfSeedFails && !_useFallbackSeed)
                        Debug.LogError($"[CrownMaze] Path generation failed with seed {seed}.");
                }

                // try incremeenting the seed by one (might break sync order of RNG but hopefully won't matter for CrownMaze
                // as it's the 1st call in the level code)
                if (_incrementIfSeedFails)
                {
                    GDbg.DebugLogWarning($"[CrownMaze] Path generation failed with seed {seed}. Incrementing seed by 1 and retrying.");
                    ResetPaths();
                    seed++;
                    success = GeneratePath(false);
                    if (!success)
                    {
                        Debug.LogError($"[CrownMaze] Path generation failed with incremented seed {seed}.");
                    }
                    else
                    {
                        return;
                    }
                }

                // if incrementing failed still, use a predefined maze seed that we know passes as fallback
                // note that we don't repeatedly increment here
                if (_useFallbackSeed)
                {
                    GDbg.DebugLogWarning($"[CrownMaze] Path generation failed with seed {seed}. Trying fallback seed {fallbackSeed}");
                    ResetPaths();
                    seed = fallbackSeed;
                    success = GeneratePath(false);
                    if (!success)
                    {
                        Debug.LogError($"[CrownMaze] Path generation failed with fallback seed {seed}. DO NOT IGNORE, FALLBACK SHOULD BE A VALID SEED.");
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        public void InitialiseGrid()
        {
            // The row count also serves as the column count, so each row parent needs that many
            // children; a row with more children would index past the array.
            int gridSize = _rowParents.Count;

            _segmentGrid = new CrownMazeGridSegment[gridSize, gridSize];
            _nodeGrid = new PathNode[gridSize, gridSize];
            for (int i = 0; i < gridSize; i++)
            {
                var j = 0;
                // Children are enumerated in sibling order, so Coordinate is (row index, sibling
                // position); for example, the third child of row 1 becomes (1, 2).
                foreach (Transform child in _rowParents[i].transform)
                {
                    _segmentGrid[i, j] = child.GetComponentInChildren<CrownMazeGridSegment>();
                    _segmentGrid[i, j].name = $"Tile ({i}, {j})";
                    _segmentGrid[i, j].Coordinate = new Vector2Int(i, j);

                    _nodeGrid[i, j] = new PathNode(i, j, _segmentGrid[i, j].PassableDirections, true);

                    j++;
                }
            }

            // This runs after the loop, so the start and crown segments carry their newly assigned
            // coordinates as long as they are among the rows' children.
            _startNode = new PathNode(_startingSegment.Coordinate.x, _startingSegment.Coordinate.y, _startingSegment.PassableDirections, true);
            _endNode = new PathNode(_crownSegment.Coordinate.x, _crownSegment.Coordinate.y, _crownSegment.PassableDirections, true);
        }

        public bool GeneratePath(bool editorGeneration = false)
        {
            Debug.Log($"[CrownMaze] Generating maze for Crown Maze with seed: {seed}");
            // Seeding makes later UnityEngine.Random draws repeat for the same seed; adding or
            // reordering draws before path generation changes the maze a given seed produces.
            Random.InitState(seed);
            // Draws a value from 0 to 3 through GetRangeExcept, passing the fixed exit as the
            // exclusion, and casts it to Direction.
            _randomCrownDirection = (Direction)RandomUtils.GetRangeExcept(0, 3, (int)_crownSegmentExitDirection);
            ResetCrownNodeTraversableDirection();

            var waypointRoomsCoords = _waypointRooms.Select(w => w.Coordinate).ToList();
            // Two waypoints are picked and then shuffled, so either one can become the first end
            // of the loop.
            var midRooms = GetRandomMidRooms(waypointRoomsCoords, 2);
            midRooms.Shuffle();

            var success = TryGenerateFullPath(out List<List<PathNode>> fullPath, midRooms);
            if (success && fullPath != null)
            {
                // Order is start leg, mid loop, end leg; consecutive pairs in this sequence drive
                // door breakability, and doors are only touched on success.
                var path = fullPath[0].Concat(fullPath[1]).Concat(fullPath[2]).ToList();
                SetDoorsBreakability(path, editorGeneration);
            }

            return success;
        }

        #region Set Path Helpers

        private List<CrownMazeGridSegment> GetSegmentsFromPathNodes(List<PathNode> nodes)
        {
            var result = new List<CrownMazeGridSegment>();
            foreach (var node in nodes)
            {
                var segment = _segmentGrid[node.Coordinate.x, node.Coordinate.y];
                result.Add(segment);
            }
            return result;
        }

        /// <summary>
        /// Leaves the crown node open on just the random side and the fixed exit, undoing any
        /// SetAllDirectionsTraversable from an earlier connection attempt.
        /// </summary>
        private void ResetCrownNodeTraversableDirection()
        {
            _endNode.SetOnlyTravelDirection(_randomCrownDirection);
            _endNode.SetTraversableDirection(_crownSegmentExitDirection, true);
        }

        /// <summary>
        /// Shuffles the indices, takes the first room as the anchor, then adds later rooms whose
        /// Manhattan distance from the anchor lies between the min and max settings and whose x
        /// differs. For example, with anchor (1,2), room (3,4) is 4 away with an x distance of 2
        /// and is taken, while (1,6) is also 4 away but is rejected for an x distance of 0. The
        /// list must hold at least amount rooms, or the indexing fails.
        /// </summary>
        private List<Vector2Int> GetRandomMidRooms(List<Vector2Int> rooms, int amount)
        {
            var length = rooms.Count;
            var indexList = new int[length];
            for (int i = 0; i < length; i++)
            {
                indexList[i] = (i);
            }
            indexList.Shuffle();

            var midRoom = new List<Vector2Int> { rooms[indexList[0]] };
            for (int i = 1; i < length; i++)
            {
                int xDistance = Mathf.Abs(midRoom[0].x - rooms[indexList[i]].x);
                int yDistance = Mathf.Abs(midRoom[0].y - rooms[indexList[i]].y);
                int totalDistance = xDistance + yDistance;

                if (MathUtils.IsBetween(totalDistance, minNodeDistance, maxNodeDistance) && xDistance > 0)
                {
                    midRoom.Add(rooms[indexList[i]]);
                    if (midRoom.Count == amount) break;
                }
            }

            // If too few rooms matched, the list is filled with rooms next in shuffled order,
            // starting at position midRoom.Count. With amount 2 and only the anchor found, that is
            // the second shuffled room, which cannot repeat the anchor.
            var safetyIteration = midRoom.Count;
            while (midRoom.Count < amount)
            {
                // if we couldn't find a waypoint within the range, just stick with the default selection of a farther away one. Shouldn't be an issue visually
                GDbg.DebugLogWarning("[CrownMaze] Could not find close enough room, adding room as a default.");
                midRoom.Add(rooms[indexList[safetyIteration]]);

                safetyIteration++;
            }

            return midRoom;
        }

        #endregion

        #region Set Path

        private bool TryGenerateFullPath(out List<List<PathNode>> path, List<Vector2Int> waypoints)
        {
            bool success = true;

            var start = _startNode.Coordinate;
            var end = _endNode.Coordinate;

            _nodeGrid[start.x, start.y].State = PathNode.NodeState.Impassible;

            if (!TryNavigatePath(out _midPath1, _nodeGrid, waypoints[0], waypoints[1]))
            {
                Debug.LogError("[CrownMaze] Could not find first path between mid waypoints 0 and 1");
                path = null;
                return false;
            }
            SetPathAsImpassible(_nodeGrid, _midPath1);
            // SetPathAsImpassible reset the whole grid and wiped the start tile's mark, so it is
            // set again here.
            _nodeGrid[start.x, start.y].State = PathNode.NodeState.Impassible;
            if (!TryNavigatePath(out _midPath2, _nodeGrid, waypoints[1], waypoints[0]))
            {
                Debug.LogError("[CrownMaze] Could not find second path between mid waypoints 1 and 0");
                path = null;
                return false;
            }
            var allMidPaths = _midPath1.Concat(_midPath2).ToList(); // need mid paths later to connect ends
            // Resets the grid, dropping the impassable marks, and flags only the loop tiles as
            // path before the start and crown are connected.
            SetGridPath(_nodeGrid, allMidPaths);
            
            // Make Start -> Waypoint A path
            // Make B path (take into account A)
            // Else:
            // Make Start -> Waypoint B path
            // Make A path (take into account B)
            if (!TryConnectStartAndEndPoints(out _startPath, out _endPath,start, end, waypoints[0], waypoints[1]))
            {
                GDbg.DebugLogWarning($"[CrownMaze] Couldn't find path through route: {start} -> {waypoints[0]} -> {waypoints[1]} -> {end}");
                ResetCrownNodeTraversableDirection();               // make sure we reset direction back to what it was

                // Restores the grid to only the loop marks, so the swapped waypoint order starts
                // from the same state as the first attempt.
                SetGridPath(_nodeGrid, allMidPaths);
                if (!TryConnectStartAndEndPoints(out _startPath, out _endPath, start, end, waypoints[1], waypoints[0]))
                {
                    GDbg.DebugLogWarning($"[CrownMaze] Couldn't find path through route: {start} -> {waypoints[1]} -> {waypoints[0]} -> {end}");
                    success = false;
                }
            }

            // Returned even on failure, so callers must check the bool; the start or end list may
            // be null in that case.
            path = new List<List<PathNode>>() { _startPath, allMidPaths, _endPath };
            return success;
        }

        /// <summary>
        /// Searches from waypoint1 to the start tile and, only if that succeeds, from waypoint2 to
        /// the crown. If the crown can't be reached, all of its sides are opened and one more
        /// search is made. TryNavigatePath replaces the out lists, so a failed leg leaves null
        /// rather than an empty list.
        /// </summary>
        private bool TryConnectStartAndEndPoints(out List<PathNode> startPath, out List<PathNode> endPath, Vector2Int start, Vector2Int end, Vector2Int waypoint1, Vector2Int waypoint2)
        {
            startPath = new List<PathNode>();
            endPath = new List<PathNode>();

            var madeStartPath = TryNavigatePath(out startPath, _nodeGrid, waypoint1, _startNode.Coordinate);
            var madeEndPath = false;
            if (madeStartPath)
            {
                madeEndPath = TryNavigatePath(out endPath, _nodeGrid, waypoint2, _endNode.Coordinate);
                if (!madeEndPath)
                {
                    _endNode.SetAllDirectionsTraversable(true);
                    madeEndPath = TryNavigatePath(out endPath, _nodeGrid, waypoint2, _endNode.Coordinate);
                    if (!madeEndPath)
                    {
                        GDbg.DebugLogWarning($"[CrownMaze] Could not find path to End [{end}] from Waypoint [{waypoint2}] after opening up end node");
                    }
                }
            }
            else
            {
                GDbg.DebugLogWarning($"[CrownMaze] Could not find path to Start [{start}] from Waypoint [{waypoint1}]");
            }

            return madeStartPath && madeEndPath;
        }
        #endregion

        #region Set Doors Breakable
        /// <summary>
        /// Walks each consecutive pair of the route and gives the doors on both sides of the shared
        /// wall the same breakability, with null checks for sides that have no door. Pairs with no
        /// direction are skipped, and doors off the route keep their current value. The starting
        /// door is always made breakable.
        /// </summary>
        private void SetDoorsBreakability(List<PathNode> path, bool editorGeneration = false)
        {
            _startingDoor.IsBreakable = true;
            for (int i = 0; i < path.Count - 1; i++)
            {
                var dirToTravel = path[i].GetDirectionToNode(path[i + 1].Coordinate);
                if (dirToTravel != null)
                {
                    var fromCoord = path[i].Coordinate;
                    var toCoord = path[i + 1].Coordinate;

                    var fromSegment = _segmentGrid[fromCoord.x, fromCoord.y];
                    var toSegment = _segmentGrid[toCoord.x, toCoord.y];

                    bool breakable = CanBreakDoor(path[i], dirToTravel.Value);

                    switch (dirToTravel)
                    {
                        case Direction.North:
                            if (fromSegment.NorthDoor != null) fromSegment.NorthDoor.IsBreakable = breakable;
                            if (toSegment.SouthDoor != null) toSegment.SouthDoor.IsBreakable = breakable;
                            break;
                        case Direction.South:
                            if (fromSegment.SouthDoor != null) fromSegment.SouthDoor.IsBreakable = breakable;
                            if (toSegment.NorthDoor != null) toSegment.NorthDoor.IsBreakable = breakable;
                            break;
                        case Direction.East:
                            if (fromSegment.EastDoor != null) fromSegment.EastDoor.IsBreakable = breakable;
                            if (toSegment.WestDoor != null) toSegment.WestDoor.IsBreakable = breakable;
                            break;
                        case Direction.West:
                            if (fromSegment.WestDoor != null) fromSegment.WestDoor.IsBreakable = breakable;
                            if (toSegment.EastDoor != null) toSegment.EastDoor.IsBreakable = breakable;
                            break;
                    }
                }
            }

            // InitComponents destroys door components, so editor generation skips it and the
            // scene's doors stay intact.
            if (!editorGeneration)
            {
                for (int i = 0; i < _segmentGrid.GetLength(0); i++)
                {
                    for (int j = 0; j < _segmentGrid.GetLength(1); j++)
                    {
                        _segmentGrid[i, j].InitDoors();
                    }
                }
            }
        }

        /// <summary>
        /// True only when the room is marked as path and may travel in that direction, and its
        /// neighbour there is also marked as path and may travel back the opposite way.
        /// </summary>
        private bool CanBreakDoor(PathNode room, Direction direction)
        {
            if (room.IsPath)
            {
                var travelDirection = PathGenerator.CanTravelDirection(_nodeGrid, room, direction);
                if (travelDirection)
                {
                    var surroundNode = PathGenerator.GetSurroundNode(_nodeGrid, room.Coordinate, direction);
                    return surroundNode.IsPath && PathGenerator.CanTravelDirection(_nodeGrid, surroundNode, direction.GetOppositeDirection());
                }
            }
            return false;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Copies the generator's result into a new list; a null result means no route, giving
        /// false and a null path.
        /// </summary>
        private bool TryNavigatePath(out List<PathNode> path, PathNode[,] grid, Vector2Int start, Vector2Int end)
        {
            var tryPath = PathGenerator.GeneratePathBetweenPoints(grid, start, end);
            if (tryPath != null)
            {
                path = tryPath.ToArray().ToList();
            }
            else
            {
                path = null;
            }

            return tryPath != null;
        }

        private void ResetGrid(PathNode[,] grid)
        {
            for (int i = 0; i < grid.GetLength(0); i++)
            {
                for (int j = 0; j < grid.GetLength(1); j++)
                {
                    grid[i,j].ResetNode(i, j);
                }
            }
        }

        /// <summary>
        /// Resets every node first, so any earlier Impassible marks are gone before IsPath is set.
        /// </summary>
        private void SetGridPath(PathNode[,] grid, List<PathNode> pathNodes)
        {
            ResetGrid(grid);
            if (pathNodes != null)
            {
                foreach (var node in pathNodes)
                {
                    grid[node.Coordinate.x, node.Coordinate.y].IsPath = true;
                }
            }
        }

        /// <summary>
        /// Also resets first, so only the given nodes end up impassable.
        /// </summary>
        private void SetPathAsImpassible(PathNode[,] grid, List<PathNode> pathNodes)
        {
            ResetGrid(grid);
            if (pathNodes != null)
            {
                foreach (var node in pathNodes)
                {
                    grid[node.Coordinate.x, node.Coordinate.y].State = PathNode.NodeState.Impassible;
                }
            }
        }

        #endregion

        /// <summary>
        /// Drops the stored paths and rebuilds both grids and the start and end nodes from the
        /// scene, clearing state left by a failed attempt; the next GeneratePath reapplies the
        /// crown directions.
        /// </summary>
        public void ResetPaths()
        {
            _startPath = null;
            _midPath1 = null;
            _midPath2 = null;
            _endPath = null;

            InitialiseGrid();
        }

        /// <summary>
        /// Debug.DrawLine shows each stored leg in the Scene view: start in black, first mid leg in
        /// green, second in blue, end in magenta.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_segmentGrid != null)
            {
                if (_startPath != null)
                {
                    DrawPathLineGizmo(_startPath, Color.black);
                }
                if (_midPath1 != null)
                {
                    DrawPathLineGizmo(_midPath1, Color.green);
                }
                if (_midPath2 != null)
                {
                    DrawPathLineGizmo(_midPath2, Color.blue);
                }
                if (_endPath != null)
                {
                    DrawPathLineGizmo(_endPath, Color.magenta);
                }
            }
        }

        /// <summary>
        /// Links the centres of consecutive segments; the list must hold at least one node.
        /// </summary>
        private void DrawPathLineGizmo(List<PathNode> path, Color color)
        {
            var node = _segmentGrid[path[0].Coordinate.x, path[0].Coordinate.y].transform;
            for (int i = 0; i < path.Count - 1; i++)
            {
                var lastNode = node;
                node = _segmentGrid[path[i + 1].Coordinate.x, path[i + 1].Coordinate.y].transform;
                Debug.DrawLine(lastNode.transform.position, node.transform.position, color);
            }
        }
    }
}
