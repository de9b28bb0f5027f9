using UnityEngine;

/// <summary>
/// This script is required on any spawnable object that will launch form a cannon
/// This will contain overrides for all the default audio that a character makes when they are launched from a Cannon
/// </summary>

public class CannonSpawnableAudio : MonoBehaviour
{
    [AudioEvent]
    public string AudioOnCannonFireOverride;
    /// <summary>
    /// -1 as default; a caller can treat it as no override.
    /// </summary>
    public float AudioOnCannonFireMaxDistanceOverride = -1;
}
