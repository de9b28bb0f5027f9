// Stand-in for the engine's physics components: bodies and joints hold their values; nothing is simulated.
namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Stays zero until set here, unlike Unity, which computes it from the attached colliders.
        /// </summary>
        public Vector3 centerOfMass { get; set; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public partial class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public Vector3 currentForce { get; internal set; }
    }

    public partial class SpringJoint : Joint
    {
    }
}
