// Stand-in for the engine's Texture asset: no pixels ship.
namespace UnityEngine
{
    public partial class Texture : Object
    {
    }
}
