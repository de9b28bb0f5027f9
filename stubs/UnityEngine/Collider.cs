// Stand-in for the engine's Collider: no physics runs, so bounds are what was set (zero-size at the object by default).
namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        private Bounds? m_Bounds;
        public Bounds bounds
        {
            get => m_Bounds ?? ShapeBounds ?? new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
            set => m_Bounds = value;
        }
    }
}
