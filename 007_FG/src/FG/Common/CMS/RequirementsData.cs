/*
 * Dictionary of requirement records keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class RequirementsData : Dictionary<string, RequirementRecord>
	{
	}
}
