<<<<<<< HEAD
namespace BrisaRa.CatapultServices
{
	using Events;

	/// <summary>
	/// Raised once the game services and their services have been created; it carries no data.
	/// </summary>
	public class InitializeCatapultServicesEvent : IEvent
	{
	}
=======
using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Broadcast by CatapultServices once every service, the stores included, has been created.
    /// </summary>
    public struct InitializeCatapultServicesEvent : IEvent
    {
    }
>>>>>>> shop
}
