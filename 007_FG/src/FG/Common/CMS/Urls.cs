/*
 * Maps string keys to CMS url groups, each holding a single URL string.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class UrlData : System.Collections.Generic.Dictionary<string, UrlSchema>
    {
    }

    [CMSGroup("urls")]
    public class UrlSchema : CMSDataGroup
    {
        [CMSField("url")]
        public string Url { get; private set; }
    }
}
