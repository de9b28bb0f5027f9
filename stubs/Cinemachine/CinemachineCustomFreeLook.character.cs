// Stand-in for the customised free-look camera's forced vertical placement and binding mode: the values are held as set.
using UnityEngine;

namespace Cinemachine
{
    public partial class CinemachineCustomFreeLook
    {
        /// <summary>Sets the vertical axis at once, clamped to [0, 1] (bottom to top rig).</summary>
        public void ForceYAxis(float value)
        {
            m_YAxis.Value = Mathf.Clamp01(value);
        }

        public void SetBindingMode(CinemachineTransposer.BindingMode bindingMode, bool immediate = false)
        {
            m_BindingMode = bindingMode;
        }
    }
}
