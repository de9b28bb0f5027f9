// Stand-in for the engine's render texture (continued): the power-of-two setting is held.
namespace UnityEngine
{
    public partial class RenderTexture
    {
        public bool isPowerOfTwo { get; set; }
    }
}
