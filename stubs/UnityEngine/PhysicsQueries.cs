// Stand-in for the engine's Physics queries: nothing is simulated; casts and overlaps test the live colliders'
// world bounds (boxes), so a query finds what a collider stand-in holds and nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool autoSimulation { get; set; } = true;
        public static bool autoSyncTransforms { get; set; }
        public static bool queriesHitTriggers { get; set; } = true;
        public static int defaultSolverIterations { get; set; } = 6;

        private static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Does nothing here, unlike Unity, which advances the simulation by step.
        /// </summary>
        public static void Simulate(float step) { }
        public static void SyncTransforms() { }
        public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore) { s_Ignored.Add((collider1, collider2)); s_Ignored.Add((collider2, collider1)); }
            else { s_Ignored.Remove((collider1, collider2)); s_Ignored.Remove((collider2, collider1)); }
        }
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => s_Ignored.Contains((collider1, collider2));

        private static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
                .Where(c => c.enabled && (triggers || !c.isTrigger) && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>Slab test of a ray against a box; distance of entry (0 when starting inside) and the face normal.</summary>
        internal static bool IntersectRay(Bounds b, Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            b.Expand(inflate * 2f);
            float tMin = 0f, tMax = float.PositiveInfinity;
            normal = -ray.direction;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo[i] || o > hi[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                float sign = -1f;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1f; }
                if (t1 > tMin) { tMin = t1; normal = Vector3.zero; normal[i] = sign; }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) { distance = 0f; return false; }
            }
            // A ray that starts inside a box hits it at distance 0 here, whereas Unity raycasts do
            // not report colliders that contain the origin.
            distance = tMin;
            return true;
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (Collider c in Candidates(layerMask, q))
            {
                // Sphere and box sweeps become a ray against the box grown by the radius on every
                // side, so hits near box corners count where Unity's exact sweep would miss; the
                // point is moved back onto the box face by the radius along the normal.
                if (IntersectRay(c.bounds, ray, radius, out float d, out Vector3 n) && d <= maxDistance)
                    hits.Add(new RaycastHit { m_Collider = c, distance = d, point = ray.GetPoint(d) - n * radius, normal = n });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        private static int Fill<T>(List<T> found, T[] results)
        {
            int n = Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.UseGlobal)
            => First(Cast(origin, direction, 0f, maxDistance, layerMask, triggerInteraction), out hitInfo);
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        /// <summary>
        /// Hits come sorted nearest first here, while Unity returns RaycastAll results in no set
        /// order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), results);
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => RaycastNonAlloc(ray.origin, ray.direction, results, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, (end - start).magnitude, layerMask, queryTriggerInteraction);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, queryTriggerInteraction);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => First(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), results);
        /// <summary>
        /// The capsule is swept as one sphere centred between its end points, with half the segment
        /// length added to its radius, so it reaches further sideways than Unity's capsule.
        /// </summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => SphereCast((point1 + point2) * 0.5f, radius + (point1 - point2).magnitude * 0.5f, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        /// <summary>
        /// Orientation is ignored and the box is swept as a sphere of radius halfExtents.magnitude,
        /// which encloses the box.
        /// </summary>
        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Cast(center, direction, halfExtents.magnitude, maxDistance, layerMask, queryTriggerInteraction), results);

        private static List<Collider> Overlap(Bounds query, int layerMask, QueryTriggerInteraction q)
            => Candidates(layerMask, q).Where(c => c.bounds.Intersects(query)).ToList();
        private static Bounds Box(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var b = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(center + orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            return b;
        }

        /// <summary>
        /// Distance is measured to the collider's bounding box, so a shape smaller than its bounds
        /// can count as overlapping where Unity's exact test would not.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Candidates(layerMask, queryTriggerInteraction).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(OverlapSphere(position, radius, layerMask, queryTriggerInteraction).ToList(), results);
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation = default, int mask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Fill(Overlap(Box(center, halfExtents, orientation.Equals(default(Quaternion)) ? Quaternion.identity : orientation), mask, queryTriggerInteraction), results);
        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The capsule is replaced by the box around both end spheres.
            var b = new Bounds(point0, Vector3.one * radius * 2f);
            b.Encapsulate(new Bounds(point1, Vector3.one * radius * 2f));
            return Fill(Overlap(b, layerMask, queryTriggerInteraction), results);
        }

        /// <summary>
        /// Rotations are ignored and both colliders are treated as their bounding boxes moved to
        /// the given positions; the result is the axis of least overlap, signed to push colliderA
        /// out, e.g. A spanning 0..2 and B 1..4 on x gives push 1 and pull 4, so distance 1 and
        /// direction -x.
        /// </summary>
        public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB, Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance)
        {
            Bounds a = colliderA.bounds, b = colliderB.bounds;
            a.center += positionA - colliderA.transform.position;
            b.center += positionB - colliderB.transform.position;
            direction = Vector3.zero;
            distance = 0f;
            if (!a.Intersects(b)) return false;
            distance = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float push = a.max[i] - b.min[i], pull = b.max[i] - a.min[i];
                float d = Mathf.Min(push, pull);
                if (d >= distance) continue;
                distance = d;
                direction = Vector3.zero;
                direction[i] = push < pull ? -1f : 1f;
            }
            return true;
        }
    }
}
