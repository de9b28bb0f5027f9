using UnityEngine;

/// <summary>
/// Use this script-able object to supply a list of 2D/3D pairs of events
/// </summary>

[CreateAssetMenu(fileName = "AudioEvent2D3DPairSO", menuName = "Fall Guys/Audio/Audio Event 2D:3D Pair")]

public class AudioEvent2D3DPairSO : ScriptableObject
{
    [SerializeField]
    [AudioEvent]
    string audioEvent2D;

    [SerializeField]
    [AudioEvent]
    string audioEvent3D;

    /// <summary>
    /// Returns the 2D event when is2D is true, otherwise the 3D one.
    /// </summary>
    public string GetAudioEvent(bool is2D)
    {
        if (is2D)
        {
            return audioEvent2D;
        }
        else
        {
            return audioEvent3D;
        }

    }
}
