<<<<<<< HEAD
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
=======
using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Raised when the player's targeting settings have been fetched again.
    /// </summary>
    public struct OnTargetsUpdatedEvent : IEvent
    {
    }
>>>>>>> menus
}
