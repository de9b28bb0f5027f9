// Stand-in for the engine's Graphics: immediate mesh draws (nothing is rendered) and the render target
// (the texture becomes the active render texture).
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix, int materialIndex) { }

        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
    }
}
