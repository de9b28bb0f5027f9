/*
 * Stores at most one string value per tag type and renders the tags as key=value pairs joined by
 * '&'. The enum member names are used as keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FG.Common.Logging
{
	public class LogTags
	{
		public enum TagType
		{
			LogType,
			Round,
			ServerId,
			SessionId,
			Date,
			Platform,
			Environment,
			UploadReason,
			Intent,
			ErrorCrash,
			OS
		};

		private Dictionary<TagType, string> _logTags = new Dictionary<TagType, string>();

		public bool IsEmpty()
		{
			return _logTags.Count == 0;
		}

		public void AddFormattedDateTag()
		{
			AddTag(TagType.Date, string.Format("{0:yyyy-MM-dd_THH-mm-ss}", DateTime.UtcNow));
		}

		public void AddTag(TagType tagKey, string tagValue)
		{
			// Assigning through the indexer replaces any existing value for the key.
			_logTags[tagKey] = tagValue;
		}

		public void ClearTag(TagType tagKeyToClear)
		{
			if (_logTags.ContainsKey(tagKeyToClear))
			{
				_logTags.Remove(tagKeyToClear);
			}
		}

		public string GetTagsAsQueryEncodedString()
		{
			StringBuilder queryBuider = new StringBuilder();

			// Values are appended unescaped, in the dictionary's enumeration order rather than the
			// enum order. For example, LogType "x" and Round "3" give "LogType=x&Round=3".
			KeyValuePair<TagType, string>[] logTagsArray = _logTags.ToArray();
			for (int i = 0; i < logTagsArray.Length; i++)
			{
				string tagKey = logTagsArray[i].Key.ToString();
				string tagValue = logTagsArray[i].Value;
				queryBuider.Append(tagKey);
				queryBuider.Append('=');
				queryBuider.Append(tagValue);

				// The separator is skipped after the last pair, so the string never ends with '&'.
				if (i < _logTags.Count - 1)
				{
					queryBuider.Append('&');
				}
			}

			return queryBuider.ToString();
		}
	}
}
