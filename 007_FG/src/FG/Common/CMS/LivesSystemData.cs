/*
 * Dictionary of lives-system schemas keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class LivesSystemData : Dictionary<string, LivesSystemSchema>
	{
	}
}
