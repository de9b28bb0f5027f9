// Stand-in for the rest of the engine's Rigidbody: settings are held; forces change the velocity at once
// (a force over one fixed step), with no simulation after it.
namespace UnityEngine
{
    public partial class Rigidbody
    {
        private bool m_Sleeping;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public float maxDepenetrationVelocity { get; set; } = 1e32f;
        public float sleepThreshold { get; set; } = 0.005f;
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// Moves at once here; Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rot) => rotation = rot;
        public void Sleep() => m_Sleeping = true;
        public void WakeUp() => m_Sleeping = false;
        public bool IsSleeping() => m_Sleeping;

        private Vector3 Change(Vector3 force, ForceMode mode) => mode switch
        {
            ForceMode.Force => force * (Time.fixedDeltaTime / mass),
            ForceMode.Acceleration => force * Time.fixedDeltaTime,
            ForceMode.Impulse => force / mass,
            _ => force,
        };

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// Velocity changes immediately here, while Unity applies the force at the next simulation
        /// step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) { velocity += Change(force, mode); m_Sleeping = false; } }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        /// <summary>
        /// Torque goes through Change, which scales by mass rather than by the inertia tensor Unity
        /// uses, and maxAngularVelocity is never enforced.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += Change(torque, mode); }
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 dir = worldCenterOfMass - (explosionPosition - Vector3.up * upwardsModifier);
            float d = dir.magnitude;
            if (explosionRadius > 0f && d > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - d / explosionRadius : 1f;
            AddForce(dir.normalized * (explosionForce * falloff), mode);
        }
        public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
    }
}
