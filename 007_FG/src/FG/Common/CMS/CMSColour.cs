/*
 * Holds one CMS "colour" entry as integer RGBA channels, with alpha tagged CMSDefault(255), and
 * converts it for Unity: ToUnityColor divides each channel by 255, and TintRichText wraps text in
 * a color tag built from that result.
 */
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [CMSGroup("colour")]
    public class CMSColour : CMSDataGroup
    {
        [CMSField("red")] public int Red { get; set; }

        [CMSField("green")] public int Green { get; set; }

        [CMSField("blue")] public int Blue { get; set; }

        [CMSField("alpha"), CMSDefault(255)] public int Alpha { get; set; }

        public Color ToUnityColor()
        {
            // Example: Red 255, Green 128, Blue 0 and Alpha 255 give (1, about 0.502, 0, 1). No
            // channel is range-checked here.
            return new Color(Red / 255f, Green / 255f, Blue / 255f, Alpha / 255f);
        }

        public string TintRichText(string text)
        {
            var hexColor = ColorUtility.ToHtmlStringRGBA(ToUnityColor());
            // ToHtmlStringRGBA returns eight hex digits without a '#', so one is prepended; full
            // red at full alpha yields "<color=#FF0000FF>text</color>".
            return "<color=#" + hexColor + ">" + text + "</color>";
        }
    }
}
