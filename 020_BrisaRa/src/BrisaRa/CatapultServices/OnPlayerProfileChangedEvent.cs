namespace BrisaRa.CatapultServices
{
	using Events;

	/// <summary>
	/// Raised when the player's profile from the services has changed; it carries no data.
	/// </summary>
	public struct OnPlayerProfileChangedEvent : IEvent
	{
	}
}
