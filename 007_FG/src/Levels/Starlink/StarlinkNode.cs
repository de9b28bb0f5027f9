/*
 * A cell of the Starlink grid holding its coordinate, passability data and the map walkways its
 * button lights. OnButtonPress lights every walkway in ButtonWalkways, a list StarlinkMap fills.
 * When the local player or its ragdoll enters or leaves, the node records itself in a static field
 * shared by all nodes and broadcasts StarlinkPlayerNodeChanged for StarlinkMapNode markers. Editor
 * gizmos draw the coordinate label, red octagon edges for blocked directions, coloured lines for
 * button walkways and a red cross for impassable nodes.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkNode : FGBehaviour
    {
        /// <summary>
        /// The eight offsets below form an octagon around the node. For example, the north edge
        /// runs from (-4, 0, 8) to (4, 0, 8), so each edge is 8 units long.
        /// </summary>
        private const float GizmoLineLength = 4;

        private readonly Vector3 DebugNNW = new Vector3(-GizmoLineLength, 0, GizmoLineLength * 2);
        private readonly Vector3 DebugNNE = new Vector3(GizmoLineLength, 0, GizmoLineLength * 2);

        private readonly Vector3 DebugENE = new Vector3(GizmoLineLength * 2, 0, GizmoLineLength);
        private readonly Vector3 DebugESE = new Vector3(GizmoLineLength * 2, 0, -GizmoLineLength);

        private readonly Vector3 DebugSSE = new Vector3(GizmoLineLength, 0, -GizmoLineLength * 2);
        private readonly Vector3 DebugSSW = new Vector3(-GizmoLineLength, 0, -GizmoLineLength * 2);

        private readonly Vector3 DebugWSW = new Vector3(-GizmoLineLength * 2, 0, -GizmoLineLength);
        private readonly Vector3 DebugWNW = new Vector3(-GizmoLineLength * 2, 0, GizmoLineLength);

        public Vector2Int Coordinate;

        /// <summary>
        /// The node the local player entered last, shared by every node. Exits are broadcast only
        /// from this node.
        /// </summary>
        private static StarlinkNode _localPlayerNode;

        public bool IsPassable = true;

        public Levels.ProceduralGeneration.AStar.PassableDirections PassableDirections = new Levels.ProceduralGeneration.AStar.PassableDirections();

        /// <summary>
        /// Set by StarlinkMap.SetupStarMap from the path grid and any forced nodes.
        /// </summary>
        [ReadOnly]
        public bool IsPath = false;
        /// <summary>
        /// Replaced with a new list on each SetupStarMap and then filled by its assignment passes.
        /// </summary>
        [ReadOnly]
        public List<StarlinkMapWalkway> ButtonWalkways = new List<StarlinkMapWalkway>();

        public void OnButtonPress()
        {
            foreach (var walkway in ButtonWalkways)
            {
                walkway.LightUpWalkway();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only the local player's character or ragdoll counts, so each client tracks just its
            // own player.
            if (GameState.IsPlayerOrRagdollCollider(other, out FallGuysCharacterController playerController) 
                && playerController.IsLocalPlayer)
            {
                _localPlayerNode = this;
                Events.Broadcaster.Instance.Broadcast(new StarlinkPlayerNodeChanged(Coordinate));
            }
        }
        private void OnTriggerExit(Collider other)
        {
            // Trace: entering B before leaving A sets _localPlayerNode to B, so the later exit
            // from A fails this check and sends nothing.
            if (GameState.IsPlayerOrRagdollCollider(other, out FallGuysCharacterController playerController)
                && playerController.IsLocalPlayer && _localPlayerNode == this)
            {
                // Leaving the tile last entered sends null; a later enter on another tile keeps
                // the marker on.
                _localPlayerNode = null;
                Events.Broadcaster.Instance.Broadcast(new StarlinkPlayerNodeChanged(null));
            }
        }

        private void OnDrawGizmos()
        {
            GizmosUtils.DrawText(GUI.skin, Coordinate.ToString(), transform.position, Color.black);
        }

        private void OnDrawGizmosSelected()
        {
            if (IsPassable)
            {
                //Draw Lines around position for passable path ways
                if (PassableDirections != null && PassableDirections.Directions.Length >= 8)
                {
                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.North))
                        Debug.DrawLine(transform.position + DebugNNW, transform.position + DebugNNE, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.NorthEast))
                        Debug.DrawLine(transform.position + DebugNNE, transform.position + DebugENE, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.East))
                        Debug.DrawLine(transform.position + DebugENE, transform.position + DebugESE, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.SouthEast))
                        Debug.DrawLine(transform.position + DebugESE, transform.position + DebugSSE, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.South))
                        Debug.DrawLine(transform.position + DebugSSE, transform.position + DebugSSW, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.SouthWest))
                        Debug.DrawLine(transform.position + DebugSSW, transform.position + DebugWSW, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.West))
                        Debug.DrawLine(transform.position + DebugWSW, transform.position + DebugWNW, Color.red);

                    if (!PassableDirections.IsPassable(Levels.ProceduralGeneration.AStar.Direction.NorthWest))
                        Debug.DrawLine(transform.position + DebugWNW, transform.position + DebugNNW, Color.red);
                }

                //Draw targeting lines with "walkways"
                if (!ButtonWalkways.IsNullOrEmpty())
                {
                    for (int i = 0; i < ButtonWalkways.Count; i++)
                    {
                        var walkway = ButtonWalkways[i].LinkedWalkway;
                        // Colours follow list position: first red, second orange-yellow (1, 0.8,
                        // 0), third green, and every later one white.
                        var colour = i switch
                        {
                            0 => Color.red,
                            1 => new Color(1f, 0.8f, 0f),
                            2 => Color.green,
                            _ => Color.white
                        };

                        // A linked walkway needs two connected nodes to draw a line between, so
                        // shorter arrays are skipped.
                        if (walkway.ConnectedNodes.Length < 2)
                        {
                            continue;
                        }

                        if (walkway.ConnectedNodes[0] != null && walkway.ConnectedNodes[1] != null)
                        {
                            Debug.DrawLine(walkway.ConnectedNodes[0].transform.position, walkway.ConnectedNodes[1].transform.position, colour);
                            Gizmos.color = colour;
                            Gizmos.DrawSphere(walkway.transform.position, 1);
                        }
                    }
                }
            }
            else
            {
                // Impassable nodes show a red cross from WNW to ESE and from ENE to WSW, instead
                // of edges and walkway lines.
                Debug.DrawLine(transform.position + DebugWNW, transform.position + DebugESE, Color.red);
                Debug.DrawLine(transform.position + DebugENE, transform.position + DebugWSW, Color.red);
            }
        }
    }
}
