// Stand-in for the engine's UI Text font, kept as set.
namespace UnityEngine.UI
{
    public partial class Text
    {
        public Font font { get; set; }
    }
}
