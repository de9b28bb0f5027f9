using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Scene-view drawing helpers for OnDrawGizmos. Text labels are an editor feature, so outside the
    /// editor DrawText draws nothing.
    /// </summary>
    public static class GizmosUtils
    {
        public static void DrawText(GUISkin skin, string text, Vector3 position, Color color, int fontSize = 0, float yOffset = 0f)
        {
        }

        /// <summary>
        /// A line from start to end with two head strokes of length headSize at end, in color; the
        /// previous gizmo colour is restored afterwards.
        /// </summary>
        public static void DrawArrow(Vector3 start, Vector3 end, float headSize, Color color)
        {
            Color previous = Gizmos.color;
            Gizmos.color = color;
            Gizmos.DrawLine(start, end);
            Vector3 direction = end - start;
            if (direction.sqrMagnitude > 0f)
            {
                Quaternion look = Quaternion.LookRotation(direction);
                Gizmos.DrawLine(end, end + look * Quaternion.Euler(0f, 160f, 0f) * Vector3.forward * headSize);
                Gizmos.DrawLine(end, end + look * Quaternion.Euler(0f, -160f, 0f) * Vector3.forward * headSize);
            }
            Gizmos.color = previous;
        }
    }
}
