using FG.Common;
using static Levels.ProceduralGeneration.AStar;
using MIVAREX.Utility;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkGenerator : FGBehaviour
    {
        public List<StarlinkNode> WaypointNodes => _waypointStarNodes;

        [SerializeField][Header("References")] private StarlinkGrid _starlinkGrid;
        [SerializeField] private List<StarlinkNode> _startStarNodes;
        [SerializeField] private StarlinkNode _endStarNode;
        [SerializeField] private List<StarlinkNode> _waypointStarNodes;
        [SerializeField] private StarlinkMap _starlinkMap;
        [SerializeField][Header("Generation Settings")] private PassableDirections _endExitDirections;
        [Range(3f, 8f)] public int MinNodeDistance = 3;
        [Range(3f, 8f)] public int MaxNodeDistance = 8;
        [SerializeField] private float _cardinalDirectionMovementCost = 1;
        [SerializeField] private float _ordinalDirectionMovementCost = 1;
        [SerializeField] private float _sameDirectionMovementCostPenalty = 0;

        [Tooltip("Only use if you want to hardcode a specific seed/generation.")]
        [SerializeField] private bool _usePredeterminedSeed = false;
        [ShowIf(nameof(_usePredeterminedSeed))] public int Seed;
        [Tooltip("If the generation fails the first time, increment the seed by 1 and then try again.")]
        [SerializeField] private bool _incrementIfSeedFails = false;
        [Tooltip("If the generation fails, use a fallback seed instead.")]
        [SerializeField] private bool _useFallbackSeed = false;
        [ShowIf(nameof(_useFallbackSeed))] public int FallbackSeed;

        private List<List<PathNode>> _paths = new List<List<PathNode>>();

        private PathNode[,] _nodeGrid;
        private PathNode _startNode, _endNode;
        private bool[,] _pathGrid;
        private Direction _randomEndNodeDirection;
        private MovementCostData _movementCostData;

        public void Awake()
        {
            InitialiseGrid();
            GeneratePathOnLoad();
        }

        /// <summary>
        /// Generates the path during level loading, in which a seed is also defined and path generation retry mechanic is provided.
        /// </summary>
        private void GeneratePathOnLoad()
        {
            // The round seed is used unless a predetermined seed is set, so every client with the
            // same round seed builds the same maze.
            if (!_usePredeterminedSeed) { Seed = GameState.RoundRandomSeed; }

            bool success = GeneratePath();

            if (!success)
            {
                if (_usePredeterminedSeed)
                {
                    GDbg.DebugLogError($"[{nameof(StarlinkGenerator)}] Path generation failed with predetermined seed {Seed}. DO NOT IGNORE, PREDETERMINED SHOULD BE A VALID SEED.");
                }
                else if (!_incrementIfSeedFails && !_useFallbackSeed)
                {
                    GDbg.DebugLogError($"[{nameof(StarlinkGenerator)}] Path generation failed with seed {Seed}.");
                }

                if (_incrementIfSeedFails)
                {
                    GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Path generation failed with seed {Seed}. Incrementing seed by 1 and retrying.");
                    ResetPaths();
                    ++Seed;
                    success = GeneratePath();
                    if (!success) { GDbg.DebugLogError($"[{nameof(StarlinkGenerator)}] Path generation failed with incremented seed {Seed}."); }
                    else { return; }
                }

                if (_useFallbackSeed)
                {
                    GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Path generation failed with seed {Seed}. Trying fallback seed {FallbackSeed}");
                    ResetPaths();
                    Seed = FallbackSeed;
                    success = GeneratePath();
                    if (!success) { GDbg.DebugLogError($"[{nameof(StarlinkGenerator)}] Path generation failed with fallback seed {Seed}. DO NOT IGNORE, FALLBACK SHOULD BE A VALID SEED."); }
                    else { return; }
                }
            }
        }

        /// <summary>
        /// Initialises the procedural generation path finding grid with the grid from the StarlinkGrid.
        /// </summary>
        public void InitialiseGrid()
        {
            _starlinkGrid.InitGrid();
            int width = _starlinkGrid.Grid.GetLength(0), length = _starlinkGrid.Grid.GetLength(1);
            _nodeGrid = new PathNode[width, length];
            PathNode temp;
            StarlinkNode starNode;
            for (int y = 0; y < length; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    starNode = _starlinkGrid.Grid[x, y];
                    // A cell past the end of a shorter row has no node; it is blocked on every side.
                    temp = starNode != null ? new PathNode(x, y, starNode.PassableDirections, starNode.IsPassable) : new PathNode(x, y, new PassableDirections(), false);
                    _nodeGrid[x, y] = temp;
                }
            }
        }

        /// <summary>
        /// Resets the generation grid. Used in generating multiple paths.
        /// </summary>
        private void ResetGrid()
        {
            int width = _starlinkGrid.Grid.GetLength(0), length = _starlinkGrid.Grid.GetLength(1);
            for (int v = 0; v < length; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    _nodeGrid[u, v].ResetNode(u, v);
                }
            }
        }

        /// <summary>
        /// Make a final grid detailing all the paths on the run.
        /// </summary>
        private void UpdatePathGrid()
        {
            int gridWidth = _pathGrid.GetLength(0), gridHeight = _pathGrid.GetLength(1);
            for (int v = 0; v < gridHeight; v++)
            {
                for (int u = 0; u < gridWidth; u++)
                {
                    _pathGrid[u, v] = _pathGrid[u, v] || _nodeGrid[u, v].IsPath;
                }
            }
        }

        /// <summary>
        /// Generates the path for the run.
        /// This is done in the following steps:
        /// 1. Try to find path between start, midpoints, and end.
        /// 2. If a path is not generated, then fail it.
        /// 3. The walkways are then set based on the nodes from the path.
        /// The path finding is done twice, once for each selected start node.
        /// </summary>
        public bool GeneratePath(bool editorGeneration = false)
        {
            GDbg.DebugLog($"[{nameof(StarlinkGenerator)}] Generating maze for Starlink with seed: {Seed}");
            // Seeding first makes every later Random call (start pick, shuffle, end direction)
            // repeat for the same seed, so calls must stay in this order.
            Random.InitState(Seed);

            _movementCostData = new MovementCostData(_cardinalDirectionMovementCost, _ordinalDirectionMovementCost, _sameDirectionMovementCostPenalty);
            _paths.Clear();
            bool foundPath = false;
            _pathGrid = new bool[_nodeGrid.GetLength(0), _nodeGrid.GetLength(1)];

            // A copy, because SetupStartAndEndNodes removes each pick from it; the two iterations
            // therefore use different start nodes while at least two exist.
            List<StarlinkNode> possibleUniqueStartNodes = new List<StarlinkNode>(_startStarNodes);

            // Two full routes are built, one per start node, and their cells are merged into
            // _pathGrid after each pass.
            for (int iteration = 0; iteration < 2; ++iteration)
            {
                // Each pass begins with every node reset, so the search state left by the previous
                // pass doesn't block this one.
                ResetGrid();

                SetupStartAndEndNodes(possibleUniqueStartNodes);

                // Gets the waypoints and ensures there is only 2 of them, one on each side of the maze.
                List<Vector2Int> waypointsCoords = _waypointStarNodes.Where(r => r.Coordinate.x != _startNode.Coordinate.x).Select(w => w.Coordinate).ToList();
                // Sorting by y makes waypoint 0 the lower row, so the route order depends only on
                // position, not on pick order.
                List<Vector2Int> uniqueMidRooms = GetRandomMidRooms(waypointsCoords, 2).OrderBy(r => r.y).ToList();

                foundPath = TryGenerateFullPath(out List<List<PathNode>> newTenativePaths, uniqueMidRooms);
                // Any failed pass aborts the whole generation before walkways are touched, so a
                // failure leaves the walkways as they were.
                if (!foundPath || _paths == null)
                {
                    return foundPath;
                }

                _paths.AddRange(newTenativePaths);
                // Must follow the search, which leaves IsPath set on the route cells that the OR
                // here accumulates.
                UpdatePathGrid();
            }

            List<List<NodePair>> sequencePaths = new List<List<NodePair>>();

            foreach (List<PathNode> path in _paths)
            {
                sequencePaths.Add(NodePair.PathToNodePairs(path));
            }

            // Disable each walkway first.
            foreach (StarlinkWalkway walkway in _starlinkGrid.Walkways)
            {
                // Every walkway is disabled first so that only those on this seed's route end up
                // enabled.
                walkway.DisableWalkway();
            }

            List<StarlinkWalkway> setWalkways = SetWalkways(sequencePaths);
            _starlinkMap.SetupStarMap(_pathGrid, setWalkways);
            return foundPath;
        }

        /// <summary>
        /// Picks a start node from the possible unique starting nodes, removing it from them, and sets up the end node.
        /// </summary>
        /// <param name="possibleStartNodes"></param>
        private void SetupStartAndEndNodes(List<StarlinkNode> possibleStartNodes)
        {
            // With fewer unique start nodes than passes, a later pass may reuse a start node from
            // the full list.
            if (possibleStartNodes.IsNullOrEmpty())
            {
                GDbg.DebugLogError($"[StarlinkGenerator] There are no possible unique start nodes. Using one at random.");
                possibleStartNodes = new List<StarlinkNode>(_startStarNodes);
            }

            int randomStartIndex = Random.Range(0, possibleStartNodes.Count);
            StarlinkNode selectedStartNode = possibleStartNodes[randomStartIndex];
            possibleStartNodes.RemoveAt(randomStartIndex);

            _startNode = new PathNode(selectedStartNode.Coordinate.x, selectedStartNode.Coordinate.y, selectedStartNode.PassableDirections, selectedStartNode.IsPassable);

            // Passability here is taken from the selected start node, not from the end node.
            _endNode = new PathNode(_endStarNode.Coordinate.x, _endStarNode.Coordinate.y, _endStarNode.PassableDirections, selectedStartNode.IsPassable);

            Direction? randomEndDirection = _endExitDirections.GetRandomPassableDirection();
            if (randomEndDirection == null)
            {
                // Fail-safe for when no end direction was provided.
                GDbg.DebugLogError($"[StarlinkGenerator] Failed to get passable direction for end node. Setting to south.");
                // Without a direction the end node would have no set exit; South keeps generation
                // going.
                randomEndDirection = Direction.South;
            }

            _randomEndNodeDirection = randomEndDirection.Value;
            ResetEndNodeTraversableDirection();
        }

        private List<StarlinkNode> GetSegmentsFromPathNodes(List<PathNode> nodes)
        {
            List<StarlinkNode> segments = new List<StarlinkNode>();
            foreach (PathNode node in nodes)
            {
                segments.Add(_starlinkGrid.Grid[node.Coordinate.x, node.Coordinate.y]);
            }
            return segments;
        }
        private void ResetEndNodeTraversableDirection()
        {
            _endNode.SetOnlyTravelDirection(_randomEndNodeDirection);
        }

        /// <summary>
        /// Given a list of rooms, return a list of a runtime-specified-amount of them. Those rooms must also be specified distances from one another; within a certain minimum and maximum.
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="amount"></param>
        private List<Vector2Int> GetRandomMidRooms(List<Vector2Int> rooms, int amount)
        {
            int length = rooms.Count;
            int[] shuffledRoomIndices = new int[length];
            List<Vector2Int> midRooms = new List<Vector2Int>();

            // Create a setup with which array index is another's "origin".
            for (int index = 0; index < length; ++index)
            {
                shuffledRoomIndices[index] = index;
            }

            // Shuffles the array, meaning the "origin" for each index is random.
            shuffledRoomIndices.Shuffle();

            // Then, get a midroom among the shuffled array and base their selection on that.
            midRooms.Add(rooms[shuffledRoomIndices[0]]);
            for (int index = 1; index < length; ++index)
            {
                // Distance is Manhattan: for example (1,2) and (4,5) give 3 + 3 = 6, accepted with
                // the default range 3 to 8.
                int xDist = Mathf.Abs(midRooms[0].x - rooms[shuffledRoomIndices[index]].x);
                int yDist = Mathf.Abs(midRooms[0].y - rooms[shuffledRoomIndices[index]].y);
                int sumDist = xDist + yDist;
                // Check if rooms are a valid distance from one another.
                if (sumDist.IsBetween(MinNodeDistance, MaxNodeDistance, true) && xDist > 0)
                {
                    midRooms.Add(rooms[shuffledRoomIndices[index]]);
                    if (midRooms.Count == amount) { break; }
                }
            }

            // If too few rooms meet the distance rule, the remaining slots are filled with
            // shuffled rooms in order from this index, which may repeat a room already chosen; at
            // least amount rooms must exist.
            int currentMidroomCount = midRooms.Count;
            while (midRooms.Count < amount)
            {
                GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Could not find close enough room, adding room as a default.");
                midRooms.Add(rooms[shuffledRoomIndices[currentMidroomCount]]);
                ++currentMidroomCount;
            }
            return midRooms;
        }

        /// <summary>
        /// Attempts to generate a full path, made up of 4 constituent smaller paths, that can access the end of the minigame without being impeded.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="waypoints"></param>
        private bool TryGenerateFullPath(out List<List<PathNode>> path, List<Vector2Int> waypoints)
        {
            bool success = true;

            Vector2Int startCoord = _startNode.Coordinate;
            Vector2Int endCoord = _endNode.Coordinate;

            // The start cell is blocked so the loop between the waypoints never runs through it.
            _nodeGrid[startCoord.x, startCoord.y].State = PathNode.NodeState.Impassible;

            if (!TryNavigatePath(out List<PathNode> firstMidPath, _nodeGrid, waypoints[0], waypoints[1]))
            {
                GDbg.DebugLogError($"[StarlinkGenerator] Could not find first path between mid waypoints 0 and 1");
                path = null;
                return false;
            }

            // Set first path as impassible.
            SetPathAsImpassible(_nodeGrid, firstMidPath);
            _nodeGrid[startCoord.x, startCoord.y].State = PathNode.NodeState.Impassible;
            // Find second path, now accounting for the first path as if it were an impassible wall.
            if (!TryNavigatePath(out List<PathNode> secondMidPath, _nodeGrid, waypoints[1], waypoints[0]))
            {
                GDbg.DebugLogError($"[StarlinkGenerator] Could not find second path between mid waypoints 1 and 0");
                path = null;
                return false;
            }

            List<PathNode> combinedNodes = firstMidPath.Concat(secondMidPath).ToList();
            // Resets the grid, dropping the impassable marks, and marks the loop cells as path for
            // the start and end searches.
            SetGridPath(_nodeGrid, combinedNodes);

            if (!TryConnectStartAndEndPoints(out List<PathNode> startNodes, out List<PathNode> endNodes, _startNode, _endNode, waypoints[0], waypoints[1]))
            {
                GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Couldn't find path through route: {startCoord} -> {waypoints[0]} -> {waypoints[1]} -> {endCoord}");
                
                // The first attempt may have opened every side of the end node; this restores its
                // single exit and the grid before trying with the waypoints swapped.
                ResetEndNodeTraversableDirection();
                SetGridPath(_nodeGrid, combinedNodes);
                if (!TryConnectStartAndEndPoints(out startNodes, out endNodes, _startNode, _endNode, waypoints[1], waypoints[0]))
                {
                    GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Couldn't find path through route: {startCoord} -> {waypoints[1]} -> {waypoints[0]} -> {endCoord}");
                    success = false;
                }
            }
            // Order is start leg, loop, loop, end leg; OnDrawGizmos colours the first half of
            // _paths differently from the second.
            path = new List<List<PathNode>>() {startNodes, firstMidPath, secondMidPath, endNodes};
            return success;
        }

        /// <summary>
        /// Connects the start to the first waypoint and the second waypoint to the end.
        /// </summary>
        /// <param name="startPath"></param>
        /// <param name="endPath"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="waypoint1"></param>
        /// <param name="waypoint2"></param>
        private bool TryConnectStartAndEndPoints(out List<PathNode> startPath, out List<PathNode> endPath, PathNode start, PathNode end, Vector2Int waypoint1, Vector2Int waypoint2)
        {
            startPath = new List<PathNode>();
            endPath = new List<PathNode>();

            // Searched from the waypoint toward the start, so the returned list runs waypoint
            // first.
            bool startPathSuccess = TryNavigatePath(out startPath, _nodeGrid, waypoint1, start.Coordinate);
            bool endPathSuccess = false;

            if (startPathSuccess)
            {
                // Now that the starting path has been generated, get the ending path.
                endPathSuccess = TryNavigatePath(out endPath, _nodeGrid, waypoint2, end.Coordinate);
                if (!endPathSuccess)
                {
                    // Sometimes, especially when the end node is connected by a single path, everything seems right, but we don't exit the end node at all.
                    // This is a bruteforce solution that brings back the traversing into the end node from every direction.
                    end.SetAllDirectionsTraversable(true);
                    endPathSuccess = TryNavigatePath(out endPath, _nodeGrid, waypoint2, end.Coordinate);
                    if (!endPathSuccess)
                    {
                        GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Could not find path to End [{end.Coordinate}] from Waypoint [{waypoint2}] after opening up end node");
                    }
                }
            }
            else
            {
                GDbg.DebugLogWarning($"[{nameof(StarlinkGenerator)}] Could not find path to Start [{start.Coordinate}] from Waypoint [{waypoint1}]");
            }

            return startPathSuccess && endPathSuccess;
        }

        /// <summary>
        /// Enables the walkways that connect the node pairs of each path and returns them.
        /// </summary>
        /// <param name="paths"></param>
        private List<StarlinkWalkway> SetWalkways(List<List<NodePair>> paths)
        {
            List<StarlinkWalkway> setWalkways = new List<StarlinkWalkway>();
            foreach (List<NodePair> path in paths)
            {
                setWalkways.AddRange(SetWalkwaysAlongPath(path));
            }
            return setWalkways;
        }
        private List<StarlinkWalkway> SetWalkwaysAlongPath(List<NodePair> path)
        {
            List<StarlinkWalkway> setWalkways = new List<StarlinkWalkway>();
            foreach (NodePair nodePair in path)
            {
                foreach (StarlinkWalkway walkway in _starlinkGrid.Walkways)
                {
                    // Only the first matching walkway is enabled for each node pair.
                    if (walkway.EnableIfPathNodesAreConnected(nodePair))
                    {
                        setWalkways.Add(walkway);
                        break;
                    }
                }
            }
            return setWalkways;
        }

        /// <summary>
        /// Attempts to navigate a path from a start to end coordinate, given a grid.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="grid"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private bool TryNavigatePath(out List<PathNode> path, PathNode[,] grid, Vector2Int start, Vector2Int end)
        {
            Stack<PathNode> tempPathStack = PathGenerator.GeneratePathBetweenPoints(grid, start, end, _movementCostData);
            // The stack is popped into the list in pop order.
            if (tempPathStack != null) { path = tempPathStack.ToArray().ToList(); }
            else { path = null; }
            return tempPathStack != null;
        }
        /// <summary>
        /// First index runs over dimension 0, so it matches the [x, y] layout despite the names.
        /// </summary>
        private void ResetGrid(PathNode[,] grid)
        {
            for (int v = 0; v < grid.GetLength(0); v++)
            {
                for (int u = 0; u < grid.GetLength(1); u++)
                {
                    grid[v, u].ResetNode(v, u);
                }
            }
        }
        private void SetGridPath(PathNode[,] grid, List<PathNode> pathNodes)
        {
            ResetGrid(grid);
            if (pathNodes != null)
            {
                foreach (PathNode p in pathNodes)
                {
                    grid[p.Coordinate.x, p.Coordinate.y].IsPath = true;
                }
            }
        }
        private void SetPathAsImpassible(PathNode[,] grid, List<PathNode> pathNodes)
        {
            ResetGrid(grid);
            if (pathNodes != null)
            {
                foreach (PathNode p in pathNodes)
                {
                    grid[p.Coordinate.x, p.Coordinate.y].State = PathNode.NodeState.Impassible;
                }
            }
        }
        public void ResetPaths()
        {
            _paths.Clear();
            // Rebuilds the node grid from scratch, clearing all states from the failed attempt.
            InitialiseGrid();
        }

        /// <summary>
        /// Get every possible unique path node. Used for centralising gameobjects onto certain locations on the path that can only be known during runtime/once the level is loaded.
        /// </summary>
        public List<StarlinkNode> GetPathNodes()
        {
            // A set, because the legs share cells such as waypoints and the loop, and each node
            // should appear once.
            HashSet<StarlinkNode> nodes = new HashSet<StarlinkNode>();
            for (int i = 0; i < _paths.Count; ++i)
            {
                List<PathNode> tempPath = _paths[i];
                for (int j = 0; j < tempPath.Count; ++j)
                {
                    Vector2Int coord = tempPath[j].Coordinate;
                    StarlinkNode node = _starlinkGrid.Grid[coord.x, coord.y];
                    nodes.Add(node);
                }
            }
            return nodes.ToList();
        }

        /// <summary>
        /// Draws lines on scene view for paths on the Starlink maze.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_starlinkGrid?.Grid != null)
            {
                int pathCount = _paths.Count;
                for (int k = 0; k < pathCount; ++k)
                {
                    List<PathNode> currentPath = _paths[k];
                    DrawPathLineGizmo(currentPath, k < pathCount / 2 ? Color.black : Color.blue);
                }
            }
        }
        private void DrawPathLineGizmo(List<PathNode> path, Color color)
        {
            if (path.Count > 1)
            {
                Transform previousNodeTransform;
                Transform currentNodeTransform = _starlinkGrid.Grid[path[0].Coordinate.x, path[0].Coordinate.y].transform;
                for (int i = 0; i < path.Count - 1; ++i)
                {
                    previousNodeTransform = currentNodeTransform;
                    PathNode node = path[i + 1];
                    currentNodeTransform = _starlinkGrid.Grid[node.Coordinate.x, node.Coordinate.y].transform;
                    Debug.DrawLine(previousNodeTransform.transform.position, currentNodeTransform.transform.position, color);
                }
            }
        }
    }
}
