/*
 * A glyph entry tied to one Rewired controller element: the element's name becomes Name and its id
 * becomes the lookup key.
 */
using UnityEngine;
using Rewired;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    public class ControllerElementGlyphEntry : GlyphEntryBase
    {
        [HideInInspector]
        public int ElementIdentifierId;

        public ControllerElementGlyphEntry(ControllerElementIdentifier elementIdentifier) : base(elementIdentifier.name)
        {
            ElementIdentifierId = elementIdentifier.id;
        }
    }
}
