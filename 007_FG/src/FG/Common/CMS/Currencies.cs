/*
 * CMS item group "currencies"; GroupId returns the same name as its CMSGroup attribute.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("currencies", false)]
    public class Currencies : CMSItemDefinition
    {
        public override string GroupId => "currencies";
    }
}
