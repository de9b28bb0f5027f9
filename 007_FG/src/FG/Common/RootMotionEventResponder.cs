/*
 * Hands the Animator's per-frame root motion deltas to a subscriber; defining OnAnimatorMove stops
 * the Animator from applying root motion itself.
 */
using System;
using UnityEngine;

namespace FG.Common
{
    [RequireComponent(typeof(Animator))]
    public class RootMotionEventResponder : MonoBehaviour
    {
        public Action<Vector3, Quaternion> OnRootmotionUpdate;

        private Animator _animator;

        private void Start()
        {
            _animator = GetComponent<Animator>();
        }

        private void OnAnimatorMove()
        {
            if (OnRootmotionUpdate != null)
            {
                OnRootmotionUpdate.Invoke(_animator.deltaPosition, _animator.deltaRotation);
            }
        }
    }
}
