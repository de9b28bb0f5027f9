// Stand-in for the engine's Sprite (continued): a sprite made from a texture holds its texture, its rectangle in
// it and its pivot (in pixels from the rectangle's corner, as the engine gives it).
namespace UnityEngine
{
    public partial class Sprite
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>pivot is given as a fraction of the rectangle (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }
}
