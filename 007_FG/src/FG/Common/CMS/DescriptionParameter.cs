/*
 * Describes one parameter as a type selector plus both a numeric value and a localised value.
 * Unlike the other schemas here, it derives from CMSDataCollection and carries no CMSGroup
 * attribute.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class DescriptionParameter : CMSDataCollection
    {
        public enum ParameterType
        {
            Localised,
            Numeric
        }

        [CMSField("type")] public ParameterType DescriptionParameterType { get; private set; }

        [CMSField("numeric_value"), CMSDefault(0)]
        public int NumericValue { get; private set; }

        [CMSField("localised_value"), CMSReference, CMSDefault(null)]
        public LocalisedString LocalisedString { get; private set; }
    }
}
