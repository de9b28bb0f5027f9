/*
 * Declares settings_fall_feed entries: notification duration and count limit, three font sizes,
 * two colours and two tuning values. Only the last two declare defaults: 2.0 for
 * IgnoreDisconnectEventsDuration and false for HideOtherPlayerEventsInSquadShows.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class SettingsFallFeedData : Dictionary<string, SettingsFallFeed>{}
    
    [CMSGroup("settings_fall_feed")]
    public class SettingsFallFeed : CMSDataGroup
    {
        [CMSField("notification_duration")]
        public float NotificationDuration { get; private set; }
        [CMSField("max_notifications")]
        public int MaxNotifications { get; private set; }
        [CMSField("large_font_size")]
        public float LargeFontSize { get; private set; }
        [CMSField("medium_font_size")]
        public float MediumFontSize { get; private set; }
        [CMSField("small_font_size")]
        public float SmallFontSize { get; private set; }
        /// <summary>
        /// Both colours are raw strings, and nothing in this class parses them into colour values.
        /// </summary>
        [CMSField("team_color")]
        public string TeamColor { get; private set; }
        [CMSField("default_color")]
        public string DefaultColor { get; private set; }
        [CMSDefault(2.0f)]
        [CMSField("ignore_disconnect_events_duration")]
        public float IgnoreDisconnectEventsDuration { get; private set; }
        
        [CMSDefault(false)]
        [CMSField("hide_other_player_events_in_squad_shows")]
        public bool HideOtherPlayerEventsInSquadShows { get; private set; }
    }
}
