using UnityEngine;

/// <summary>
/// Inspector attribute for a Vector2 range: x is the lower and y the upper end, each kept between Min and Max.
/// </summary>
public class MinMaxAttribute : PropertyAttribute
{
    public float Min { get; private set; }
    public float Max { get; private set; }
    public MinMaxAttribute(float min, float max)
    {
        Min = min;
        Max = max;
    }
}
