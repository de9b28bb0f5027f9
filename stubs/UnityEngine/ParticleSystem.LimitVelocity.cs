// Stand-in for the engine's particle system (continued): the old scaling-mode property and the limit-velocity module,
// settings held and read back; nothing is simulated.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        internal sealed class LimitVelocityData
        {
            public bool enabled, separateAxes;
            public MinMaxCurve limit = 1f;
            public float limitMultiplier = 1f, dampen, drag;
        }

        public struct LimitVelocityOverLifetimeModule
        {
            private readonly LimitVelocityData d;
            internal LimitVelocityOverLifetimeModule(LimitVelocityData data) { d = data; }
            public bool enabled { get => d.enabled; set => d.enabled = value; }
            public bool separateAxes { get => d.separateAxes; set => d.separateAxes = value; }
            public MinMaxCurve limit { get => d.limit; set { d.limit = value; d.limitMultiplier = value.constantMax; } }
            public float limitMultiplier { get => d.limitMultiplier; set => d.limitMultiplier = value; }
            public float dampen { get => d.dampen; set => d.dampen = value; }
            /// <summary>
            /// Only constantMax is kept, so a curve or two-constant drag reads back as one
            /// constant, unlike Unity, which keeps the whole curve.
            /// </summary>
            public MinMaxCurve drag { get => d.drag; set => d.drag = value.constantMax; }
        }

        private readonly LimitVelocityData m_LimitVelocity = new LimitVelocityData();
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime => new LimitVelocityOverLifetimeModule(m_LimitVelocity);

        [System.Obsolete] public ParticleSystemScalingMode scalingMode { get => m_Main.scalingMode; set => m_Main.scalingMode = value; }
    }
}
