/*
 * A physical walkway between two StarlinkNodes. Its collider is switched on when a path node pair
 * given to it matches its own pair. That pair is built lazily from the coordinates of the first
 * two connected nodes and then cached. When DebugShowStarlinkRoute is broadcast, an enabled
 * walkway shows its renderer.
 */
using FG.Common;
using static Levels.ProceduralGeneration.AStar;
using static FGDebug.GlobalDebug;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkWalkway : MonoBehaviour
    {
        /// <summary>
        /// ConnectedNodes is sized to this, and NodePair uses only its first two entries.
        /// </summary>
        public const int NodesToFind = 2;

        [SerializeField]
        private Collider _walkwayCollider;

        [SerializeField]
        private Renderer _renderer;

        public StarlinkNode[] ConnectedNodes = new StarlinkNode[NodesToFind];
        private NodePair _nodePair;
        public NodePair NodePair
        {
            get
            {
                // Built once, on first read, and then cached, so later edits to ConnectedNodes are
                // not reflected. Both of the first two entries must be set at that point.
                if (_nodePair == null && ConnectedNodes != null && ConnectedNodes.Length >= 2)
                {
                    _nodePair = new NodePair()
                    {
                        Node1 = new PathNode(ConnectedNodes[0].Coordinate, null, true),
                        Node2 = new PathNode(ConnectedNodes[1].Coordinate, null, true)
                    };
                }

                return _nodePair;
            }
        }
        public bool IsEnabled { get; private set; }

        private Events.EventSystem.Handle _debugShowStarlinkRoute;

        public bool EnableIfPathNodesAreConnected(NodePair pathNodes)
        {
            // A match enables the collider and returns true. A mismatch returns false and leaves
            // any current state as it is; only DisableWalkway turns the collider off.
            if (NodePair != null && NodePair.PairsMatch(pathNodes))
            {
                EnableWalkway();
                return true;
            }

            return false;
        }

        private void EnableWalkway()
        {
            IsEnabled = true;
            _walkwayCollider.enabled = true;
        }

        public void DisableWalkway()
        {
            IsEnabled = false;
            _walkwayCollider.enabled = false;
        }

        private void OnDrawGizmosSelected()
        {

            foreach (var node in ConnectedNodes)
            {
                if (node != null)
                {
                    DebugDraw.CircleXZ(node.transform.position, 7.5f, Color.red);
                }
            }

            if (ConnectedNodes.Length >= 2)
            {
                if (ConnectedNodes[0] != null && ConnectedNodes[1] != null)
                {
                    // The line is green while the collider is enabled and red otherwise.
                    Debug.DrawLine(ConnectedNodes[0].transform.position, ConnectedNodes[1].transform.position, IsEnabled ? Color.green : Color.red);
                }
            }
        }

        private void Awake()
        {
            _debugShowStarlinkRoute = Events.Broadcaster.Instance.Register<DebugShowStarlinkRoute>(DebugShowWalkwayIfEnabled);
        }
        private void OnDestroy()
        {
            // The null-conditional lets destruction go ahead without error when the broadcaster
            // instance is gone.
            Events.Broadcaster.Instance?.Deregister(_debugShowStarlinkRoute);
        }

        private void DebugShowWalkwayIfEnabled(DebugShowStarlinkRoute evt)
        {
            // Only walkways that are enabled become visible. This handler turns the renderer on
            // and does not turn it off.
            if (IsEnabled)
            {
                _renderer.enabled = true;
            }
        }
    }
}
