// Stand-in for the engine's UI Toggle: its on state, kept as set.
namespace UnityEngine.UI
{
    public partial class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
