using Events;

namespace BrisaRa
{
	public partial class GlobalGameStateClient
	{
		/// <summary>
		/// Raised when the connection to the game server drops without the client asking for it.
		/// </summary>
		public struct UnexpectedDisconnectEvent : IEvent { }
	}
}
