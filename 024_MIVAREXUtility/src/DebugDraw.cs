using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Debug shapes drawn as lines through the engine's Debug.DrawLine.
    /// </summary>
    public static class DebugDraw
    {
        public static void Cube(Vector3 centre, float size, Color colour, float duration, bool depthTest)
        {
            float h = size * 0.5f;
            var corners = new Vector3[8];
            for (int i = 0; i < 8; ++i)
            {
                corners[i] = centre + new Vector3((i & 1) == 0 ? -h : h, (i & 2) == 0 ? -h : h, (i & 4) == 0 ? -h : h);
            }

            // Each edge joins two corners that differ in one axis bit.
            for (int i = 0; i < 8; ++i)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    if ((i & bit) == 0)
                    {
                        Debug.DrawLine(corners[i], corners[i | bit], colour, duration, depthTest);
                    }
                }
            }
        }

        /// <summary>
        /// A circle in the horizontal plane around the centre, drawn as line segments.
        /// </summary>
        public static void CircleXZ(Vector3 centre, float radius, Color colour, int segments = 16)
        {
            float step = Mathf.PI * 2f / segments;
            Vector3 previous = centre + new Vector3(radius, 0f, 0f);
            for (int i = 1; i <= segments; ++i)
            {
                Vector3 next = centre + new Vector3(Mathf.Cos(step * i) * radius, 0f, Mathf.Sin(step * i) * radius);
                Debug.DrawLine(previous, next, colour);
                previous = next;
            }
        }
    }
}
