using Events;

namespace BrisaRa.Qos
{
    /// <summary>Broadcast by QosManager whenever a check ends, whether it succeeded, failed or was cancelled.</summary>
    public struct QosCheckFinished : IEvent
    {
    }
}
