/*
 * Event payload that turns periodic QoS checks on or off.
 */
using Events;

namespace BrisaRa.Qos
{
    public struct TogglePeriodicQosChecks : IEvent
    {
        public bool Enabled;

        public TogglePeriodicQosChecks(bool enabled)
        {
            Enabled = enabled;
        }
    }
}
