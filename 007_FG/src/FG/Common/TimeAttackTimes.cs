/*
 * Pairs a remote ID with an optional time, and lists the kinds of update.
 */
namespace FG.Common
{
	public struct TimeAttackTimes
	{
		public uint remoteId;
		public float? time;
	}
	
	public enum TimeAttackUpdateType
	{
		Restart,
		Split,
		Bubble
	}
}
