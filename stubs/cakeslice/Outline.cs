// Stand-in for the outline-effect package: a renderer's outline marker and the camera effect that draws the marked
// renderers; both are plain components (enabled or not), nothing is drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
    }

    public class OutlineEffect : MonoBehaviour
    {
    }
}
