// Stand-in for the engine's Light: its colour and intensity, kept as set; nothing is lit.
namespace UnityEngine
{
    public sealed partial class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }
}
