/*
 * On each fixed step, checks whether the wrapped free-look camera's LookAt or Follow target has
 * changed. If the new target has a FallGuysCharacterController, the target is swapped for a child
 * transform one unit above the character's origin. That child is created once and reused. The
 * cached _lookAt and _follow hold the last substituted transforms, which stops the swap from
 * repeating every step.
 */
using FG.Common.Character;
using UnityEngine;

namespace Cinemachine
{
    public class LevelEditorCinemachineCustomFreeLook : MonoBehaviour
    {
        private const string _FallGuyCenterGameObjectName = "FallGuyCenter";
        
        [SerializeField] private CinemachineCustomFreeLook _cinemachineCustomFreeLook;

        private Transform _follow = null;
        private Transform _lookAt = null;

        private void FixedUpdate()
        {
            // The comparison is against the cached substitute, not the raw target. After a swap,
            // m_LookAt equals _lookAt, so this branch only runs again when something assigns a
            // different target.
            if (_cinemachineCustomFreeLook.m_LookAt != _lookAt)
            {
                _lookAt = CenterCharacterTransform(_cinemachineCustomFreeLook.m_LookAt);
                _cinemachineCustomFreeLook.m_LookAt = _lookAt;
            }

            if (_cinemachineCustomFreeLook.m_Follow != _follow)
            {
                _follow = CenterCharacterTransform(_cinemachineCustomFreeLook.m_Follow);
                _cinemachineCustomFreeLook.m_Follow = _follow;
            }
        }

        private Transform CenterCharacterTransform(Transform target)
        {
            // Null or destroyed targets pass straight through, so clearing the camera target still
            // works.
            if (!target)
                return target;

            if (!target.GetComponent<FallGuysCharacterController>())
            {
                return target;
            }

            // Transform.Find with a plain name only searches direct children, so a center made
            // earlier for this character is reused rather than duplicated.
            var existingCenter = target.Find(_FallGuyCenterGameObjectName);
            if (existingCenter)
            {
                return existingCenter;
            }

            var newCenter = new GameObject(_FallGuyCenterGameObjectName);
            
            newCenter.transform.SetParent(target);
            // This position is in the target's local space, so the target's scale and rotation
            // affect where the camera aims.
            newCenter.transform.localPosition = new Vector3(0, 1.0f, 0);
            newCenter.transform.localRotation = Quaternion.identity;

            return newCenter.transform;
        }
    }
}
