// Stand-in for the engine's UI RawImage: the texture it shows, kept as set.
namespace UnityEngine.UI
{
    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
