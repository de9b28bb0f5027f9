/*
 * Defines the terms-of-service CMS group: a version number that defaults to 0 and an array of
 * items, each a title paired with a URL string.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class TermsOfServiceData : System.Collections.Generic.Dictionary<string, TermsOfServiceSchema>
    {
    }

    [CMSGroup("terms_of_service")]
    public class TermsOfServiceSchema : CMSDataGroup
    {
        [CMSField("tos_version"), CMSDefault(0)]
        public int ToS_Version { get; private set; }

        [CMSField("items")]
        public TOSItem[] Items { get; private set; }
    }

    public class TOSItem : CMSDataCollection
    {
        [CMSField("title")]
        public string Title { get; private set; }

        [CMSField("url")]
        public string Url { get; private set; }
    }
}
