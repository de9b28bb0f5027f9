// Stand-in for the engine's CanvasGroup: the group's alpha and input flags, kept as set.
namespace UnityEngine
{
    public sealed partial class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
