/*
 * Event struct carrying a CollectableData.
 */
namespace LiveOps.Collections
{
	public struct CollectableDataLoaded : global::Events.IEvent
	{
		public CollectableData CollectableData;
	}
}
