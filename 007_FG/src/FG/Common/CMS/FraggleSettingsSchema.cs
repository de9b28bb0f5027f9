/*
 * Data group for fraggle_settings holding one nested FragglePrivateLobbiesSettings entry. That
 * property has no CMSDefault, unlike the fields inside the entry.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("fraggle_settings", false)]
    public class FraggleSettingsSchema : CMSDataGroup
    {
        [CMSField("private_lobbies_settings")]
        public FragglePrivateLobbiesSettings PrivateLobbiesSettings { get; private set; }
    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
