// Stand-in for the engine's rigidbody (continued): the inertia tensor's rotation is held.
namespace UnityEngine
{
    public partial class Rigidbody
    {
        public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
    }
}
