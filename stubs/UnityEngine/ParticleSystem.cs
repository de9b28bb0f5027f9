// Stand-in for the engine's ParticleSystem: play state, the module settings (held per system, written through the
// module structs as in the engine) and emitted counts; no particle is simulated or drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, ConeVolume = 8, Circle = 10, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18, Sprite = 19, SpriteRenderer = 20 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }

    public partial class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get => constantMax; set => constantMax = value; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get => curveMax; set => curveMax = value; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }

            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; curveMax = curve; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);

            public float Evaluate(float time) => Evaluate(time, 1f);
            public float Evaluate(float time, float lerpFactor) => mode switch
            {
                ParticleSystemCurveMode.Constant => constantMax,
                ParticleSystemCurveMode.TwoConstants => Mathf.Lerp(constantMin, constantMax, lerpFactor),
                ParticleSystemCurveMode.Curve => (curveMax?.Evaluate(time) ?? 0f) * curveMultiplier,
                _ => Mathf.Lerp(curveMin?.Evaluate(time) ?? 0f, curveMax?.Evaluate(time) ?? 0f, lerpFactor) * curveMultiplier,
            };
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get => colorMax; set => colorMax = value; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get => gradientMax; set => gradientMax = value; }
            public Gradient gradientMin { get; set; }
            public Gradient gradientMax { get; set; }

            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; gradientMax = gradient; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);

            public Color Evaluate(float time) => Evaluate(time, 1f);
            public Color Evaluate(float time, float lerpFactor) => mode switch
            {
                ParticleSystemGradientMode.Color => colorMax,
                ParticleSystemGradientMode.TwoColors => Color.Lerp(colorMin, colorMax, lerpFactor),
                ParticleSystemGradientMode.Gradient => gradientMax?.Evaluate(time) ?? Color.white,
                _ => Color.Lerp(gradientMin?.Evaluate(time) ?? Color.white, gradientMax?.Evaluate(time) ?? Color.white, lerpFactor),
            };
        }

        public struct Burst
        {
            public Burst(float time, short count) : this(time, (MinMaxCurve)count) { }
            public Burst(float time, MinMaxCurve count) : this() { this.time = time; this.count = count; cycleCount = 1; probability = 1f; }
            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public short minCount { get => (short)count.constantMin; set { var c = count; c.constantMin = value; count = c; } }
            public short maxCount { get => (short)count.constantMax; set { var c = count; c.constantMax = value; count = c; } }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
            public float probability { get; set; }
        }

        internal sealed class MainData
        {
            public float duration = 5f, startLifetimeMultiplier = 5f, startSpeedMultiplier = 5f, startSizeMultiplier = 1f, gravityModifierMultiplier, simulationSpeed = 1f;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f, startDelay = 0f, gravityModifier = 0f;
            public MinMaxGradient startColor = Color.white;
            public bool loop = true, playOnAwake = true, prewarm;
            public int maxParticles = 1000;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemStopAction stopAction;
            public Transform customSimulationSpace;
        }

        public struct MainModule
        {
            private readonly MainData d;
            internal MainModule(MainData data) { d = data; }
            public float duration { get => d.duration; set => d.duration = value; }
            public bool loop { get => d.loop; set => d.loop = value; }
            public bool prewarm { get => d.prewarm; set => d.prewarm = value; }
            public bool playOnAwake { get => d.playOnAwake; set => d.playOnAwake = value; }
            public MinMaxCurve startDelay { get => d.startDelay; set => d.startDelay = value; }
            /// <summary>
            /// Curve and multiplier are stored apart. The setter copies constantMax into the
            /// multiplier, so a Curve-mode value sets it to constantMax (usually 0) rather than its
            /// curveMultiplier. Setting startLifetimeMultiplier to 3 leaves startLifetime.constant
            /// unchanged, unlike Unity, where in Constant mode the two are one value. The same
            /// holds for every curve-and-multiplier pair in these modules.
            /// </summary>
            public MinMaxCurve startLifetime { get => d.startLifetime; set { d.startLifetime = value; d.startLifetimeMultiplier = value.constantMax; } }
            public float startLifetimeMultiplier { get => d.startLifetimeMultiplier; set => d.startLifetimeMultiplier = value; }
            public MinMaxCurve startSpeed { get => d.startSpeed; set { d.startSpeed = value; d.startSpeedMultiplier = value.constantMax; } }
            public float startSpeedMultiplier { get => d.startSpeedMultiplier; set => d.startSpeedMultiplier = value; }
            public MinMaxCurve startSize { get => d.startSize; set { d.startSize = value; d.startSizeMultiplier = value.constantMax; } }
            public float startSizeMultiplier { get => d.startSizeMultiplier; set => d.startSizeMultiplier = value; }
            public MinMaxCurve startRotation { get => d.startRotation; set => d.startRotation = value; }
            public MinMaxGradient startColor { get => d.startColor; set => d.startColor = value; }
            public MinMaxCurve gravityModifier { get => d.gravityModifier; set { d.gravityModifier = value; d.gravityModifierMultiplier = value.constantMax; } }
            public float gravityModifierMultiplier { get => d.gravityModifierMultiplier; set => d.gravityModifierMultiplier = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => d.simulationSpace; set => d.simulationSpace = value; }
            public Transform customSimulationSpace { get => d.customSimulationSpace; set => d.customSimulationSpace = value; }
            public float simulationSpeed { get => d.simulationSpeed; set => d.simulationSpeed = value; }
            public ParticleSystemScalingMode scalingMode { get => d.scalingMode; set => d.scalingMode = value; }
            public int maxParticles { get => d.maxParticles; set => d.maxParticles = value; }
            public ParticleSystemStopAction stopAction { get => d.stopAction; set => d.stopAction = value; }
        }

        internal sealed class EmissionData
        {
            public bool enabled = true;
            public MinMaxCurve rateOverTime = 10f, rateOverDistance = 0f;
            public float rateOverTimeMultiplier = 10f, rateOverDistanceMultiplier;
            public Burst[] bursts = new Burst[0];
        }

        public struct EmissionModule
        {
            private readonly EmissionData d;
            internal EmissionModule(EmissionData data) { d = data; }
            public bool enabled { get => d.enabled; set => d.enabled = value; }
            public MinMaxCurve rateOverTime { get => d.rateOverTime; set { d.rateOverTime = value; d.rateOverTimeMultiplier = value.constantMax; } }
            public float rateOverTimeMultiplier { get => d.rateOverTimeMultiplier; set => d.rateOverTimeMultiplier = value; }
            public MinMaxCurve rateOverDistance { get => d.rateOverDistance; set { d.rateOverDistance = value; d.rateOverDistanceMultiplier = value.constantMax; } }
            public float rateOverDistanceMultiplier { get => d.rateOverDistanceMultiplier; set => d.rateOverDistanceMultiplier = value; }
            public int burstCount { get => d.bursts.Length; set => Array.Resize(ref d.bursts, value); }
            public Burst GetBurst(int index) => d.bursts[index];
            public void SetBurst(int index, Burst burst) => d.bursts[index] = burst;
            public int GetBursts(Burst[] bursts) { int n = Math.Min(bursts.Length, d.bursts.Length); Array.Copy(d.bursts, bursts, n); return n; }
            public void SetBursts(Burst[] bursts) => d.bursts = (Burst[])bursts.Clone();
        }

        internal sealed class ShapeData
        {
            public bool enabled = true;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1f, radiusThickness = 1f, angle = 25f, arc = 360f, length = 5f;
            public Vector3 position, rotation, scale = Vector3.one;
            public MeshRenderer meshRenderer;
            public SkinnedMeshRenderer skinnedMeshRenderer;
            public Mesh mesh;
        }

        public struct ShapeModule
        {
            private readonly ShapeData d;
            internal ShapeModule(ShapeData data) { d = data; }
            public bool enabled { get => d.enabled; set => d.enabled = value; }
            public ParticleSystemShapeType shapeType { get => d.shapeType; set => d.shapeType = value; }
            public float radius { get => d.radius; set => d.radius = value; }
            public float radiusThickness { get => d.radiusThickness; set => d.radiusThickness = value; }
            public float angle { get => d.angle; set => d.angle = value; }
            public float arc { get => d.arc; set => d.arc = value; }
            public float length { get => d.length; set => d.length = value; }
            public Vector3 position { get => d.position; set => d.position = value; }
            public Vector3 rotation { get => d.rotation; set => d.rotation = value; }
            public Vector3 scale { get => d.scale; set => d.scale = value; }
            public MeshRenderer meshRenderer { get => d.meshRenderer; set => d.meshRenderer = value; }
            public SkinnedMeshRenderer skinnedMeshRenderer { get => d.skinnedMeshRenderer; set => d.skinnedMeshRenderer = value; }
            public Mesh mesh { get => d.mesh; set => d.mesh = value; }
        }

        internal sealed class VelocityData
        {
            public bool enabled;
            public MinMaxCurve x = 0f, y = 0f, z = 0f, radial = 0f, speedModifier = 1f;
            public float xMultiplier, yMultiplier, zMultiplier, radialMultiplier, speedModifierMultiplier = 1f;
            public ParticleSystemSimulationSpace space;
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly VelocityData d;
            internal VelocityOverLifetimeModule(VelocityData data) { d = data; }
            public bool enabled { get => d.enabled; set => d.enabled = value; }
            public MinMaxCurve x { get => d.x; set { d.x = value; d.xMultiplier = value.constantMax; } }
            public MinMaxCurve y { get => d.y; set { d.y = value; d.yMultiplier = value.constantMax; } }
            public MinMaxCurve z { get => d.z; set { d.z = value; d.zMultiplier = value.constantMax; } }
            public float xMultiplier { get => d.xMultiplier; set => d.xMultiplier = value; }
            public float yMultiplier { get => d.yMultiplier; set => d.yMultiplier = value; }
            public float zMultiplier { get => d.zMultiplier; set => d.zMultiplier = value; }
            public MinMaxCurve radial { get => d.radial; set { d.radial = value; d.radialMultiplier = value.constantMax; } }
            public float radialMultiplier { get => d.radialMultiplier; set => d.radialMultiplier = value; }
            public MinMaxCurve speedModifier { get => d.speedModifier; set { d.speedModifier = value; d.speedModifierMultiplier = value.constantMax; } }
            public float speedModifierMultiplier { get => d.speedModifierMultiplier; set => d.speedModifierMultiplier = value; }
            public ParticleSystemSimulationSpace space { get => d.space; set => d.space = value; }
        }

        private readonly MainData m_Main = new MainData();
        private readonly EmissionData m_Emission = new EmissionData();
        private readonly ShapeData m_Shape = new ShapeData();
        private readonly VelocityData m_Velocity = new VelocityData();
        private bool m_Playing, m_Paused;
        private int m_Count;

        public MainModule main => new MainModule(m_Main);
        public EmissionModule emission => new EmissionModule(m_Emission);
        public ShapeModule shape => new ShapeModule(m_Shape);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(m_Velocity);

        public bool isPlaying => m_Playing && !m_Paused;
        public bool isEmitting => m_Playing && !m_Paused && m_Emission.enabled;
        /// <summary>
        /// No particle ages or dies here, so after Emit and a Stop that keeps particles, isStopped
        /// stays false until Clear or a clearing Stop, unlike Unity, where the particles expire
        /// over their lifetime.
        /// </summary>
        public bool isStopped => !m_Playing && !m_Paused && m_Count == 0;
        public bool isPaused => m_Paused;
        public int particleCount => m_Count;
        /// <summary>
        /// time changes only through this setter, Simulate and a clearing Stop, and playing never
        /// advances it, unlike Unity, whose playback time moves each frame and ends a non-looping
        /// system after its duration.
        /// </summary>
        public float time { get; set; }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        [Obsolete] public Color startColor { get => m_Main.startColor.color; set => m_Main.startColor = value; }
        [Obsolete] public float startLifetime { get => m_Main.startLifetime.constantMax; set => m_Main.startLifetime = value; }
        [Obsolete] public bool enableEmission { get => m_Emission.enabled; set => m_Emission.enabled = value; }
        [Obsolete] public int maxParticles { get => m_Main.maxParticles; set => m_Main.maxParticles = value; }
        [Obsolete] public bool loop { get => m_Main.loop; set => m_Main.loop = value; }
        [Obsolete] public bool playOnAwake { get => m_Main.playOnAwake; set => m_Main.playOnAwake = value; }

        private void ForTree(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
        }

        public void Play() => Play(true);
        public void Play(bool withChildren) => ForTree(withChildren, ps => { ps.m_Playing = true; ps.m_Paused = false; });
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => ForTree(withChildren, ps => ps.m_Paused = true);
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
            => ForTree(withChildren, ps => { ps.m_Playing = false; ps.m_Paused = false; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) { ps.m_Count = 0; ps.time = 0f; } });
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) => ForTree(withChildren, ps => ps.m_Count = 0);
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            ForTree(withChildren, ps => alive |= ps.m_Playing || ps.m_Count > 0);
            return alive;
        }
        /// <summary>
        /// Only the count rises, capped at maxParticles, with a negative count taken as 0: from 990
        /// with a cap of 1000, Emit(20) gives 1000. Unlike Unity, where emitted particles then age,
        /// move and die, nothing is placed.
        /// </summary>
        public void Emit(int count) => m_Count = Math.Min(m_Main.maxParticles, m_Count + Math.Max(0, count));
        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
        public void Simulate(float t, bool withChildren, bool restart) => Simulate(t, withChildren, restart, true);
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
            => ForTree(withChildren, ps => { ps.time = restart ? t : ps.time + t; ps.m_Paused = true; });
    }

    public partial class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public float sortingFudge { get; set; }
    }
}
