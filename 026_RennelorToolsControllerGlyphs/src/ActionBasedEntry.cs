/*
 * Looks up glyph data by input action rather than by controller element. GetGlyph returns the
 * first entry in Glyphs whose ActionId equals the action's id, resolved for the given axis range.
 */
using Rewired;
using UnityEngine;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "ActionBasedGlyphsEntry", menuName = "Fall Guys/Rewired/ActionBasedGlyphsEntry", order = 2)]
    public partial class ActionBasedEntry : ScriptableObject
    {
        public GlyphEntryBase.GlyphEntryReturnedInfo GetGlyph(InputAction action, AxisRange axisRange)
        {
            // A default-constructed struct has all three fields null, so it equals Empty when
            // Glyphs is null or no entry matches.
            GlyphEntryBase.GlyphEntryReturnedInfo glyphInfo = new GlyphEntryBase.GlyphEntryReturnedInfo();

            if (Glyphs != null)
            {
                foreach (var entry in Glyphs)
                {
                    if (entry != null && entry.ActionId == action.id)
                    {
                        glyphInfo = entry.GetGlyphInfo(axisRange);
                        break;
                    }
                }
            }

            return glyphInfo;
        }

        public Sprite DefaultSprite = null;
    }
}
