// Stand-in for the engine's Light: its colour, kept as set; nothing is lit.
namespace UnityEngine
{
    public sealed partial class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
