using UnityEngine;

/// <summary>
/// Where to snap the object during placement
/// </summary>
public enum LevelEditorSnapType : int
{
    /// <summary>
    /// The values are explicit, so they stay stable if stored.
    /// </summary>
    World = 0,
    Selected = 1,
    Highlighted = 2,
    Above = 3
}
