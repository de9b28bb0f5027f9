/*
 * Defines a list entry that holds an id string and a value string, both empty by default.
 * EnvironmentLiveEventCMSPhase stores its metadata as an array of these.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    public class CMSStringPairs : CMSDataCollection
    {
        [CMSDefault("")]
        [CMSField("id")]
        public string Id { get; private set; }

        [CMSField("value")]
        [CMSDefault("")]
        public string Value { get; private set; }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
