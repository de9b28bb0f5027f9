// Stand-in for the engine's TextMesh font, kept as set.
namespace UnityEngine
{
    public sealed partial class TextMesh
    {
        public Font font { get; set; }
    }
}
