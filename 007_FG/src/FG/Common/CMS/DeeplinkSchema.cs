/*
 * Data group for the deeplink sheet, holding a Url that is empty by default and a DeeplinkType
 * that defaults to Local. Unlike most schemas here, both setters are public.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("deeplink", false)]
    public class DeeplinkSchema : CMSDataGroup
    {
        [CMSDefault("")]
        [CMSField("url")]
        public string Url { get; set; }

        [CMSField("deep_link_type")]
        [CMSDefault(DeeplinkType.Local)]
        public DeeplinkType Link { get; set; }
    }
    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
