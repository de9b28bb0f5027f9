/*
 * Template parameter that is either numeric, using NumericValue (default 0), or localised, using a
 * referenced LocalisedString (default null), chosen by its type.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	public class TemplateParameter : CMSDataCollection
	{
		public enum ParameterType
		{
			Localised,
			Numeric
		}


		[CMSField("type")]
		public ParameterType DescriptionParameterType { get; private set; }

		[CMSDefault(0)]
		[CMSField("value")]
		public int NumericValue { get; private set; }


		[CMSReference]
		[CMSField("localised_string")]
		[CMSDefault(null)]
		public LocalisedString LocalisedString { get; private set; }
	}
}
