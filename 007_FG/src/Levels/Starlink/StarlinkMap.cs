/*
 * For each path node of a StarlinkGrid, chooses which map walkways that node's button lights.
 * SetupStarMap marks path nodes from the given bool grid plus any forced nodes and clears every
 * node's button list. It then runs three passes in a fixed order: walkways touching the node,
 * walkways near it, then random leftovers. Each pass prefers walkways whose IsButtonAssigned flag
 * is still false and sets the flag on whatever it picks, so the passes depend on one another's
 * results. Only map walkways whose LinkedWalkway is in the list passed to SetupStarMap take part.
 */
using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkMap : MonoBehaviour
    {
        /// <summary>
        /// Copied into the static StarlinkMapWalkway.LightUpTime at setup, so it applies to every
        /// map walkway, not only this map's.
        /// </summary>
        [SerializeField]
        private float _walkwayLightUpTime = 3f;
        public List<StarlinkMapWalkway> MapWalkways;

        [SerializeField]
        private bool _assignRandomWalkwaysUntilAmountDesired = false;
        [SerializeField, ShowIf(nameof(_assignRandomWalkwaysUntilAmountDesired))]
        private int _numberOfWalkwaysDesiredPerNode = 3;

        [SerializeField]
        private StarlinkGrid _starlinkGrid;
        [SerializeField, Range(1, 10)]
        private int _nearbyNodeDistance;
        /// <summary>
        /// Nodes whose Coordinate matches one of these become path nodes even when pathGrid marks
        /// them false.
        /// </summary>
        [SerializeField]
        private List<StarlinkNode> _forceAssignWalkwayNodes;
        /// <summary>
        /// The subset of MapWalkways taking part in the current setup, rebuilt by each SetupStarMap
        /// call.
        /// </summary>
        private List<StarlinkMapWalkway> _pathWalkways;
        /// <summary>
        /// Counts every pairing of a path node with a walkway touching it in the first pass. The
        /// last pass compares it with the number of leftovers.
        /// </summary>
        private int _buttonsToSet = 0;


        /// <summary>
        /// pathGrid is indexed [x, y] and must be at least as large as _starlinkGrid.Grid in both
        /// dimensions. Null grid cells are skipped.
        /// </summary>
        public void SetupStarMap(bool[,] pathGrid, List<StarlinkWalkway> walkways)
        {

            StarlinkMapWalkway.LightUpTime = _walkwayLightUpTime;
            // Must run before the passes below, because each of them reads only _pathWalkways.
            CachePathWalkways(walkways);

            int width = _starlinkGrid.Grid.GetLength(0);
            int height = _starlinkGrid.Grid.GetLength(1);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var node = _starlinkGrid.Grid[x, y];
                    if (node == null)
                    {
                        continue;
                    }
                    node.IsPath = pathGrid[x, y];

                    if (!node.IsPath)
                    {
                        foreach (var forceAssignWalkwayNode in _forceAssignWalkwayNodes)
                        {
                            if (node.Coordinate == forceAssignWalkwayNode.Coordinate)
                            {
                                node.IsPath = true;
                                break;
                            }
                        }
                    }

                    // Every non-null node gets a new empty list, path or not, so no assignments
                    // from an earlier setup carry over.
                    node.ButtonWalkways = new List<StarlinkMapWalkway>();
                }
            }

            // The order matters: touching walkways are given out first, then nearby ones, then
            // random ones, each pass working from the flags the earlier pass set.
            SetConnectedWalkways();
            SetNearbyWalkways();
            SetRandomRemainingWalkways();
        }

        private void CachePathWalkways(List<StarlinkWalkway> walkways)
        {
            _pathWalkways = new List<StarlinkMapWalkway>();

            foreach (var mapWalkway in MapWalkways)
            {
                // Contains compares component references, so a map walkway counts only if its
                // exact LinkedWalkway object is in the list.
                if (walkways.Contains(mapWalkway.LinkedWalkway))
                {
                    _pathWalkways.Add(mapWalkway);
                }
            }
        }

        private void SetConnectedWalkways()
        {
            _buttonsToSet = 0;

            int width = _starlinkGrid.Grid.GetLength(0);
            int height = _starlinkGrid.Grid.GetLength(1);
            // Rows are visited from the highest y down, left to right within a row, so nodes
            // visited earlier get first pick of unassigned walkways.
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    var node = _starlinkGrid.Grid[x, y];
                    if (node == null || !node.IsPath)
                    {
                        continue;
                    }

                    var walkways = new List<StarlinkMapWalkway>();

                    int potentialButtonAmount = 0;

                    foreach (var walkway in _pathWalkways)
                    {
                        if (walkway.NodePair.Has(node.Coordinate))
                        {
                            walkways.Add(walkway);

                            if (!walkway.IsButtonAssigned)
                            {
                                potentialButtonAmount++;
                            }

                            // A walkway touching two path nodes is counted twice. For three path
                            // nodes in a line joined by two walkways, the count is 1 + 2 + 1 = 4.
                            _buttonsToSet++;
                        }
                    }

                    if (walkways.Count == 0)
                    {
                        continue;
                    }

                    // If any touching walkway is still unassigned, the pick is limited to those.
                    // Otherwise any touching walkway may be picked, even one already on another
                    // node's button.
                    if (potentialButtonAmount > 0)
                    {
                        walkways = walkways.Where(w => !w.IsButtonAssigned).ToList();
                    }

                    // The returned index is not needed here because this pass removes nothing from
                    // its list.
                    AssignRandomWalkway(node, walkways);
                }
            }
        }
        private void SetNearbyWalkways()
        {
            int width = _starlinkGrid.Grid.GetLength(0);
            int height = _starlinkGrid.Grid.GetLength(1);
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    var node = _starlinkGrid.Grid[x, y];
                    if (node == null || !node.IsPath)
                    {
                        continue;
                    }

                    var walkways = new List<StarlinkMapWalkway>();

                    int potentialButtonAmount = 0;

                    foreach (var walkway in _pathWalkways)
                    {
                        // Uses a coordinate-distance window of _nearbyNodeDistance (1 to 10)
                        // instead of direct contact. If every nearby walkway is already on this
                        // node, AssignRandomWalkway adds nothing.
                        if (walkway.NodePair.IsWithinDistance(node.Coordinate, _nearbyNodeDistance))
                        {
                            walkways.Add(walkway);

                            if (!walkway.IsButtonAssigned)
                            {
                                potentialButtonAmount++;
                            }
                        }
                    }

                    if (walkways.Count == 0)
                    {
                        continue;
                    }

                    if (potentialButtonAmount > 0)
                    {
                        walkways = walkways.Where(w => !w.IsButtonAssigned).ToList();
                    }

                    AssignRandomWalkway(node, walkways);
                }
            }
        }

        private void SetRandomRemainingWalkways()
        {
            var remainingWalkways = _pathWalkways.Where(w => !w.IsButtonAssigned).ToList();
            // This is the same list object as _pathWalkways, not a copy, so the Shuffle and
            // RemoveAt below also reorder and shrink _pathWalkways.
            var randomOrderedAllPathWalkways = _pathWalkways;

            // The full list is shuffled only when the leftovers are fewer than _buttonsToSet. For
            // example, 4 pairings from the first pass and 1 leftover walkway lead to a shuffle.
            if (remainingWalkways.Count < _buttonsToSet)
            {
                randomOrderedAllPathWalkways.Shuffle();
            }

            remainingWalkways.Shuffle();

            int width = _starlinkGrid.Grid.GetLength(0);
            int height = _starlinkGrid.Grid.GetLength(1);
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    var node = _starlinkGrid.Grid[x, y];
                    if (node == null || !node.IsPath)
                    {
                        continue;
                    }

                    if (_assignRandomWalkwaysUntilAmountDesired)
                    {
                        // Starts from the node's current count. A node already holding 2 walkways,
                        // with 3 desired, gets one more attempt; a failed attempt adds nothing, so
                        // a node can end below the target.
                        for (int i = node.ButtonWalkways.Count; i < _numberOfWalkwaysDesiredPerNode; i++)
                        {
                            CheckRandomWalkwayAssignment(node, remainingWalkways, randomOrderedAllPathWalkways);
                        }
                    }
                    else
                    {
                        // Without the desired-amount option, each path node gets exactly one extra
                        // attempt.
                        CheckRandomWalkwayAssignment(node, remainingWalkways, randomOrderedAllPathWalkways);
                    }
                }
            }
        }
        private void CheckRandomWalkwayAssignment(StarlinkNode node, List<StarlinkMapWalkway> remainingWalkways, List<StarlinkMapWalkway> randomOrderedAllPathWalkways)
        {
            // Leftovers are used first. Once they run out, picks come from all path walkways, and
            // each chosen one is removed from that list so it is not handed out again in this
            // pass.
            if (remainingWalkways.IsNullOrEmpty())
            {
                int assignmentIndex = AssignRandomWalkway(node, randomOrderedAllPathWalkways);

                if (assignmentIndex < 0)
                {
                    return;
                }

                randomOrderedAllPathWalkways.RemoveAt(assignmentIndex);
            }
            else
            {
                int assignmentIndex = AssignRandomWalkway(node, remainingWalkways);

                if (assignmentIndex < 0)
                {
                    return;
                }

                remainingWalkways.RemoveAt(assignmentIndex);
            }
        }

        private int AssignRandomWalkway(StarlinkNode node, List<StarlinkMapWalkway> potentialWalkways)
        {
            // Except is a set difference, so it also collapses duplicate entries in
            // potentialWalkways.
            var availableWalkways = potentialWalkways.Except(node.ButtonWalkways).ToList(); //Remove any walkway the node already has

            if (availableWalkways.IsNullOrEmpty())
            {
                return -1;
            }

            // The integer Random.Range excludes its maximum, so the index always falls inside
            // availableWalkways.
            int randomIndex = Random.Range(0, availableWalkways.Count);
            var walkway = availableWalkways[randomIndex];

            node.ButtonWalkways.Add(walkway);

            walkway.IsButtonAssigned = true;

            // Returns the index in the caller's list, not in availableWalkways, so the caller can
            // RemoveAt the same walkway. If an entry appears more than once, this is the first
            // match.
            return potentialWalkways.IndexOf(walkway);
        }
    }
}
