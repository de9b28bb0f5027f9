/*
 * Stores a named set of glyph data, each a sprite, a text glyph and an atlas name: one set for the
 * whole element, and optional sets for its positive and negative halves. GetGlyphInfo resolves
 * these into a GlyphEntryReturnedInfo value for an AxisRange. Every glyph asset's lookup ends in
 * this method, and callers detect a miss by comparing the result with Empty.
 */
using Rewired;
using UnityEngine;

namespace Rennelor.Tools.ControllerGlyphs
{
    [System.Serializable]
    public class GlyphEntryBase
    {
        public string Name;
        public Sprite Glyph;
        public string TextGlyph;
        public string SpriteAtlasName;
        /// <summary>
        /// The half-range fields are optional; any left null falls back, field by field, to the
        /// matching full-range field.
        /// </summary>
        public Sprite GlyphPos;
        public string TextGlyphPos;
        public string SpriteAtlasNamePos;
        public Sprite GlyphNeg;
        public string TextGlyphNeg;
        public string SpriteAtlasNameNeg;

        public GlyphEntryBase(string name)
        {
            Name = name;
        }

        public GlyphEntryReturnedInfo GetGlyphInfo(AxisRange axisRange)
        {
            GlyphEntryReturnedInfo returnInfo = GlyphEntryReturnedInfo.Empty;

            // Example: with GlyphPos set but TextGlyphPos null, AxisRange.Positive returns
            // GlyphPos, TextGlyph, and the positive atlas name if that is set. Full uses only the
            // base fields, and any other range returns Empty.
            switch (axisRange)
            {
                case AxisRange.Full:
                    returnInfo.sprite = Glyph;
                    returnInfo.text = TextGlyph;
                    returnInfo.spriteAtlasName = SpriteAtlasName;
                    break;
                case AxisRange.Positive:
                    returnInfo.sprite = GlyphPos != null ? GlyphPos : Glyph;
                    returnInfo.text = TextGlyphPos != null ? TextGlyphPos : TextGlyph;
                    returnInfo.spriteAtlasName = SpriteAtlasNamePos != null ? SpriteAtlasNamePos : SpriteAtlasName;
                    break;
                case AxisRange.Negative:
                    returnInfo.sprite = GlyphNeg != null ? GlyphNeg : Glyph;
                    returnInfo.text = TextGlyphNeg != null ? TextGlyphNeg : TextGlyph;
                    returnInfo.spriteAtlasName = SpriteAtlasNameNeg != null ? SpriteAtlasNameNeg : SpriteAtlasName;
                    break;
                default:
                    break;
            }

            return returnInfo;
        }

        public struct GlyphEntryReturnedInfo : System.IEquatable<GlyphEntryReturnedInfo>
        {
            public Sprite sprite;
            public string text;
            public string spriteAtlasName;

            public GlyphEntryReturnedInfo(Sprite sprite, string text, string spriteAtlasName)
            {
                this.sprite = sprite;
                this.text = text;
                this.spriteAtlasName = spriteAtlasName;
            }

            public static GlyphEntryReturnedInfo Empty
            {
                get => new GlyphEntryReturnedInfo(null, null, null);
            }

            /// <summary>
            /// Sprites are compared with object equality and strings by value, so two results built
            /// from the same entry compare equal.
            /// </summary>
            public bool Equals(GlyphEntryReturnedInfo other)
            {
                return System.Object.Equals(sprite, other.sprite) && text == other.text && spriteAtlasName == other.spriteAtlasName;
            }

            public override bool Equals(object obj)
            {
                return obj is GlyphEntryReturnedInfo && Equals((GlyphEntryReturnedInfo)obj);
            }

            /// <summary>
            /// Each non-null field is folded in with the multiplier 397; Empty has all fields null,
            /// so it hashes to 0.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = (sprite != null ? sprite.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (text != null ? text.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (spriteAtlasName != null ? spriteAtlasName.GetHashCode() : 0);
                    return hashCode;
                }
            }
        }
    }
}
