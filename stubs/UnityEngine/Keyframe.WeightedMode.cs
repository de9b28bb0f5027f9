// Stand-in for the engine's animation keys (continued): which tangent weights a key uses is held with the key.
namespace UnityEngine
{
    public enum WeightedMode { None = 0, In = 1, Out = 2, Both = 3 }

    public partial struct Keyframe
    {
        private WeightedMode m_WeightedMode;
        public WeightedMode weightedMode { get => m_WeightedMode; set => m_WeightedMode = value; }
    }
}
