/*
 * One requirement condition: a type, a left operand string, a boolean operation and a comparison
 * value, all read from CMS fields.
 */
using FG.Common.Requirements;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class RequirementSchema : CMSDataCollection
	{
		[CMSField("type")]
		public RequirementType Type { get; private set; }

		[CMSDefault("")]
		[CMSField("left_value")]
		public string LeftValue { get; private set; }

		[CMSField("bool_op")]
		public BooleanOperation Operation { get; private set; }

		[CMSField("value")]
		public string Value { get; private set; }
	}
}
