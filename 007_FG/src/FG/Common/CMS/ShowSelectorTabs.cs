/*
 * Describes show selector tabs from the CMS: each tab group holds an array of entries, and each
 * entry references exactly one Show.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class ShowSelectorTabsData : System.Collections.Generic.Dictionary<string, ShowSelectorTab>
    {
    }

    [CMSGroup("shows_selector_tab")]
    public class ShowSelectorTab : CMSDataGroup
    {
        [CMSField("tab_shows")]
        public ShowSelectorTabShow[] TabShows { get; private set; }
    }

    public class ShowSelectorTabShow : CMSDataCollection
    {
        [CMSField("show"), CMSReference]
        public Show Show { get; private set; }
    }
}
