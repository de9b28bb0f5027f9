namespace FG.Common.Character
{
	public struct OnLocalPlayerGrab : Events.IEvent
	{
		public FallGuysCharacterController Self;
		/// <summary>
		/// Self is the grabber and Target is the grabbed player.
		/// </summary>
		public FallGuysCharacterController Target;
	}	

	/// <summary>
	/// Sent when the local player lets go of the player it was grabbing.
	/// </summary>
	public struct OnLocalPlayerStopGrab : Events.IEvent
	{
	}
}
