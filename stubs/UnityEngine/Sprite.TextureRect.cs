// Stand-in for the engine's sprite texture area: sprites are never packed into an atlas here, so the
// area a sprite takes in its texture is its own rect.
namespace UnityEngine
{
    public partial class Sprite
    {
        public Rect textureRect => rect;
    }
}
