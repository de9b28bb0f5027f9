/*
 * Dictionary of initial loadout schemas keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PlayerInitialLoadoutData : Dictionary<string, PlayerInitialLoadoutSchema>
	{
		
	}
}
