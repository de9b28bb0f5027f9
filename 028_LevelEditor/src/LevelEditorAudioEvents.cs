using Events;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Broadcast each time resources bar need to be updated
/// </summary>
public struct BudgetResourcesBarChanged : IEvent
{
    /// <summary>
    /// Expected to be in the range 0 to 1, for example 0.25 when a quarter of the budget is used.
    /// </summary>
    public float ResourcesNormalized;

    public BudgetResourcesBarChanged(float resourcesNormalized)
    {
        ResourcesNormalized = resourcesNormalized;
    }
}

/// <summary>
/// Broadcast when the current transmitter focusing state needs to be stopped
/// Confirmed = true when transmitter placement is confirmed, otherwise false
/// </summary>
public struct StopTransmitterAudioEvent : IEvent
{
    /// <summary>
    /// False means the placement was cancelled rather than confirmed.
    /// </summary>
    public bool Confirmed;

    public StopTransmitterAudioEvent(bool confirmed)
    {
        this.Confirmed = confirmed;
    }
}

/// <summary>
/// Broadcast each time the current object moving in reference to the current nearest bounding box changes position
/// Passed in the normalized Y axis value as a param value for the audio event
/// </summary>
public struct MoveDynamicItemPlacementAudioEvent : IEvent
{
    /// <summary>
    /// Normalised Y position, passed straight through as the audio parameter value.
    /// </summary>
    public float ParamValue;

    public MoveDynamicItemPlacementAudioEvent(float paramValue)
    {
        this.ParamValue = paramValue;
    }
}

/// <summary>
/// Broadcast when the transmitted needs to stop high pitched audio focus
/// Confirmed = true when the item is confirmed, otherwise false, can be used to play unconfirmed focused audio only
/// </summary>
public struct StopDynamicItemPlacementAudioEvent : IEvent
{
    /// <summary>
    /// False lets listeners play only the unconfirmed focus audio.
    /// </summary>
    public bool Confirmed;

    public StopDynamicItemPlacementAudioEvent(bool confirmed)
    {
        this.Confirmed = confirmed;
    }
}

/// <summary>
/// Broadcast when a dragged object snaps onto another
/// </summary>
public struct AttachAudioEvent : IEvent
{
}

/// <summary>
/// Broadcast when a dragged object comes off what it was snapped to
/// </summary>
public struct DetachAudioEvent : IEvent
{
}

/// <summary>
/// Broadcast when a transmitter connection starts being drawn
/// </summary>
public struct StartTransmitterAudioEvent : IEvent
{
}

/// <summary>
/// Broadcast when a dynamic item starts being placed
/// </summary>
public struct StartDynamicItemPlacementAudioEvent : IEvent
{
}

/// <summary>
/// Broadcast when placed objects change, so the music layers they drive are recomputed
/// </summary>
public struct BerlinistParamChangedAudioEvent : IEvent
{
}
