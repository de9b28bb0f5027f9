using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;

/// <summary>
/// This FGBehaviour adds a unique ID to the Prefab - useful for locating prefabs within the scene for static RPCs
/// </summary>
public class UniqueSceneIdFGBehaviour : FGBehaviour, IUniqueSceneIdComponent
{
    /// <summary>
    /// Serialized id that can be read but not edited in the inspector; it is assigned through
    /// UniqueId.
    /// </summary>
    [ReadOnly]
    public uint uniqueId;

    public uint UniqueId { get => uniqueId; set => uniqueId = value; }
}
