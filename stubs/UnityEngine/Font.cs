// Stand-in for the engine's font asset: nothing is rendered with it.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
