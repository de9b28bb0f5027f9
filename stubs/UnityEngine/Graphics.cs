// Stand-in for the engine's Graphics: nothing is rendered, so a blit copies nothing.
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }
}
