/*
 * Runs grid A* searches over caller-supplied PathNode grids in which each node carries its own set
 * of allowed exit directions, and supplies helpers for direction math, per-direction movement
 * costs and path post-processing. PathGenerator.GeneratePathBetweenPoints first prepares the grid
 * by marking start and end, resetting states and computing heuristics. It then repeatedly expands
 * the most recently closed node, adds reachable neighbours to an open list and closes the open
 * node with the lowest F. A step is allowed only if the source node permits the direction, the
 * grid edge is not crossed and the neighbour permits the opposite direction. The search works on
 * the caller's node objects directly, so states, costs, parents and IsPath flags stay on them
 * after the call, and nodes marked IsPath are treated as closed by later searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.ProceduralGeneration
{
    public static class AStar
    {
        /// <summary>
        /// Number of Direction values; the arithmetic that uses it relies on the enum running 0 to
        /// 7 clockwise from North.
        /// </summary>
        private const int DirectionCount = 8;
        /// <summary>
        /// Grid steps: y decreases going north and increases going south, so row 0 is the northern
        /// edge, and x increases going east.
        /// </summary>
        private static int North(int y) => y - 1;
        private static int East(int x) => x + 1;
        private static int South(int y) => y + 1;
        private static int West(int x) => x - 1;

        /// <summary>
        /// Values run clockwise, so even values are the four cardinal directions and odd values the
        /// diagonals, and adding 4 gives the opposite direction.
        /// </summary>
        public enum Direction
        {
            North = 0,
            NorthEast = 1,
            East = 2,
            SouthEast = 3,
            South = 4,
            SouthWest = 5,
            West = 6,
            NorthWest = 7,
        }

        public static Direction GetOppositeDirection(this Direction direction)
        {
            // Adds half a turn and wraps: NorthEast (1) gives 5, SouthWest, and West (6) gives 10
            // % 8 = 2, East.
            return (Direction)(((int)direction + 4) % DirectionCount);
        }

        /// <summary>
        /// Per-direction step costs plus an extra cost for a step that continues in the same
        /// direction as the move that reached the current node; CheckNode adds both to the parent's
        /// G.
        /// </summary>
        public class MovementCostData
        {
            /// <summary>
            /// Defaults to cost 1 in every direction with no same-direction penalty.
            /// </summary>
            public MovementCostData()
                : this(1f, 0f)
            {
            }

            public float SameDirectionMovementPenalty = 0f;
            /// <summary>
            /// The cost constructors fill one entry per Direction; GetDirectionCost throws
            /// KeyNotFoundException for a direction missing from a dictionary supplied by the
            /// caller.
            /// </summary>
            private Dictionary<Direction, float> _directionCost = new Dictionary<Direction, float>();

            public MovementCostData(float cost, float sameDirectionPenalty)
            {
                for(int i = 0; i < DirectionCount; ++i)
                {
                    _directionCost.Add((Direction)i, cost);
                }

                SameDirectionMovementPenalty = sameDirectionPenalty;
            }

            public MovementCostData(float cardinal, float ordinal, float sameDirectionPenalty)
            {
                for (int i = 0; i < DirectionCount; ++i)
                {
                    // Even indices are cardinal and odd indices diagonal, so (1, 1.4, 0) gives
                    // North 1, NorthEast 1.4, East 1, SouthEast 1.4 and so on.
                    _directionCost.Add((Direction)i, i % 2 == 0 ? cardinal : ordinal);
                }

                SameDirectionMovementPenalty = sameDirectionPenalty;
            }

            public MovementCostData(Dictionary<Direction, float> costs, float sameDirectionPenalty)
            {
                // Keeps the caller's dictionary itself, so later changes to it change these costs,
                // and it must contain every direction the search will query.
                _directionCost = costs;
                SameDirectionMovementPenalty = sameDirectionPenalty;
            }

            public float GetDirectionCost(Direction direction)
            {
                return _directionCost[direction];
            }
        }

        /// <summary>
        /// Exit flags indexed by Direction value; a node can be left only in directions flagged
        /// true here.
        /// </summary>
        [Serializable]
        public class PassableDirections
        {
            /// <summary>
            /// A new array is all false, so the parameterless constructor blocks every direction;
            /// the bool[] constructor keeps the caller's array as is, and indexing expects one
            /// entry per Direction value.
            /// </summary>
            public bool[] Directions = new bool[DirectionCount];

            public PassableDirections()
            {

            }

            public PassableDirections(bool[] directions)
            {
                Directions = directions;
            }

            /// <summary>
            /// Diagonals default to false, so passing only the four cardinal flags gives a node
            /// that can move only north, east, south or west.
            /// </summary>
            public PassableDirections(bool north, bool east, bool south, bool west, bool northeast = false, bool southeast = false, bool southwest = false, bool northwest = false)
            {
                SetDirection(Direction.North, north);
                SetDirection(Direction.NorthEast, northeast);
                SetDirection(Direction.East, east);
                SetDirection(Direction.SouthEast, southeast);
                SetDirection(Direction.South, south);
                SetDirection(Direction.SouthWest, southwest);
                SetDirection(Direction.West, west);
                SetDirection(Direction.NorthWest, northwest);
            }

            public void SetDirection(Direction direction, bool passable)
            {
                Directions[(int)direction] = passable;
            }

            public void SetAllDirections(bool passable)
            {
                for(int i = 0; i < Directions.Length; ++i)
                {
                    Directions[i] = passable;
                }
            }

            public bool IsPassable(Direction direction)
            {
                return Directions[(int)direction];
            }

            /// <summary>
            /// Collects the flagged directions and picks one uniformly with Unity's Random; returns
            /// null when no direction is passable.
            /// </summary>
            public Direction? GetRandomPassableDirection()
            {
                List<Direction> possibleDirections = new List<Direction>();
                for(int i = 0; i < DirectionCount; ++i)
                {
                    if( Directions[i] )
                    {
                        possibleDirections.Add((Direction)i);
                    }
                }

                if(possibleDirections.Count > 0 )
                {
                    int randomIndex = UnityEngine.Random.Range(0, possibleDirections.Count);
                    return possibleDirections[randomIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// One grid cell for the search; the search changes its state, costs and parent in place,
        /// so one instance is shared by every search run on the same grid.
        /// </summary>
        [Serializable]
        public class PathNode
        {
            public Vector2Int Coordinate;

            public float H; //heuristic for estimating distance to final destination
            public float G; //accumulated movement cost from the start
            public float F { get { return G + H; } } //total cost due to combining the movement cost and the estimated distance to final destination

            public bool IsPath; //boolean to check if this node has been determined to part of the final path
            public NodeState State; //the current state of this node

            public enum NodeState //enum to track the state of a node
            {
                Empty = 0,
                Impassible = 1,
                Start = 2, //indicates the node is where to start
                End = 3, //indicates the node is where to end
                OpenList = 4, //in the open list the node will be checked for its neighbours
                ClosedList = 5, //in the closed list, all neighbours have been checked, this node is considered closed
            }

            public PathNode ParentNode; //will be used to backtrace the final path when we get to our destination

            public PathNode(Vector2Int coords, PassableDirections directions = null, bool isPassable = true)
                : this(coords.x, coords.y, directions, isPassable)
            {

            }

            /// <summary>
            /// A node built with isPassable false starts Impassible, a state SetupGrid keeps and
            /// CheckNode never opens. Directions default to null, but any node the search visits or
            /// steps to needs a PassableDirections, since CanTravelDirection and CheckNode read it.
            /// </summary>
            public PathNode(int x, int y, PassableDirections directions = null, bool isPassable = true)
            {
                Coordinate = new Vector2Int(x, y);

                IsPath = false;
                State = isPassable ? NodeState.Empty : NodeState.Impassible;
                ParentNode = null;

                PassableDirections = directions;
            }

            public PassableDirections PassableDirections { get; set; }

            /// <summary>
            /// Each property reads PassableDirections; CheckNode uses them to test whether a
            /// neighbour allows the step back toward its parent.
            /// </summary>
            public bool CouldTravelNorth { get { return PassableDirections.IsPassable(Direction.North); } }
            public bool CouldTravelNorthEast { get { return PassableDirections.IsPassable(Direction.NorthEast); } }
            public bool CouldTravelEast { get { return PassableDirections.IsPassable(Direction.East); } }
            public bool CouldTravelSouthEast { get { return PassableDirections.IsPassable(Direction.SouthEast); } }
            public bool CouldTravelSouth { get { return PassableDirections.IsPassable(Direction.South); } }
            public bool CouldTravelSouthWest { get { return PassableDirections.IsPassable(Direction.SouthWest); } }
            public bool CouldTravelWest { get { return PassableDirections.IsPassable(Direction.West); } }
            public bool CouldTravelNorthWest { get { return PassableDirections.IsPassable(Direction.NorthWest); } }

            /// <summary>
            /// Gives the direction from this node to an adjacent coordinate, or null when other is
            /// the same cell or more than one step away on either axis. Because y grows southward,
            /// a negative y difference means north: other at (x+1, y-1) gives NorthEast.
            /// </summary>
            public Direction? GetDirectionToNode(Vector2Int other)
            {
                int xDifferential = (other.x - Coordinate.x);
                int yDifferential = (other.y - Coordinate.y);

                if (xDifferential > 1 || xDifferential < -1 || yDifferential > 1 || yDifferential < -1 || (xDifferential == 0 && yDifferential == 0))
                {
                    return null;
                }

                switch (xDifferential)
                {
                    case 1:

                        switch (yDifferential)
                        {
                            case 1:
                                return Direction.SouthEast;
                            case 0:
                                return Direction.East;
                            case -1:
                                return Direction.NorthEast;
                        }

                        break;

                    case 0:

                        switch (yDifferential)
                        {
                            case 1:
                                return Direction.South;
                            case -1:
                                return Direction.North;
                        }

                        break;

                    case -1:

                        switch (yDifferential)
                        {
                            case 1:
                                return Direction.SouthWest;
                            case 0:
                                return Direction.West;
                            case -1:
                                return Direction.NorthWest;
                        }

                        break;
                }

                return null;
            }

            public void SetTraversableDirection(Direction direction, bool passable)
            {
                PassableDirections.SetDirection(direction, passable);
            }

            public void SetAllDirectionsTraversable(bool passable)
            {
                PassableDirections.SetAllDirections(passable);
            }

            /// <summary>
            /// Clears every exit flag and then sets the one given, so the node can be left only in
            /// that direction.
            /// </summary>
            public void SetOnlyTravelDirection(Direction direction)
            {
                PassableDirections.SetAllDirections(false);
                PassableDirections.SetDirection(direction, true);
            }

            /// <summary>
            /// Direction of the step that reached this node, for example East when the parent is at
            /// x-1 on the same row; null for the start node or any node without a parent. CheckNode
            /// compares it with the next step to apply the same-direction penalty.
            /// </summary>
            public Direction? GetParentMovementDirection()
            {
                if (ParentNode == null)
                {
                    return null;
                }

                return ParentNode.GetDirectionToNode(Coordinate);
            }

            /// <summary>
            /// Returns the node to its initial search state at a new coordinate; PassableDirections
            /// is left as it is, and an Impassible node becomes Empty.
            /// </summary>
            public void ResetNode(int x, int y)
            {
                Coordinate = new Vector2Int(x, y);

                H = G = 0f;
                IsPath = false;
                State = NodeState.Empty;
                ParentNode = null;
            }

            /// <summary>
            /// Straight-line distance, so (0,0) and (3,4) are 5 apart and pass for distance 5 but
            /// not for 4.
            /// </summary>
            public bool IsWithinDistance(Vector2Int coord, int distance)
            {
                return Vector2Int.Distance(Coordinate, coord) <= distance;
            }
        }

        /// <summary>
        /// One step along a path; PathToNodePairs turns n nodes into n-1 consecutive pairs, and an
        /// empty or single-node path gives an empty list.
        /// </summary>
        public class NodePair
        {
            public PathNode Node1;
            public PathNode Node2;

            public static List<NodePair> PathToNodePairs(List<PathNode> path)
            {
                var nodePairs = new List<NodePair>();
                for(int i = 0; i < path.Count - 1; ++i)
                {
                    nodePairs.Add(new NodePair() { Node1 = path[i], Node2 = path[i + 1] });
                }
                return nodePairs;
            }

            /// <summary>
            /// Matches in either orientation, so a step A to B equals B to A; only coordinates are
            /// compared, not node instances.
            /// </summary>
            public bool PairsMatch(NodePair other)
            {
                return (Node1.Coordinate == other.Node1.Coordinate && Node2.Coordinate == other.Node2.Coordinate)
                    || (Node1.Coordinate == other.Node2.Coordinate && Node2.Coordinate == other.Node1.Coordinate);
            }

            public bool Has(Vector2Int coord)
            {
                return Node1.Coordinate == coord || Node2.Coordinate == coord;
            }

            /// <summary>
            /// True when either end of the pair is within the distance.
            /// </summary>
            public bool IsWithinDistance(Vector2Int coord, int distance)
            {
                return Node1.IsWithinDistance(coord, distance) || Node2.IsWithinDistance(coord, distance);
            }
        }

        /// <summary>
        /// Working state of one search: the top of ClosedList is the node whose neighbours are
        /// checked next, and FinalPath is filled once the end is found.
        /// </summary>
        public class PathData
        {
            public PathNode[,] NodeGrid;
            public Stack<PathNode> ClosedList;
            public List<PathNode> OpenList;
            public Stack<PathNode> FinalPath;
            public bool EndReached;
        }

        public static class PathGenerator
        {
            /// <summary>
            /// Overload that applies one cost to all eight directions.
            /// </summary>
            public static Stack<PathNode> GeneratePathBetweenPoints(PathNode[,] grid, Vector2Int start, Vector2Int end, float movementCost = 1f, float sameDirectionMovementPenalty = 0f)
            {
                return GeneratePathBetweenPoints(grid, start, end, new MovementCostData(movementCost, sameDirectionMovementPenalty));
            }

            /// <summary>
            /// Returns a stack with the start node on top and the end node at the bottom, so
            /// popping walks from start to end; returns null when the open list runs out before the
            /// end is reached. The end counts as reached as soon as it is seen as a neighbour, not
            /// when it would be picked from the open list.
            /// </summary>
            public static Stack<PathNode> GeneratePathBetweenPoints(PathNode[,] grid, Vector2Int start, Vector2Int end, MovementCostData movementCostData)
            {
                // Lists are new for each call, while per-node state lives on the grid nodes and is
                // reset by SetupGrid at the start of the call.
                PathData pathingData = new PathData
                {
                    NodeGrid = SetupGrid(grid, start, end),
                    ClosedList = new Stack<PathNode>(),
                    OpenList = new List<PathNode>(),
                    FinalPath = new Stack<PathNode>(),
                    EndReached = false,
                };

                // Add the first node to the closed list
                AddToClosedList(pathingData.NodeGrid[start.x, start.y], ref pathingData.ClosedList);

                // Each pass expands the most recently closed node; on the first pass that is the
                // start node.
                while (!pathingData.EndReached)
                {
                    // Check out the surrounding nodes and add them to the open list
                    CheckSurroundingNodes(ref pathingData, pathingData.ClosedList.Peek(), movementCostData);
                    
                    // Sets the currentNode to the open node with the lowest F value (the closest to the end)
                    PathNode currentNode = null;
                    // Linear scan for the lowest F; only a strictly lower F replaces the current
                    // pick, so among ties the earliest entry in the open list wins.
                    int currentIndex = -1;

                    // Runs after the neighbour expansion, so an end found during that expansion is
                    // still returned even when no open nodes remain.
                    if (pathingData.OpenList.Count == 0 && !pathingData.EndReached)
                    {
                        GDbg.DebugLogWarning($"[AStar.PathGenerator] Exhausted open list options but could not find the end - Start: {start} - End: {end}.");
                        return null;
                    }

                    for (int i = 0; i < pathingData.OpenList.Count; i++)
                    {
                        if (currentNode == null || pathingData.OpenList[i].F < currentNode.F)
                        {
                            currentIndex = i;
                            currentNode = pathingData.OpenList[i];
                        }
                    }

                    // remove open node from open list and add to closed list, this node has its neighbours checked
                    if (currentNode != null)
                    {
                        // Closing the node puts it on top of ClosedList, which makes it the node
                        // expanded on the next pass, and its ClosedList state keeps CheckNode from
                        // touching it again.
                        AddToClosedList(currentNode, ref pathingData.ClosedList);
                        pathingData.OpenList.RemoveAt(currentIndex);
                    }
                }

                return pathingData.FinalPath;
            }

            /// <summary>
            /// The returned array holds the same node objects as the input grid, so every state
            /// change here and during the search lands on the caller's nodes. Each node must sit at
            /// the index equal to its Coordinate, because neighbour lookups index the array with
            /// Coordinate values.
            /// </summary>
            static PathNode[,] SetupGrid(PathNode[,] grid, Vector2Int start, Vector2Int end)
            {
                int gridXSize = grid.GetLength(0);
                int gridYSize = grid.GetLength(1);
                var nodeGrid = new PathNode[gridXSize, gridYSize];

                for (int x = 0; x < gridXSize; x++)
                {
                    for (int y = 0; y < gridYSize; y++)
                    {
                        nodeGrid[x, y] = grid[x, y];

                        //Set both start and end nodes
                        if (x == start.x && y == start.y) //If this node is the starting node
                        {
                            // The start's G is zeroed so costs build up from it; other nodes keep
                            // old G values until the search first reaches them and overwrites G.
                            nodeGrid[x, y].State = PathNode.NodeState.Start;
                            nodeGrid[x, y].G = 0f;
                        }
                        else if (x == end.x && y == end.y) //If this node is the ending node
                        {
                            nodeGrid[x, y].State = PathNode.NodeState.End;
                        }
                        else if (nodeGrid[x, y].IsPath) //If this node was determined to be part of the path and has the property check
                        {
                            // Cells on an earlier path become closed, so this search routes around
                            // them; start and end are tested first and so override this.
                            nodeGrid[x, y].State = PathNode.NodeState.ClosedList;
                        }
                        else if (!nodeGrid[x, y].IsPath && nodeGrid[x, y].State != PathNode.NodeState.Impassible)
                        {
                            // Open or closed states left from earlier searches are cleared, while
                            // Impassible cells keep their state.
                            nodeGrid[x, y].State = PathNode.NodeState.Empty;
                        }
                    }
                }

                PreComputeHValues(ref nodeGrid, end);

                return nodeGrid;
            }

            static void PreComputeHValues(ref PathNode[,] nodeGrid, Vector2Int end)
            {
                for (int x = 0; x < nodeGrid.GetLength(0); x++)
                {
                    for (int y = 0; y < nodeGrid.GetLength(1); y++)
                    {
                        // Manhattan distance from the node's Coordinate to the end: a node at
                        // (2,5) with the end at (6,3) gets 4 + 2 = 6.
                        nodeGrid[x, y].H = Mathf.Abs(nodeGrid[x, y].Coordinate.x - end.x) + Mathf.Abs(nodeGrid[x, y].Coordinate.y - end.y); //Manhattan Distance
                    }
                }
            }

            static void AddToClosedList(PathNode node, ref Stack<PathNode> closedList)
            {
                // Nodes in any other state keep it, which is how the start node stays Start while
                // it sits on the closed list, letting SetFinalPath recognise it.
                if (node.State == PathNode.NodeState.OpenList)
                {
                    node.State = PathNode.NodeState.ClosedList; //Set this node to the ClosedList state so that it doesn't get processed again
                }

                closedList.Push(node); //Add to the closed list collection
            }

            static void AddToOpenList(PathNode node, PathNode parentNode, ref List<PathNode> openList)
            {
                // Only Empty nodes are opened, so Impassible, Start, End, closed and already open
                // nodes are never added again.
                if (node.State == PathNode.NodeState.Empty)
                {
                    node.State = PathNode.NodeState.OpenList; //Set this node to be added to the open list so that it gets processed
                    node.ParentNode = parentNode; //Set the node's parent node to the chosen node so that the final path can be backtraced
                    openList.Add(node); //Add to the open list collection
                }
            }

            /// <summary>
            /// Begins at a random direction and wraps through all eight, so neighbours enter the
            /// open list in a varying order; together with the first-lowest-F pick, this varies
            /// which of several equally cheap routes is taken between runs.
            /// </summary>
            static void CheckSurroundingNodes(ref PathData pathingData, PathNode parentNode, MovementCostData movementCostData)
            {
                int randomStartingDirection = UnityEngine.Random.Range(0, DirectionCount);
                for(int i = 0; i < DirectionCount; ++i)
                {
                    // With a random start of 6 the order is West, NorthWest, North, NorthEast,
                    // East, SouthEast, South, SouthWest.
                    int nextDir = (randomStartingDirection + i) % DirectionCount;
                    var dirEnum = (Direction)nextDir;
                    if(CanTravelDirection(pathingData.NodeGrid, parentNode, dirEnum) )
                    {
                        CheckNode(ref pathingData, parentNode, dirEnum, movementCostData.GetDirectionCost(dirEnum), movementCostData.SameDirectionMovementPenalty);
                    }
                }
            }

            /// <summary>
            /// Checks the node's own exit flag and then the grid edges, so GetSurroundNode is only
            /// called for neighbours inside the array; a diagonal needs both of its edges clear, so
            /// a node in row 0 cannot go NorthEast or NorthWest.
            /// </summary>
            public static bool CanTravelDirection(PathNode[,] grid, PathNode node, Direction direction)
            {
                if(!node.PassableDirections.IsPassable(direction))
                {
                    return false;
                }

                // Edges are tested with the node's Coordinate against the array size: y 0 is the
                // northern edge and y = height - 1 the southern edge.
                bool canTravelNorth = node.Coordinate.y != 0;
                bool canTravelEast = node.Coordinate.x != grid.GetLength(0) - 1;
                bool canTravelSouth = node.Coordinate.y != grid.GetLength(1) - 1;
                bool canTravelWest = node.Coordinate.x != 0;

                switch(direction)
                {
                    case Direction.North: return canTravelNorth;
                    case Direction.NorthEast: return canTravelNorth && canTravelEast;
                    case Direction.East: return canTravelEast;
                    case Direction.SouthEast: return canTravelSouth && canTravelEast;
                    case Direction.South: return canTravelSouth;
                    case Direction.SouthWest: return canTravelSouth && canTravelWest;
                    case Direction.West: return canTravelWest;
                    case Direction.NorthWest: return canTravelNorth && canTravelWest;
                }

                return false;
            }

            static void CheckNode(ref PathData pathingData, PathNode parentNode, Direction direction, float movementCost, float sameDirectionMovementPenalty)
            {
                // CanTravelDirection has already kept this neighbour inside the grid.
                PathNode surroundNode = GetSurroundNode(pathingData.NodeGrid, parentNode.Coordinate, direction);

                // A step needs agreement from both ends: the neighbour must allow travel back in
                // the opposite direction, so a one-way flag on either node blocks the move.
                bool neighborUnreachable = direction == Direction.North && !surroundNode.CouldTravelSouth
                                        || direction == Direction.NorthEast && !surroundNode.CouldTravelSouthWest
                                        || direction == Direction.East && !surroundNode.CouldTravelWest
                                        || direction == Direction.SouthEast && !surroundNode.CouldTravelNorthWest
                                        || direction == Direction.South && !surroundNode.CouldTravelNorth
                                        || direction == Direction.SouthWest && !surroundNode.CouldTravelNorthEast
                                        || direction == Direction.West && !surroundNode.CouldTravelEast
                                        || direction == Direction.NorthWest && !surroundNode.CouldTravelSouthEast;

                if (neighborUnreachable)
                {
                    // This indicates we couldn't travel that direction from the parent node.
                    return;
                }

                var parentMoveDir = parentNode.GetParentMovementDirection();
                // With cost 1 and penalty 0.5, a parent reached by moving East gives its East
                // neighbour G = parent G + 1.5 and its North neighbour parent G + 1, so a positive
                // penalty favours turning and a negative one favours straight runs.
                float pathChangeCost = (parentMoveDir == direction) ? sameDirectionMovementPenalty : 0f;
                float surroundNodeNewGCost = parentNode.G + movementCost + pathChangeCost;
                
                // Impassible, Start and ClosedList neighbours match no case and are ignored.
                switch (surroundNode.State)
                {
                    case PathNode.NodeState.Empty: //not contained in open list or closed list

                        surroundNode.G = surroundNodeNewGCost;
                        AddToOpenList(surroundNode, parentNode, ref pathingData.OpenList);
                        break;

                    case PathNode.NodeState.OpenList: //already in the open list, check if we found a better way to get their before updating it

                        // A cheaper route re-parents the node and lowers its G; the open list
                        // holds this same instance, so its lower F counts at the next selection.
                        if (surroundNodeNewGCost < surroundNode.G)
                        {
                            surroundNode.G = surroundNodeNewGCost;
                            surroundNode.ParentNode = parentNode;

                            for (int i = 0; i < pathingData.OpenList.Count; ++i)
                            {
                                if (surroundNode.Coordinate.x == pathingData.OpenList[i].Coordinate.x && surroundNode.Coordinate.y == pathingData.OpenList[i].Coordinate.y)
                                {
                                    pathingData.OpenList[i] = surroundNode;
                                    break;
                                }
                            }
                        }
                        break;

                    case PathNode.NodeState.End:

                        // The end node is linked to the parent that found it and the path is
                        // traced back at once, without comparing other routes into the end.
                        surroundNode.ParentNode = parentNode;
                        pathingData.EndReached = true;
                        SetFinalPath(ref pathingData.FinalPath, surroundNode);
                        break;
                }
            }

            /// <summary>
            /// Returns the adjacent node in the given direction; callers must first make sure the
            /// step stays inside the grid, as CanTravelDirection does.
            /// </summary>
            public static PathNode GetSurroundNode(PathNode[,] grid, Vector2Int parentCoords, Direction direction)
            {
                int parentX = parentCoords.x;
                int parentY = parentCoords.y;

                switch(direction)
                {
                    case Direction.North: return grid[parentX, North(parentY)];
                    case Direction.NorthEast: return grid[East(parentX), North(parentY)];
                    case Direction.East: return grid[East(parentX), parentY];
                    case Direction.SouthEast: return grid[East(parentX), South(parentY)];
                    case Direction.South: return grid[parentX, South(parentY)];
                    case Direction.SouthWest: return grid[West(parentX), South(parentY)];
                    case Direction.West: return grid[West(parentX), parentY];
                    case Direction.NorthWest: return grid[West(parentX), North(parentY)];
                }

                return null;
            }

            /// <summary>
            /// Pushes the end node and then each parent in turn until a node in Start state is
            /// pushed, flagging every pushed node IsPath, so the start ends on top. The ParentNode
            /// chain from the end must lead back to the Start node.
            /// </summary>
            static void SetFinalPath(ref Stack<PathNode> finalPath, PathNode endNode)
            {
                bool hasReachedStart = false;

                finalPath.Push(endNode); //Push the end node into the final path
                finalPath.Peek().IsPath = true; //Set the node as part of the final path

                while (!hasReachedStart)
                {
                    finalPath.Push(finalPath.Peek().ParentNode); //Get the node that is at the top of the final path list and get its parent node and then push that onto the final path
                    finalPath.Peek().IsPath = true; //Set the node as part of the final path
                    if (finalPath.Peek().State == PathNode.NodeState.Start) //If this node is where we started
                    {
                        hasReachedStart = true; //We are finished building our path, break this loop
                    }
                }
            }
        }
    }
}
