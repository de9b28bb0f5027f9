using UnityEngine;

/// <summary>
/// Use this SO to hold audio events to be used by the Kraken Head
/// </summary>

public class KrakenHeadAudioSO : ScriptableObject
{
    [AudioEvent]
    public string Surveying;

    [AudioEvent]
    public string Bounce;

    [AudioEvent]
    public string Appearing;
}
