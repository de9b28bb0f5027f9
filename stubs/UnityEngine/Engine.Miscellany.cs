// Stand-in for engine members the game calls: immediate mesh drawing (nothing is rendered), the legacy particle
// start size (the main module's), a body's solver iterations, a scene's unsaved-changes flag (a player never has
// any), the application's sandbox (a plain process is not sandboxed) and the distance between grid points.
namespace UnityEngine
{
    public enum ApplicationSandboxType { Unknown = 0, NotSandboxed = 1, Sandboxed = 2, SandboxBroken = 3 }

    public static partial class Application
    {
        public static ApplicationSandboxType sandboxType => ApplicationSandboxType.NotSandboxed;
    }

    public static partial class Graphics
    {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }

    public partial class ParticleSystem
    {
        public float startSize
        {
            get => main.startSizeMultiplier;
            set { var m = main; m.startSize = value; }
        }
    }

    public partial class Rigidbody
    {
        public int solverIterations { get; set; } = Physics.defaultSolverIterations;
    }

    public partial struct Vector2Int
    {
        public static float Distance(Vector2Int a, Vector2Int b)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public bool isDirty => false;
    }
}

namespace UnityEngine.EventSystems
{
    public partial class StandaloneInputModule
    {
        public bool forceModuleActive { get; set; }
    }
}
