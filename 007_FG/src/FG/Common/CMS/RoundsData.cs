/*
 * Dictionary of rounds keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class RoundsData : Dictionary<string, Round>
	{
	}
}
