namespace LiveOps.TimeAttack
{
	/// <summary>
	/// Asks the time attack item manager to deactivate its item zones.
	/// </summary>
	public struct TimeAttackItemsHideEvent : global::Events.IEvent
	{
	}
}
