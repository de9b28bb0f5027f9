// Stand-in for the engine's UI Slider: its value kept between min and max.

namespace UnityEngine.UI
{
    public partial class Slider : Selectable
    {
        private float m_Value;

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public RectTransform handleRect { get; set; }

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
