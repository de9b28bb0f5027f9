/*
 * Each LateUpdate, places this object at Distance behind the target along this object's own
 * forward axis, after the frame's Update calls have run.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common
{
    public class FollowTarget : MonoBehaviour
    {
        [SerializeField] private Transform _target;
        [SerializeField] public float Distance;

        void LateUpdate()
        {
            if (_target != null)
                transform.position = _target.position - Distance * transform.forward;
        }

        public void setTarget(GameObject pGO) { GDbg.assert(pGO != null); _target = pGO.transform; }
        public GameObject getTarget() { return _target?.gameObject; }
    }
}
