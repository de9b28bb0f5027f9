/*
 * Declares the debug menu's event types; each is an empty struct implementing IEvent, so raising
 * one carries no data and handlers act on the type alone. FeatureGates names the features that can
 * be gated, and the nested static classes Season, Store and PlayerLevel, which share names with
 * three of those gates, group the events for those features.
 */
using Events;

namespace FGDebug
{
    public partial class GlobalDebug
    {
        #region Events

        /// <summary>
        /// Kept in alphabetical order; as empty structs they cost nothing to create and have no
        /// payload to fill.
        /// </summary>
        public struct DebugAddPlobbiesFakePlayers : IEvent { }
        public struct DebugAwardWildcardsToAutomatedClients : IEvent { }
        public struct DebugAwardWildcardsToRegularClients : IEvent { }
        public struct DebugDestroyAllCrownMazeDoors : IEvent { }
        public struct DebugDestroyAllRealDoors : IEvent { }
        public struct DebugEndEpisode : IEvent { }
        public struct DebugEndRound : IEvent { }
        public struct DebugFakeCatapultContentUpdate : IEvent { }
        public struct DebugFakeCatapultSessionClosed : IEvent { }
        public struct DebugForceClearArrays : IEvent { }
        public struct DebugForceCloseCatapultConnectionSilently : IEvent { }
        public struct DebugForceSingleCatapultDisconnect : IEvent { }
        public struct DebugForceTargetsUpdatedEvent : IEvent { }
        public struct DebugIsUGCRoundEvent : IEvent { }
        public struct DebugKillNetworkConnectionEvent : IEvent { }
        public struct DebugLogPS5Auth : IEvent { }
        public struct DebugLoadOfflinePlayground : IEvent { }
        public struct DebugMakePlayerFast : IEvent { }
        public struct DebugMakePlayerSlow : IEvent { }
        public struct DebugRecordPerformanceData : IEvent { }
        public struct DebugRemovePlobbiesFakePlayers : IEvent { }
        public struct DebugReplayTutorial : IEvent { }
        public struct DebugResetPlayerTutorial : IEvent { }
        public struct DebugShowRegionSelectionPopupEvent : IEvent { }
        public struct DebugShowRewardSequence : IEvent { }
        public struct DebugShowStarlinkRoute : IEvent { }
        public struct DebugShowVictoryScreen : IEvent { }
        public struct DebugStartRecordPerformanceData : IEvent { }
        public struct DebugStopRecordPerformanceData : IEvent { }
        public struct DebugToggleBackground : IEvent { }
        public struct DebugToggleCharacterDebugUI : IEvent { }
        public struct DebugToggleCharacterSlideDebugUI : IEvent { }
        public struct DebugToggleConnectionQualityShowLogs : IEvent { }
        public struct DebugToggleEliminationZone : IEvent { }
        public struct DebugToggleEnvironmentalParticles : IEvent { }
        public struct DebugToggleFPSCounter : IEvent { }
        public struct DebugToggleGeneratedMeshes : IEvent { }
        public struct DebugToggleMinimalisticFPSCounter : IEvent { }
        public struct DebugTogglePhysics : IEvent { }
        public struct DebugToggleRemotePlayers : IEvent { }
        public struct DebugUnlockAllCustomiserItems : IEvent { }
        /// <summary>
        /// These, and the Login and Test events below, drop the Debug prefix but are the same kind
        /// of empty marker event.
        /// </summary>
        public struct InstantlyQualifyCurrentPlayer : IEvent { }
        public struct InstantlyQualifySomeAutomatedClients : IEvent { }
        public struct InstantlyQualifySomeRegularClients : IEvent { }
        public struct LoginWithAmazonEvent : IEvent { }
        public struct TestSanitiserBatchingLimits : IEvent { }
        public struct TestSanitiserBatchingMultiline : IEvent { }
        public struct TestSanitiserForceError : IEvent { }

        #endregion

        /// <summary>
        /// The features the debug menu can gate on and off, by name.
        /// </summary>
        public enum FeatureGates
        {
            /// <summary>
            /// Values follow declaration order starting at 0, so inserting or reordering members
            /// changes the number behind every later name wherever that number is stored or
            /// compared.
            /// </summary>
            AFKUtil,
            Challenges,
            CrownShards,
            CustomiserFavourites,
            LiveEvents,
            PlayerLevel,
            Season,
            SeasonPass,
            ShowSelector,
            Store,
            SymStore,
            SymphonyRewardsEnabled
        }

        public static partial class Season
        {
            /// <summary>
            /// Nested by feature, so its full name is
            /// GlobalDebug.Season.DebugSeasonRestoreStateEvent, which is separate from the
            /// FeatureGates.Season value.
            /// </summary>
            public struct DebugSeasonRestoreStateEvent : IEvent { }
        }

        public static partial class Store
        {
            /// <summary>
            /// Store-specific debug events, reached as GlobalDebug.Store.DebugRestoreStoreEvent and
            /// GlobalDebug.Store.DebugSetStoreRandomSlots.
            /// </summary>
            public struct DebugRestoreStoreEvent : IEvent { }
            public struct DebugSetStoreRandomSlots : IEvent { }
        }

        public static partial class PlayerLevel
        {
            /// <summary>
            /// Reached as GlobalDebug.PlayerLevel.DebugDisablePlayerLevelOverrideEvent, grouped
            /// under its feature name.
            /// </summary>
            public struct DebugDisablePlayerLevelOverrideEvent : IEvent { }
        }
    }
}
