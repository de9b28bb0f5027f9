namespace BrisaRa.CatapultServices
{
	using Events;

	/// <summary>
	/// Raised when the player's targeting settings have been refreshed from the services; it
	/// carries no data.
	/// </summary>
	public class OnTargetsUpdatedEvent : IEvent
	{
	}
}
