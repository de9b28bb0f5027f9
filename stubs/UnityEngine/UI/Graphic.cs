// Stand-in for the engine's UI Graphic: its colour, kept as set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
