using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Overlay marker that keeps itself over a tracked scene transform, placed each frame at the
    /// transform's screen point as seen by the main camera.
    /// </summary>
    public class UISceneFollower : MonoBehaviour
    {
        private Transform _target;

        public void SetData(UITrackedObjectiveSpawnedEvent evt)
        {
            _target = evt.TrackedTransform;
        }

        private void LateUpdate()
        {
            Camera camera = Camera.main;
            if (_target == null || camera == null)
            {
                return;
            }

            transform.position = camera.WorldToScreenPoint(_target.position);
        }
    }
}
