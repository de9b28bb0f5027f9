/*
 * Event struct carrying the hash string of a loaded level.
 */
using FG.Common.Fraggle;

namespace FG.Common.Fraggle
{
	public struct UGCLevelLoadSuccessEvent : Events.IEvent
	{
		public string levelHash;
	}	
}
