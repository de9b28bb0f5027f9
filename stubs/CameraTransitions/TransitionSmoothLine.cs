// Stand-in for the camera transitions package's smooth-line effect: the cameras are not blended;
// the transition only takes its time (see TransitionManager).
using UnityEngine;

namespace Ibuprogames.CameraTransitionsAsset
{
    public static class TransitionSmoothLine
    {
        public static void Start(Camera from, Camera to, float time, Vector2 lineVector, float minPosition, float maxPosition, bool forward)
        {
            TransitionManager.Instance.Play(time);
        }
    }
}
