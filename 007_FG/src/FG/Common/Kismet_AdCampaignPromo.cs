/*
 * Paired event structs, each carrying a CollisionMetric, for registering and unregistering it.
 */
using FG.Common.CMS;

namespace FG.Common
{
    public struct CollisionMetricRegister : Events.IEvent
    {
        public CollisionMetric CollisionMetric;
    }

    public struct CollisionMetricUnregister : Events.IEvent
    {
        public CollisionMetric CollisionMetric;
    }
}
