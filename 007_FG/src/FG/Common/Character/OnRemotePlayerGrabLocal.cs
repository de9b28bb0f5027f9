/*
 * Event struct carrying the remote controller that grabbed the local player.
 */
namespace FG.Common.Character
{
	public struct OnRemotePlayerGrabLocal : Events.IEvent
	{
		public FallGuysCharacterController RemotePlayer;
	}	
}
