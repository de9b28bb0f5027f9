// Stand-in for the engine's UI Text: the string it shows, kept as set.
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
