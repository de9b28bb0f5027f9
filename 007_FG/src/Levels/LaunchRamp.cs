/*
 * Declares a component with no members, so attaching it adds no behaviour of its own.
 */
using UnityEngine;

namespace Levels
{
    public class LaunchRamp : MonoBehaviour
    {
    }
}
