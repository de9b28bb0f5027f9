// Stand-in for the engine's Texture assets: no pixels ship, a texture holds only its size.
namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

}
