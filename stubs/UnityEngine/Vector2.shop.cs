// Stand-in for the engine's Vector2: the static squared length, as the store carousel calls it.
namespace UnityEngine
{
    public partial struct Vector2
    {
        public static float SqrMagnitude(Vector2 a) => a.sqrMagnitude;
    }
}
