/*
 * Dictionary of matchmaking buckets keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class MatchmakingBucketsData : Dictionary<string, MatchmakingBucket>
	{
	}
}
