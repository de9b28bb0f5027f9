// Stand-in for the engine's DynamicGI: there is no global illumination to refresh, so it does nothing.
namespace UnityEngine
{
    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }
}
