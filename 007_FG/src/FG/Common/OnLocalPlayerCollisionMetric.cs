/*
 * Event carrying a collision type string for a local player metric.
 */
using Events;

namespace FG.Common
{
	public struct OnLocalPlayerCollisionMetric : IEvent
	{
		public string CollisionType;
	}
}
