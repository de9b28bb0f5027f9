// Stand-in for TextMeshPro's font asset and settings: no font is loaded, so a font asset holds no characters.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public partial class TMP_FontAsset : ScriptableObject
    {
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();

        public bool HasCharacter(char character, bool includeFallbacks = false, bool tryAddCharacter = false) =>
            includeFallbacks && fallbackFontAssetTable.Exists(f => f != null && f.HasCharacter(character, true));
    }

    public static class TMP_Settings
    {
        public static int missingGlyphCharacter { get; set; }
    }

    public static class TMP_TextUtilities
    {
        /// <summary>Nothing is laid out, so no point lies on a link.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Object camera) => -1;
    }
}
