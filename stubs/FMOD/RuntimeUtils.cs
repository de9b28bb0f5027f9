// Stand-in for FMODUnity's RuntimeUtils: converts engine positions to FMOD's 3D attributes.
using FMOD;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeUtils
    {
        public static VECTOR ToFMODVector(this Vector3 vec) => new VECTOR { x = vec.x, y = vec.y, z = vec.z };

        public static ATTRIBUTES_3D To3DAttributes(this Vector3 pos)
        {
            return new ATTRIBUTES_3D
            {
                forward = Vector3.forward.ToFMODVector(),
                up = Vector3.up.ToFMODVector(),
                position = pos.ToFMODVector(),
            };
        }

        public static ATTRIBUTES_3D To3DAttributes(this Transform transform)
        {
            return new ATTRIBUTES_3D
            {
                forward = transform.forward.ToFMODVector(),
                up = transform.up.ToFMODVector(),
                position = transform.position.ToFMODVector(),
            };
        }
    }
}
