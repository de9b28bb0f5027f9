/*
 * Defines a list entry of private-lobby limits: two minimum player counts that default to 1, and a
 * maximum number of recent levels requested that defaults to 0. FraggleSettingsSchema holds one of
 * these under private_lobbies_settings.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    public class FragglePrivateLobbiesSettings : CMSDataCollection
    {
        [CMSField("min_players_overridden")]
        [CMSDefault(1)]
        public int MinPlayersOverridden { get; private set; }

        [CMSField("min_players_preview_overridden")]
        [CMSDefault(1)]
        public int MinPlayersPreviewOverridden { get; private set; }

        [CMSField("max_recent_levels_requested")]
        [CMSDefault(0)]
        public int MaxRecentLevelsRequested { get; private set; }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
