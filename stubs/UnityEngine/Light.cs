// Stand-in for the engine's Light: its settings are held; nothing is lit.
namespace UnityEngine
{
    public sealed partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public Texture cookie { get; set; }
        public int cullingMask { get; set; } = -1;
    }
}
