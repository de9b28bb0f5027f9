// Stand-in for the engine: Vector4 members the store screens use.
namespace UnityEngine
{
    public partial struct Vector4
    {
        public static Vector4 positiveInfinity => new Vector4(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }
}
