/*
 * Dictionary of prime levels keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PrimeLevelsData : Dictionary<string, PrimeLevels>
	{
	}
}
