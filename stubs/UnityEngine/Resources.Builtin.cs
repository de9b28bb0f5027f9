// Stand-in for the engine's built-in resources: none ship, so a lookup finds nothing.
namespace UnityEngine
{
    public static partial class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object => null;
    }
}
