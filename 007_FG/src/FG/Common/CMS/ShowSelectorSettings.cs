/*
 * Defines the show selector settings CMS group, keyed by string like the other CMS dictionaries.
 * It holds three image references for the normal and discovery backgrounds and the main menu
 * button. It also holds integer values for the expiry timer display limit, the upcoming show
 * preview time and the share-code tooltip count.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class ShowSelectorSettingsData : System.Collections.Generic.Dictionary<string, ShowSelectorSettings>
    {
    }

    [CMSGroup("settings_show_selector")]
    public class ShowSelectorSettings : CMSDataGroup
    {
        [CMSField("background_image"), CMSReference, CMSDefault]
        public DlcImagesSchema BackgroundImage { get; private set; }

        [CMSField("background_image_discovery"), CMSReference, CMSDefault]
        public DlcImagesSchema BackgroundImageDiscovery { get; private set; }

        [CMSField("main_menu_button_image"), CMSReference, CMSDefault]
        public DlcImagesSchema MenuButtonImage { get; private set; }
        
        /// <summary>
        /// These integers fall back to 30, 7 and 0 when the CMS entry leaves them out.
        /// </summary>
        [CMSField("display_show_expiry_timer_limit"), CMSDefault(30)]
        public int DisplayShowExpiryTimerLimit { get; private set; }

        [CMSField("upcoming_show_preview_time"), CMSDefault(7)]
        public int UpcomingShowPreviewTime { get; private set; }
        
        [CMSField("plobbies_sharecode_tooltip_max_count"), CMSDefault(0)]
        public int PlobbiesShareCodeTooltipMaxCount { get; private set; }
    }
}
