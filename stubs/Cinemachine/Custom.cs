// Stand-in for the customised free-look camera, its orbital transposer and its recentering extension.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineCustomOrbitalTransposer : CinemachineOrbitalTransposer
    {
    }

    public partial class CinemachineCustomFreeLook : CinemachineFreeLook
    {
        /// <summary>Sets the horizontal axis at once, wrapped into [-180, 180].</summary>
        public void ForceXAxis(float value)
        {
            m_XAxis.Value = Mathf.Repeat(value + 180f, 360f) - 180f;
        }
    }

    /// <summary>Tracks whether the free-look camera is being recentred behind its target.</summary>
    public class CinemachineFreeLookRecenterExtension : MonoBehaviour
    {
        public bool IsRecentering { get; private set; }

        public bool IsForcingRecentering { get; private set; }

        public void StartRecenter() => IsRecentering = true;

        public void StopRecenter()
        {
            IsRecentering = false;
            IsForcingRecentering = false;
        }

        public void ForceRecenter()
        {
            IsRecentering = true;
            IsForcingRecentering = true;
        }
    }
}
