// Stand-in for the engine's Quaternion (members the game's network transform logs with): components formatted as asked.
namespace UnityEngine
{
    public partial struct Quaternion
    {
        public string ToString(string format) => $"({x.ToString(format)}, {y.ToString(format)}, {z.ToString(format)}, {w.ToString(format)})";
    }
}
