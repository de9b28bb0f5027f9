// Stand-in for the engine's Graphics: a blit through a material draws nothing either.
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
