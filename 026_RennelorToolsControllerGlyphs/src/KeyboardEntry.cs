/*
 * Holds glyphs for keyboard keys, keyed by Rewired element identifier id. GetGlyph returns the
 * first matching entry resolved for the axis range, or Empty. CreateGlyphEntries rebuilds Glyphs
 * from Rewired's keyboard and seeds each entry's full-range sprite with DefaultSprite.
 */
using UnityEngine;
using Rewired;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "KeyboardGlyphsEntry", menuName = "Fall Guys/Rewired/KeyboardGlyphsEntry", order = 1)]
    public class KeyboardEntry : ScriptableObject
    {
        public ControllerElementGlyphEntry[] Glyphs;

        public GlyphEntryBase.GlyphEntryReturnedInfo GetGlyph(int elementIdentifierId, AxisRange axisRange)
        {
            GlyphEntryBase.GlyphEntryReturnedInfo glyphInfo = GlyphEntryBase.GlyphEntryReturnedInfo.Empty;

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
            // Rewired's controllers are reachable only while its input manager is running;
            // otherwise an error is logged and Glyphs is left unchanged.
            if (ReInput.controllers == null || ReInput.controllers.Keyboard == null)
            {
                Debug.LogError("Creating keyboard entries requires Prefab_Rewired_Input_Manager in the scene");
                return;
            }

            var keyboard = ReInput.controllers.Keyboard;
            // This replaces the previous array, discarding glyphs already assigned to keys.
            Glyphs = new ControllerElementGlyphEntry[keyboard.ElementIdentifiers.Count];
            int i = 0;

            foreach (var element in keyboard.ElementIdentifiers)
            {
                Glyphs[i] = new ControllerElementGlyphEntry(element);
                Glyphs[i].Glyph = DefaultSprite;
                ++i;
            }
        }

        public Sprite DefaultSprite = null;
    }
}
