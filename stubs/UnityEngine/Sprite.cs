// Stand-in for the engine's Sprite asset: no art ships, so a sprite holds only its name.
namespace UnityEngine
{
    public partial class Sprite : Object
    {
    }
}
