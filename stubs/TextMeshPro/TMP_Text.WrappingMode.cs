// Stand-in for TextMeshPro's text wrapping setting: the mode is kept as set (no layout is done).
namespace TMPro
{
    public enum TextWrappingModes
    {
        NoWrap,
        Normal,
        PreserveWhitespace,
        PreserveWhitespaceNoWrap
    }

    public abstract partial class TMP_Text
    {
        public TextWrappingModes textWrappingMode { get; set; } = TextWrappingModes.Normal;
    }
}
