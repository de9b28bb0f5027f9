// Stand-in for the engine's Rect (continued): the copy constructor.
namespace UnityEngine
{
    public partial struct Rect
    {
        public Rect(Rect source) : this(source.x, source.y, source.width, source.height) { }
    }
}
