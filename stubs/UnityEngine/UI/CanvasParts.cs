// Stand-in for the engine's canvas companions: scaler settings kept as set, and the raycaster and masks, which
// only sit on their objects since nothing is drawn or hit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    public partial class GraphicRaycaster : UIBehaviour { }
    public partial class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public partial class RectMask2D : UIBehaviour { }
}
