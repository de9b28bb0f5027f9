// Stand-in for TextMeshPro's text materials: the shared material (the font's) and the text's own
// copy, made from the shared one on first read so changing it leaves other texts alone.
using UnityEngine;

namespace TMPro
{
    public abstract partial class TMP_Text
    {
        private Material m_sharedMaterial;
        private Material m_fontMaterial;

        public Material fontSharedMaterial
        {
            get => m_sharedMaterial;
            set { m_sharedMaterial = value; m_fontMaterial = null; }
        }

        public Material fontMaterial
        {
            get
            {
                if (m_fontMaterial == null)
                {
                    m_fontMaterial = m_sharedMaterial != null ? new Material(m_sharedMaterial) : new Material((Shader)null);
                }
                return m_fontMaterial;
            }
            set => m_fontMaterial = value;
        }
    }
}
