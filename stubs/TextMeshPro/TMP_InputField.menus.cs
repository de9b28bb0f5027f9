// Stand-in for TextMeshPro's input field caret: its position (kept within the text) and its colour; no caret is drawn.
using UnityEngine;

namespace TMPro
{
    public partial class TMP_InputField
    {
        private int m_CaretPosition;

        public int caretPosition
        {
            get => Mathf.Clamp(m_CaretPosition, 0, m_Text.Length);
            set => m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length);
        }

        public Color caretColor { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
    }
}
