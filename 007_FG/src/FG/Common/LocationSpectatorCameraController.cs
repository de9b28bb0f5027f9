/*
 * Spectator controller for fixed location cameras. It ignores all movement, look, depth and zoom
 * input. Its cycle handlers forward to the camera director and return the director's result, so
 * the base plays the move sound only when the location camera actually changes.
 */
namespace FG.Common
{
    public class LocationSpectatorCameraController : AbstractSpectatorCameraController
    {
        /// <summary>
        /// All bumper prompts show the same "you_are_watching" key.
        /// </summary>
        public override string BumpersDescription => "you_are_watching";
        protected override void HandleMoveHorizontalInput(float axisVal)
        {
        }

        protected override void HandleMoveVerticalInput(float axisVal)
        {
        }

        protected override void HandleLookHorizontalInput(float axisVal)
        {
        }

        protected override void HandleLookVerticalInput(float axisVal)
        {
        }

        protected override void HandleDepthAxis(float axisVal)
        {
        }

        protected override void HandleZoomAxis(float axisVal)
        {
        }

        internal override bool HandleCycleRight()
        {
            return _cameraDirector.CycleLocationSpectatorCameraRight();
        }

        internal override bool HandleCycleLeft()
        {
            return _cameraDirector.CycleLocationSpectatorCameraLeft();
        }
    }
}
