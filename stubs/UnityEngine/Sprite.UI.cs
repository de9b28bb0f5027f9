// Stand-in for the engine's Sprite, the members the UI bindings read: no sprite atlas is built, so none is packed.
namespace UnityEngine
{
    public partial class Sprite
    {
        public bool packed { get; internal set; }
    }
}
