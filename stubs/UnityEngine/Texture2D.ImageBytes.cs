// Stand-in for the engine's image load/encode on textures: nothing is decoded or encoded; the texture holds the
// image file's bytes as given and hands them back.
namespace UnityEngine
{
    public partial class Texture2D
    {
        private byte[] m_ImageBytes;

        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            m_ImageBytes = (byte[])data.Clone();
            return true;
        }

        /// <summary>The loaded image's bytes, or the raw pixels of a texture that was never loaded from a file.</summary>
        public byte[] EncodeToJPG() => m_ImageBytes != null ? (byte[])m_ImageBytes.Clone() : GetRawTextureData();
    }
}
