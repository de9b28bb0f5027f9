/*
 * Holds glyphs for one joystick hardware map. GetGlyph returns the first entry whose element id
 * matches, resolved for the axis range, or Empty. CreateGlyphEntries rebuilds the array with one
 * blank entry for each element identifier of Joystick.
 */
using Rewired;
using Rewired.Data.Mapping;
using UnityEngine;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "ControllerGlyphsEntry", menuName = "Fall Guys/Rewired/ControllerGlyphEntry", order = 1)]
    public class ControllerEntry : ScriptableObject
    {
        /// <summary>
        /// ControllerGlyphs compares this map's Guid with a hardware type GUID to pick this asset.
        /// </summary>
        public HardwareJoystickMap Joystick;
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
            int length = Joystick.elementIdentifierCount;
            // This replaces any existing array, so glyphs already assigned are discarded. The
            // sizing relies on elementIdentifierCount matching the number of ElementIdentifiers
            // enumerated.
            Glyphs = new ControllerElementGlyphEntry[length];
            int i = 0;

            foreach (var element in Joystick.ElementIdentifiers)
            {
                Glyphs[i] = new ControllerElementGlyphEntry(element);
                ++i;
            }
        }
    }
}
