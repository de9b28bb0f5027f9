/*
 * An empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace FG.Common
{
    public class DestroyOnRelease : MonoBehaviour
    {
    }
}
