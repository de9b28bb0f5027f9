/*
 * Decides whether matchmaking is open at a given time and finds the next upcoming window. The
 * ranges only limit matchmaking when IsScheduleRestricted is set.
 */
using System;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("matchmaking_schedules", false)]
	public class MatchmakingSchedule : CMSDataGroup
	{
		/// <summary>
		/// The itemId of this record in the database
		/// </summary>
		public const string ItemId = "singleton";

		[CMSField("is_schedule_restricted")]
		public bool IsScheduleRestricted { get; private set; }
		
		[CMSField("schedule")]
		public MatchmakingScheduleRange[] Schedules { get; private set; }

		public bool CanMatchmake(DateTime currentTime)
		{
			if (!IsScheduleRestricted)
			{
				return true;
			}

			for (int i = 0, len = Schedules.Length; i < len; i++)
			{
				MatchmakingScheduleRange sched = Schedules[i];
				// Both bounds are inclusive, so for a range of 10:00 to 12:00 a time of exactly
				// 12:00 still returns true.
				if (currentTime >= sched.StartsAt && currentTime <= sched.EndsAt)
				{
					return true;
				}
			}

			return false;
		}

		public MatchmakingScheduleRange TryGetNextRange(DateTime currentServerTime)
		{
			if (Schedules.Length < 1)
			{
				return null;
			}

			// Scans in stored order, so the result is the soonest upcoming range only if Schedules
			// is sorted by StartsAt.
			for (int i = 0, len = Schedules.Length; i < len; i++)
			{
				MatchmakingScheduleRange sched = Schedules[i];
				if (sched.StartsAt > currentServerTime)
				{
					return sched;
				}
			}

			return null;
		}
	}
}
