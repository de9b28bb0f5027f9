/*
 * Dictionary of player level schemas keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PlayerLevelsData : Dictionary<string, PlayerLevelsSchema>
	{
	}
}
