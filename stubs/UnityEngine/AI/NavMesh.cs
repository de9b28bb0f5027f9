// Stand-in for the engine's navigation (UnityEngine.AI): no nav mesh is baked, so queries find nothing, paths are
// invalid and agents are never on the mesh; agent settings are held.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum OffMeshLinkType { LinkTypeManual = 0, LinkTypeDropDown = 1, LinkTypeJumpAcross = 2 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public struct OffMeshLinkData
    {
        public bool valid => false;
        public bool activated => false;
        public OffMeshLinkType linkType => OffMeshLinkType.LinkTypeManual;
        public Vector3 startPos => Vector3.zero;
        public Vector3 endPos => Vector3.zero;
    }

    public sealed partial class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners => (Vector3[])m_Corners.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = Math.Min(results.Length, m_Corners.Length);
            Array.Copy(m_Corners, results, n);
            return n;
        }
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static partial class NavMesh
    {
        public const int AllAreas = -1;

        public static int GetAreaFromName(string areaName) => areaName switch { "Walkable" => 0, "Not Walkable" => 1, "Jump" => 2, _ => -1 };
        /// <summary>
        /// Always 1, where the engine returns each area's configured cost (Jump defaults to 2).
        /// </summary>
        public static float GetAreaCost(int areaIndex) => 1f;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = Vector3.positiveInfinity, normal = Vector3.zero, distance = float.PositiveInfinity };
            return false;
        }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) => SamplePosition(sourcePosition, out hit, 0f, areaMask);
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return false;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.ClearCorners();
            return false;
        }
    }

    public partial class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private NavMeshPath m_Path = new NavMeshPath();

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public int agentTypeID { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;
        /// <summary>
        /// Stored silently, without the error the engine logs when an agent off the mesh is stopped
        /// or resumed.
        /// </summary>
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity => Vector3.zero;
        public Vector3 nextPosition { get => transform.position; set { } }
        public Vector3 steeringTarget => transform.position;
        /// <summary>
        /// Returned without the error the engine logs when this is read on an agent off the mesh.
        /// </summary>
        public float remainingDistance => float.PositiveInfinity;
        public bool isOnNavMesh => false;
        public bool isOnOffMeshLink => false;
        public OffMeshLinkData currentOffMeshLinkData => default;
        public bool hasPath => false;
        public bool pathPending => false;
        public bool isPathStale => false;
        public NavMeshPathStatus pathStatus => m_Path.status;
        public NavMeshPath path { get => m_Path; set => m_Path = value ?? new NavMeshPath(); }

        public Vector3 destination
        {
            get => m_Destination;
            set => SetDestination(value);
        }

        /// <summary>Fails as the engine does for an agent that is not on a nav mesh.</summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }
        public bool SetPath(NavMeshPath path) => false;
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);
        /// <summary>
        /// Clears silently, where the engine logs a not-on-a-NavMesh error like SetDestination's
        /// for an agent off the mesh.
        /// </summary>
        public void ResetPath() => m_Path.ClearCorners();
        public bool Warp(Vector3 newPosition) => false;
        public void Move(Vector3 offset) { }
        public void CompleteOffMeshLink() { }
        public bool FindClosestEdge(out NavMeshHit hit) => NavMesh.FindClosestEdge(transform.position, out hit, areaMask);
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) => NavMesh.SamplePosition(transform.position, out hit, maxDistance, areaMask);
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) => NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask);
    }
}
