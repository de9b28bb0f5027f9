/*
 * Declares the settings_discovery group with retry, jitter and refresh timings and a show cap. The
 * defaults are minutes_retry_refresh 15, max_jitter_seconds 30, min_seconds_between_refresh 30 and
 * max_discovery_shows_shown 6.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("settings_discovery", true)]
    public class SettingsDiscoverySchema : CMSDataGroup
    {
        [CMSField("minutes_retry_refresh")]
        [CMSDefault(15)]
        public int MinutesRetryRefresh { get; private set; }

        [CMSField("max_jitter_seconds")]
        [CMSDefault(30)]
        public float MaxJitterSeconds { get; private set; }

        [CMSField("min_seconds_between_refresh")]
        [CMSDefault(30)]
        public float MinSecondsBetweenRefresh { get; private set; }

        [CMSField("max_discovery_shows_shown")]
        [CMSDefault(6)]
        public int MaxDiscoveryShowsShown { get; private set; }
    }
}
