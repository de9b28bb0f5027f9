// Stand-in for the engine's immediate-mode GUI event: the stand-in has no GUI event queue, so the
// queued count is always zero.
namespace UnityEngine
{
    public sealed partial class Event
    {
        public static int GetEventCount() => 0;
    }
}
