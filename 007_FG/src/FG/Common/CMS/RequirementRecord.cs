/*
 * Requirement record wrapping a single requirement schema read from the requirement field.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("requirements", false)]
	public class RequirementRecord : CMSDataGroup
	{
		[CMSField("requirement")]
		public FG.Common.CMS.RequirementSchema Data { get; private set; }
	}
}
