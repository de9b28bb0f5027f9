namespace LiveOps.Collections
{
	public struct CollectableDataLoaded : Events.IEvent
	{
		public CollectableData CollectableData;
	}
}
