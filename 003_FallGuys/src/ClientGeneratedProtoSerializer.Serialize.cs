/*
 * Serializes protocol objects through protobuf-net: Serialize takes a key and a value, finds the
 * case for that key, casts the value to that case's type and passes it with the ProtoWriter to the
 * matching Write overload. Keys 0 to 1079 form families: Message<T> wrappers, Result<T> wrappers
 * over the same payloads, non-generic protocol and header types, and unwrapped payloads. Within a
 * group, each family mostly keeps the same order at a fixed offset. Nothing is stored between
 * calls, and the cast is the only check that the key and the value's runtime type belong together.
 */
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Writes one value to dest using the routine that matches the type registered under key. A key
	/// with no case writes nothing and raises no error. Each case casts value to exactly one type.
	/// A value of any other type throws InvalidCastException before anything is written, so the
	/// caller must pass the value together with the key it was registered under.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest)
	{
		// Two-level dispatch. The outer switch takes the key in blocks of 128, and the inner
		// switch picks the exact key within that block. For example, 677 / 128 = 5, so key 677
		// goes to outer case 5 and then inner case 677. Integer division truncates toward zero, so
		// keys -127 to -1 also land in block 0. No inner case matches them, so they are ignored.
		// Keys from 1152 upward have no outer case and are ignored too.
		switch (key / 128)
		{
		// Block 0 covers keys 0 to 127. A case must sit in the block equal to its key / 128. If it
		// sits in any other block the compiler still accepts it, but it can never be reached.
		case 0:
			// Each case below returns right after writing. Control only reaches the break after
			// this switch when no key in this block matched.
			switch (key)
			{
			// Keys run in families. First come Message<T> wrappers for a group of types. Then the
			// same types appear as Result<T> in the same order. The bare types get keys much
			// later. For example, AvailabilityWindowDto is 0 as Message<T>, 4 as Result<T> and 737
			// bare.
			case 0:
				// The cast gives the argument a static type, so overload resolution binds this
				// call to the Write overload for Message<AvailabilityWindowDto> when the code is
				// built. At run time the cast only checks the object. An object whose type is
				// Message<AvailabilityWindowDto>, or derives from it, passes. A Message<T> closed
				// over any other T fails, because generic classes have no variance. A null value
				// passes every class cast unchanged and reaches Write as null.
				Write((Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)value, dest);
				return;
			case 1:
				// The targeting group has four payload types, so each Result<T> key is its
				// Message<T> key plus 4. Bare keys do not keep one offset. AvailabilityWindowDto
				// is 0 + 737 = 737, but this type is bare at 739, not 1 + 737 = 738, because the
				// non-generic Message takes 738.
				Write((Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)value, dest);
				return;
			case 2:
				// TargetingResultDto at 2 and TargetingResultsDto at 3 differ by one letter. A
				// Message<TargetingResultsDto> passed with key 2 fails the cast here and throws
				// InvalidCastException, so the singular and plural keys must stay with their own
				// types.
				Write((Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)value, dest);
				return;
			case 3:
				Write((Catapult.Protocol.Message<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)value, dest);
				return;
			case 4:
				Write((Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)value, dest);
				return;
			case 5:
				Write((Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)value, dest);
				return;
			case 6:
				Write((Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)value, dest);
				return;
			case 7:
				// Key 7 ends the targeting wrappers. Key 8 already belongs to the gateway group,
				// and a second case 8 would not compile, because case labels in one switch must be
				// distinct.
				Write((Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)value, dest);
				return;
			// The gateway group runs the same way. Its Message<T> entries are keys 8 to 40, and
			// its Result<T> entries are keys 41 to 73 in the same order. For example,
			// MakeComplaintCommand is 9 as Message<T> and 9 + 33 = 42 as Result<T>.
			case 8:
				// GameServerDisconnectNotification is 8 here, 41 as Result<T> and 742 bare. For
				// every gateway type the bare key is the Message<T> key plus 734, so any one of a
				// gateway type's three keys gives the other two.
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)value, dest);
				return;
			case 9:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand>)value, dest);
				return;
			case 10:
				// This CancelMatchmakingCommand is the gateway type. A different type with the
				// same short name lives in the lobby namespace at key 391. Only the full namespace
				// tells them apart.
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, dest);
				return;
			case 11:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand>)value, dest);
				return;
			case 12:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)value, dest);
				return;
			case 13:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)value, dest);
				return;
			case 14:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)value, dest);
				return;
			case 15:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)value, dest);
				return;
			case 16:
				// The namespace in the cast decides which object passes. A lobby CreateLobby
				// QosResultDto wrapped in Message<T> and passed with key 16 fails this cast and
				// throws. The same object with key 413 is written, because two types that share a
				// short name are still unrelated types at run time.
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)value, dest);
				return;
			case 17:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)value, dest);
				return;
			case 18:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)value, dest);
				// Player Message<T> entries start here and run past the block edge into block 1,
				// ending at 225. The Result<T> entries for the same types follow at 226.
				return;
			case 19:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)value, dest);
				return;
			case 20:
				// Keys 20 to 26 hold the gateway Matchmaking.Fn types. Their Result<T> keys are 53
				// to 59 and their bare keys are 754 to 760, so EventDto is 20, 53 and 754.
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)value, dest);
				return;
			case 21:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)value, dest);
				return;
			case 22:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)value, dest);
				return;
			case 23:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)value, dest);
				return;
			case 24:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)value, dest);
				return;
			case 25:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)value, dest);
				return;
			case 26:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)value, dest);
				return;
			case 27:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)value, dest);
				return;
			case 28:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)value, dest);
				return;
			case 29:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)value, dest);
				return;
			case 30:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)value, dest);
				return;
			case 31:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)value, dest);
				return;
			case 32:
				// Every type in the group gets a wrapper key, including ones named like kinds or
				// codes: PlatformType here and SyncPointType at 38. This case still needs an exact
				// Message<PlatformType> object. A bare PlatformType value belongs under 766, 32 +
				// 734, and fails the cast if passed with 32.
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)value, dest);
				return;
			case 33:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)value, dest);
				return;
			case 34:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)value, dest);
				return;
			case 35:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)value, dest);
				return;
			case 36:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)value, dest);
				return;
			case 37:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)value, dest);
				return;
			case 38:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)value, dest);
				return;
			case 39:
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)value, dest);
				return;
			case 40:
				// GenerateDebugStringCommand and GenerateDebugStringResponse are 39 and 40 as
				// Message<T>, 72 and 73 as Result<T>, and 773 and 774 bare. The response and the
				// command are separate types, each with all three keys.
				Write((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)value, dest);
				return;
			case 41:
				// A Result<T> and a Message<T> over the same payload are different closed generic
				// types, so this case and case 8 never accept the same object. Passing a
				// Result<GameServerDisconnectNotification> with key 8, or the Message<T> form with
				// key 41, throws InvalidCastException.
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)value, dest);
				return;
			case 42:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand>)value, dest);
				return;
			case 43:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, dest);
				return;
			case 44:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand>)value, dest);
				return;
			case 45:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)value, dest);
				return;
			case 46:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)value, dest);
				return;
			case 47:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)value, dest);
				return;
			case 48:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)value, dest);
				return;
			case 49:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)value, dest);
				return;
			case 50:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)value, dest);
				return;
			case 51:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)value, dest);
				return;
			case 52:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)value, dest);
				return;
			case 53:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)value, dest);
				return;
			case 54:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)value, dest);
				return;
			case 55:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)value, dest);
				return;
			case 56:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)value, dest);
				return;
			case 57:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)value, dest);
				return;
			case 58:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)value, dest);
				return;
			case 59:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)value, dest);
				return;
			case 60:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)value, dest);
				return;
			case 61:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)value, dest);
				return;
			case 62:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)value, dest);
				return;
			case 63:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)value, dest);
				return;
			case 64:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)value, dest);
				return;
			case 65:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)value, dest);
				return;
			case 66:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)value, dest);
				return;
			case 67:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)value, dest);
				return;
			case 68:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)value, dest);
				return;
			case 69:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)value, dest);
				return;
			case 70:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)value, dest);
				return;
			case 71:
				// Any gateway key can be converted to the others. Result<T> key minus 33 gives the
				// Message<T> key, and plus 701 gives the bare key. SyncPointType is 71 here, 71 -
				// 33 = 38 as Message<T> and 71 + 701 = 772 bare.
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)value, dest);
				return;
			case 72:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)value, dest);
				return;
			case 73:
				Write((Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)value, dest);
				return;
			case 74:
				// Player Message<T> wrappers start at 74, right after the gateway Result<T> run
				// ends at 73. The bare form of this first player type is 74 + 701 = 775. The
				// player bare run does not keep 701 all the way through, so read each bare key
				// from its own case.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)value, dest);
				return;
			case 75:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerTagDto>)value, dest);
				return;
			case 76:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)value, dest);
				return;
			case 77:
				// GetWalletQuery is 77 here and 229 as Result<T>. PlatformPocketDto is 78 and 230.
				// The Result<T> run keeps the Message<T> order for these two, so the reversal
				// shows up only in the bare keys.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)value, dest);
				return;
			case 78:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)value, dest);
				return;
			case 79:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Wallet.WalletDto>)value, dest);
				return;
			case 80:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)value, dest);
				return;
			case 81:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)value, dest);
				return;
			case 82:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)value, dest);
				return;
			case 83:
				// The Stats types sit at 83 to 85, at 235 to 237 as Result<T>, and at 784 to 786
				// bare. GetPlayersStatsQuery is a query type, yet it has a Result<T> key too.
				// Every player type has both wrappers, whatever its name suggests.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)value, dest);
				return;
			case 84:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)value, dest);
				return;
			case 85:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto>)value, dest);
				return;
			case 86:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SkillScores.DebugOverrideSkillScoreCommand>)value, dest);
				return;
			case 87:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>)value, dest);
				return;
			case 88:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>)value, dest);
				return;
			case 89:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>)value, dest);
				return;
			case 90:
				// The Settings types 90 to 93 have Result<T> keys 242 to 245 and bare keys 791 to
				// 794. For example, ConfigureSettingsCommand is 90, 90 + 152 = 242 and 90 + 701 =
				// 791.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>)value, dest);
				return;
			case 91:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>)value, dest);
				return;
			case 92:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>)value, dest);
				return;
			case 93:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Settings.SettingsDto>)value, dest);
				return;
			case 94:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)value, dest);
				return;
			case 95:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)value, dest);
				return;
			case 96:
				// LockedRewardDto at 96 and UnlockedRewardDto at 100 are separate Seasons types
				// and are not adjacent. Their Result<T> keys are 248 and 252, and their bare keys
				// are 797 and 801.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)value, dest);
				return;
			case 97:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)value, dest);
				return;
			case 98:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)value, dest);
				return;
			case 99:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)value, dest);
				return;
			case 100:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)value, dest);
				return;
			case 101:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)value, dest);
				return;
			case 102:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)value, dest);
				return;
			case 103:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)value, dest);
				return;
			case 104:
				// The Rewards types run from 104 to 112 here, and their Result<T> keys 256 to 264
				// keep the same order. Their bare keys 805 to 813 do not keep it, because one type
				// moves forward in the bare run.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)value, dest);
				return;
			case 105:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)value, dest);
				return;
			case 106:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)value, dest);
				return;
			case 107:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)value, dest);
				return;
			case 108:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)value, dest);
				return;
			case 109:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)value, dest);
				return;
			case 110:
				// RewardClaimedDto is 110 here and 110 + 152 = 262 as Result<T>, but its bare key
				// is 807, not 110 + 701 = 811. In the bare run it comes before ClaimedRewardsDto,
				// ClaimRewardCommand, ClaimRewardsCommand and GetUnclaimedRewardsQuery. Those four
				// each land one key higher than 701 would give, at 808 to 811.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)value, dest);
				return;
			case 111:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.RewardDto>)value, dest);
				return;
			case 112:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>)value, dest);
				return;
			case 113:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>)value, dest);
				return;
			case 114:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>)value, dest);
				return;
			case 115:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>)value, dest);
				return;
			case 116:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>)value, dest);
				return;
			case 117:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>)value, dest);
				return;
			case 118:
				// This ReceiptsDto is the player Receipts type: 118 here, 270 as Result<T> and 819
				// bare. The store Dtos namespace has its own ReceiptsDto at 477, 547 and 980. A
				// value of one type fails the cast under the other's keys.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)value, dest);
				return;
			case 119:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)value, dest);
				return;
			case 120:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)value, dest);
				return;
			case 121:
				// ClaimedRankScoreRewardsDto at 121 and ClaimRankedScoreRewardsCommand at 122
				// differ only in the middle of the name. Their bare keys are 822 and 823, and
				// their Result<T> keys are 273 and 274. Match keys by the full name.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)value, dest);
				return;
			case 122:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)value, dest);
				return;
			case 123:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)value, dest);
				return;
			case 124:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)value, dest);
				return;
			case 125:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)value, dest);
				return;
			case 126:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)value, dest);
				return;
			case 127:
				// 127 is the highest key a block-0 case can hold: 127 / 128 = 0, but 128 / 128 =
				// 1. RankedScoresDto therefore ends block 0, and the next player type continues at
				// 128 in block 1.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)value, dest);
				return;
			}
			// Reached only when the key fell in block 0 but matched no case. The method then ends
			// without writing.
			break;
		// Block 1 covers keys 128 to 255.
		case 1:
			// Keys 128 to 255 arrive here. For example, 226 / 128 = 1, so the first player
			// Result<T> key is handled in this block, as is the end of the player Message<T> run.
			switch (key)
			{
			// This carries on the player Message<T> run that began at 74 in block 0. A run of
			// related keys may cross a block edge, so each case is placed by its own key / 128,
			// not by its group.
			case 128:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)value, dest);
				return;
			case 129:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)value, dest);
				return;
			case 130:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)value, dest);
				return;
			case 131:
				// PlayerNameLanguage sits among the Profile types and gets both wrappers, 131 and
				// 283, and a bare key, 832, just like the DTOs around it.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>)value, dest);
				return;
			case 132:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)value, dest);
				return;
			case 133:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)value, dest);
				return;
			case 134:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)value, dest);
				return;
			case 135:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)value, dest);
				return;
			case 136:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)value, dest);
				return;
			case 137:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)value, dest);
				return;
			case 138:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)value, dest);
				return;
			case 139:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)value, dest);
				return;
			case 140:
				// PlayerBootRequest is the only type in its namespace, at 140. Its Result<T> is
				// 140 + 152 = 292, and its bare key is 140 + 701 = 841.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)value, dest);
				return;
			case 141:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)value, dest);
				return;
			case 142:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)value, dest);
				return;
			case 143:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)value, dest);
				return;
			case 144:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)value, dest);
				return;
			case 145:
				// MetricUpdateDto is 145 here and 297 as Result<T>, but 844 bare, ahead of
				// MetricContextType at 845 and MetricUpdateCollection at 846. Those two land one
				// key higher than the 701 offset gives. The offset returns to 701 at
				// MetricValueDto, 146 + 701 = 847.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)value, dest);
				return;
			case 146:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)value, dest);
				return;
			case 147:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)value, dest);
				return;
			case 148:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)value, dest);
				return;
			case 149:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)value, dest);
				return;
			case 150:
				// The LiveEvents types fill 150 to 162. Each has a Result<T> key 152 higher, 302
				// to 314, and a bare key 701 higher, 851 to 863, with no reordering.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)value, dest);
				return;
			case 151:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>)value, dest);
				return;
			case 152:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>)value, dest);
				return;
			case 153:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>)value, dest);
				return;
			case 154:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>)value, dest);
				return;
			case 155:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>)value, dest);
				return;
			case 156:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)value, dest);
				return;
			case 157:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)value, dest);
				return;
			case 158:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)value, dest);
				return;
			case 159:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)value, dest);
				return;
			case 160:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)value, dest);
				return;
			case 161:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)value, dest);
				return;
			case 162:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)value, dest);
				return;
			case 163:
				// The Episodes types start at 163. Their bare keys stay at +701 only up to
				// SeasonProgressDto at 874. After that, a list type is inserted and two entries
				// change places.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)value, dest);
				return;
			case 164:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto>)value, dest);
				return;
			case 165:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.EpisodeHistoryDto>)value, dest);
				return;
			case 166:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetEpisodeHistoryQuery>)value, dest);
				return;
			case 167:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)value, dest);
				return;
			case 168:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)value, dest);
				return;
			case 169:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)value, dest);
				return;
			case 170:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)value, dest);
				return;
			case 171:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)value, dest);
				return;
			case 172:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)value, dest);
				return;
			case 173:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)value, dest);
				return;
			case 174:
				// UgcLevel at 174 comes before UnclaimedFameTierRewardDto at 175 in both wrapper
				// runs, with Result<T> keys 326 and 327. Their relative order changes only in the
				// bare run.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)value, dest);
				return;
			case 175:
				// No Message<T> or Result<T> case wraps List<UnclaimedFameTierRewardDto> or the
				// KeyValuePair built on it. Those two appear only as bare keys 875 and 1073, so no
				// case in this switch accepts a Message<T> over the list.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)value, dest);
				return;
			case 176:
				// From this type on, player bare keys are the Message<T> key plus 702, not 701,
				// because the list at 875 took one extra key. Here 176 + 702 = 878, and the last
				// player type, 225, lands at 927.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)value, dest);
				return;
			case 177:
				// The Cosmetics types run from 177 to 196. Their bare keys, 879 to 898, cross the
				// edge between blocks 6 and 7 after 895, so this group's bare cases sit in two
				// inner switches.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)value, dest);
				return;
			case 178:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)value, dest);
				return;
			case 179:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)value, dest);
				return;
			case 180:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)value, dest);
				return;
			case 181:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)value, dest);
				return;
			case 182:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)value, dest);
				return;
			case 183:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)value, dest);
				return;
			case 184:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)value, dest);
				return;
			case 185:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)value, dest);
				return;
			case 186:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)value, dest);
				return;
			case 187:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)value, dest);
				return;
			case 188:
				// The Cosmetics group is in alphabetical order of short name, so
				// LowerCostumePieceDto at 188 and UpperCostumePieceDto at 196 are seven types
				// apart. Their bare keys are 890 and 898, and their Result<T> keys are 340 and
				// 348.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)value, dest);
				return;
			case 189:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)value, dest);
				return;
			case 190:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)value, dest);
				return;
			case 191:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)value, dest);
				return;
			case 192:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)value, dest);
				return;
			case 193:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)value, dest);
				return;
			case 194:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)value, dest);
				return;
			case 195:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)value, dest);
				return;
			case 196:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)value, dest);
				return;
			case 197:
				// The Compensation types are 197 to 199, with Result<T> keys 349 to 351 and bare
				// keys 899 to 901.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)value, dest);
				return;
			case 198:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>)value, dest);
				return;
			case 199:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>)value, dest);
				return;
			case 200:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.ChallengeDto>)value, dest);
				return;
			case 201:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto>)value, dest);
				return;
			case 202:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupsDto>)value, dest);
				return;
			case 203:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.ChallengesDto>)value, dest);
				return;
			case 204:
				// DebugChallengeProgressByIdCommand at 204 and DebugCompleteChallengeByIdCommand
				// at 205 are adjacent and named alike. Their Result<T> keys are 356 and 357, and
				// their bare keys are 906 and 907.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)value, dest);
				return;
			case 205:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)value, dest);
				return;
			case 206:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)value, dest);
				return;
			case 207:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)value, dest);
				return;
			case 208:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)value, dest);
				return;
			case 209:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>)value, dest);
				return;
			case 210:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand>)value, dest);
				return;
			case 211:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressCommand>)value, dest);
				return;
			case 212:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetChallengesQuery>)value, dest);
				return;
			case 213:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)value, dest);
				return;
			case 214:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)value, dest);
				return;
			case 215:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)value, dest);
				return;
			case 216:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)value, dest);
				return;
			case 217:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)value, dest);
				return;
			case 218:
				// The Achievements types are 218 to 224. Their Result<T> keys are 370 to 376, and
				// their bare keys are 920 to 926 on the 702 offset.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)value, dest);
				return;
			case 219:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)value, dest);
				return;
			case 220:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)value, dest);
				return;
			case 221:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)value, dest);
				return;
			case 222:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)value, dest);
				return;
			case 223:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)value, dest);
				return;
			case 224:
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)value, dest);
				return;
			case 225:
				// 225 is the last player Message<T> key: 74 + 152 - 1 = 225. Its Result<T> is 377
				// and its bare key is 927. In each family the lobby types come next.
				Write((Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)value, dest);
				return;
			case 226:
				// Player Result<T> entries start here. Their order matches the Message<T> run from
				// 74, so the offset is 152. For example, Message<WalletDto> is 79 and
				// Result<WalletDto> is 231.
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)value, dest);
				return;
			case 227:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.PlayerTagDto>)value, dest);
				return;
			case 228:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)value, dest);
				return;
			case 229:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)value, dest);
				return;
			case 230:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)value, dest);
				return;
			case 231:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Wallet.WalletDto>)value, dest);
				return;
			case 232:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)value, dest);
				return;
			case 233:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)value, dest);
				return;
			case 234:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)value, dest);
				return;
			case 235:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)value, dest);
				return;
			case 236:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)value, dest);
				return;
			case 237:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto>)value, dest);
				return;
			case 238:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SkillScores.DebugOverrideSkillScoreCommand>)value, dest);
				return;
			case 239:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>)value, dest);
				return;
			case 240:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>)value, dest);
				return;
			case 241:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>)value, dest);
				return;
			case 242:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>)value, dest);
				return;
			case 243:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>)value, dest);
				return;
			case 244:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>)value, dest);
				return;
			case 245:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Settings.SettingsDto>)value, dest);
				return;
			case 246:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)value, dest);
				return;
			case 247:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)value, dest);
				return;
			case 248:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)value, dest);
				return;
			case 249:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)value, dest);
				return;
			case 250:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)value, dest);
				return;
			case 251:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)value, dest);
				return;
			case 252:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)value, dest);
				return;
			case 253:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)value, dest);
				return;
			case 254:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)value, dest);
				return;
			case 255:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)value, dest);
				// Result<SeasonPassesDto> at 103 + 152 = 255 is the last case of block 1. The
				// player Result<T> run carries on in block 2 at 256.
				return;
			}
			break;
		// Block 2 covers keys 256 to 383.
		case 2:
			// Keys 256 to 383 arrive here. For example, 300 / 128 = 2 with 44 left over, so
			// Result<PlayerMetricsDto> at 300 is found in this block.
			switch (key)
			{
			case 256:
				// BulkClaimRewardsCommand is 104 as Message<T>, 104 + 152 = 256 here, and 104 +
				// 701 = 805 bare. Since 256 / 128 = 2, this is the first case of block 2.
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)value, dest);
				return;
			case 257:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)value, dest);
				return;
			case 258:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)value, dest);
				return;
			case 259:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)value, dest);
				return;
			case 260:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)value, dest);
				return;
			case 261:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)value, dest);
				return;
			case 262:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)value, dest);
				return;
			case 263:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.RewardDto>)value, dest);
				return;
			case 264:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>)value, dest);
				return;
			case 265:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>)value, dest);
				return;
			case 266:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>)value, dest);
				return;
			case 267:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>)value, dest);
				return;
			case 268:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>)value, dest);
				return;
			case 269:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>)value, dest);
				return;
			case 270:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)value, dest);
				return;
			case 271:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)value, dest);
				return;
			case 272:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)value, dest);
				return;
			case 273:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)value, dest);
				return;
			case 274:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)value, dest);
				return;
			case 275:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)value, dest);
				return;
			case 276:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)value, dest);
				return;
			case 277:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)value, dest);
				return;
			case 278:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)value, dest);
				return;
			case 279:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)value, dest);
				return;
			case 280:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)value, dest);
				return;
			case 281:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)value, dest);
				return;
			case 282:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)value, dest);
				return;
			case 283:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>)value, dest);
				return;
			case 284:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)value, dest);
				return;
			case 285:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)value, dest);
				return;
			case 286:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)value, dest);
				return;
			case 287:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)value, dest);
				return;
			case 288:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)value, dest);
				return;
			case 289:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)value, dest);
				return;
			case 290:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)value, dest);
				return;
			case 291:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)value, dest);
				return;
			case 292:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)value, dest);
				return;
			case 293:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)value, dest);
				return;
			case 294:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)value, dest);
				return;
			case 295:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)value, dest);
				return;
			case 296:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)value, dest);
				return;
			case 297:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)value, dest);
				return;
			case 298:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)value, dest);
				return;
			case 299:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)value, dest);
				return;
			case 300:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)value, dest);
				return;
			case 301:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)value, dest);
				return;
			case 302:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)value, dest);
				return;
			case 303:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>)value, dest);
				return;
			case 304:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>)value, dest);
				return;
			case 305:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>)value, dest);
				return;
			case 306:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>)value, dest);
				return;
			case 307:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>)value, dest);
				return;
			case 308:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)value, dest);
				return;
			case 309:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)value, dest);
				return;
			case 310:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)value, dest);
				return;
			case 311:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)value, dest);
				return;
			case 312:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)value, dest);
				return;
			case 313:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)value, dest);
				return;
			case 314:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)value, dest);
				return;
			case 315:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)value, dest);
				return;
			case 316:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto>)value, dest);
				return;
			case 317:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.EpisodeHistoryDto>)value, dest);
				return;
			case 318:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.GetEpisodeHistoryQuery>)value, dest);
				return;
			case 319:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)value, dest);
				return;
			case 320:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)value, dest);
				return;
			case 321:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)value, dest);
				return;
			case 322:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)value, dest);
				return;
			case 323:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)value, dest);
				return;
			case 324:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)value, dest);
				return;
			case 325:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)value, dest);
				return;
			case 326:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)value, dest);
				return;
			case 327:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)value, dest);
				return;
			case 328:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)value, dest);
				return;
			case 329:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)value, dest);
				return;
			case 330:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)value, dest);
				return;
			case 331:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)value, dest);
				return;
			case 332:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)value, dest);
				return;
			case 333:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)value, dest);
				return;
			case 334:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)value, dest);
				return;
			case 335:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)value, dest);
				return;
			case 336:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)value, dest);
				return;
			case 337:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)value, dest);
				return;
			case 338:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)value, dest);
				return;
			case 339:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)value, dest);
				return;
			case 340:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)value, dest);
				return;
			case 341:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)value, dest);
				return;
			case 342:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)value, dest);
				return;
			case 343:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)value, dest);
				return;
			case 344:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)value, dest);
				return;
			case 345:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)value, dest);
				return;
			case 346:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)value, dest);
				return;
			case 347:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)value, dest);
				return;
			case 348:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)value, dest);
				return;
			case 349:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)value, dest);
				return;
			case 350:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>)value, dest);
				return;
			case 351:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>)value, dest);
				return;
			case 352:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.ChallengeDto>)value, dest);
				return;
			case 353:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto>)value, dest);
				return;
			case 354:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupsDto>)value, dest);
				return;
			case 355:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.ChallengesDto>)value, dest);
				return;
			case 356:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)value, dest);
				return;
			case 357:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)value, dest);
				return;
			case 358:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)value, dest);
				return;
			case 359:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)value, dest);
				return;
			case 360:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)value, dest);
				return;
			case 361:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>)value, dest);
				return;
			case 362:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand>)value, dest);
				return;
			case 363:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressCommand>)value, dest);
				return;
			case 364:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.GetChallengesQuery>)value, dest);
				return;
			case 365:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)value, dest);
				return;
			case 366:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)value, dest);
				return;
			case 367:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)value, dest);
				return;
			case 368:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)value, dest);
				return;
			case 369:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)value, dest);
				return;
			case 370:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)value, dest);
				return;
			case 371:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)value, dest);
				return;
			case 372:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)value, dest);
				return;
			case 373:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)value, dest);
				return;
			case 374:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)value, dest);
				return;
			case 375:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)value, dest);
				return;
			case 376:
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)value, dest);
				return;
			case 377:
				// 377 = 225 + 152 closes the player Result<T> run. The next key, 378, starts the
				// lobby Message<T> run in the same block.
				Write((Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)value, dest);
				return;
			case 378:
				// Lobby Message<T> entries begin here, at keys 378 to 421. The matching Result<T>
				// entries are 422 to 465, an offset of 44.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>)value, dest);
				return;
			case 379:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>)value, dest);
				return;
			case 380:
				// RawJsonDto is 380 here, 424 as Result<T> and 930 bare. Every lobby bare key is
				// its Message<T> key plus 550, with no reordering anywhere in the group.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>)value, dest);
				return;
			case 381:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)value, dest);
				return;
			case 382:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)value, dest);
				return;
			case 383:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)value, dest);
				// 383 is the last key of block 2, so the lobby Message<T> run continues at 384 in
				// block 3.
				return;
			}
			break;
		// Block 3 covers keys 384 to 511.
		case 3:
			// Keys 384 to 511 arrive here. For example, 466 / 128 = 3 with 82 left over, so the
			// first store key is handled in this block, after the rest of the lobby keys.
			switch (key)
			{
			case 384:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)value, dest);
				return;
			case 385:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)value, dest);
				return;
			case 386:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)value, dest);
				return;
			case 387:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)value, dest);
				return;
			case 388:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto>)value, dest);
				return;
			case 389:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.MemberStateChangedNotificationDto>)value, dest);
				return;
			case 390:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Notifications.ShowsSelectedNotificationDto>)value, dest);
				return;
			case 391:
				// Lobby-namespace CancelMatchmakingCommand. The gateway type with the same short
				// name has key 10.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, dest);
				return;
			case 392:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Matchmaking.EpisodeStartingNotificationDto>)value, dest);
				return;
			case 393:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Matchmaking.HostCancelledMatchmakingNotificationDto>)value, dest);
				return;
			case 394:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Matchmaking.MatchmakingFailedNotificationDto>)value, dest);
				return;
			case 395:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>)value, dest);
				return;
			case 396:
				// This EpisodeDto is in the lobby Lobbies namespace. No other case casts to a type
				// named EpisodeDto, so its keys are unique by short name: 396, 440 and 946.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>)value, dest);
				return;
			case 397:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)value, dest);
				return;
			case 398:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto>)value, dest);
				return;
			case 399:
				// LobbyMemberRole, LobbyMemberStatus and LobbyState, at 399 to 401, get wrappers
				// like the DTOs. Their Result<T> keys are 443 to 445, and their bare keys are 949
				// to 951.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberRole>)value, dest);
				return;
			case 400:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus>)value, dest);
				return;
			case 401:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyState>)value, dest);
				return;
			case 402:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.ShowRole>)value, dest);
				return;
			case 403:
				// The Lobbies.Modes config types are 403 to 407, 447 to 451 as Result<T> and 953
				// to 957 bare. Their CreateLobby.Modes namesakes are 414 to 418, 458 to 462 and
				// 964 to 968. A config object of one namespace fails the cast under the other
				// namespace's key.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)value, dest);
				return;
			case 404:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, dest);
				return;
			case 405:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, dest);
				return;
			case 406:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)value, dest);
				return;
			case 407:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)value, dest);
				return;
			case 408:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)value, dest);
				return;
			case 409:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)value, dest);
				return;
			case 410:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)value, dest);
				return;
			case 411:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)value, dest);
				return;
			case 412:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>)value, dest);
				return;
			case 413:
				// This QosResultDto is in the lobby CreateLobby namespace. The gateway one uses
				// keys 16, 49 and 750.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>)value, dest);
				return;
			case 414:
				// These CreateLobby.Modes config types share short names with the Lobbies.Modes
				// types at 403 to 407. They are separate types with separate keys.
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>)value, dest);
				return;
			case 415:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, dest);
				return;
			case 416:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, dest);
				return;
			case 417:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview.PreviewLobbyConfigDto>)value, dest);
				return;
			case 418:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto>)value, dest);
				return;
			case 419:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.CloseLobby.CloseLobbyCommand>)value, dest);
				return;
			case 420:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.ClearLobby.ClearLobbyCommand>)value, dest);
				return;
			case 421:
				Write((Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.ChangeMemberStatus.ChangeMemberStatusCommand>)value, dest);
				return;
			case 422:
				// Lobby Result<T> keys start at 422. The bare key is the Result<T> key plus 506,
				// so LobbyShowType is 422 here and 928 bare.
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.LobbyShowType>)value, dest);
				return;
			case 423:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.LobbyType>)value, dest);
				return;
			case 424:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.RawJsonDto>)value, dest);
				return;
			case 425:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)value, dest);
				return;
			case 426:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)value, dest);
				return;
			case 427:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)value, dest);
				return;
			case 428:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)value, dest);
				return;
			case 429:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)value, dest);
				return;
			case 430:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)value, dest);
				return;
			case 431:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)value, dest);
				return;
			case 432:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto>)value, dest);
				return;
			case 433:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.MemberStateChangedNotificationDto>)value, dest);
				return;
			case 434:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Notifications.ShowsSelectedNotificationDto>)value, dest);
				return;
			case 435:
				// This is Result<T> over the lobby CancelMatchmakingCommand, at 391 + 44 = 435.
				// The gateway type with that name has its Result<T> at 43, so these two cases
				// never accept the same object.
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, dest);
				return;
			case 436:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Matchmaking.EpisodeStartingNotificationDto>)value, dest);
				return;
			case 437:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Matchmaking.HostCancelledMatchmakingNotificationDto>)value, dest);
				return;
			case 438:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Matchmaking.MatchmakingFailedNotificationDto>)value, dest);
				return;
			case 439:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>)value, dest);
				return;
			case 440:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>)value, dest);
				return;
			case 441:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)value, dest);
				return;
			case 442:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto>)value, dest);
				return;
			case 443:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberRole>)value, dest);
				return;
			case 444:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus>)value, dest);
				return;
			case 445:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyState>)value, dest);
				return;
			case 446:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.ShowRole>)value, dest);
				return;
			case 447:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)value, dest);
				return;
			case 448:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, dest);
				return;
			case 449:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, dest);
				return;
			case 450:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)value, dest);
				return;
			case 451:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)value, dest);
				return;
			case 452:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)value, dest);
				return;
			case 453:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)value, dest);
				return;
			case 454:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)value, dest);
				return;
			case 455:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)value, dest);
				return;
			case 456:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>)value, dest);
				return;
			case 457:
				// This is Result<T> over the CreateLobby QosResultDto, at 413 + 44 = 457. The
				// gateway QosResultDto has its Result<T> at 49.
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>)value, dest);
				return;
			case 458:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>)value, dest);
				return;
			case 459:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, dest);
				return;
			case 460:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, dest);
				return;
			case 461:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview.PreviewLobbyConfigDto>)value, dest);
				return;
			case 462:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto>)value, dest);
				return;
			case 463:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.CloseLobby.CloseLobbyCommand>)value, dest);
				return;
			case 464:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.ClearLobby.ClearLobbyCommand>)value, dest);
				return;
			case 465:
				Write((Catapult.Protocol.Result<FallGuys.Lobby.Protocol.Client.ChangeMemberStatus.ChangeMemberStatusCommand>)value, dest);
				// 465 = 421 + 44 ends the lobby Result<T> run. The store run starts at 466 in the
				// same block.
				return;
			case 466:
				// Store Message<T> entries run from 466 to 535. The Result<T> entries are 536 to
				// 605, an offset of 70.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)value, dest);
				return;
			case 467:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)value, dest);
				return;
			case 468:
				// IapPaymentDto is 468 here and 538 as Result<T>, but 708 bare, in the short early
				// bare run rather than with most store types from 972 on. The store group has 70
				// types: 21 bare keys sit at 708 to 728, and 49 sit at 972 to 1020.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)value, dest);
				return;
			case 469:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)value, dest);
				return;
			case 470:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)value, dest);
				return;
			case 471:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)value, dest);
				return;
			case 472:
				// Dtos.NoPaymentDto is here, and PurchaseDtos.NoPaymentDto is at 502. They are
				// distinct types even though the short names match.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)value, dest);
				return;
			case 473:
				// PaymentDto at 473 shares the Dtos namespace with the payment types at 468, 470
				// and 472. Its bare key is 974, in the later run, while theirs are 708, 709 and
				// 710.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)value, dest);
				return;
			case 474:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)value, dest);
				return;
			case 475:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)value, dest);
				return;
			case 476:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)value, dest);
				return;
			case 477:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)value, dest);
				return;
			case 478:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)value, dest);
				return;
			case 479:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)value, dest);
				return;
			case 480:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)value, dest);
				return;
			case 481:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreDto>)value, dest);
				return;
			case 482:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoresDto>)value, dest);
				return;
			case 483:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)value, dest);
				return;
			case 484:
				// Four bundle types in this namespace, at 484, 485, 486 and 489, have early bare
				// keys 711 to 714. The rest of the namespace, such as PurchaseLineDto at 487 (bare
				// at 988), appear bare only in the later run.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)value, dest);
				return;
			case 485:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)value, dest);
				return;
			case 486:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)value, dest);
				return;
			case 487:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)value, dest);
				return;
			case 488:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)value, dest);
				return;
			case 489:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)value, dest);
				return;
			case 490:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto>)value, dest);
				return;
			case 491:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyBundleItemDto>)value, dest);
				return;
			case 492:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)value, dest);
				return;
			case 493:
				// This type is 493 here and 563 as Result<T>, but 987 bare. That puts it ahead of
				// the types at 487, 488 and 490 to 492, whose bare keys are 988 to 992. The later
				// store bare run does not follow the Message<T> order.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)value, dest);
				return;
			case 494:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)value, dest);
				return;
			case 495:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto>)value, dest);
				return;
			case 496:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)value, dest);
				return;
			case 497:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)value, dest);
				return;
			case 498:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)value, dest);
				return;
			case 499:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)value, dest);
				return;
			case 500:
				// The PurchaseDtos namespace holds 500 to 503. IapPurchaseDto, ItemPurchaseDto and
				// NoPaymentDto have early bare keys 715 to 717, while PurchaseDto at 503 is bare
				// at 999.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)value, dest);
				return;
			case 501:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)value, dest);
				return;
			case 502:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)value, dest);
				return;
			case 503:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)value, dest);
				return;
			case 504:
				// The Commands.Retrieve types are 504 to 510, 574 to 580 as Result<T> and 1000 to
				// 1006 bare. That is the Message<T> key plus 70 and plus 496.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)value, dest);
				return;
			case 505:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)value, dest);
				return;
			case 506:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)value, dest);
				return;
			case 507:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)value, dest);
				return;
			case 508:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)value, dest);
				return;
			case 509:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)value, dest);
				return;
			case 510:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)value, dest);
				return;
			case 511:
				// StoreItem sits in a namespace nested under Commands.Refunds and closes block 3
				// at 511. It keeps the Retrieve offsets: 511 + 70 = 581 as Result<T> and 511 + 496
				// = 1007 bare.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)value, dest);
				return;
			}
			break;
		// Block 4 covers keys 512 to 639.
		case 4:
			// Keys 512 to 639 arrive here. For example, 606 / 128 = 4 with 94 left over, so the
			// match group starts in this block, after the rest of the store wrappers.
			switch (key)
			{
			case 512:
				// The Commands.Purchase types run from 512 to 535, 24 in all. Their bare keys
				// split in two. Eleven types whose names end in PaymentOption, other than
				// PaymentOption itself, go to 718 to 728. The other thirteen go to 1008 to 1020.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)value, dest);
				return;
			case 513:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)value, dest);
				return;
			case 514:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)value, dest);
				return;
			case 515:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)value, dest);
				return;
			case 516:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)value, dest);
				return;
			case 517:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)value, dest);
				return;
			case 518:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)value, dest);
				return;
			case 519:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)value, dest);
				return;
			case 520:
				// PaymentOption at 520 is bare at 1008, the first key of the later Purchase bare
				// run. That is ahead of the type at 514, which is bare at 1009.
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)value, dest);
				return;
			case 521:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, dest);
				return;
			case 522:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)value, dest);
				return;
			case 523:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)value, dest);
				return;
			case 524:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)value, dest);
				return;
			case 525:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)value, dest);
				return;
			case 526:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)value, dest);
				return;
			case 527:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)value, dest);
				return;
			case 528:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)value, dest);
				return;
			case 529:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)value, dest);
				return;
			case 530:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)value, dest);
				return;
			case 531:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)value, dest);
				return;
			case 532:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)value, dest);
				return;
			case 533:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, dest);
				return;
			case 534:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)value, dest);
				return;
			case 535:
				Write((Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)value, dest);
				return;
			case 536:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)value, dest);
				return;
			case 537:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)value, dest);
				return;
			case 538:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)value, dest);
				return;
			case 539:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)value, dest);
				return;
			case 540:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)value, dest);
				return;
			case 541:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)value, dest);
				return;
			case 542:
				// The Result<T> of Dtos.NoPaymentDto is 472 + 70 = 542, and the PurchaseDtos
				// NoPaymentDto's Result<T> is 572. Their bare keys, 710 and 717, are also
				// separate.
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)value, dest);
				return;
			case 543:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)value, dest);
				return;
			case 544:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)value, dest);
				return;
			case 545:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)value, dest);
				return;
			case 546:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)value, dest);
				return;
			case 547:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)value, dest);
				return;
			case 548:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)value, dest);
				return;
			case 549:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)value, dest);
				return;
			case 550:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)value, dest);
				return;
			case 551:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreDto>)value, dest);
				return;
			case 552:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoresDto>)value, dest);
				return;
			case 553:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)value, dest);
				return;
			case 554:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)value, dest);
				return;
			case 555:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)value, dest);
				return;
			case 556:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)value, dest);
				return;
			case 557:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)value, dest);
				return;
			case 558:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)value, dest);
				return;
			case 559:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)value, dest);
				return;
			case 560:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto>)value, dest);
				return;
			case 561:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyBundleItemDto>)value, dest);
				return;
			case 562:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)value, dest);
				return;
			case 563:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)value, dest);
				return;
			case 564:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)value, dest);
				return;
			case 565:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto>)value, dest);
				return;
			case 566:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)value, dest);
				return;
			case 567:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)value, dest);
				return;
			case 568:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)value, dest);
				return;
			case 569:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)value, dest);
				return;
			case 570:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)value, dest);
				return;
			case 571:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)value, dest);
				return;
			case 572:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)value, dest);
				return;
			case 573:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)value, dest);
				return;
			case 574:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)value, dest);
				return;
			case 575:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)value, dest);
				return;
			case 576:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)value, dest);
				return;
			case 577:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)value, dest);
				return;
			case 578:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)value, dest);
				return;
			case 579:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)value, dest);
				return;
			case 580:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)value, dest);
				return;
			case 581:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)value, dest);
				return;
			case 582:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)value, dest);
				return;
			case 583:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)value, dest);
				return;
			case 584:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)value, dest);
				return;
			case 585:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)value, dest);
				return;
			case 586:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)value, dest);
				return;
			case 587:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)value, dest);
				return;
			case 588:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)value, dest);
				return;
			case 589:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)value, dest);
				return;
			case 590:
				// Result<PaymentOption> is 520 + 70 = 590, although its bare key, 1008, is far
				// from the option types at 718 to 728. The wrapper runs keep every store type in
				// Message<T> order.
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)value, dest);
				return;
			case 591:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, dest);
				return;
			case 592:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)value, dest);
				return;
			case 593:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)value, dest);
				return;
			case 594:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)value, dest);
				return;
			case 595:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)value, dest);
				return;
			case 596:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)value, dest);
				return;
			case 597:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)value, dest);
				return;
			case 598:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)value, dest);
				return;
			case 599:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)value, dest);
				return;
			case 600:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)value, dest);
				return;
			case 601:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)value, dest);
				return;
			case 602:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)value, dest);
				return;
			case 603:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, dest);
				return;
			case 604:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)value, dest);
				return;
			case 605:
				Write((Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)value, dest);
				// 605 = 535 + 70 ends the store Result<T> run. The match group starts at 606 in
				// the same block.
				return;
			// The match Message<T> entries are 606 to 614, and the Result<T> entries are 615 to
			// 623.
			case 606:
				// The match types are 606 to 614. Each Result<T> key is 9 higher and each bare key
				// 415 higher, so MatchUpdateDto is 606, 615 and 1021.
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>)value, dest);
				return;
			case 607:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery>)value, dest);
				return;
			case 608:
				// This type's name repeats its namespace, MatchStatus.MatchStatus. It is 608 here,
				// 617 as Result<T> and 1023 bare, while MatchStatusDto next to it is 609, 618 and
				// 1024.
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus>)value, dest);
				return;
			case 609:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto>)value, dest);
				return;
			case 610:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto>)value, dest);
				return;
			case 611:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.Matches.MatchDto>)value, dest);
				return;
			case 612:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.Matches.PartyDto>)value, dest);
				return;
			case 613:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.Matches.PlayerDto>)value, dest);
				return;
			case 614:
				Write((Catapult.Protocol.Message<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)value, dest);
				return;
			case 615:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>)value, dest);
				return;
			case 616:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery>)value, dest);
				return;
			case 617:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus>)value, dest);
				return;
			case 618:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto>)value, dest);
				return;
			case 619:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto>)value, dest);
				return;
			case 620:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>)value, dest);
				return;
			case 621:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>)value, dest);
				return;
			case 622:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>)value, dest);
				return;
			case 623:
				Write((Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)value, dest);
				return;
			// Login Message<T> entries run from 624 to 649, spanning blocks 4 and 5. The Result<T>
			// entries are 650 to 675.
			case 624:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)value, dest);
				return;
			case 625:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)value, dest);
				return;
			case 626:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)value, dest);
				return;
			case 627:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)value, dest);
				return;
			case 628:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)value, dest);
				return;
			case 629:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)value, dest);
				return;
			case 630:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)value, dest);
				return;
			case 631:
				// The Responses.Admin types at 631 and 632 sit inside the Responses run, before
				// the Requests types that start at 633. Their Result<T> keys are 657 and 658.
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)value, dest);
				return;
			case 632:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)value, dest);
				return;
			case 633:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)value, dest);
				return;
			case 634:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)value, dest);
				return;
			case 635:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)value, dest);
				return;
			case 636:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)value, dest);
				return;
			case 637:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)value, dest);
				return;
			case 638:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest>)value, dest);
				return;
			case 639:
				// RefreshSessionTokenRequest is 639 here, 665 as Result<T> and 1045 bare. The
				// login group uses +26 and +406 throughout.
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)value, dest);
				return;
			}
			break;
		// Block 5 covers keys 640 to 767.
		case 5:
			// Keys 640 to 767 arrive here. For example, 700 / 128 = 5 with 60 left over, so
			// Result<AuthenticationResponse> at 700 is found in this block.
			switch (key)
			{
			case 640:
				// 640 = 5 × 128 opens block 5 with RemoveAndAddIdentityRequest. Its Result<T> is
				// 666 and its bare key is 1046.
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)value, dest);
				return;
			case 641:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)value, dest);
				return;
			case 642:
				// The Requests.Admin types are 642 to 649, with Result<T> keys 668 to 675 and bare
				// keys 1048 to 1055.
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)value, dest);
				return;
			case 643:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)value, dest);
				return;
			case 644:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest>)value, dest);
				return;
			case 645:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)value, dest);
				return;
			case 646:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)value, dest);
				return;
			case 647:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)value, dest);
				return;
			case 648:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)value, dest);
				return;
			case 649:
				Write((Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)value, dest);
				return;
			case 650:
				// Each login Result<T> key is its Message<T> key plus 26, so AccountResponse is
				// 624 and 650.
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)value, dest);
				return;
			case 651:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)value, dest);
				return;
			case 652:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)value, dest);
				return;
			case 653:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)value, dest);
				return;
			case 654:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)value, dest);
				return;
			case 655:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)value, dest);
				return;
			case 656:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)value, dest);
				return;
			case 657:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)value, dest);
				return;
			case 658:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)value, dest);
				return;
			case 659:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)value, dest);
				return;
			case 660:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)value, dest);
				return;
			case 661:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)value, dest);
				return;
			case 662:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)value, dest);
				return;
			case 663:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)value, dest);
				return;
			case 664:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest>)value, dest);
				return;
			case 665:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)value, dest);
				return;
			case 666:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)value, dest);
				return;
			case 667:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)value, dest);
				return;
			case 668:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)value, dest);
				return;
			case 669:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)value, dest);
				return;
			case 670:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest>)value, dest);
				return;
			case 671:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)value, dest);
				return;
			case 672:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)value, dest);
				return;
			case 673:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)value, dest);
				return;
			case 674:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)value, dest);
				return;
			case 675:
				Write((Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)value, dest);
				// 675 = 649 + 26 ends the login Result<T> run.
				return;
			// Keys 676 to 679 are non-generic protocol types with no Message<T> or Result<T>
			// wrapper.
			case 676:
				// Each of the four non-generic types here has one key. A value passes only if its
				// runtime type is the cast type or derives from it. A Message<T> or Result<T>
				// object passed with one of these keys throws unless it is such a subtype.
				Write((Catapult.Protocol.KeepAliveMessage)value, dest);
				return;
			case 677:
				// This is the non-generic Result, which is distinct from the Result<T> wrappers.
				Write((Catapult.Protocol.Result)value, dest);
				return;
			case 678:
				// ErrorMessage at 678 is a different type from ErrorDescription and ErrorDetails
				// in the same Internal namespace. Those two have wrappers at 683, 684, 688 and 689
				// and bare keys 1060 and 1061, while ErrorMessage has only this key.
				Write((Catapult.Protocol.Internal.ErrorMessage)value, dest);
				return;
			case 679:
				Write((Catapult.Protocol.Internal.Heartbeat)value, dest);
				// Heartbeat at 679 is the last non-generic protocol key before the shared-type
				// wrappers start at 680.
				return;
			// These are Message<T> and Result<T> wrappers around the shared protocol types. The
			// bare forms come later, at 1057 to 1061.
			case 680:
				Write((Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>)value, dest);
				return;
			case 681:
				// DateTimeOffsetSurrogate has a key in all three families, 681, 686 and 1058, like
				// the other shared types.
				Write((Catapult.Protocol.Message<Catapult.Protocol.DateTimeOffsetSurrogate>)value, dest);
				return;
			case 682:
				Write((Catapult.Protocol.Message<Catapult.Protocol.MessageBatch>)value, dest);
				return;
			case 683:
				Write((Catapult.Protocol.Message<Catapult.Protocol.Internal.ErrorDescription>)value, dest);
				return;
			case 684:
				Write((Catapult.Protocol.Message<Catapult.Protocol.Internal.ErrorDetails>)value, dest);
				return;
			case 685:
				// Result<T> over the shared types runs from 685 to 689, five above the Message<T>
				// keys, so ContentTargeting is 680 and 685.
				Write((Catapult.Protocol.Result<Catapult.Protocol.ContentTargeting>)value, dest);
				return;
			case 686:
				Write((Catapult.Protocol.Result<Catapult.Protocol.DateTimeOffsetSurrogate>)value, dest);
				return;
			case 687:
				Write((Catapult.Protocol.Result<Catapult.Protocol.MessageBatch>)value, dest);
				return;
			case 688:
				Write((Catapult.Protocol.Result<Catapult.Protocol.Internal.ErrorDescription>)value, dest);
				return;
			case 689:
				Write((Catapult.Protocol.Result<Catapult.Protocol.Internal.ErrorDetails>)value, dest);
				return;
			case 690:
				// These Services.Gateway types form a separate group from the gateway types at 8
				// to 40, and the two groups share no short name. AuthenticationRequest is 690 here
				// and 690 + 9 = 699 as Result<T>.
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)value, dest);
				return;
			case 691:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)value, dest);
				return;
			case 692:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification>)value, dest);
				return;
			case 693:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand>)value, dest);
				return;
			case 694:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventsCommand>)value, dest);
				return;
			case 695:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)value, dest);
				return;
			case 696:
				// SessionClosedReason at 696 sits next to SessionClosedMessage at 695 but is its
				// own type with its own keys: 705 as Result<T> and 1068 bare.
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)value, dest);
				return;
			case 697:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)value, dest);
				return;
			case 698:
				Write((Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)value, dest);
				return;
			case 699:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)value, dest);
				return;
			case 700:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)value, dest);
				return;
			case 701:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification>)value, dest);
				return;
			case 702:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand>)value, dest);
				return;
			case 703:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventsCommand>)value, dest);
				return;
			case 704:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)value, dest);
				return;
			case 705:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)value, dest);
				return;
			case 706:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)value, dest);
				return;
			case 707:
				Write((Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)value, dest);
				// 707 = 698 + 9 ends the wrapper families. From 708 on, no case casts to
				// Message<T> or Result<T>.
				return;
			// Bare, unwrapped store payment and bundle types start here. Only some of the store
			// types are listed at this point. The others follow from 972, so bare keys cannot be
			// worked out from a fixed offset.
			case 708:
				Write((FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)value, dest);
				return;
			case 709:
				Write((FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)value, dest);
				return;
			case 710:
				// Dtos.NoPaymentDto is bare at 710, next to its Dtos neighbours at 708 and 709.
				// The PurchaseDtos NoPaymentDto is bare at 717, with the purchase types.
				Write((FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto)value, dest);
				return;
			case 711:
				// CostumeSetBundleDto, DefaultBundleDto, DiscountBundleDto and
				// SeasonPassBundleDto, at 711 to 714, come from Message<T> keys 484, 485, 486 and
				// 489. The bundle type at 493 is not among them, and its bare key is 987.
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto)value, dest);
				return;
			case 712:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto)value, dest);
				return;
			case 713:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)value, dest);
				return;
			case 714:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto)value, dest);
				return;
			case 715:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto)value, dest);
				return;
			case 716:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)value, dest);
				return;
			case 717:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)value, dest);
				return;
			case 718:
				// Keys 718 to 728 hold the eleven Purchase types whose names end in PaymentOption,
				// taken from Message<T> keys 512, 513, 518, 519, 522, 526, 529, 531, 532, 534 and
				// 535. PaymentOption itself is not in this run and is bare at 1008.
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption)value, dest);
				return;
			case 719:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)value, dest);
				return;
			case 720:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)value, dest);
				return;
			case 721:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)value, dest);
				return;
			case 722:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)value, dest);
				return;
			case 723:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption)value, dest);
				return;
			case 724:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)value, dest);
				return;
			case 725:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption)value, dest);
				return;
			case 726:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption)value, dest);
				return;
			case 727:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)value, dest);
				return;
			case 728:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)value, dest);
				// Header types are written under their own keys, separate from the messages that
				// carry them.
				return;
			case 729:
				// AuthHeader is in the Internal namespace, unlike the seven Headers types at 730
				// to 736, but it sits in the same run. None of the header types has a Message<T>
				// or Result<T> key.
				Write((Catapult.Protocol.Internal.AuthHeader)value, dest);
				return;
			case 730:
				Write((Catapult.Protocol.Headers.CorrelationHeader)value, dest);
				return;
			case 731:
				Write((Catapult.Protocol.Headers.DateTimeOverrideHeader)value, dest);
				return;
			case 732:
				// OperationHeader at 732 and OperationType at 1078 are separate types with
				// separate keys. A value of one fails the cast for the other.
				Write((Catapult.Protocol.Headers.OperationHeader)value, dest);
				return;
			case 733:
				Write((Catapult.Protocol.Headers.RequestTimeHeader)value, dest);
				return;
			case 734:
				Write((Catapult.Protocol.Headers.TimestampHeader)value, dest);
				return;
			case 735:
				Write((Catapult.Protocol.Headers.TraceHeader)value, dest);
				return;
			case 736:
				Write((Catapult.Protocol.Headers.UserSessionHeader)value, dest);
				return;
			// Bare types for the targeting, gateway, player and lobby groups start here. The order
			// mostly follows the Message<T> run but not always. For example, PlatformPocketDto
			// (778) comes before GetWalletQuery (779), which is the reverse of the Message<T>
			// order. Take each key from its case, not from an offset.
			case 737:
				Write((FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto)value, dest);
				return;
			// The non-generic Message sits among the targeting types at 738. It is separate from
			// the Message<T> wrappers.
			case 738:
				Write((Catapult.Protocol.Message)value, dest);
				return;
			case 739:
				// ResolveTargetedItemsCommand, TargetingResultDto and TargetingResultsDto are bare
				// at 739 to 741. With 741 taken, the gateway bare run starts at 742 with no gap.
				Write((FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand)value, dest);
				return;
			case 740:
				Write((FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)value, dest);
				return;
			case 741:
				Write((FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto)value, dest);
				return;
			case 742:
				Write((FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)value, dest);
				return;
			case 743:
				Write((FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand)value, dest);
				return;
			case 744:
				// The gateway CancelMatchmakingCommand is bare at 10 + 734 = 744, and the lobby
				// type with the same name is bare at 391 + 550 = 941.
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.CancelMatchmakingCommand)value, dest);
				return;
			case 745:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand)value, dest);
				return;
			case 746:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand)value, dest);
				return;
			case 747:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)value, dest);
				return;
			case 748:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled)value, dest);
				return;
			case 749:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)value, dest);
				return;
			case 750:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)value, dest);
				return;
			case 751:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto)value, dest);
				return;
			case 752:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery)value, dest);
				return;
			case 753:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto)value, dest);
				return;
			case 754:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto)value, dest);
				return;
			case 755:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery)value, dest);
				return;
			case 756:
				// MatchmakingResult at 756 is a gateway Fn type and is separate from the match
				// group at 606 onward. Its wrapper keys are 22 and 55.
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult)value, dest);
				return;
			case 757:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto)value, dest);
				return;
			case 758:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)value, dest);
				return;
			case 759:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)value, dest);
				return;
			case 760:
				Write((FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult)value, dest);
				return;
			case 761:
				Write((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)value, dest);
				return;
			case 762:
				Write((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)value, dest);
				return;
			case 763:
				Write((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)value, dest);
				return;
			case 764:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)value, dest);
				return;
			case 765:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)value, dest);
				return;
			case 766:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)value, dest);
				return;
			case 767:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand)value, dest);
				// 767 = 33 + 734 is the last key of block 5. The gateway bare run continues at 768
				// in block 6.
				return;
			}
			break;
		// Block 6 covers keys 768 to 895.
		case 6:
			// Keys 768 to 895 arrive here. For example, 800 / 128 = 6 with 32 left over, so
			// SeasonHistoryDto at 800 is found in this block.
			switch (key)
			{
			case 768:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand)value, dest);
				return;
			case 769:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand)value, dest);
				return;
			case 770:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)value, dest);
				return;
			case 771:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)value, dest);
				return;
			case 772:
				Write((FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)value, dest);
				return;
			case 773:
				Write((FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand)value, dest);
				return;
			case 774:
				Write((FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse)value, dest);
				// 774 = 40 + 734 ends the gateway bare run. The player bare run starts at 775 with
				// 74 + 701.
				return;
			case 775:
				Write((FallGuys.Player.Protocol.Client.InitializePlayerStateCommand)value, dest);
				return;
			case 776:
				Write((FallGuys.Player.Protocol.Client.PlayerTagDto)value, dest);
				return;
			case 777:
				Write((FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)value, dest);
				return;
			case 778:
				Write((FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)value, dest);
				return;
			// These two keys are swapped compared with the Message<T> order at 77 and 78.
			case 779:
				Write((FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery)value, dest);
				return;
			case 780:
				// After the reversed pair, WalletDto is back on the 701 offset: 79 + 701 = 780.
				Write((FallGuys.Player.Protocol.Client.Wallet.WalletDto)value, dest);
				return;
			case 781:
				Write((FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto)value, dest);
				return;
			case 782:
				Write((FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)value, dest);
				return;
			case 783:
				Write((FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)value, dest);
				return;
			case 784:
				Write((FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery)value, dest);
				return;
			case 785:
				Write((FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)value, dest);
				return;
			case 786:
				Write((FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto)value, dest);
				return;
			case 787:
				Write((FallGuys.Player.Protocol.Client.SkillScores.DebugOverrideSkillScoreCommand)value, dest);
				return;
			case 788:
				Write((FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto)value, dest);
				return;
			case 789:
				Write((FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery)value, dest);
				return;
			case 790:
				Write((FallGuys.Player.Protocol.Client.ShowSelector.ShowDto)value, dest);
				return;
			case 791:
				Write((FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand)value, dest);
				return;
			case 792:
				Write((FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand)value, dest);
				return;
			case 793:
				Write((FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery)value, dest);
				return;
			case 794:
				Write((FallGuys.Player.Protocol.Client.Settings.SettingsDto)value, dest);
				return;
			case 795:
				Write((FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery)value, dest);
				return;
			case 796:
				Write((FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery)value, dest);
				return;
			case 797:
				Write((FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)value, dest);
				return;
			case 798:
				Write((FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)value, dest);
				return;
			case 799:
				Write((FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)value, dest);
				return;
			case 800:
				Write((FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)value, dest);
				return;
			case 801:
				Write((FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto)value, dest);
				return;
			case 802:
				Write((FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery)value, dest);
				return;
			case 803:
				Write((FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand)value, dest);
				return;
			case 804:
				Write((FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto)value, dest);
				return;
			case 805:
				Write((FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand)value, dest);
				return;
			case 806:
				Write((FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)value, dest);
				return;
			case 807:
				Write((FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)value, dest);
				return;
			case 808:
				// ClaimedRewardsDto is 106 + 702 = 808, one above the 701 offset, because
				// RewardClaimedDto took 807 before it.
				Write((FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)value, dest);
				return;
			case 809:
				Write((FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)value, dest);
				return;
			case 810:
				Write((FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)value, dest);
				return;
			case 811:
				Write((FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)value, dest);
				return;
			case 812:
				// RewardDto is 111 + 701 = 812. With RewardClaimedDto now behind it, the offset is
				// back to 701.
				Write((FallGuys.Player.Protocol.Client.Rewards.RewardDto)value, dest);
				return;
			case 813:
				Write((FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto)value, dest);
				return;
			case 814:
				Write((FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery)value, dest);
				return;
			case 815:
				Write((FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto)value, dest);
				return;
			case 816:
				Write((FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto)value, dest);
				return;
			case 817:
				Write((FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto)value, dest);
				return;
			case 818:
				Write((FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto)value, dest);
				return;
			case 819:
				Write((FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)value, dest);
				return;
			case 820:
				Write((FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)value, dest);
				return;
			case 821:
				Write((FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)value, dest);
				return;
			case 822:
				Write((FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto)value, dest);
				return;
			case 823:
				Write((FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand)value, dest);
				return;
			case 824:
				Write((FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand)value, dest);
				return;
			case 825:
				Write((FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery)value, dest);
				return;
			case 826:
				Write((FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto)value, dest);
				return;
			case 827:
				Write((FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto)value, dest);
				return;
			case 828:
				Write((FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto)value, dest);
				return;
			case 829:
				Write((FallGuys.Player.Protocol.Client.Profile.GetProfileQuery)value, dest);
				return;
			case 830:
				Write((FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery)value, dest);
				return;
			case 831:
				Write((FallGuys.Player.Protocol.Client.Profile.PlayerNameDto)value, dest);
				return;
			case 832:
				Write((FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage)value, dest);
				return;
			case 833:
				Write((FallGuys.Player.Protocol.Client.Profile.ProfileDto)value, dest);
				return;
			case 834:
				Write((FallGuys.Player.Protocol.Client.Profile.RandomNameDto)value, dest);
				return;
			case 835:
				Write((FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)value, dest);
				return;
			case 836:
				Write((FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)value, dest);
				return;
			case 837:
				Write((FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)value, dest);
				return;
			case 838:
				Write((FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)value, dest);
				return;
			case 839:
				Write((FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)value, dest);
				return;
			case 840:
				Write((FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)value, dest);
				return;
			case 841:
				Write((FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest)value, dest);
				return;
			case 842:
				Write((FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery)value, dest);
				return;
			case 843:
				Write((FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)value, dest);
				return;
			case 844:
				Write((FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)value, dest);
				return;
			case 845:
				Write((FallGuys.Player.Protocol.Client.Metrics.MetricContextType)value, dest);
				return;
			case 846:
				Write((FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)value, dest);
				return;
			case 847:
				// MetricValueDto at 847 = 146 + 701 is back on the usual offset after the three
				// reordered Metrics keys.
				Write((FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)value, dest);
				return;
			case 848:
				Write((FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)value, dest);
				return;
			case 849:
				Write((FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto)value, dest);
				return;
			case 850:
				Write((FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)value, dest);
				return;
			case 851:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)value, dest);
				return;
			case 852:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand)value, dest);
				return;
			case 853:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand)value, dest);
				return;
			case 854:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand)value, dest);
				return;
			case 855:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand)value, dest);
				return;
			case 856:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand)value, dest);
				return;
			case 857:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery)value, dest);
				return;
			case 858:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)value, dest);
				return;
			case 859:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)value, dest);
				return;
			case 860:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)value, dest);
				return;
			case 861:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)value, dest);
				return;
			case 862:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto)value, dest);
				return;
			case 863:
				Write((FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand)value, dest);
				return;
			case 864:
				Write((FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)value, dest);
				return;
			case 865:
				Write((FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto)value, dest);
				return;
			case 866:
				Write((FallGuys.Player.Protocol.Client.Episodes.EpisodeHistoryDto)value, dest);
				return;
			case 867:
				Write((FallGuys.Player.Protocol.Client.Episodes.GetEpisodeHistoryQuery)value, dest);
				return;
			case 868:
				Write((FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery)value, dest);
				return;
			case 869:
				Write((FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)value, dest);
				return;
			case 870:
				Write((FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse)value, dest);
				return;
			case 871:
				Write((FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto)value, dest);
				return;
			case 872:
				Write((FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand)value, dest);
				return;
			case 873:
				Write((FallGuys.Player.Protocol.Client.Episodes.RoundReportDto)value, dest);
				return;
			case 874:
				Write((FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto)value, dest);
				// 874 = 173 + 701 is the last player bare key on the 701 offset. The next key goes
				// to the list type.
				return;
			// A list type gets its own key and is written as a whole here, separate from its
			// element type at 876.
			case 875:
				// The cast requires a List<UnclaimedFameTierRewardDto> or a subclass of it. An
				// array, another collection of the same elements, or a List of any other element
				// type fails and throws InvalidCastException.
				Write((System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)value, dest);
				return;
			case 876:
				// UnclaimedFameTierRewardDto is 175 + 701 = 876, one key after its list at 875.
				Write((FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto)value, dest);
				return;
			case 877:
				// UgcLevel is 174 as Message<T> but 877 here, 703 higher, because both the list
				// and UnclaimedFameTierRewardDto were placed before it.
				Write((FallGuys.Player.Protocol.Client.Episodes.UgcLevel)value, dest);
				return;
			case 878:
				Write((FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand)value, dest);
				return;
			case 879:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)value, dest);
				return;
			case 880:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)value, dest);
				return;
			case 881:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)value, dest);
				return;
			case 882:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)value, dest);
				return;
			case 883:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)value, dest);
				return;
			case 884:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)value, dest);
				return;
			case 885:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)value, dest);
				return;
			case 886:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)value, dest);
				return;
			case 887:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)value, dest);
				return;
			case 888:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto)value, dest);
				return;
			case 889:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto)value, dest);
				return;
			case 890:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto)value, dest);
				return;
			case 891:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto)value, dest);
				return;
			case 892:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto)value, dest);
				return;
			case 893:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto)value, dest);
				return;
			case 894:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.PatternDto)value, dest);
				return;
			case 895:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto)value, dest);
				// PlinthDto closes block 6 at 193 + 702 = 895. The next Cosmetics type,
				// PunchlineDto, opens block 7 at 896.
				return;
			}
			break;
		// Block 7 covers keys 896 to 1023.
		case 7:
			// Keys 896 to 1023 arrive here. For example, 1000 / 128 = 7 with 104 left over, so the
			// first Retrieve bare key is found in this block.
			switch (key)
			{
			case 896:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto)value, dest);
				return;
			case 897:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand)value, dest);
				return;
			case 898:
				Write((FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto)value, dest);
				return;
			case 899:
				Write((FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto)value, dest);
				return;
			case 900:
				Write((FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)value, dest);
				return;
			case 901:
				Write((FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto)value, dest);
				return;
			case 902:
				Write((FallGuys.Player.Protocol.Client.Challenges.ChallengeDto)value, dest);
				return;
			case 903:
				Write((FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto)value, dest);
				return;
			case 904:
				Write((FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupsDto)value, dest);
				return;
			case 905:
				Write((FallGuys.Player.Protocol.Client.Challenges.ChallengesDto)value, dest);
				return;
			case 906:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand)value, dest);
				return;
			case 907:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand)value, dest);
				return;
			case 908:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand)value, dest);
				return;
			case 909:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)value, dest);
				return;
			case 910:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand)value, dest);
				return;
			case 911:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand)value, dest);
				return;
			case 912:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand)value, dest);
				return;
			case 913:
				Write((FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressCommand)value, dest);
				return;
			case 914:
				Write((FallGuys.Player.Protocol.Client.Challenges.GetChallengesQuery)value, dest);
				return;
			case 915:
				Write((FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery)value, dest);
				return;
			case 916:
				Write((FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)value, dest);
				return;
			case 917:
				Write((FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand)value, dest);
				return;
			case 918:
				Write((FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand)value, dest);
				return;
			case 919:
				Write((FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand)value, dest);
				return;
			case 920:
				Write((FallGuys.Player.Protocol.Client.Achievements.AchievementDto)value, dest);
				return;
			case 921:
				Write((FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto)value, dest);
				return;
			case 922:
				Write((FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto)value, dest);
				return;
			case 923:
				Write((FallGuys.Player.Protocol.Client.Achievements.AchievementsDto)value, dest);
				return;
			case 924:
				Write((FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery)value, dest);
				return;
			case 925:
				Write((FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery)value, dest);
				return;
			case 926:
				Write((FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand)value, dest);
				return;
			case 927:
				Write((FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand)value, dest);
				// 927 = 225 + 702 is the last player bare key. The lobby bare run starts at 928 =
				// 378 + 550.
				return;
			case 928:
				Write((FallGuys.Lobby.Protocol.Client.LobbyShowType)value, dest);
				return;
			case 929:
				Write((FallGuys.Lobby.Protocol.Client.LobbyType)value, dest);
				return;
			case 930:
				Write((FallGuys.Lobby.Protocol.Client.RawJsonDto)value, dest);
				return;
			case 931:
				Write((FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand)value, dest);
				return;
			case 932:
				Write((FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)value, dest);
				return;
			case 933:
				Write((FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)value, dest);
				return;
			case 934:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)value, dest);
				return;
			case 935:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)value, dest);
				return;
			case 936:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)value, dest);
				return;
			case 937:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)value, dest);
				return;
			case 938:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto)value, dest);
				return;
			case 939:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.MemberStateChangedNotificationDto)value, dest);
				return;
			case 940:
				Write((FallGuys.Lobby.Protocol.Client.Notifications.ShowsSelectedNotificationDto)value, dest);
				return;
			case 941:
				Write((FallGuys.Lobby.Protocol.Client.Matchmaking.CancelMatchmakingCommand)value, dest);
				return;
			case 942:
				Write((FallGuys.Lobby.Protocol.Client.Matchmaking.EpisodeStartingNotificationDto)value, dest);
				return;
			case 943:
				Write((FallGuys.Lobby.Protocol.Client.Matchmaking.HostCancelledMatchmakingNotificationDto)value, dest);
				return;
			case 944:
				Write((FallGuys.Lobby.Protocol.Client.Matchmaking.MatchmakingFailedNotificationDto)value, dest);
				return;
			case 945:
				Write((FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand)value, dest);
				return;
			case 946:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto)value, dest);
				return;
			case 947:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)value, dest);
				return;
			case 948:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)value, dest);
				return;
			case 949:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberRole)value, dest);
				return;
			case 950:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus)value, dest);
				return;
			case 951:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.LobbyState)value, dest);
				return;
			case 952:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.ShowRole)value, dest);
				return;
			case 953:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto)value, dest);
				return;
			case 954:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto)value, dest);
				return;
			case 955:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto)value, dest);
				return;
			case 956:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto)value, dest);
				return;
			case 957:
				Write((FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)value, dest);
				return;
			case 958:
				Write((FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)value, dest);
				return;
			case 959:
				Write((FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)value, dest);
				return;
			case 960:
				Write((FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)value, dest);
				return;
			case 961:
				Write((FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)value, dest);
				return;
			case 962:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand)value, dest);
				return;
			case 963:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto)value, dest);
				return;
			case 964:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto)value, dest);
				return;
			case 965:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto)value, dest);
				return;
			case 966:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto)value, dest);
				return;
			case 967:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview.PreviewLobbyConfigDto)value, dest);
				return;
			case 968:
				Write((FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto)value, dest);
				return;
			case 969:
				Write((FallGuys.Lobby.Protocol.Client.CloseLobby.CloseLobbyCommand)value, dest);
				return;
			case 970:
				Write((FallGuys.Lobby.Protocol.Client.ClearLobby.ClearLobbyCommand)value, dest);
				return;
			case 971:
				Write((FallGuys.Lobby.Protocol.Client.ChangeMemberStatus.ChangeMemberStatusCommand)value, dest);
				// 971 = 421 + 550 ends the lobby bare run. The rest of the store bare keys start
				// at 972.
				return;
			case 972:
				// CompletedPurchaseDto is 466 as Message<T> and 972 bare, 506 higher. That offset
				// does not hold through the store run: the next-but-one bare key, 974, comes from
				// Message<T> key 473.
				Write((FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)value, dest);
				return;
			case 973:
				Write((FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)value, dest);
				return;
			case 974:
				Write((FallGuys.Store.Protocol.Client.Dtos.PaymentDto)value, dest);
				return;
			case 975:
				Write((FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)value, dest);
				return;
			case 976:
				Write((FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)value, dest);
				return;
			case 977:
				Write((FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto)value, dest);
				return;
			case 978:
				Write((FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto)value, dest);
				return;
			case 979:
				Write((FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)value, dest);
				return;
			case 980:
				Write((FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto)value, dest);
				return;
			case 981:
				Write((FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)value, dest);
				return;
			case 982:
				Write((FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)value, dest);
				return;
			case 983:
				Write((FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto)value, dest);
				return;
			case 984:
				Write((FallGuys.Store.Protocol.Client.Dtos.StoreDto)value, dest);
				return;
			case 985:
				Write((FallGuys.Store.Protocol.Client.Dtos.StoresDto)value, dest);
				return;
			case 986:
				Write((FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto)value, dest);
				return;
			case 987:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)value, dest);
				return;
			case 988:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)value, dest);
				return;
			case 989:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)value, dest);
				return;
			case 990:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto)value, dest);
				return;
			case 991:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyBundleItemDto)value, dest);
				return;
			case 992:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)value, dest);
				return;
			case 993:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)value, dest);
				return;
			case 994:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto)value, dest);
				return;
			case 995:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto)value, dest);
				return;
			case 996:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto)value, dest);
				return;
			case 997:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto)value, dest);
				return;
			case 998:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto)value, dest);
				return;
			case 999:
				Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)value, dest);
				return;
			case 1000:
				// 1000 = 504 + 496. The Retrieve types and StoreItem keep this offset up to 1007.
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery)value, dest);
				return;
			case 1001:
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery)value, dest);
				return;
			case 1002:
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery)value, dest);
				return;
			case 1003:
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery)value, dest);
				return;
			case 1004:
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery)value, dest);
				return;
			case 1005:
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery)value, dest);
				return;
			case 1006:
				Write((FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery)value, dest);
				return;
			case 1007:
				Write((FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem)value, dest);
				return;
			case 1008:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value, dest);
				return;
			case 1009:
				// The type at 514 is bare at 1009, one after PaymentOption. The later Purchase
				// bare keys follow Message<T> order, except that PaymentOption comes first and the
				// PaymentOption-named types are not included.
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand)value, dest);
				return;
			case 1010:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand)value, dest);
				return;
			case 1011:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)value, dest);
				return;
			case 1012:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)value, dest);
				return;
			case 1013:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)value, dest);
				return;
			case 1014:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand)value, dest);
				return;
			case 1015:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice)value, dest);
				return;
			case 1016:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand)value, dest);
				return;
			case 1017:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult)value, dest);
				return;
			case 1018:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand)value, dest);
				return;
			case 1019:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand)value, dest);
				return;
			case 1020:
				Write((FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)value, dest);
				// 1020 is the last store bare key, from Message<T> key 533. The match bare keys
				// follow at 1021.
				return;
			case 1021:
				Write((FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto)value, dest);
				return;
			case 1022:
				Write((FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery)value, dest);
				return;
			case 1023:
				Write((FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus)value, dest);
				// 1023 closes block 7. The next match type, MatchStatusDto, opens block 8 at 1024.
				return;
			}
			break;
		// Block 8 covers keys 1024 to 1151, but its cases stop at 1079. Keys 1080 to 1151 reach
		// the break and write nothing.
		case 8:
			// Keys 1024 to 1151 arrive here. For example, 1056 / 128 = 8 with 32 left over, so
			// MessageHeader is found in this block.
			switch (key)
			{
			case 1024:
				Write((FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto)value, dest);
				return;
			case 1025:
				Write((FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto)value, dest);
				return;
			case 1026:
				Write((FallGuys.Match.Protocol.Client.Matches.MatchDto)value, dest);
				return;
			case 1027:
				Write((FallGuys.Match.Protocol.Client.Matches.PartyDto)value, dest);
				return;
			case 1028:
				Write((FallGuys.Match.Protocol.Client.Matches.PlayerDto)value, dest);
				return;
			case 1029:
				Write((FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto)value, dest);
				// 1029 = 614 + 415 ends the match bare run.
				return;
			case 1030:
				// Each login bare key is its Message<T> key plus 406, so AccountResponse is 624
				// and 1030, and the last login type, 649, is 1055.
				Write((Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)value, dest);
				return;
			case 1031:
				Write((Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)value, dest);
				return;
			case 1032:
				Write((Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)value, dest);
				return;
			case 1033:
				Write((Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)value, dest);
				return;
			case 1034:
				Write((Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)value, dest);
				return;
			case 1035:
				Write((Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)value, dest);
				return;
			case 1036:
				Write((Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)value, dest);
				return;
			case 1037:
				Write((Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse)value, dest);
				return;
			case 1038:
				Write((Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse)value, dest);
				return;
			case 1039:
				Write((Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)value, dest);
				return;
			case 1040:
				Write((Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)value, dest);
				return;
			case 1041:
				Write((Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)value, dest);
				return;
			case 1042:
				Write((Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)value, dest);
				return;
			case 1043:
				Write((Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)value, dest);
				return;
			case 1044:
				Write((Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest)value, dest);
				return;
			case 1045:
				Write((Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest)value, dest);
				return;
			case 1046:
				Write((Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest)value, dest);
				return;
			case 1047:
				Write((Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)value, dest);
				return;
			case 1048:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)value, dest);
				return;
			case 1049:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest)value, dest);
				return;
			case 1050:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)value, dest);
				return;
			case 1051:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest)value, dest);
				return;
			case 1052:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest)value, dest);
				return;
			case 1053:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest)value, dest);
				return;
			case 1054:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)value, dest);
				return;
			case 1055:
				Write((Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)value, dest);
				return;
			// MessageHeader is written here directly, as are the bare shared types that follow.
			case 1056:
				Write((Catapult.Protocol.MessageHeader)value, dest);
				return;
			case 1057:
				// ContentTargeting is 680 + 377 = 1057. The five shared types keep their wrapper
				// order here, ending with ErrorDetails at 1061.
				Write((Catapult.Protocol.ContentTargeting)value, dest);
				return;
			case 1058:
				Write((Catapult.Protocol.DateTimeOffsetSurrogate)value, dest);
				return;
			case 1059:
				Write((Catapult.Protocol.MessageBatch)value, dest);
				return;
			case 1060:
				Write((Catapult.Protocol.Internal.ErrorDescription)value, dest);
				return;
			case 1061:
				Write((Catapult.Protocol.Internal.ErrorDetails)value, dest);
				return;
			case 1062:
				// 1062 = 690 + 372 starts the bare Services.Gateway types, which end at 1070 = 698
				// + 372.
				Write((Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest)value, dest);
				return;
			case 1063:
				Write((Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse)value, dest);
				return;
			case 1064:
				Write((Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification)value, dest);
				return;
			case 1065:
				Write((Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand)value, dest);
				return;
			case 1066:
				Write((Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventsCommand)value, dest);
				return;
			case 1067:
				Write((Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage)value, dest);
				return;
			case 1068:
				Write((Catapult.Services.Gateway.Protocol.Client.SessionClosedReason)value, dest);
				return;
			case 1069:
				Write((Catapult.Services.Gateway.Protocol.Client.TimestampRequest)value, dest);
				return;
			case 1070:
				Write((Catapult.Services.Gateway.Protocol.Client.TimestampResponse)value, dest);
				return;
			case 1071:
				// The Items types at 1071, 1072, 1074 and 1079 do not form one run, and none has a
				// Message<T> or Result<T> key in this switch. Only their bare keys reach their
				// Write overloads.
				Write((Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)value, dest);
				return;
			case 1072:
				Write((Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto)value, dest);
				return;
			// KeyValuePair is a struct. Casting a null value to it throws NullReferenceException,
			// unlike the class casts, and a value of another type throws InvalidCastException.
			case 1073:
				// This cast unboxes value. A boxed struct unboxes only to its exact type, so the
				// object must be a boxed KeyValuePair whose type arguments are exactly int and
				// List<UnclaimedFameTierRewardDto>.
				Write((System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>>)value, dest);
				return;
			case 1074:
				Write((Catapult.Modules.Items.Protocol.Dtos.ItemDto)value, dest);
				return;
			case 1075:
				// CosmeticLoadoutDto and LobbyMemberNameDto are in a Common namespace, not the
				// lobby Client namespace of 378 to 421. They have bare keys only, 1075 and 1076.
				Write((FallGuys.Lobby.Protocol.Common.Lobbies.CosmeticLoadoutDto)value, dest);
				return;
			case 1076:
				Write((FallGuys.Lobby.Protocol.Common.LobbyMemberNameDto)value, dest);
				return;
			case 1077:
				// AccountDeletionReasonResponse is in the login Responses namespace but has no
				// wrapper keys, unlike the other Responses types at 624 to 632. Its only key is
				// 1077.
				Write((Catapult.Services.Login.Protocol.Client.Responses.AccountDeletionReasonResponse)value, dest);
				return;
			case 1078:
				Write((Catapult.Protocol.Headers.OperationType)value, dest);
				return;
			case 1079:
				// 1079 is the highest key with a case: 1079 / 128 = 8, and it sits 55 keys into
				// block 8.
				Write((Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto)value, dest);
				return;
			}
			// Reached only for a block-8 key without a case. Nothing is written.
			break;
		}
	}
}
