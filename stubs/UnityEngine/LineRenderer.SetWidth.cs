// Stand-in for the engine's line renderer (continued): the old two-width setter.
namespace UnityEngine
{
    public partial class LineRenderer
    {
        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
