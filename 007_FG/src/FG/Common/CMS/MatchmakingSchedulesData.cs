/*
 * Dictionary of matchmaking schedules keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class MatchmakingSchedulesData : Dictionary<string, MatchmakingSchedule>
	{
	}
}
