// Stand-in for the engine's IMGUI text editor and clipboard: the clipboard is a string held by the process; the
// editor's copy puts its selected text there.
namespace UnityEngine
{
    public class TextEditor
    {
        private int m_SelectStart, m_SelectEnd;

        public string text { get; set; } = string.Empty;
        private string SelectedText
        {
            get
            {
                int start = Mathf.Clamp(Mathf.Min(m_SelectStart, m_SelectEnd), 0, text.Length);
                int end = Mathf.Clamp(Mathf.Max(m_SelectStart, m_SelectEnd), 0, text.Length);
                return text.Substring(start, end - start);
            }
        }

        public void SelectAll()
        {
            m_SelectStart = 0;
            m_SelectEnd = text.Length;
        }

        public void Copy()
        {
            if (m_SelectStart != m_SelectEnd) GUIUtility.systemCopyBuffer = SelectedText;
        }
    }

    public static partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
