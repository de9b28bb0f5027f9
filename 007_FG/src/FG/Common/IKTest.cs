/*
 * Each LateUpdate, passes the positions of two target transforms to the right and left ArmIK
 * components.
 */
using UnityEngine;

namespace FG.Common
{
    public class IKTest : MonoBehaviour
    {
        [SerializeField]
        private Transform _rightIKTarget;

        [SerializeField]
        private Transform _leftIKTarget;

        [SerializeField]
        private ArmIK _rightArmIK;

        [SerializeField]
        private ArmIK _leftArmIK;

        private void LateUpdate()
        {
            _rightArmIK.SetPosition(_rightIKTarget.position);
            _leftArmIK.SetPosition(_leftIKTarget.position);
        }
    }
}
