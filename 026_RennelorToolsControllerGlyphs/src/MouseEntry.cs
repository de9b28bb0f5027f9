/*
 * Holds glyphs for mouse elements, keyed by Rewired element identifier id. GetGlyph returns the
 * first matching entry resolved for the axis range. CreateGlyphEntries rebuilds Glyphs from
 * Rewired's mouse, giving every entry DefaultSprite as its full-range sprite.
 */
using UnityEngine;
using Rewired;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "MouseGlyphsEntry", menuName = "Fall Guys/Rewired/MouseGlyphsEntry", order = 2)]
    public class MouseEntry : ScriptableObject
    {
        public ControllerElementGlyphEntry[] Glyphs;

        public GlyphEntryBase.GlyphEntryReturnedInfo GetGlyph(int elementIdentifierId, AxisRange axisRange)
        {
            // A default-constructed struct has all fields null, so a miss still compares equal to
            // Empty in ControllerGlyphs.
            GlyphEntryBase.GlyphEntryReturnedInfo glyphInfo
                = new GlyphEntryBase.GlyphEntryReturnedInfo();

            if (Glyphs != null)
            {
                foreach (var entry in Glyphs)
                {
                    if (entry != null && entry.ElementIdentifierId == elementIdentifierId)
                    {
                        glyphInfo = entry.GetGlyphInfo(axisRange);
                        break;
                    }
                }
            }

            return glyphInfo;
        }

        public void CreateGlyphEntries()
        {
            // Without Rewired's mouse controller an error is logged and the existing Glyphs stay
            // untouched.
            if (ReInput.controllers == null || ReInput.controllers.Mouse == null)
            {
                Debug.LogError("Creating mouse entries requires Prefab_Rewired_Input_Manager in the scene");
                return;
            }

            var mouse = ReInput.controllers.Mouse;
            // This replaces the previous array, so glyphs already assigned to mouse elements are
            // lost.
            Glyphs = new ControllerElementGlyphEntry[mouse.ElementIdentifiers.Count];
            int i = 0;

            foreach (var element in mouse.ElementIdentifiers)
            {
                Glyphs[i] = new ControllerElementGlyphEntry(element);
                Glyphs[i].Glyph = DefaultSprite;
                ++i;
            }
        }

        public Sprite DefaultSprite = null;
    }
}
