/*
 * Event struct carrying the MotorFunctionMantle.MantleTargetFailed reason for a failed local
 * mantle.
 */
namespace FG.Common.Character
{
	public struct OnLocalPlayerMantleFailedEvent : Events.IEvent
	{
		public MotorFunctionMantle.MantleTargetFailed Reason;
	}
}
