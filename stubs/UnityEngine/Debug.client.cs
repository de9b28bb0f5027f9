// Stand-in: the engine's default logger behind Debug.
namespace UnityEngine
{
    public static partial class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
    }
}
