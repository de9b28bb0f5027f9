// Stand-in for the engine's Transform: the three-float form of TransformVector.
namespace UnityEngine
{
    public partial class Transform
    {
        public Vector3 TransformVector(float x, float y, float z) => TransformVector(new Vector3(x, y, z));
    }
}
