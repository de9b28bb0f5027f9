// Stand-in for TextMeshPro's text style and alignment options.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0x0, Bold = 0x1, Italic = 0x2, Underline = 0x4, LowerCase = 0x8, UpperCase = 0x10, SmallCaps = 0x20,
        Strikethrough = 0x40, Superscript = 0x80, Subscript = 0x100, Highlight = 0x200
    }

    public enum HorizontalAlignmentOptions { Left = 0x1, Center = 0x2, Right = 0x4, Justified = 0x8, Flush = 0x10, Geometry = 0x20 }

    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        /// <summary>
        /// Unlike TextMeshPro's, this enum lacks the baseline, midline and capline rows.
        /// </summary>
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032
    }
}
