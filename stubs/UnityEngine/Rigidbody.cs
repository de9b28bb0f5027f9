// Stand-in for the engine's Rigidbody: no simulation runs, velocity holds what was set.
namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }
}
