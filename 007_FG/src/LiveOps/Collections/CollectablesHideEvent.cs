namespace LiveOps.Collections
{
	/// <summary>
	/// Asks the collectable manager to disable every collectable in its zones.
	/// </summary>
	public struct CollectablesHideEvent : global::Events.IEvent
	{
	}
}
