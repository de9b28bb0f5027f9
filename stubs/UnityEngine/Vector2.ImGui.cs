// Stand-in part: the engine binding of Dear ImGui takes and returns the engine's vectors, so they
// convert to and from the System.Numerics vectors the ImGui wrapper uses.
namespace UnityEngine
{
    public partial struct Vector2
    {
        public static implicit operator System.Numerics.Vector2(Vector2 v) => new System.Numerics.Vector2(v.x, v.y);
        public static implicit operator Vector2(System.Numerics.Vector2 v) => new Vector2(v.X, v.Y);
    }

    public partial struct Vector4
    {
        public static implicit operator System.Numerics.Vector4(Vector4 v) => new System.Numerics.Vector4(v.x, v.y, v.z, v.w);
        public static implicit operator Vector4(System.Numerics.Vector4 v) => new Vector4(v.X, v.Y, v.Z, v.W);
    }
}
