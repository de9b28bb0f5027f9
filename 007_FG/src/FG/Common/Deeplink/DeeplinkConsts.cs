/*
 * Constant strings for deeplinks: two schemes, path segment names for the main menu, lobby, store,
 * customiser, season pass, season pages, challenges and level editor, and keys for error titles
 * and messages. Every member is const, so other code reads the values directly and nothing can
 * change them at runtime.
 */
using UnityEngine;

namespace FG.Common.Deeplink
{
    public static class DeeplinkConsts
    {
        /// <summary>
        /// C# copies const string values into the code that reads them at compile time, so changing
        /// a scheme here needs those callers rebuilt.
        /// </summary>
        public const string SchemeLocal = "fg";
        public const string SchemeUrl = "https";

        public const string SegmentMainMenu = "mainmenu";
        
        public const string SegmentLobby = "lobby";
        
        public const string SegmentStore = "store";
        public const string SegmentSymphonyShop = "symphonystore";
        public const string SegmentCustomiser = "customiser";

        public const string SegmentSeasonPass = "seasonpass";
        public const string SegmentSeasonPassUpsell = "upsell";
        
        public const string SeasonSettings = "settings";
        public const string SeasonLiveEvents = "liveevents";
        public const string SeasonShows = "shows";
        public const string Challenges = "challenges";
        
        public const string LevelEditor = "leveleditor";
        
        /// <summary>
        /// All three error title constants hold the same "deeplink_error_title" key, so the three
        /// errors share one title and differ only in their message keys.
        /// </summary>
        public const string ErrorNoShowTitle = "deeplink_error_title";
        public const string ErrorNoShowMessage = "deeplink_no_show_message";
        public const string ErrorNoLiveEventsTitle = "deeplink_error_title";
        public const string ErrorNoLiveEventsMessage = "deeplink_no_liveevent_message";

        public const string ErrorNoBundleTitle = "deeplink_error_title";
        public const string ErrorNoBundleMessage = "deeplink_no_store_message";
    }
}
