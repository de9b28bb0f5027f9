// Stand-in for the engine's matrix: set in place from a translation, rotation and scale.
namespace UnityEngine
{
    public partial struct Matrix4x4
    {
        public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) => this = TRS(pos, q, s);
    }
}
