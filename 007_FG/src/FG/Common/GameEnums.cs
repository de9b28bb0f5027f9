/*
 * Defines the game's network-facing enums: round outcomes, forced and graceful disconnect reasons,
 * game message types, spawn object kinds, episode progress and player permissions. Several are
 * backed by byte or ushort to fit a serialised field size. Many carry alias members that share an
 * earlier value, so the client's other names map onto the same number.
 */
namespace FG.Common
{
    /// <summary>
    /// Stored as a byte; Undefined is 3, after the three real outcomes.
    /// </summary>
    public enum EndRoundOutcome : byte
    {
        GameTimeExpired,
        GameTargetReached,
        TotalElimination,
        Undefined,
    }
    /// <summary>
    /// Byte-backed with implicit values, so the members take 0 to 40 in declaration order. The
    /// upper-case names are separate members with their own numbers, not aliases: TooMuchLag is 1
    /// while TOO_MUCH_LAG is 25. Inserting a member shifts every later value.
    /// </summary>
    public enum EnumDisconnectReasonForced : byte
    {
        NotReadyToPlay,
        TooMuchLag,
        ReceivedReadyToPlayTooLate,
        TooManyPlayersInLobby,
        NullReferenceExceptionCheckingMessageQueue,
        CannotDecodeGameMessage,
        FailedToFlushReliableMessage,
        ClientDisconnectingGracefully,
        FailedAuthentication,
        FailedToLoginInTime,
        TimeoutDueToInactivity,
        ConnectedTooEarly,
        ConnectedTooLate,
        AlreadyLoggedIn,
        RoundComplete,
        TransportConnectionError,
        Unspecified,
        PlayerAFK,
        HazelInternalError,
        // Reasons named by the client's disconnect handling and by the game-services disconnect
        // notification (its error code is cast to this enum).
        GameStarting,
        MaxLagExceeded,
        IdleServer,
        SERVER_AFK,
        GLOBAL_REQUEST,
        NOT_READY_TO_PLAY,
        TOO_MUCH_LAG,
        READY_TO_PLAY_TOO_LATE,
        TOO_MANY_PLAYERS_IN_LOBBY,
        NOT_LOGGED_IN,
        TIMEOUT_INACTIVITY,
        EPISODE_IN_PROGRESS,
        GAME_IN_PROGRESS,
        SERVER_NOT_READY,
        PLAYER_ALREADY_CONNECTED,
        WRONG_PROTOCOL_VERSION,
        MAINTENANCE_MODE,
        UNSPECIFIED,
        KICKED,
        SHUTDOWN_GAME_SERVER,
        AFK,
        // The main menu's fallback when no stored reason belongs to the last match.
        LeaveGame,
    }

    /// <summary>
    /// Byte-backed with implicit values: RewardsReceived is 0, UGCFailedToLoad 24, NoReason 25 and
    /// UserCancel 51.
    /// </summary>
    public enum EnumDisconnectReasonGraceful : byte
    {
        RewardsReceived,
        FinishedWaitingToDisconnectAfterEpisode,
        CancelMatchmaking,
        ConnectToGameFailed,
        IngameMenuLeaveMatch,
        QuitWhileWaitingForGameToStart,
        TimedOutOfResultsState,
        PlayerQuitFromSpectatorMode,
        ReachedServerDeadlineForReconnection,
        ErrorGettingDataForRewardScreen,
        ConnectionIsAlreadyDead,
        NoGameManagerDuringLoading,
        FailedToLogOn,
        TimedOutWaitingForRewardsData,
        QuitFromQualification,
        TimedOutOfQualificationScreen,
        QuitToJoinPartyInvite,
        QuitDueToUserOrNetStateChange,
        LeaveMatchSquadMode,
        AllLocalPlayersEliminated,
        PlayerAFK,
        CatapultSessionClosed,
        QuitToStartPS5Activity,
        SelfDestruct,
        UGCFailedToLoad,

        // !!!
        // NEW ITEMS SHOULD ALWAYS BE ADDED TO THE END OF THE ENUM IN ORDER TO MAINTAIN BACKWARDS-COMPATABILITY WITH REPLAYS
        // !!!

        NoReason,
        TimeOutWaitingForLevelDetails,
        Client_Exited,
        Client_ExitedGame,
        Client_NetworkFailed,
        Client_SelfDestructTimerElapsed,
        // Reasons the client's states and managers leave a game for that have no name above.
        Abandon,
        AndroidMemory,
        ClientRequestedDisconnect,
        Client_MatchMakingDisconnectError,
        Disconnected,
        EndOfGame_QualificationNoContinue,
        FRONTEND,
        HostContractSuccess,
        ImplicitAbandon,
        InvalidResultsServerResponse,
        MATCH_STILL_PROCESSING,
        NORMAL,
        PARTY_LEADER_LEFT,
        PARTY_LEADER_LEFT_USE_HUD,
        QualificationScreenPartyRoomOnTimeout,
        RewardScreenCorrupt,
        SUCCESSFUL,
        TamperedWithCharacterData,
        UhcClosed,
        UhcOpen,
        /// <summary>
        /// A new reason goes right after UserCancel and takes 52. Declared below the alias block it
        /// would take one more than StopSpectating, which is 7, becoming 8 and colliding with
        /// ReachedServerDeadlineForReconnection.
        /// </summary>
        UserCancel,

        // The names the client's states use for the reasons above.
        INVALID = NoReason,
        AFK_KICK = PlayerAFK,
        AWAIT_LEVEL_INFO_FAILED = TimeOutWaitingForLevelDetails,
        UGC_LEVEL_LOAD_FAILED = UGCFailedToLoad,
        START_LOADING_NO_CLIENT_GAME_MANAGER = NoGameManagerDuringLoading,
        GameNotStarted = QuitWhileWaitingForGameToStart,
        LOST_CONNECTION = Client_NetworkFailed,
        EndOfGame_AllLocalPlayersEliminated = AllLocalPlayersEliminated,
        DisconnectedCatapult = CatapultSessionClosed,
        QualificationScreenTimeout = TimedOutOfQualificationScreen,
        QualificationScreenPlayerCancel = QuitFromQualification,
        StopSpectating = PlayerQuitFromSpectatorMode,
    }

    /// <summary>
    /// Int-backed with implicit values: the client block runs from 0 to 12
    /// (GMT_CLIENT_SENSOR_PUSH), the server block from 13 to 43 (GMT_SERVER_SENSOR_GET), then the
    /// debug, ping and pong types take 44 to 46.
    /// </summary>
    public enum EnumGameMessageType
    {
        GMT_CLIENT_CONNECT_INITIAL,
        GMT_CLIENT_CONNECT_CLIENT,
        GMT_CLIENT_DISCONNECT_PLAYER,
        GMT_CLIENT_EAC_MESSAGE,
        GMT_CLIENT_MOTORTASKS,
        GMT_CLIENT_OBJECT_TRANSFORM,
        GMT_CLIENT_READY_ROUND,
        GMT_CLIENT_REQUEST_GENERIC,
        GMT_CLIENT_REQUEST_SPAWN_PLAYER,
        GMT_CLIENT_SET_READY,
        GMT_CLIENT_SPECTATE_PLAYER,
        GMT_CLIENT_TIMEATTACK_RESPAWN,
        GMT_CLIENT_SENSOR_PUSH,

        GMT_SERVER_AUTOMATION_LEVEL_LOADING_STATS,
        GMT_SERVER_AUTOMATION_PROFILE_STATS,
        GMT_SERVER_CONNECT_INITIAL,
        GMT_SERVER_CONNECTED_CLIENT,
        GMT_SERVER_DEBUG_INSTRUCTION,
        GMT_SERVER_EAC_MESSAGE,
        GMT_SERVER_ENABLE_TAG_ACCESSORY,
        GMT_SERVER_END_ROUND,
        GMT_SERVER_EVENT_GENERIC,
        GMT_SERVER_EXECUTE_RPC,
        GMT_SERVER_GAME_DATA_OPTIONS,
        GMT_SERVER_MINESWEEPER_UPDATE,
        GMT_SERVER_MOTORAGENT_STATE,
        GMT_SERVER_MOTORTASKS,
        GMT_SERVER_OBJECT_TRANSFORM,
        GMT_SERVER_OBJECT_TRANSFORM_COMPACT,
        GMT_SERVER_PLAYER_PROGRESS,
        GMT_SERVER_QUALIFICATION_PROGRESS_UPDATED,
        GMT_SERVER_READY_ROUND_RESPONSE,
        GMT_SERVER_ROUND_RESULTS,
        GMT_SERVER_SCHEDULE_EXPLOSION,
        GMT_SERVER_SPAWN_OBJECT,
        GMT_SERVER_START_GAME,
        GMT_SERVER_START_LOADING_LEVEL,
        GMT_SERVER_TAG_PLAYER,
        GMT_SERVER_TEAM_DYNAMIC_SCORE_TARGETS_SET,
        GMT_SERVER_TIMEATTACK_REGISTERED,
        GMT_SERVER_UNSPAWN_OBJECT,
        GMT_SERVER_UNTAG_PLAYER,
        GMT_SERVER_UPDATE_SPECTATE_COUNTER,
        GMT_SERVER_SENSOR_GET,

        GMT_SET_DEBUG_OPTIONS,
        GMT_PING,
        GMT_PONG,
        /// <summary>
        /// Equals 47, the number of message types before it, so it serves as a count only while it
        /// stays the last member.
        /// </summary>
        GMT_NUM_TYPES,
    }

    /// <summary>
    /// Ushort-backed; NUM_TYPES is 3, the count of PLAYER, NPC and OBJECT, and the mixed-case names
    /// are aliases, such as AIBot equal to NPC (1).
    /// </summary>
    public enum EnumSpawnObjectType : ushort
    {
        PLAYER,
        NPC,
        OBJECT,
        NUM_TYPES,
        Player = PLAYER,
        GameObject = OBJECT,
        AIBot = NPC,
    }

    public enum EpisodeProgressStatus
    {
        Fail,
        ProgressToNextStage,
        Complete,
        NotApplicable,

        /// <summary>
        /// Alias of ProgressToNextStage, both 1.
        /// </summary>
        ContinueToNextRoundInCurrentEpisode = ProgressToNextStage,
    }

    /// <summary>
    /// Byte-backed; Participant, Entitled, Host, GAME_CONTROLLER_HOST and Multiplayer all equal
    /// Player (0), so a stored 0 cannot tell them apart and a switch can list only one of them.
    /// </summary>
    public enum GamePermission : byte
    {
        Player,
        Spectator,
        Unassigned,
        // Offline play (no game server): neither a networked participant nor a spectator.
        NonPlaying,

        // The names the client's states and managers use for the permissions above.
        Participant = Player,
        Entitled = Player,
        Host = Player,
        GAME_CONTROLLER_HOST = Player,
        Multiplayer = Player,
        NotEntitled = Spectator,
        /// <summary>
        /// Pending equals Unassigned (2), just as NotEntitled equals Spectator (1).
        /// </summary>
        Pending = Unassigned,
    }
}
