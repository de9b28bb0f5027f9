using System.Collections.Generic;

namespace FG.Common {
    public static class CreativeMode
    {
        public const string IsCreativeModeLevel = "isCreativeModeLevel";
        public const string LevelDetails = "levelDetails";
        public const string IsFavouritedByPlayer = "isFavouritedByPlayer";
        public const string PlayerIsCreator = "playerIsCreator";

        /// <summary>
        /// Keys are added with Add, so this throws if the dictionary already contains any of these keys.
        /// Level details stay null for non-creative levels, and levelDetails may be null in that
        /// case.
        /// </summary>
        public static void PopulateCreativeMode(Dictionary<string, object> dict, bool isCreativeModeLevel, AnalyticsLevelDetails levelDetails, bool isFavouritedByPlayer, bool playerIsCreator)
        {
            dict.Add(IsCreativeModeLevel, isCreativeModeLevel);
            dict.Add(LevelDetails, null);
            dict.Add(IsFavouritedByPlayer, isFavouritedByPlayer);
            dict.Add(PlayerIsCreator, playerIsCreator);
            if (isCreativeModeLevel)
            {
                dict[LevelDetails] = levelDetails.ToDictionary();
            }
        }
    }
}
