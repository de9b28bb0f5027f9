// Stand-in for the engine's UI Image: sprite, override sprite and fill amount (clamped to 0..1), kept as set.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
}
