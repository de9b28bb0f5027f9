// Stand-in for the engine's Graphics: drawing a mesh with shadow and light-probe options (nothing is rendered).
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties, bool castShadows, bool receiveShadows, bool useLightProbes) { }
    }
}
