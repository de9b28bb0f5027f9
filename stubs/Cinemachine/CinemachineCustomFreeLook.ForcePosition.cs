// Stand-in for the customised free-look camera's forced placement: the camera is put at the position at once.
using UnityEngine;

namespace Cinemachine
{
    public partial class CinemachineCustomFreeLook
    {
        public void ForcePosition(Vector3 position)
        {
            transform.position = position;
        }
    }
}
