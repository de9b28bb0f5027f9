using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class StandUpAnimationEventHandler : MonoBehaviour
    {
        [SerializeField]
        private Transform _rootTransform = null;
        
        [SerializeField]
        private Transform _spineRoot = null;

        private void DebugBreak()
        {
            Debug.Break();
        }

        private void OnStandUpComplete()
        {
            // align rootTransform rotation to best fit the animation spineRoot orientation:
            // The idea is that the animation spine root orientation was captured at the end of "stand up" animation.
            // Ideally we want the rootTransform to have the exact same orientation.
            // However, the animation spine root compared to the rootTransform is not a pure rotation along the Y axis, i.e. there is some pitch and some sway too.
            // Although we cannot fully align the rotations, we should adjust the rootTransform so as to achieve the best fit via quaternion optimization...

            Vector3 originalSpineRootPosition = _spineRoot.position;

            // simple approach worked out by trial and error: rotate around the head's up direction while ensuring the back remains upright
            _rootTransform.rotation = Quaternion.LookRotation(_rootTransform.up, -_rootTransform.forward);

            // The rotation moves the spine root. Shifting the root back by that same offset keeps
            // the spine's world position fixed, so the body does not jump.
            Vector3 alignedSpineRootPosition = _spineRoot.position;

            Vector3 deltaAlignmentPosition = (alignedSpineRootPosition - originalSpineRootPosition);

            _rootTransform.position -= deltaAlignmentPosition;

            // Sent only after the position correction, so listeners on this object and its
            // ancestors see the final pose.
            SendMessageUpwards("StandUpComplete");

        }
    }
}
