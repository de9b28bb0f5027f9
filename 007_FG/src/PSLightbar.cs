using UnityEngine;

/// <summary>
/// Both methods are empty on this platform.
/// </summary>
public class PSLightbar
{
    public static void SetColour(Color colour)
    {
        // Do nothing
    }

    public static void Reset()
    {
        // Do nothing
    }
}
