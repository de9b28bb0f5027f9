/*
 * Dictionary of matchmaking gates keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class MatchmakingGatesData : Dictionary<string, MatchmakingGate>
	{
		
	}
}
