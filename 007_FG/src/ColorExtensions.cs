using UnityEngine;

/// <summary>
///     Helper methods that extends an instance of the Color struct
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// Color is a struct, so only the returned copy carries the new alpha; the caller's value is
    /// unchanged.
    /// </summary>
    public static Color WithAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
