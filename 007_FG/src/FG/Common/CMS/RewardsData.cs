/*
 * Dictionary of rewards keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class RewardsData : Dictionary<string, Reward>
	{
		
	}
}
