namespace BrisaRa.CatapultServices
{
	using Events;

	/// <summary>
	/// Raised once the game services and their services have been created; it carries no data.
	/// </summary>
	public class InitializeCatapultServicesEvent : IEvent
	{
	}
}
