// Stand-in for the engine's Time: game time advanced by EngineLoop a frame at a time; real time from a stopwatch.
using System.Diagnostics;

namespace UnityEngine
{
    public static partial class Time
    {
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        private static float s_FixedDeltaTime = 0.02f;
        private static float s_LevelLoadTime;

        public static float time { get; private set; }
        public static double timeAsDouble => time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static double unscaledTimeAsDouble => unscaledTime;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, which smooths deltaTime over recent frames, this stub returns deltaTime
        /// unchanged.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedTime { get; private set; }
        public static double fixedTimeAsDouble => fixedTime;
        public static float fixedUnscaledTime { get; private set; }
        public static float fixedUnscaledDeltaTime => s_FixedDeltaTime;
        public static float fixedDeltaTime { get => s_FixedDeltaTime; set => s_FixedDeltaTime = value > 0f ? value : 0.0001f; }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static int renderedFrameCount => frameCount;
        public static bool inFixedTimeStep { get; private set; }
        /// <summary>
        /// captureFramerate and captureDeltaTime are only stored here and BeginFrame ignores them,
        /// whereas in Unity a nonzero value makes every frame advance game time by a fixed step.
        /// </summary>
        public static int captureFramerate { get; set; }
        public static float captureDeltaTime { get; set; }
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static double realtimeSinceStartupAsDouble => s_Clock.Elapsed.TotalSeconds;
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;

        private static float s_DeltaBeforeFixed;

        internal static void BeginFrame(float frameDuration)
        {
            unscaledDeltaTime = frameDuration;
            unscaledTime += frameDuration;
            deltaTime = System.Math.Min(frameDuration, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }

        internal static void BeginFixedStep()
        {
            s_DeltaBeforeFixed = deltaTime;
            inFixedTimeStep = true;
            fixedTime += s_FixedDeltaTime;
            fixedUnscaledTime += s_FixedDeltaTime;
            deltaTime = s_FixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            inFixedTimeStep = false;
            deltaTime = s_DeltaBeforeFixed;
        }

        internal static void EndFrame() => frameCount++;

        internal static void LevelLoaded() => s_LevelLoadTime = time;
    }
}
