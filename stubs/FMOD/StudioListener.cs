// Stand-in for FMODUnity's StudioListener: the component marking where the player hears from.
using UnityEngine;

namespace FMODUnity
{
    public class StudioListener : MonoBehaviour
    {
    }
}
