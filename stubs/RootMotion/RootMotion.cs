// Stand-in for RootMotion's shared types and Final IK's full-body biped IK component (settings kept, no pose solved).
using UnityEngine;

namespace RootMotion
{
    public enum Axis
    {
        X,
        Y,
        Z,
    }
}

namespace RootMotion.FinalIK
{
    public class IKEffector
    {
        public Transform target;
    }

    public class IKSolverFullBodyBiped
    {
        public float IKPositionWeight = 1f;
        public int iterations = 4;
        public IKEffector leftHandEffector = new IKEffector();
        public IKEffector rightHandEffector = new IKEffector();
    }

    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

        /// <summary>Asked to solve now; there is no skeleton pose to move here.</summary>
        public void UpdateSolverExternal() { }
    }
}
