/*
 * Event payloads and small data records. Most structs implement IEvent so they can be sent through
 * the event system, and each carries only the few fields a listener reads. They are grouped by
 * area: execution core, scheduling, banners, seasons, private lobby and time attack. Several types
 * are plain data without IEvent, such as PlayerReportListData, SuccessfulMatchmakingResult,
 * ShowsPositionData and InGameMenuSettingsData. The file also holds enums for menu views, settings
 * screens and matchmaking failures, and the IBannerBase contract.
 */
using Events;
using FallGuys.Scheduling.Resolution;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// The callback receives a PlayerReportListData, and that struct stores a callback of this type
    /// in ReportCallback, so a record carries its own handler.
    /// </summary>
    public delegate void OnReportUserCallback(PlayerReportListData data);

    public struct PlayerReportListData
    {
        public string PlayerKey;
        public string PlayerAccountId;
        public string PlatformId;
        public OnReportUserCallback ReportCallback;
    }
    /// <summary>
    /// Enum members are numbered from 0 in declared order, so inserting or reordering a member
    /// changes the integer value of every member after it.
    /// </summary>
    public enum PostDisconnectState
    {
        WaitingForRewards,
        RewardScreen
    }
    public enum MatchmakingStartPoint
    {
        None,
        MainMenu,
        ShowSelector
    }
    public enum MainMenuViews
    {
        Lobby,
        Customiser,
        Settings,
        Seasons,
        Shop,
        LiveEvent,
        SymphonyShop,
        LevelEditor
    }
    public enum SettingsScreens
    {
        SelectButtons,
        Audio,
        Graphic,
        Keyboard,
        Controller,
        Server,
        Credits,
        Profile,
        Achievements,
        Touch,
        Generic
    }
    public enum MenuScreens
    {
        CustomiserNamePlateEdit,
        Seasons,
        ShowSelector,
        Challenges,
        LevelEditor
    }
    /// <summary>
    /// Cancellation by the user and cancellation by the server are separate members, so handlers
    /// can tell them apart.
    /// </summary>
    public enum MatchmakingFailedReason
    {
        JoinRequestFailed,
        MatchmakingCancelledByUser,
        MatchmakingCancelledByServer,
        MatchmakingDisabled,
        AccountIsBanned,
        RejectedDueToThrottling,
        RejectedDueToInvalidShow,
        Disconnected,
        AuthError,
        EnvironmentNotLoaded
    }
    /// <summary>
    /// Plain data, not an IEvent; IMatchmakingWrapper.OnSucceeded hands it to subscribers.
    /// </summary>
    public struct SuccessfulMatchmakingResult
    {
        /// <summary>
        /// Server IP that the client can start the match on.
        /// </summary>
        public string ServerIp;

        /// <summary>
        /// Server port that the client can start the match on.
        /// </summary>
        public int? ServerPort;

        /// <summary>
        /// Entry token for verifying client with game server.
        /// </summary>
        public string EntryToken;

        /// <summary>
        /// Companion token may be null or empty and is not always expected.
        /// </summary>
        public Dictionary<string, string> CompanionEntryTokens;
    }

    #region Execution Core Events

    public struct OnVSyncChange : IEvent
    {
        public bool isVsyncEnabled;
    }
    public struct OnSuccessfulLogin : IEvent
    {
        public FG.Common.GameMessageServerConnectedClient successMessage;
    }
    public struct OnResultsReceived : IEvent
    {
        /// <summary>
        /// A ReadOnlyCollection prevents listeners from adding or removing results through this
        /// field.
        /// </summary>
        public ReadOnlyCollection<FG.Common.RoundResult> RoundResults;
    }
    /// <summary>
    /// Carries both the preset enum value and the preset settings object.
    /// </summary>
    public struct OnUpdateSettingsForPreset : IEvent
    {
        public GraphicsSettings.GraphicPresets graphicPreset;
        public GraphicsSettingsPreset preset;
    }

    public struct OnUpdatePostProcessSettings : IEvent
    {
        public PostProcessPreset preset;
    }

    #endregion

    #region Scheduling Events
    /// <summary>
    /// ShowSelectedChanged and DefaultShowSelected have the same ShowData-to-bool payload but are
    /// separate types, so a listener registered for one does not receive the other.
    /// </summary>
    public struct ShowSelectedChanged : IEvent
    {
        public Dictionary<ShowData, bool> ShowDefs;
    }
    public struct DefaultShowSelected : IEvent
    {
        public Dictionary<ShowData, bool> ShowDefs;
    }

    /// <summary>
    /// Plain record rather than an event: it places a show by section id, row and position.
    /// </summary>
    public struct ShowsPositionData
    {
        public string SectionId;
        public string ShowId;
        public int Row;
        public int Position;
    }

    #endregion
    public struct Toggle3DMenuBackground : IEvent
    {
        public bool Enabled;
    }

    public struct ToggleStaticMenuBackground : IEvent
    {
        public bool Enabled;
    }

    public struct TopBarMenuChangedEvent : IEvent
    {
        public MainMenuViews Screen;
    }

    public struct TouchJoystickOriginModifiedEvt : IEvent
    {
        public Vector3 NewOrigin;
    }

    public struct NewStoreContentAvailable : IEvent
    {
        public bool ContentAvailable;
    }
    public struct DebugFNMMSCommand : IEvent
    {
        public string command;
    }
    public struct DebugFNMMSPlayersQueuingUpdate : IEvent
    {
        public string playersQueuing;
    }
    /// <summary>
    /// The sub-region list and the preferred sub-region are carried separately, next to the party
    /// player ids.
    /// </summary>
    public struct DebugFNMMSAuthTokenReceived : IEvent
    {
        public string accountID;
        public string bucketID;

        public string[] subRegions;
        public string preferredSubRegion;

        public string[] partyPlayerIDs;
    }

    /// <summary>
    /// Plain data rather than an event; it selects which settings screen to open.
    /// </summary>
    public struct InGameMenuSettingsData
    {
        public SettingsScreens SettingsOption;
    }

    #region Banner Events
    public struct OnLocalPlayersFinished : IEvent
    {
        public bool PlayerWasSuccessful;
    }
    public struct OnPlayerQualify : IEvent
    {
        public int qualifyTime;
    }
    public struct OnPlayerQualifiedCarrying : IEvent
    {
        public LiveOps.Challenges.CarryType carryType;
    }

    public struct OnPlayerFellInSlime : IEvent
    {
        public bool fellInSlime;
    }

    public struct OnPlayerSpawnedWithAccessoryEnabled : IEvent
    {
        public FG.Common.MIVAREXNetID PlayerNetId;
    }

    /// <summary>
    /// The one behaviour contract in this file. Its banner implementations receive player progress
    /// and round-end calls, and Reset clears them.
    /// </summary>
    public interface IBannerBase
    {
        /// <summary>
        /// The flags say whether the player succeeded, whether this is the final round and whether
        /// the player is the local one.
        /// </summary>
        void HandleServerPlayerProgress(FG.Common.NetworkPlayerDataCommon _playerFinished, bool succeeded, bool isFinalRound, bool isLocalPlayer);
        void HandleServerEndRound(FG.Common.NetworkPlayerDataCommon localPlayer);
        void Reset();
    }

    public struct HandlePlayerHoopsDivedThrough : IEvent
    {
        public int hoopsDivedThrough;
    }

    public struct HandlePlayerTeamGoalsScored : IEvent
    {
        public int teamGoalsScored;
    }

    public struct HandlePlayerRespawnCount : IEvent
    {
        public int playerRespawnCount;
    }

    public struct HandlePlayerManualRestartCount : IEvent
    {
        public int restartCount;
    }

    public struct HandlePlayerTimeSurvived : IEvent
    {
        public int timeSurvived;
    }

    #endregion

    #region Seasons

    /// <summary>
    /// Carries a reference to the SeasonScreenManager itself rather than copied values.
    /// </summary>
    public struct SeasonScreenEnabledEvent : IEvent
    {
        public SeasonScreenManager SeasonScreenManager;
    }

    public struct SeasonScreenRewardGridPreviewEvent : IEvent
    {
        public int SelectedIndex;
        public SeasonRewardData SelectedReward;
        public string RewardContentId;
    }

    public struct NewSeasonRewardViewModelSelectedEvent : IEvent
    {
        public bool IsCostumePart;
    }

    #endregion

    #region Private Lobby

    public struct PrivateLobbyHostShowSelectedEvent : IEvent
    {
        public string ShowName;
        public string ShowImageCMS;
    }
    #endregion

    #region Time Attack
    public struct TimeAttackItemCollectedEvent : IEvent
    {
        public float pauseTime;
    }

    public struct TimeAttackLapStateUpdated : IEvent
    {
        public FG.Common.TimeAttackLapState LapState;
    }

    /// <summary>
    /// LapIndex is a ushort, so it ranges from 0 to 65535. The two float arrays and the start, end
    /// and rest times together describe one finished lap.
    /// </summary>
    public struct TimeAttackAnalyticsLapFinished : IEvent
    {
        public ushort LapIndex;
        public float[] ElapsedTimes;
        public float[] Deductions;

        public float LapStartTime;
        public float LapEndTime;
        public float LapRestTime;
    }

    public struct TimeAttackRankingUpdated : IEvent
    {
        public int LocalPlayerRank;
    }

    /// <summary>
    /// Time is carried as an int, unlike the float lap times above.
    /// </summary>
    public struct TimeAttackRegisterTimeEvent : IEvent
    {
        public int TimeAttackTime;
    }
    #endregion
}
