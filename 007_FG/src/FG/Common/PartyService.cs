using System.Collections.Generic;

/// <summary>
/// This class file serves two purposes:
/// 	1) To describe the core interface definition for our platform specific integrations of 
/// 	the 'party system' features, to the common game code.
/// 	2) To serve as the central root members for transitioning all shared common code away from 
/// 	direct dependence on specific platform  native implementation, with pure FG party management.
///  
/// </summary>
namespace FG.Common
{
	public static class PartyService
	{
		// Constants
		public const int MaxPartySize = 4;
		/// <summary>
		/// Members of the test party report this as their native service id.
		/// </summary>
		public const string NonePartyServiceId = "none";
		/// <summary>
		/// Must match DefaultPartyPlatformService.PartyServiceId.
		/// </summary>
		public const string DefaultPartyServiceId = "default"; // this party service is used if all other party service try and failed to be started

		public const string TestPartyServiceId = "test"; // this is used for debugging purposes to test barebone party services which don't actually commmunicate with backend

		// Platform-specific party service IDs
		public const string EosPartyServiceId = "eos";
		public const string LegacySteamPartyServiceId = "legacy_steam"; // Built-in Steamworks Rich Presence
		public const string SteamPartyServiceId = "steam"; // EOS Integration
		public const string PS4PartyServiceId = "ps4";
		public const string PSNPartyServiceId = "psn"; // Playstation 5 - NP Session Manager integration
		public const string GameCorePartyServiceId = "gamecore";

		/// <summary>
		/// Ids whose platform keeps its own party alongside the core party; others rely on the core
		/// party alone.
		/// </summary>
		public static readonly HashSet<string> PartyServiceIdsWithNativeParty = new HashSet<string>()
		{
			LegacySteamPartyServiceId,
			PS4PartyServiceId,
			PSNPartyServiceId
		};


		public static class Attributes
		{
			public static class Member
			{
				/// <summary>
				/// Prefix for member keys; the remainder of the key is appended by the caller.
				/// </summary>
				public const string NativePartyIdPrefix 		  = "NativePartyId_";
				public const string PlatformId                    = "PlatformId";
				public const string PlatformAccountId			  = "PlatformAccountId";
				public const string NativePartyServiceId 		  = "NativePartyServiceId";
				public const string GameState 					  = "GameState";
				public const string LoadoutColour 				  = "Color";
				public const string LoadoutPattern 				  = "Pattern";
				public const string LoadoutTopCostume 			  = "TopCostume";
				public const string LoadoutBottomCostume 		  = "BottomCostume";
				public const string LoadoutFaceplate 			  = "Faceplate";
				public const string LoadoutNickname 			  = "Nickname";
				public const string LoadoutNameplate              = "Nameplate";
				public const string AccountId 					  = "AccountId";
				public const string PreferredMatchmakingRegionId  = "PreferredMatchmakingRegionId";
				public const string SelectedShowId                = "SelectedShowId";
				public const string PlayedEmoteId                 = "EmoteId";
				public const string PlayedEmoteTimestamp          = "EmoteTimestamp";
				public const string NetworkId                     = "NetworkId";
			}

			public static class Party
			{
				public const string NativePartyInfoPrefix = "NativePartyInfo_";
				public const string CorePartyId 				  = "CorePartyId";
				public const string CrossplayMatchmakingEnabled   = "CrossplayMatchmakingEnabled";
				public const string AppVersion                    = "AppVersion";
				public const string ContentVersion                = "ContentVersion";
				public const string SelectedShowsList             = "SelectedShowsList";
				public const string PrivateLobbyCode              = "PrivateLobbyCode";
				/// <summary>
				/// Size in bytes of the core party id.
				/// </summary>
				public const uint   CorePartyIdByteSize 		  = 32;
			}
		}

		// Delegates
		// Platform has created a new party context
		public delegate void PartyCreated(CreatePartySource source);

		public delegate void PartyCreatedRequestedByUser();
		
		// Platform was unable to create a party context
		public delegate void CreatePartyFailed(CreatePartySource source, CreateFailedReason reason, string error, ErrorPopupInfo errorInfo = null);

		// Platform has joined a party context
		public delegate void PartyJoined();

		// Platform has left a party context
		public delegate void PartyLeft(LeaveReason reason);

		// Platform was unable to join a party context
		public delegate void JoinPartyFailed(JoinFailedReason reason, string error, ErrorPopupInfo errorInfo = null);

		// Raised when the structure and attributes of a party context have changed
		public delegate void PartyDataUpdated();

		// A member of the platform party context has joined or left
		public delegate void RemoteMemberLoginStateUpdated(CrossPlatformMemberID memberId, RemoteMemberLoginState loginState);

		// Raised when the platform receives (and accepts) an invitation to join a party (e.g PSN friend session)
		public delegate void InvitationAccepted(string optionalCorePartyId = "");

		public delegate void InvitationReceived(CrossPlatformMemberID invitationSenderMemberID);

		// Keyed attributes associated with a member of the platform party context has been changed
		public delegate void RemoteMemberDataUpdated(CrossPlatformMemberID memberId);
		
		// The leader of the party has changed
		public delegate void LeaderChanged(CrossPlatformMemberID newLeaderId);

		// Can we join parties in this game variant, e.g. a singleplayer only demo/test build.
		public delegate CanJoinPartyResult CanJoinParty();
        
		// Check if crossplay is enabled.
		public delegate bool IsCrossplayMatchmakingEnabled();

		public delegate void SendInviteResultCallback(ulong uiEventId, CorePartyInviteHookService.Result result);
		
		// Types
		public enum CreatePartySource
		{
			ManualCreatePartyRequest,
			BackgroundCreatePartyRequest,
			/// <summary>
			/// A core party is created to mirror a native party that already exists.
			/// </summary>
			CreateNativeParty, // A native party was created first, this is when we subsequently create our own core/backend party to match
			Psn_MultiplayerActivityStarted,
			Psn_NativePartyJoinedFirst,
			// Sources the client's party manager creates parties for that have no name above.
			Leader,
			NativeLeaderRestart,
			DirectParty,

			Manual = ManualCreatePartyRequest,
			Background = BackgroundCreatePartyRequest,
			Native = CreateNativeParty,
		}

		public enum CreateFailedReason
		{
			Unknown,
			PartyAlreadyCreated,
			AlreadyInOtherParty,
			ErrorReturnedByPlatform,
			Psn_PermissionsCheckFailed,
			Psn_UserNotRegisteredWithSessionsManager,
			DebugCheat,

			Other = Unknown,
		}

		public enum JoinFailedReason
		{
			Unknown,
			PartyFull,
			PartyNotJoinable,
			InvalidId,
			AlreadyInThisParty,
			ErrorReturnedByPlatform,
			/// <summary>
			/// The native party was joined but lacks the CorePartyId attribute, so there is no core
			/// party to follow.
			/// </summary>
			CorePartyIdNotSetInNativePartyData,
			PartyNotFound,
			Eos_NoLobbyInterface,
			Eos_FailedToLeaveOtherParty,
			Psn_NotPermittedToJoinSession,
			// Failures the client's party manager tells apart that have no name above.
			PartyIdNotFound,
			PartyNotYetJoinableCheckAgainSoon,
			PartyCreationError,
			PartyServiceUnavailable,

			PartyIsFull = PartyFull,
		}

		public enum RemoteMemberLoginState
		{
			Joined,
			Left,
			Disconnected,

			Login = Joined,
			LoggedIn = Joined,
			LoggedOut = Left,
		}

		public enum LeaveReason
		{
			Unknown,
			UserInitiated,
			JoiningOrCreatingDifferentParty,
			PlayerIsNoLongerInParty,
			RemovedFromParty,
			CorePartyLeft,
			NativePartyLeft,
			NoLongerInCoreParty,
			NoLongerLeaderInNativePartyInfo,
			NativePartyIdDoesntMatchNativePartyInfo,
			FailedToJoinCoreParty,
			DisconnectedFromCatapult,
			ReturnedToSplashScreen,
			Shutdown,
			Crossplay_ErrorReturnedByPlatform,
			Crossplay_UserRefusedToEnable,
			Crossplay_EnablePopupFailedToShow,
			Crossplay_FlagNotSetOnParty,
			Crossplay_FlagSetOnPartyButKillswitchedLocally,
			Crossplay_PlatformCheck_PlatformGroupMismatch,
			Crossplay_PlatformCheck_CrossplayFlagNotSetOnParty,
			Crossplay_PlatformCheck_NoLeaderFound,
			Crossplay_PlatformCheck_LeaderHasNoPlatformIdSet,
			AppVersion_NotSetOnParty,
			AppVersion_PartyIsNewer,
			AppVersion_PartyIsOlder,
			AppVersion_UnknownComparisonResult,
			ContentVersion_NotSetOnParty,
			ContentVersion_Mismatch,
			PrivateLobby_Host,
			PrivateLobby_Join,
			CreativeMode_Entering,
			CreativeMode_ChoseToStay,
			Psn_DisconnectedFromNetwork,
			Psn_UserSignedOut,
			Psn_ResumedFromRestMode,
			GameCore_DisconnectedFromMultiplayerService,
			EOS_UserLoggedOut,
			EOS_RequestedByOverlay,
			LimitToSingleParty,
			// Reasons the client's party, lobby, editor and voice code leave a party for that have no name above.
			AbortEditor,
			ActiveLeave,
			LeaderDisbandsAndChangesParty,
			LeaderLostConnection,
			LeaveManual,
			LeftLevelEditor,
			LocalLeave,
			OtherLeavesAndLeaderSkipsUi,
			PartyDisbanded,
			ReloadingGame,
			SelfLeaves_SteamQuit,
			SelfLeaves_ToPrivateLobby,
			SelfLeaves_Internal_CouldBeNativePartyPlatformFailure,
			SelfLeaves_Internal_NativePartyPartyPlatformFailure,
			SelfLeaves_Internal_OriginalPartyPartyFinished,
			SelfLeaves_Internal_RestartIdlePartyOnMainMenu,
			SelfLeaves_Internal_SwitchToSolo,
			UserLeft,

			// The names those callers use for the reasons above.
			SelfLeaves = UserInitiated,
			ApplicationQuits = Shutdown,
			KickedFromParty = RemovedFromParty,
			SelfLeaves_Internal_LoggedOut = EOS_UserLoggedOut,
			SelfLeaves_Internal_JoiningNewParty = JoiningOrCreatingDifferentParty,
			SelfLeaves_Internal_WasntNativePartyLeader = NoLongerLeaderInNativePartyInfo,
			SelfLeaves_Internal_WasntNativePartyDesignatedParty = NativePartyIdDoesntMatchNativePartyInfo,
			SelfLeaves_AppVersionLeaderNewer = AppVersion_PartyIsNewer,
			SelfLeaves_AppVersionLeaderOlder = AppVersion_PartyIsOlder,
			SelfLeaves_Internal_AppVersionNotSet = AppVersion_NotSetOnParty,
			SelfLeaves_Internal_AppVersionUnhandledCase = AppVersion_UnknownComparisonResult,
			SelfLeaves_ContentVersionMismatch = ContentVersion_Mismatch,
			SelfLeaves_Internal_ContentVersionNotSet = ContentVersion_NotSetOnParty,
			SelfLeaves_Internal_CrossplayError = Crossplay_ErrorReturnedByPlatform,
			SelfLeaves_Internal_CrossplayOptOut = Crossplay_UserRefusedToEnable,
			SelfLeaves_Internal_CrossplayPopupFailedToShow = Crossplay_EnablePopupFailedToShow,
			SelfLeaves_Internal_PartyCrossplayNotSet = Crossplay_FlagNotSetOnParty,
			SelfLeaves_Internal_CrossplayKillswitched = Crossplay_FlagSetOnPartyButKillswitchedLocally,
			SelfLeaves_CrossplayMismatch = Crossplay_PlatformCheck_PlatformGroupMismatch,
			SelfLeaves_Internal_CrossplayNotSet = Crossplay_PlatformCheck_CrossplayFlagNotSetOnParty,
			SelfLeaves_Internal_CrossplayNoLeaderFound = Crossplay_PlatformCheck_NoLeaderFound,
			SelfLeaves_Internal_CrossplayLeaderPlatformUnset = Crossplay_PlatformCheck_LeaderHasNoPlatformIdSet,
		}

		// Client Specific Game State - split between multiple fields
		public enum MemberGameState
		{
			Joining, // member is still loading into matchmaking scene, don't allow player to leave the party/ start the game
			NotReady,
			Ready,
			Matchmaking,
			Matchmaking_RequestCancel_UserInitiated, // i.e. someone intentionally left matchmaking
			Matchmaking_RequestCancel_PartyStatusChanged,// i.e. the party left matchmaking
			Matchmaking_RequestCancel_Error,
			Matchmaking_ReturningToLobby,
			Matchmaking_ReturningToLobby_Error,
			Playing,
			SpectatingEliminated,
			SpectatingQualified,
			// Reported by members through a private lobby's ready check and game lobby.
			ReadyCheck,
			InGameLobby,
			PreRound, Programming, Round, RoundComplete, RaceComplete,
			CancellingMatchmaking = Matchmaking_RequestCancel_UserInitiated,
			GoingBackToLobby = Matchmaking_RequestCancel_PartyStatusChanged,
			ErrorGoingBackToLobby = Matchmaking_RequestCancel_Error,
			ErrorReturningToLobby = Matchmaking_ReturningToLobby_Error,

			// The names the client's party, matchmaking and game states use for the states above.
			Idle = NotReady,
			SelectingAnOption = NotReady,
			WaitingInLobby = NotReady,
			InMenuOutsideAParty = NotReady,
			InMenuInParty = NotReady,
			ReadyToStart = Ready,
			CommittedToGame = Ready,
			JoiningParty = Joining,
			Loading = Joining,
			Queued = Matchmaking,
			WaitingForMatchmaking = Matchmaking,
			WaitingForFull = Matchmaking,
			MatchmakingError = Matchmaking_RequestCancel_Error,
			ReturningToLobby = Matchmaking_ReturningToLobby,
			InGame = Playing,
			InEpisode = Playing,
			PlayingRound = Playing,
			Spectating = SpectatingQualified,
			Eliminated = SpectatingEliminated,
			EliminatedFromARound = SpectatingEliminated,
			MatchMaking = Matchmaking, Spectator = SpectatingEliminated,
		}
        
		public enum CanJoinPartyResult
		{
			Yes,
			/// <summary>
			/// The invite is kept and acted on later rather than refused outright.
			/// </summary>
			No_StoreInviteForLater,

			CanJoin = Yes,
			RetryInFewSeconds = No_StoreInviteForLater,
		}
    }
}
