using UnityEngine.UI;

namespace Rennelor.Tools.Utils
{
    public static class GraphicExtensions
    {
        /// <summary>
        /// Sets the graphic's colour alpha, keeping its red, green and blue.
        /// </summary>
        public static void SetAlpha(this Graphic graphic, float alpha)
        {
            var colour = graphic.color;
            colour.a = alpha;
            graphic.color = colour;
        }
    }
}
