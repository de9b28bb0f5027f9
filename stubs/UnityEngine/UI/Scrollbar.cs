// Stand-in for the engine's UI Scrollbar: the number of steps it snaps to, kept as set.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public int numberOfSteps { get; set; }
    }
}
