/*
 * Holds Fall Feed display settings: icon sprite names, localisation keys, colours, notification
 * limits and font sizes. The inspector defaults can be replaced by CMS settings through Init.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(fileName = "FallFeedData", menuName = "Fall Guys/FallFeedData")]
    public class FallFeedDataSO : ScriptableObject
    {
        [Header("Icon Names")]
        public string playerQualifiedFirstIcon = "fall_feed_qualified_icon";
        public string playerQualifiedIcon = "fall_feed_first_qualified_icon";
        public string playerEliminatedIcon = "fall_feed_eliminated_icon";
        public string tailStolenIcon = "fall_feed_player_tail_stolen_icon";
        public string tailStolenTeamIcon = "fall_feed_player_tail_stolen_team_icon";
        public string infectedIcon = "fall_feed_infected_icon";
        public string fallballScoredIcon = "fall_feed_fallball_scored_icon";
        public string hoopScoredIcon = "fall_feed_hoop_scored_icon";

        [Header("Localised Keys")]
        public string disconnectedPattern = "fall_feed_player_disconnected";
        public string squadScorePattern = "fall_feed_squad_score";

        /// <summary>
        /// Colours are stored as hex digit strings with no leading '#'.
        /// </summary>
        [Header("HEX Colors")]
        public string teamColor = "F935A3";
        public string defaultColor = "FFFFFF";

        /// <summary>
        /// maxNotifications and notificationDuration, like the font sizes and colours, are
        /// overwritten by Init when CMS data is present.
        /// </summary>
        [Header("Container settings")]
        public float notificationDuration = 5;
        public int maxNotifications = 10;

        [Header("Font Size")]
        public float largeFontSize = 40;
        public float mediumFontSize = 30;
        public float smallFontSize = 20;

        [Header("Disconnect Events")]
        public float ignoreDisconnectEventsDuration = 2.0f;

        [Header("Squad Shows")]
        public bool hideOtherPlayerEventsInSquadShows = false;

        /// <summary>
        /// Reads only the "singleton" entry; if it is absent, every field keeps its asset value.
        /// Icon names and localisation keys are never taken from CMS.
        /// </summary>
        public void Init(SettingsFallFeedData settings)
        {
            if (settings.TryGetValue("singleton", out SettingsFallFeed fallFeedData))
            {
                notificationDuration = fallFeedData.NotificationDuration;
                maxNotifications = fallFeedData.MaxNotifications;
                largeFontSize = fallFeedData.LargeFontSize;
                mediumFontSize = fallFeedData.MediumFontSize;
                smallFontSize = fallFeedData.SmallFontSize;

                teamColor = fallFeedData.TeamColor;
                defaultColor = fallFeedData.DefaultColor;

                ignoreDisconnectEventsDuration = fallFeedData.IgnoreDisconnectEventsDuration;
                hideOtherPlayerEventsInSquadShows = fallFeedData.HideOtherPlayerEventsInSquadShows;
            }
        }
    }
}
