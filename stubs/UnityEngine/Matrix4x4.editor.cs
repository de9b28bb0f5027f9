// Stand-in for the engine's Matrix4x4: a matrix placed at one point whose forward axis looks at another.
namespace UnityEngine
{
    public partial struct Matrix4x4
    {
        public static Matrix4x4 LookAt(Vector3 from, Vector3 to, Vector3 up) => TRS(from, Quaternion.LookRotation(to - from, up), Vector3.one);
    }
}
