// Stand-in for the engine's immediate-mode drawing calls: there is no renderer, so the calls draw nothing.
namespace UnityEngine
{
    /// <summary>
    /// Matrix calls keep no matrix stack here, unlike Unity, where PushMatrix and PopMatrix save
    /// and restore the current matrices.
    /// </summary>
    public static class GL
    {
        public const int TRIANGLES = 4;
        public const int LINES = 1;
        public const int LINE_STRIP = 2;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void LoadIdentity() { }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1.0f) { }
    }
}
