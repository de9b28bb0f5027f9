// Stand-in for the engine's Bounds: ray intersection (slab test).
namespace UnityEngine
{
    public partial struct Bounds
    {
        /// <summary>
        /// True when the ray meets the box; distance is the entry distance, or minus the exit
        /// distance when the ray starts inside.
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            Vector3 lo = min, hi = max;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo[i] || o > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tNear = Mathf.Max(tNear, t1);
                tFar = Mathf.Min(tFar, t2);
                if (tNear > tFar) return false;
            }
            if (tFar < 0f) return false;
            distance = tNear < 0f ? -tFar : tNear;
            return true;
        }
    }
}
