// Stand-in for the engine's UIVertex: one vertex of a UI mesh, the fields the code writes.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector4 uv1;
        public Vector4 uv2;
    }
}
