using Events;

namespace BrisaRa.Qos
{
    /// <summary>
    /// Asks the QoS manager to measure the regions now.
    /// </summary>
    public struct TriggerQosCheck : IEvent
    {
    }

    /// <summary>
    /// Asks the QoS manager to stop a running measurement.
    /// </summary>
    public struct CancelQosCheck : IEvent
    {
    }
}
