/*
 * One start/end time window that can render both ends as culture-formatted strings, cached after
 * the first call.
 */
using System;
using System.Globalization;
using Rennelor.Tools.ParsingUtils;
using Newtonsoft.Json;

namespace FG.Common.CMS
{
	public class MatchmakingScheduleRange : CMSDataCollection
	{
		[CMSField("starts_at")]
		public DateTime StartsAt { get; private set; }

		[CMSField("ends_at")]
		public DateTime EndsAt { get; private set; }

		private string[] _times = null;

		public string[] GetFormattedTimes()
		{
			// Formatted once, using the culture that is current at the first call. Later culture
			// changes do not refresh the cached array, and every caller shares the same array
			// instance.
			if (_times == null)
			{
				CultureInfo cultureInfo = CultureInfo.CurrentCulture;
				string format = cultureInfo.DateTimeFormat.ShortDatePattern + " " + cultureInfo.DateTimeFormat.ShortTimePattern;

				_times = new string[]
				{
					StartsAt.ToString(format, cultureInfo),
					EndsAt.ToString(format, cultureInfo)
				};
			}

			return _times;
		}
	}
}
