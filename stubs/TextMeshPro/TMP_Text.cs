// Stand-in for TextMeshPro's text components: they hold their text, colour and settings; nothing is drawn, so no
// font metrics exist and rendered or preferred sizes are zero.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public float alpha
        {
            get => color.a;
            set { var c = color; c.a = value; color = c; }
        }

        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public TMP_FontAsset font { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public HorizontalAlignmentOptions horizontalAlignment { get; set; } = HorizontalAlignmentOptions.Left;
        public bool enableAutoSizing { get; set; }
        public bool autoSizeTextContainer { get; set; }
        public bool richText { get; set; } = true;
        public int maxVisibleCharacters { get; set; } = 99999;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public virtual float preferredWidth => 0f;
        public virtual float preferredHeight => 0f;

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(System.Text.StringBuilder sourceText) => text = sourceText?.ToString();

        /// <summary>
        /// Does nothing here, so textInfo keeps no characters or links; TextMeshPro rebuilds the
        /// mesh and refills textInfo.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
        public Vector2 GetRenderedValues() => Vector2.zero;
        public Vector2 GetRenderedValues(bool onlyVisibleCharacters) => Vector2.zero;
        public Vector2 GetPreferredValues() => Vector2.zero;
        public Vector2 GetPreferredValues(string text) => Vector2.zero;
        public Vector2 GetPreferredValues(float width, float height) => Vector2.zero;
    }

    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TextMeshPro : TMP_Text { }

    /// <summary>What a laid-out text holds; nothing is laid out, so it is empty.</summary>
    public class TMP_TextInfo
    {
        public int characterCount;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public struct TMP_LinkInfo
    {
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string linkId;

        public string GetLinkID() => linkId ?? "";
    }
}
