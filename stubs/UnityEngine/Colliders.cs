// Stand-in for the engine's collider shapes: they hold their shape, and their bounds follow it in world space.
namespace UnityEngine
{
    public partial class Collider
    {
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;
        public PhysicMaterial sharedMaterial { get; set; }
        public PhysicMaterial material { get => sharedMaterial ??= new PhysicMaterial(); set => sharedMaterial = value; }
        public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;

        internal virtual Bounds? ShapeBounds => null;

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 c = t.TransformPoint(center);
            Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
            var b = new Bounds(c, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                b.Encapsulate(c + t.rotation * corner);
            }
            return b;
        }

        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Physics.IntersectRay(bounds, ray, 0f, out float d, out Vector3 n) || d > maxDistance) return false;
            hitInfo = new RaycastHit { m_Collider = this, distance = d, point = ray.GetPoint(d), normal = n };
            return true;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds? ShapeBounds => WorldBox(transform, center, size);
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds? ShapeBounds => WorldBox(transform, center, Vector3.one * (radius * 2f));
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;
        internal override Bounds? ShapeBounds
        {
            get
            {
                var size = Vector3.one * (radius * 2f);
                size[direction] = Mathf.Max(height, radius * 2f);
                return WorldBox(transform, center, size);
            }
        }
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override Bounds? ShapeBounds => sharedMesh != null ? WorldBox(transform, sharedMesh.bounds.center, sharedMesh.bounds.size) : null;
    }
}
