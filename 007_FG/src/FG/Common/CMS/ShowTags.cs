/*
 * Defines CMS show tags, each pairing a localised tag name with an icon image, both held as CMS
 * references with defaults.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class ShowTagData : System.Collections.Generic.Dictionary<string, ShowTag>
    {
    }

    [CMSGroup("show_tags")]
    public class ShowTag : CMSDataGroup
    {
        [CMSField("tag_name"), CMSReference, CMSDefault]
        public LocalisedString TagName { get; private set; }

        [CMSField("tag_icon"), CMSReference, CMSDefault]
        public DlcImagesSchema TagIcon { get; private set; }
    }
}
