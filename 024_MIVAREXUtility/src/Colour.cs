using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Colours for drawing per-team gizmos; team ids past the palette wrap around.
    /// </summary>
    public static class Colour
    {
        private static readonly Color[] TeamColours =
        {
            new Color(1f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 1f), new Color(0.2f, 0.9f, 0.3f), new Color(1f, 0.9f, 0.2f),
            new Color(0.9f, 0.3f, 0.9f), new Color(0.2f, 0.9f, 0.9f), new Color(1f, 0.55f, 0.1f), new Color(0.55f, 0.3f, 0.9f),
        };

        public static Color TeamGizmoColors(int teamId, float alpha)
        {
            Color colour = TeamColours[Mathf.Abs(teamId) % TeamColours.Length];
            colour.a = alpha;
            return colour;
        }
    }
}
