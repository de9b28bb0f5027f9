using Rewired;

namespace Rennelor.Tools.ControllerGlyphs
{
    public partial class ActionBasedEntry
    {
        /// <summary>
        /// Glyphs keyed by action rather than by controller element, for input with no element map.
        /// </summary>
        public ActionGlyphEntry[] Glyphs;
    }

    [System.Serializable]
    public class ActionGlyphEntry : GlyphEntryBase
    {
        public int ActionId;

        public ActionGlyphEntry(InputAction action) : base(action.name)
        {
            ActionId = action.id;
        }
    }
}
