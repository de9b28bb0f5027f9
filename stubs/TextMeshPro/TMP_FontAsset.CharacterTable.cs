// Stand-in for TextMeshPro's font character table: no font is loaded, so the table starts empty.
using System.Collections.Generic;

namespace TMPro
{
    public partial class TMP_FontAsset
    {
        public Dictionary<uint, TMP_Character> characterLookupTable { get; } = new Dictionary<uint, TMP_Character>();
    }

    public class TMP_Character
    {
        public TMP_FontAsset textAsset { get; set; }
    }
}
