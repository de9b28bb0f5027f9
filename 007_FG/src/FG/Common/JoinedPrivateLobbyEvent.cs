/*
 * Event struct for a private lobby join, carrying one IsHost flag.
 */
using Events;

namespace FG.Common
{
	public struct JoinedPrivateLobbyEvent : IEvent
	{
		public bool IsHost;
	}
}
