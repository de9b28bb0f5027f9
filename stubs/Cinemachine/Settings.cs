// Stand-in for Cinemachine's settings structs: lens, input axes, blends.
using System;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
        public float NearClipPlane;
        public float FarClipPlane;
        public float Dutch;
    }

    [Serializable]
    public struct AxisState
    {
        public float Value;
        public float m_MaxSpeed;
        public float m_InputAxisValue;

        [Serializable]
        public struct Recentering
        {
            public bool m_enabled;
            public float m_WaitTime;
            public float m_RecenteringTime;
        }
    }

    [Serializable]
    public struct CinemachineBlendDefinition
    {
        /// <summary>
        /// Cinemachine's Style enum also has a Custom entry, for blends along a curve; this one
        /// stops at Linear.
        /// </summary>
        public enum Style
        {
            Cut,
            EaseInOut,
            EaseIn,
            EaseOut,
            HardIn,
            HardOut,
            Linear,
        }

        public Style m_Style;
        public float m_Time;

        public CinemachineBlendDefinition(Style style, float time)
        {
            m_Style = style;
            m_Time = time;
        }
    }
}
