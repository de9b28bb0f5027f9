// Stand-in for the engine's Graphics: a mesh queued for drawing draws nothing.
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties) { }
    }
}
