public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one object for the type that the model registered under this key, passing the caller's
    /// instance on so the reader can fill it. The key is only a position in this model's type list.
    /// Renumbering, inserting or reordering cases changes which reader runs for data already keyed
    /// elsewhere, so the numbering has to stay in step with how the keys were assigned.
    /// </summary>
    protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader source)
    {
        // Every branch casts value to the exact type for its key. A non-null value of another type
        // throws InvalidCastException before any bytes are read. A null value passes the cast for
        // reference types and goes on to Read.
        switch(key)
        {
            // Keys 0 to 7 cover the targeting types: first the four Message wrappers, then the
            // four Result wrappers in the same order. The blocks that follow keep this pattern of
            // Message wrappers for a namespace followed by Result wrappers for the same types in
            // the same order.
            case 0:
            {
                // Result pair is key 4; the bare type is read at key 737.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)value, source);
            }
            case 1:
            {
                // Result pair is key 5; the bare type is key 739, since 738 holds the non-generic
                // Message.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)value, source);
            }
            case 2:
            {
                // Result pair is key 6; bare type is key 740.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)value, source);
            }
            case 3:
            {
                // Result pair is key 7; bare type is key 741.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)value, source);
            }
            // The bare AvailabilityWindowDto behind this wrapper is read at key 737.
            case 4:
            {
                // Result wrappers begin here for the same four targeting types as keys 0 to 3, so
                // key n+4 here matches key n above.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)value, source);
            }
            case 5:
            {
                // Message pair is key 1; bare type is key 739.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)value, source);
            }
            case 6:
            {
                // Message pair is key 2; bare type is key 740.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)value, source);
            }
            case 7:
            {
                // Message pair is key 3; bare type is key 741.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)value, source);
            }
            // The bare GameServerDisconnectNotification is key 742, so in this block the bare key
            // is the Message key plus 734.
            case 8:
            {
                // Gateway Message wrappers run from 8 to 40. Their Result counterparts are at 41
                // to 73, offset by 33.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)value, source);
            }
            case 9:
            {
                // Result pair is key 42; bare type is key 743.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand>)value, source);
            }
            case 10:
            {
                // Result pair is key 43; bare type is key 744. This Gateway type is distinct from
                // the Lobby CancelMatchmakingCommand at 391.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, source);
            }
            case 11:
            {
                // Result pair is key 44; bare type is key 745.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand>)value, source);
            }
            case 12:
            {
                // Result pair is key 45; bare type is key 746.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)value, source);
            }
            case 13:
            {
                // Result pair is key 46; bare type is key 747.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)value, source);
            }
            case 14:
            {
                // Result pair is key 47; bare type is key 748.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)value, source);
            }
            case 15:
            {
                // Result pair is key 48; bare type is key 749.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)value, source);
            }
            case 16:
            {
                // Result pair is key 49; bare type is key 750. The CreateLobby QosResultDto with
                // the same short name is key 413.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)value, source);
            }
            case 17:
            {
                // Result pair is key 50; bare type is key 751.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)value, source);
            }
            case 18:
            {
                // Result pair is key 51; bare type is key 752.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)value, source);
            }
            case 19:
            {
                // Result pair is key 52; bare type is key 753.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)value, source);
            }
            case 20:
            {
                // Result pair is key 53; bare type is key 754.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)value, source);
            }
            case 21:
            {
                // Result pair is key 54; bare type is key 755.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)value, source);
            }
            case 22:
            {
                // Result pair is key 55; the bare type at key 756 goes through
                // ReadBoxedMatchmakingResult instead of a cast.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)value, source);
            }
            case 23:
            {
                // Result pair is key 56; bare type is key 757.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)value, source);
            }
            case 24:
            {
                // Result pair is key 57; bare type is key 758.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)value, source);
            }
            case 25:
            {
                // Result pair is key 58; bare type is key 759.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)value, source);
            }
            case 26:
            {
                // Result pair is key 59; the bare type at key 760 is read uncast through its
                // ReadBoxed helper.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)value, source);
            }
            case 27:
            {
                // Result pair is key 60; bare type is key 761.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)value, source);
            }
            case 28:
            {
                // Result pair is key 61; bare type is key 762.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)value, source);
            }
            case 29:
            {
                // Result pair is key 62; bare type is key 763.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)value, source);
            }
            case 30:
            {
                // Result pair is key 63; bare type is key 764.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)value, source);
            }
            case 31:
            {
                // Result pair is key 64; bare type is key 765.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)value, source);
            }
            case 32:
            {
                // Result pair is key 65; the bare type at key 766 is read uncast through
                // ReadBoxedPlatformType.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)value, source);
            }
            case 33:
            {
                // Result pair is key 66; bare type is key 767.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)value, source);
            }
            case 34:
            {
                // Result pair is key 67; bare type is key 768.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)value, source);
            }
            case 35:
            {
                // Result pair is key 68; bare type is key 769.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)value, source);
            }
            case 36:
            {
                // Result pair is key 69; bare type is key 770.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)value, source);
            }
            case 37:
            {
                // Result pair is key 70; bare type is key 771.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)value, source);
            }
            case 38:
            {
                // Result pair is key 71; the bare type at key 772 is read uncast through
                // ReadBoxedSyncPointType.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)value, source);
            }
            case 39:
            {
                // Result pair is key 72; bare type is key 773.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)value, source);
            }
            case 40:
            {
                // Result pair is key 73; bare type is key 774, the last Gateway bare key.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)value, source);
            }
            // Counterpart of Message key 8; the bare type is key 742.
            case 41:
            {
                // Gateway Result wrappers start here, in the same order as keys 8 to 40.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)value, source);
            }
            case 42:
            {
                // Message pair is key 9; bare type is key 743.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand>)value, source);
            }
            case 43:
            {
                // Message pair is key 10; bare type is key 744.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, source);
            }
            case 44:
            {
                // Message pair is key 11; bare type is key 745.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand>)value, source);
            }
            case 45:
            {
                // Message pair is key 12; bare type is key 746.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand>)value, source);
            }
            case 46:
            {
                // Message pair is key 13; bare type is key 747.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse>)value, source);
            }
            case 47:
            {
                // Message pair is key 14; bare type is key 748.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled>)value, source);
            }
            case 48:
            {
                // Message pair is key 15; bare type is key 749.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto>)value, source);
            }
            case 49:
            {
                // Message pair is key 16; bare type is key 750.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)value, source);
            }
            case 50:
            {
                // Message pair is key 17; bare type is key 751.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)value, source);
            }
            case 51:
            {
                // Message pair is key 18; bare type is key 752.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)value, source);
            }
            case 52:
            {
                // Message pair is key 19; bare type is key 753.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)value, source);
            }
            case 53:
            {
                // Message pair is key 20; bare type is key 754.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)value, source);
            }
            case 54:
            {
                // Message pair is key 21; bare type is key 755.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)value, source);
            }
            case 55:
            {
                // Message pair is key 22; the bare type is read uncast at key 756.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)value, source);
            }
            case 56:
            {
                // Message pair is key 23; bare type is key 757.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>)value, source);
            }
            case 57:
            {
                // Message pair is key 24; bare type is key 758.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto>)value, source);
            }
            case 58:
            {
                // Message pair is key 25; bare type is key 759.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand>)value, source);
            }
            case 59:
            {
                // Message pair is key 26; the bare type is read uncast at key 760.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult>)value, source);
            }
            case 60:
            {
                // Message pair is key 27; bare type is key 761.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)value, source);
            }
            case 61:
            {
                // Message pair is key 28; bare type is key 762.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)value, source);
            }
            case 62:
            {
                // Message pair is key 29; bare type is key 763.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)value, source);
            }
            case 63:
            {
                // Message pair is key 30; bare type is key 764.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)value, source);
            }
            case 64:
            {
                // Message pair is key 31; bare type is key 765.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)value, source);
            }
            case 65:
            {
                // Message pair is key 32; the bare type is read uncast at key 766.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)value, source);
            }
            case 66:
            {
                // Message pair is key 33; bare type is key 767.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>)value, source);
            }
            case 67:
            {
                // Message pair is key 34; bare type is key 768.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>)value, source);
            }
            case 68:
            {
                // Message pair is key 35; bare type is key 769.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)value, source);
            }
            case 69:
            {
                // Message pair is key 36; bare type is key 770.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)value, source);
            }
            case 70:
            {
                // Message pair is key 37; bare type is key 771.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)value, source);
            }
            case 71:
            {
                // Message pair is key 38; the bare type is read uncast at key 772.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)value, source);
            }
            case 72:
            {
                // Message pair is key 39; bare type is key 773.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)value, source);
            }
            case 73:
            {
                // Message pair is key 40; bare type is key 774.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)value, source);
            }
            // The bare InitializePlayerStateCommand is key 775, the Message key plus 701. Later
            // entries drift from that offset where the bare block orders types differently or
            // inserts the list at 875.
            case 74:
            {
                // Player Message wrappers run from 74 to 225. Their Result counterparts are at 226
                // to 377, offset by 152.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)value, source);
            }
            case 75:
            {
                // Result pair is key 227; bare type is key 776.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.PlayerTagDto>)value, source);
            }
            case 76:
            {
                // Result pair is key 228; bare type is key 777.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)value, source);
            }
            case 77:
            {
                // Result pair is key 229; the bare type is key 779, because the bare block puts
                // PlatformPocketDto first at 778.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)value, source);
            }
            case 78:
            {
                // Result pair is key 230; the bare type is key 778, one below GetWalletQuery at
                // 779.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)value, source);
            }
            case 79:
            {
                // Result pair is key 231; bare type is key 780.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>)value, source);
            }
            case 80:
            {
                // Result pair is key 232; bare type is key 781.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)value, source);
            }
            case 81:
            {
                // Result pair is key 233; bare type is key 782.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)value, source);
            }
            case 82:
            {
                // Result pair is key 234; bare type is key 783.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)value, source);
            }
            case 83:
            {
                // Result pair is key 235; bare type is key 784.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)value, source);
            }
            case 84:
            {
                // Result pair is key 236; bare type is key 785.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)value, source);
            }
            case 85:
            {
                // Result pair is key 237; bare type is key 786.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto>)value, source);
            }
            case 86:
            {
                // Result pair is key 238; bare type is key 787.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SkillScores.DebugOverrideSkillScoreCommand>)value, source);
            }
            case 87:
            {
                // Result pair is key 239; bare type is key 788.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>)value, source);
            }
            case 88:
            {
                // Result pair is key 240; bare type is key 789.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>)value, source);
            }
            case 89:
            {
                // Result pair is key 241; bare type is key 790.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>)value, source);
            }
            case 90:
            {
                // Result pair is key 242; bare type is key 791.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>)value, source);
            }
            case 91:
            {
                // Result pair is key 243; bare type is key 792.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>)value, source);
            }
            case 92:
            {
                // Result pair is key 244; bare type is key 793.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>)value, source);
            }
            case 93:
            {
                // Result pair is key 245; bare type is key 794.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>)value, source);
            }
            case 94:
            {
                // Result pair is key 246; bare type is key 795.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)value, source);
            }
            case 95:
            {
                // Result pair is key 247; bare type is key 796.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)value, source);
            }
            case 96:
            {
                // Result pair is key 248; bare type is key 797.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)value, source);
            }
            case 97:
            {
                // Result pair is key 249; bare type is key 798.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)value, source);
            }
            case 98:
            {
                // Result pair is key 250; bare type is key 799.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)value, source);
            }
            case 99:
            {
                // Result pair is key 251; bare type is key 800.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)value, source);
            }
            case 100:
            {
                // Result pair is key 252; bare type is key 801.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)value, source);
            }
            case 101:
            {
                // Result pair is key 253; bare type is key 802.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)value, source);
            }
            case 102:
            {
                // Result pair is key 254; bare type is key 803.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)value, source);
            }
            case 103:
            {
                // Result pair is key 255; bare type is key 804.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)value, source);
            }
            case 104:
            {
                // Result pair is key 256; bare type is key 805.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)value, source);
            }
            case 105:
            {
                // Result pair is key 257; bare type is key 806.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)value, source);
            }
            case 106:
            {
                // Result pair is key 258; the bare type is key 808, because RewardClaimedDto takes
                // 807 in the bare block.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)value, source);
            }
            case 107:
            {
                // Result pair is key 259; bare type is key 809.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)value, source);
            }
            case 108:
            {
                // Result pair is key 260; bare type is key 810.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)value, source);
            }
            case 109:
            {
                // Result pair is key 261; bare type is key 811.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)value, source);
            }
            case 110:
            {
                // Result pair is key 262; the bare type is key 807, ahead of ClaimedRewardsDto,
                // unlike the wrapper order here.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)value, source);
            }
            case 111:
            {
                // Result pair is key 263; bare type is key 812.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto>)value, source);
            }
            case 112:
            {
                // Result pair is key 264; bare type is key 813.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>)value, source);
            }
            case 113:
            {
                // Result pair is key 265; bare type is key 814.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>)value, source);
            }
            case 114:
            {
                // Result pair is key 266; bare type is key 815.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>)value, source);
            }
            case 115:
            {
                // Result pair is key 267; bare type is key 816.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>)value, source);
            }
            case 116:
            {
                // Result pair is key 268; bare type is key 817.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>)value, source);
            }
            case 117:
            {
                // Result pair is key 269; bare type is key 818.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>)value, source);
            }
            case 118:
            {
                // Result pair is key 270; bare type is key 819. The Store ReceiptsDto with the
                // same short name is key 477.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)value, source);
            }
            case 119:
            {
                // Result pair is key 271; bare type is key 820.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)value, source);
            }
            case 120:
            {
                // Result pair is key 272; bare type is key 821.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)value, source);
            }
            case 121:
            {
                // Result pair is key 273; bare type is key 822.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)value, source);
            }
            case 122:
            {
                // Result pair is key 274; bare type is key 823.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)value, source);
            }
            case 123:
            {
                // Result pair is key 275; bare type is key 824.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)value, source);
            }
            case 124:
            {
                // Result pair is key 276; bare type is key 825.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)value, source);
            }
            case 125:
            {
                // Result pair is key 277; bare type is key 826.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)value, source);
            }
            case 126:
            {
                // Result pair is key 278; bare type is key 827.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)value, source);
            }
            case 127:
            {
                // Result pair is key 279; bare type is key 828.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)value, source);
            }
            case 128:
            {
                // Result pair is key 280; bare type is key 829.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)value, source);
            }
            case 129:
            {
                // Result pair is key 281; bare type is key 830.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)value, source);
            }
            case 130:
            {
                // Result pair is key 282; bare type is key 831.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)value, source);
            }
            case 131:
            {
                // Result pair is key 283; the bare type at key 832 is read uncast through
                // ReadBoxedPlayerNameLanguage.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>)value, source);
            }
            case 132:
            {
                // Result pair is key 284; bare type is key 833.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.ProfileDto>)value, source);
            }
            case 133:
            {
                // Result pair is key 285; bare type is key 834.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)value, source);
            }
            case 134:
            {
                // Result pair is key 286; bare type is key 835.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)value, source);
            }
            case 135:
            {
                // Result pair is key 287; bare type is key 836.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)value, source);
            }
            case 136:
            {
                // Result pair is key 288; bare type is key 837.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)value, source);
            }
            case 137:
            {
                // Result pair is key 289; bare type is key 838.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)value, source);
            }
            case 138:
            {
                // Result pair is key 290; bare type is key 839.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)value, source);
            }
            case 139:
            {
                // Result pair is key 291; bare type is key 840.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)value, source);
            }
            case 140:
            {
                // Result pair is key 292; bare type is key 841.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)value, source);
            }
            case 141:
            {
                // Result pair is key 293; bare type is key 842.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)value, source);
            }
            case 142:
            {
                // Result pair is key 294; bare type is key 843.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)value, source);
            }
            case 143:
            {
                // Result pair is key 295; the bare type is key 845, read uncast, since
                // MetricUpdateDto takes 844.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)value, source);
            }
            case 144:
            {
                // Result pair is key 296; bare type is key 846.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)value, source);
            }
            case 145:
            {
                // Result pair is key 297; the bare type is key 844, placed ahead of
                // MetricContextType in the bare block.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)value, source);
            }
            case 146:
            {
                // Result pair is key 298; bare type is key 847.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)value, source);
            }
            case 147:
            {
                // Result pair is key 299; bare type is key 848.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)value, source);
            }
            case 148:
            {
                // Result pair is key 300; bare type is key 849.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)value, source);
            }
            case 149:
            {
                // Result pair is key 301; bare type is key 850.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)value, source);
            }
            case 150:
            {
                // Result pair is key 302; bare type is key 851.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)value, source);
            }
            case 151:
            {
                // Result pair is key 303; bare type is key 852.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>)value, source);
            }
            case 152:
            {
                // Result pair is key 304; bare type is key 853.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>)value, source);
            }
            case 153:
            {
                // Result pair is key 305; bare type is key 854.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>)value, source);
            }
            case 154:
            {
                // Result pair is key 306; bare type is key 855.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>)value, source);
            }
            case 155:
            {
                // Result pair is key 307; bare type is key 856.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>)value, source);
            }
            case 156:
            {
                // Result pair is key 308; bare type is key 857.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)value, source);
            }
            case 157:
            {
                // Result pair is key 309; bare type is key 858.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)value, source);
            }
            case 158:
            {
                // Result pair is key 310; bare type is key 859.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)value, source);
            }
            case 159:
            {
                // Result pair is key 311; bare type is key 860.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)value, source);
            }
            case 160:
            {
                // Result pair is key 312; bare type is key 861.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)value, source);
            }
            case 161:
            {
                // Result pair is key 313; bare type is key 862.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)value, source);
            }
            case 162:
            {
                // Result pair is key 314; bare type is key 863.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)value, source);
            }
            case 163:
            {
                // Result pair is key 315; bare type is key 864.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)value, source);
            }
            case 164:
            {
                // Result pair is key 316; bare type is key 865.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto>)value, source);
            }
            case 165:
            {
                // Result pair is key 317; bare type is key 866.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.EpisodeHistoryDto>)value, source);
            }
            case 166:
            {
                // Result pair is key 318; bare type is key 867.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.GetEpisodeHistoryQuery>)value, source);
            }
            case 167:
            {
                // Result pair is key 319; bare type is key 868.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)value, source);
            }
            case 168:
            {
                // Result pair is key 320; bare type is key 869.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)value, source);
            }
            case 169:
            {
                // Result pair is key 321; bare type is key 870.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)value, source);
            }
            case 170:
            {
                // Result pair is key 322; bare type is key 871.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)value, source);
            }
            case 171:
            {
                // Result pair is key 323; bare type is key 872.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)value, source);
            }
            case 172:
            {
                // Result pair is key 324; bare type is key 873.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)value, source);
            }
            case 173:
            {
                // Result pair is key 325; the bare type is key 874, the last key at offset 701.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)value, source);
            }
            case 174:
            {
                // Result pair is key 326; the bare type is key 877, after the list and element
                // keys 875 and 876.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)value, source);
            }
            case 175:
            {
                // Result pair is key 327; the bare type is key 876, and a List of it is key 875.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)value, source);
            }
            case 176:
            {
                // Result pair is key 328; the bare type is key 878, and from here the bare offset
                // is 702.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)value, source);
            }
            case 177:
            {
                // Result pair is key 329; bare type is key 879.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)value, source);
            }
            case 178:
            {
                // Result pair is key 330; bare type is key 880.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)value, source);
            }
            case 179:
            {
                // Result pair is key 331; bare type is key 881.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)value, source);
            }
            case 180:
            {
                // Result pair is key 332; bare type is key 882.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)value, source);
            }
            case 181:
            {
                // Result pair is key 333; bare type is key 883.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)value, source);
            }
            case 182:
            {
                // Result pair is key 334; bare type is key 884.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)value, source);
            }
            case 183:
            {
                // Result pair is key 335; bare type is key 885.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)value, source);
            }
            case 184:
            {
                // Result pair is key 336; bare type is key 886.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)value, source);
            }
            case 185:
            {
                // Result pair is key 337; bare type is key 887.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)value, source);
            }
            case 186:
            {
                // Result pair is key 338; bare type is key 888.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)value, source);
            }
            case 187:
            {
                // Result pair is key 339; bare type is key 889.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)value, source);
            }
            case 188:
            {
                // Result pair is key 340; bare type is key 890.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)value, source);
            }
            case 189:
            {
                // Result pair is key 341; bare type is key 891.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)value, source);
            }
            case 190:
            {
                // Result pair is key 342; bare type is key 892.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)value, source);
            }
            case 191:
            {
                // Result pair is key 343; bare type is key 893.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)value, source);
            }
            case 192:
            {
                // Result pair is key 344; bare type is key 894.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)value, source);
            }
            case 193:
            {
                // Result pair is key 345; bare type is key 895.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)value, source);
            }
            case 194:
            {
                // Result pair is key 346; bare type is key 896.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)value, source);
            }
            case 195:
            {
                // Result pair is key 347; bare type is key 897.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)value, source);
            }
            case 196:
            {
                // Result pair is key 348; bare type is key 898.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)value, source);
            }
            case 197:
            {
                // Result pair is key 349; bare type is key 899.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)value, source);
            }
            case 198:
            {
                // Result pair is key 350; bare type is key 900.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>)value, source);
            }
            case 199:
            {
                // Result pair is key 351; bare type is key 901.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>)value, source);
            }
            case 200:
            {
                // Result pair is key 352; bare type is key 902.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto>)value, source);
            }
            case 201:
            {
                // Result pair is key 353; bare type is key 903.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto>)value, source);
            }
            case 202:
            {
                // Result pair is key 354; bare type is key 904.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupsDto>)value, source);
            }
            case 203:
            {
                // Result pair is key 355; bare type is key 905.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.ChallengesDto>)value, source);
            }
            case 204:
            {
                // Result pair is key 356; bare type is key 906.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)value, source);
            }
            case 205:
            {
                // Result pair is key 357; bare type is key 907.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)value, source);
            }
            case 206:
            {
                // Result pair is key 358; bare type is key 908.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)value, source);
            }
            case 207:
            {
                // Result pair is key 359; bare type is key 909.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)value, source);
            }
            case 208:
            {
                // Result pair is key 360; bare type is key 910.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)value, source);
            }
            case 209:
            {
                // Result pair is key 361; bare type is key 911.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>)value, source);
            }
            case 210:
            {
                // Result pair is key 362; bare type is key 912.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand>)value, source);
            }
            case 211:
            {
                // Result pair is key 363; bare type is key 913.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressCommand>)value, source);
            }
            case 212:
            {
                // Result pair is key 364; bare type is key 914.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.GetChallengesQuery>)value, source);
            }
            case 213:
            {
                // Result pair is key 365; bare type is key 915.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)value, source);
            }
            case 214:
            {
                // Result pair is key 366; bare type is key 916.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)value, source);
            }
            case 215:
            {
                // Result pair is key 367; bare type is key 917.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)value, source);
            }
            case 216:
            {
                // Result pair is key 368; bare type is key 918.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)value, source);
            }
            case 217:
            {
                // Result pair is key 369; bare type is key 919.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)value, source);
            }
            case 218:
            {
                // Result pair is key 370; bare type is key 920.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)value, source);
            }
            case 219:
            {
                // Result pair is key 371; bare type is key 921.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)value, source);
            }
            case 220:
            {
                // Result pair is key 372; bare type is key 922.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)value, source);
            }
            case 221:
            {
                // Result pair is key 373; bare type is key 923.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)value, source);
            }
            case 222:
            {
                // Result pair is key 374; bare type is key 924.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)value, source);
            }
            case 223:
            {
                // Result pair is key 375; bare type is key 925.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)value, source);
            }
            case 224:
            {
                // Result pair is key 376; bare type is key 926.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)value, source);
            }
            case 225:
            {
                // Result pair is key 377; the bare type is key 927, the last Player bare key.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)value, source);
            }
            // Counterpart of Message key 74; the bare type is key 775.
            case 226:
            {
                // Player Result wrappers start here, in the same order as keys 74 to 225.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>)value, source);
            }
            case 227:
            {
                // Message pair is key 75; bare type is key 776.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerTagDto>)value, source);
            }
            case 228:
            {
                // Message pair is key 76; bare type is key 777.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto>)value, source);
            }
            case 229:
            {
                // Message pair is key 77; bare type is key 779.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery>)value, source);
            }
            case 230:
            {
                // Message pair is key 78; bare type is key 778.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto>)value, source);
            }
            case 231:
            {
                // Message pair is key 79; bare type is key 780.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Wallet.WalletDto>)value, source);
            }
            case 232:
            {
                // Message pair is key 80; bare type is key 781.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto>)value, source);
            }
            case 233:
            {
                // Message pair is key 81; bare type is key 782.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)value, source);
            }
            case 234:
            {
                // Message pair is key 82; bare type is key 783.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)value, source);
            }
            case 235:
            {
                // Message pair is key 83; bare type is key 784.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)value, source);
            }
            case 236:
            {
                // Message pair is key 84; bare type is key 785.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)value, source);
            }
            case 237:
            {
                // Message pair is key 85; bare type is key 786.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto>)value, source);
            }
            case 238:
            {
                // Message pair is key 86; bare type is key 787.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SkillScores.DebugOverrideSkillScoreCommand>)value, source);
            }
            case 239:
            {
                // Message pair is key 87; bare type is key 788.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto>)value, source);
            }
            case 240:
            {
                // Message pair is key 88; bare type is key 789.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery>)value, source);
            }
            case 241:
            {
                // Message pair is key 89; bare type is key 790.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>)value, source);
            }
            case 242:
            {
                // Message pair is key 90; bare type is key 791.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand>)value, source);
            }
            case 243:
            {
                // Message pair is key 91; bare type is key 792.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand>)value, source);
            }
            case 244:
            {
                // Message pair is key 92; bare type is key 793.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery>)value, source);
            }
            case 245:
            {
                // Message pair is key 93; bare type is key 794.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Settings.SettingsDto>)value, source);
            }
            case 246:
            {
                // Message pair is key 94; bare type is key 795.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)value, source);
            }
            case 247:
            {
                // Message pair is key 95; bare type is key 796.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)value, source);
            }
            case 248:
            {
                // Message pair is key 96; bare type is key 797.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)value, source);
            }
            case 249:
            {
                // Message pair is key 97; bare type is key 798.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)value, source);
            }
            case 250:
            {
                // Message pair is key 98; bare type is key 799.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)value, source);
            }
            case 251:
            {
                // Message pair is key 99; bare type is key 800.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)value, source);
            }
            case 252:
            {
                // Message pair is key 100; bare type is key 801.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)value, source);
            }
            case 253:
            {
                // Message pair is key 101; bare type is key 802.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery>)value, source);
            }
            case 254:
            {
                // Message pair is key 102; bare type is key 803.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand>)value, source);
            }
            case 255:
            {
                // Message pair is key 103; bare type is key 804.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto>)value, source);
            }
            case 256:
            {
                // Message pair is key 104; bare type is key 805.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand>)value, source);
            }
            case 257:
            {
                // Message pair is key 105; bare type is key 806.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult>)value, source);
            }
            case 258:
            {
                // Message pair is key 106; bare type is key 808.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto>)value, source);
            }
            case 259:
            {
                // Message pair is key 107; bare type is key 809.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand>)value, source);
            }
            case 260:
            {
                // Message pair is key 108; bare type is key 810.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand>)value, source);
            }
            case 261:
            {
                // Message pair is key 109; bare type is key 811.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery>)value, source);
            }
            case 262:
            {
                // Message pair is key 110; bare type is key 807.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto>)value, source);
            }
            case 263:
            {
                // Message pair is key 111; bare type is key 812.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto>)value, source);
            }
            case 264:
            {
                // Message pair is key 112; bare type is key 813.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto>)value, source);
            }
            case 265:
            {
                // Message pair is key 113; bare type is key 814.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery>)value, source);
            }
            case 266:
            {
                // Message pair is key 114; bare type is key 815.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto>)value, source);
            }
            case 267:
            {
                // Message pair is key 115; bare type is key 816.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto>)value, source);
            }
            case 268:
            {
                // Message pair is key 116; bare type is key 817.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto>)value, source);
            }
            case 269:
            {
                // Message pair is key 117; bare type is key 818.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto>)value, source);
            }
            case 270:
            {
                // Message pair is key 118; bare type is key 819.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto>)value, source);
            }
            case 271:
            {
                // Message pair is key 119; bare type is key 820.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto>)value, source);
            }
            case 272:
            {
                // Message pair is key 120; bare type is key 821.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto>)value, source);
            }
            case 273:
            {
                // Message pair is key 121; bare type is key 822.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto>)value, source);
            }
            case 274:
            {
                // Message pair is key 122; bare type is key 823.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand>)value, source);
            }
            case 275:
            {
                // Message pair is key 123; bare type is key 824.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand>)value, source);
            }
            case 276:
            {
                // Message pair is key 124; bare type is key 825.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery>)value, source);
            }
            case 277:
            {
                // Message pair is key 125; bare type is key 826.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto>)value, source);
            }
            case 278:
            {
                // Message pair is key 126; bare type is key 827.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>)value, source);
            }
            case 279:
            {
                // Message pair is key 127; bare type is key 828.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto>)value, source);
            }
            case 280:
            {
                // Message pair is key 128; bare type is key 829.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery>)value, source);
            }
            case 281:
            {
                // Message pair is key 129; bare type is key 830.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery>)value, source);
            }
            case 282:
            {
                // Message pair is key 130; bare type is key 831.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto>)value, source);
            }
            case 283:
            {
                // Message pair is key 131; the bare type is read uncast at key 832.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage>)value, source);
            }
            case 284:
            {
                // Message pair is key 132; bare type is key 833.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.ProfileDto>)value, source);
            }
            case 285:
            {
                // Message pair is key 133; bare type is key 834.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)value, source);
            }
            case 286:
            {
                // Message pair is key 134; bare type is key 835.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)value, source);
            }
            case 287:
            {
                // Message pair is key 135; bare type is key 836.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)value, source);
            }
            case 288:
            {
                // Message pair is key 136; bare type is key 837.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)value, source);
            }
            case 289:
            {
                // Message pair is key 137; bare type is key 838.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)value, source);
            }
            case 290:
            {
                // Message pair is key 138; bare type is key 839.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)value, source);
            }
            case 291:
            {
                // Message pair is key 139; bare type is key 840.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)value, source);
            }
            case 292:
            {
                // Message pair is key 140; bare type is key 841.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)value, source);
            }
            case 293:
            {
                // Message pair is key 141; bare type is key 842.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)value, source);
            }
            case 294:
            {
                // Message pair is key 142; bare type is key 843.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)value, source);
            }
            case 295:
            {
                // Message pair is key 143; the bare type is read uncast at key 845.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType>)value, source);
            }
            case 296:
            {
                // Message pair is key 144; bare type is key 846.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>)value, source);
            }
            case 297:
            {
                // Message pair is key 145; bare type is key 844.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto>)value, source);
            }
            case 298:
            {
                // Message pair is key 146; bare type is key 847.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto>)value, source);
            }
            case 299:
            {
                // Message pair is key 147; bare type is key 848.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto>)value, source);
            }
            case 300:
            {
                // Message pair is key 148; bare type is key 849.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto>)value, source);
            }
            case 301:
            {
                // Message pair is key 149; bare type is key 850.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto>)value, source);
            }
            case 302:
            {
                // Message pair is key 150; bare type is key 851.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand>)value, source);
            }
            case 303:
            {
                // Message pair is key 151; bare type is key 852.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>)value, source);
            }
            case 304:
            {
                // Message pair is key 152; bare type is key 853.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>)value, source);
            }
            case 305:
            {
                // Message pair is key 153; bare type is key 854.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>)value, source);
            }
            case 306:
            {
                // Message pair is key 154; bare type is key 855.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>)value, source);
            }
            case 307:
            {
                // Message pair is key 155; bare type is key 856.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>)value, source);
            }
            case 308:
            {
                // Message pair is key 156; bare type is key 857.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)value, source);
            }
            case 309:
            {
                // Message pair is key 157; bare type is key 858.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)value, source);
            }
            case 310:
            {
                // Message pair is key 158; bare type is key 859.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)value, source);
            }
            case 311:
            {
                // Message pair is key 159; bare type is key 860.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>)value, source);
            }
            case 312:
            {
                // Message pair is key 160; bare type is key 861.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>)value, source);
            }
            case 313:
            {
                // Message pair is key 161; bare type is key 862.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto>)value, source);
            }
            case 314:
            {
                // Message pair is key 162; bare type is key 863.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand>)value, source);
            }
            case 315:
            {
                // Message pair is key 163; bare type is key 864.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto>)value, source);
            }
            case 316:
            {
                // Message pair is key 164; bare type is key 865.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto>)value, source);
            }
            case 317:
            {
                // Message pair is key 165; bare type is key 866.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.EpisodeHistoryDto>)value, source);
            }
            case 318:
            {
                // Message pair is key 166; bare type is key 867.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.GetEpisodeHistoryQuery>)value, source);
            }
            case 319:
            {
                // Message pair is key 167; bare type is key 868.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)value, source);
            }
            case 320:
            {
                // Message pair is key 168; bare type is key 869.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)value, source);
            }
            case 321:
            {
                // Message pair is key 169; bare type is key 870.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)value, source);
            }
            case 322:
            {
                // Message pair is key 170; bare type is key 871.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)value, source);
            }
            case 323:
            {
                // Message pair is key 171; bare type is key 872.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand>)value, source);
            }
            case 324:
            {
                // Message pair is key 172; bare type is key 873.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.RoundReportDto>)value, source);
            }
            case 325:
            {
                // Message pair is key 173; bare type is key 874.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto>)value, source);
            }
            case 326:
            {
                // Message pair is key 174; bare type is key 877.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel>)value, source);
            }
            case 327:
            {
                // Message pair is key 175; the bare type is key 876, and its List is key 875.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)value, source);
            }
            case 328:
            {
                // Message pair is key 176; bare type is key 878.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand>)value, source);
            }
            case 329:
            {
                // Message pair is key 177; bare type is key 879.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>)value, source);
            }
            case 330:
            {
                // Message pair is key 178; bare type is key 880.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand>)value, source);
            }
            case 331:
            {
                // Message pair is key 179; bare type is key 881.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand>)value, source);
            }
            case 332:
            {
                // Message pair is key 180; bare type is key 882.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto>)value, source);
            }
            case 333:
            {
                // Message pair is key 181; bare type is key 883.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>)value, source);
            }
            case 334:
            {
                // Message pair is key 182; bare type is key 884.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)value, source);
            }
            case 335:
            {
                // Message pair is key 183; bare type is key 885.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)value, source);
            }
            case 336:
            {
                // Message pair is key 184; bare type is key 886.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)value, source);
            }
            case 337:
            {
                // Message pair is key 185; bare type is key 887.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)value, source);
            }
            case 338:
            {
                // Message pair is key 186; bare type is key 888.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto>)value, source);
            }
            case 339:
            {
                // Message pair is key 187; bare type is key 889.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto>)value, source);
            }
            case 340:
            {
                // Message pair is key 188; bare type is key 890.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>)value, source);
            }
            case 341:
            {
                // Message pair is key 189; bare type is key 891.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>)value, source);
            }
            case 342:
            {
                // Message pair is key 190; bare type is key 892.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>)value, source);
            }
            case 343:
            {
                // Message pair is key 191; bare type is key 893.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>)value, source);
            }
            case 344:
            {
                // Message pair is key 192; bare type is key 894.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>)value, source);
            }
            case 345:
            {
                // Message pair is key 193; bare type is key 895.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>)value, source);
            }
            case 346:
            {
                // Message pair is key 194; bare type is key 896.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>)value, source);
            }
            case 347:
            {
                // Message pair is key 195; bare type is key 897.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand>)value, source);
            }
            case 348:
            {
                // Message pair is key 196; bare type is key 898.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>)value, source);
            }
            case 349:
            {
                // Message pair is key 197; bare type is key 899.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)value, source);
            }
            case 350:
            {
                // Message pair is key 198; bare type is key 900.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>)value, source);
            }
            case 351:
            {
                // Message pair is key 199; bare type is key 901.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>)value, source);
            }
            case 352:
            {
                // Message pair is key 200; bare type is key 902.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto>)value, source);
            }
            case 353:
            {
                // Message pair is key 201; bare type is key 903.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto>)value, source);
            }
            case 354:
            {
                // Message pair is key 202; bare type is key 904.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupsDto>)value, source);
            }
            case 355:
            {
                // Message pair is key 203; bare type is key 905.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.ChallengesDto>)value, source);
            }
            case 356:
            {
                // Message pair is key 204; bare type is key 906.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand>)value, source);
            }
            case 357:
            {
                // Message pair is key 205; bare type is key 907.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand>)value, source);
            }
            case 358:
            {
                // Message pair is key 206; bare type is key 908.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand>)value, source);
            }
            case 359:
            {
                // Message pair is key 207; bare type is key 909.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand>)value, source);
            }
            case 360:
            {
                // Message pair is key 208; bare type is key 910.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand>)value, source);
            }
            case 361:
            {
                // Message pair is key 209; bare type is key 911.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand>)value, source);
            }
            case 362:
            {
                // Message pair is key 210; bare type is key 912.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand>)value, source);
            }
            case 363:
            {
                // Message pair is key 211; bare type is key 913.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressCommand>)value, source);
            }
            case 364:
            {
                // Message pair is key 212; bare type is key 914.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.GetChallengesQuery>)value, source);
            }
            case 365:
            {
                // Message pair is key 213; bare type is key 915.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)value, source);
            }
            case 366:
            {
                // Message pair is key 214; bare type is key 916.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)value, source);
            }
            case 367:
            {
                // Message pair is key 215; bare type is key 917.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)value, source);
            }
            case 368:
            {
                // Message pair is key 216; bare type is key 918.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)value, source);
            }
            case 369:
            {
                // Message pair is key 217; bare type is key 919.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)value, source);
            }
            case 370:
            {
                // Message pair is key 218; bare type is key 920.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)value, source);
            }
            case 371:
            {
                // Message pair is key 219; bare type is key 921.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)value, source);
            }
            case 372:
            {
                // Message pair is key 220; bare type is key 922.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)value, source);
            }
            case 373:
            {
                // Message pair is key 221; bare type is key 923.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)value, source);
            }
            case 374:
            {
                // Message pair is key 222; bare type is key 924.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)value, source);
            }
            case 375:
            {
                // Message pair is key 223; bare type is key 925.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)value, source);
            }
            case 376:
            {
                // Message pair is key 224; bare type is key 926.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)value, source);
            }
            case 377:
            {
                // Message pair is key 225; bare type is key 927.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)value, source);
            }
            // The bare LobbyShowType is key 928, read uncast through ReadBoxedLobbyShowType. In
            // this block the bare key is always the Message key plus 550.
            case 378:
            {
                // Lobby Message wrappers run from 378 to 421. Their Result counterparts are at 422
                // to 465, offset by 44.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LobbyShowType>)value, source);
            }
            case 379:
            {
                // Result pair is key 423; the bare type at key 929 is read uncast through
                // ReadBoxedLobbyType.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LobbyType>)value, source);
            }
            case 380:
            {
                // Result pair is key 424; bare type is key 930.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.RawJsonDto>)value, source);
            }
            case 381:
            {
                // Result pair is key 425; bare type is key 931.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)value, source);
            }
            case 382:
            {
                // Result pair is key 426; bare type is key 932.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)value, source);
            }
            case 383:
            {
                // Result pair is key 427; bare type is key 933.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)value, source);
            }
            case 384:
            {
                // Result pair is key 428; bare type is key 934.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)value, source);
            }
            case 385:
            {
                // Result pair is key 429; bare type is key 935.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)value, source);
            }
            case 386:
            {
                // Result pair is key 430; bare type is key 936.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)value, source);
            }
            case 387:
            {
                // Result pair is key 431; bare type is key 937.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)value, source);
            }
            case 388:
            {
                // Result pair is key 432; bare type is key 938.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto>)value, source);
            }
            case 389:
            {
                // Result pair is key 433; bare type is key 939.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberStateChangedNotificationDto>)value, source);
            }
            case 390:
            {
                // Result pair is key 434; bare type is key 940.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Notifications.ShowsSelectedNotificationDto>)value, source);
            }
            case 391:
            {
                // Result pair is key 435; bare type is key 941. This Lobby type is distinct from
                // the Gateway CancelMatchmakingCommand at key 10.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, source);
            }
            case 392:
            {
                // Result pair is key 436; bare type is key 942.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Matchmaking.EpisodeStartingNotificationDto>)value, source);
            }
            case 393:
            {
                // Result pair is key 437; bare type is key 943.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Matchmaking.HostCancelledMatchmakingNotificationDto>)value, source);
            }
            case 394:
            {
                // Result pair is key 438; bare type is key 944.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Matchmaking.MatchmakingFailedNotificationDto>)value, source);
            }
            case 395:
            {
                // Result pair is key 439; bare type is key 945.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>)value, source);
            }
            case 396:
            {
                // Result pair is key 440; bare type is key 946.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>)value, source);
            }
            case 397:
            {
                // Result pair is key 441; bare type is key 947.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)value, source);
            }
            case 398:
            {
                // Result pair is key 442; bare type is key 948.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto>)value, source);
            }
            case 399:
            {
                // Result pair is key 443; the bare type at key 949 is read uncast through
                // ReadBoxedLobbyMemberRole.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberRole>)value, source);
            }
            case 400:
            {
                // Result pair is key 444; the bare type at key 950 is read uncast through
                // ReadBoxedLobbyMemberStatus.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus>)value, source);
            }
            case 401:
            {
                // Result pair is key 445; the bare type at key 951 is read uncast through
                // ReadBoxedLobbyState.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyState>)value, source);
            }
            case 402:
            {
                // Result pair is key 446; the bare type at key 952 is read uncast through
                // ReadBoxedShowRole.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.ShowRole>)value, source);
            }
            case 403:
            {
                // Result pair is key 447; bare type is key 953. The CreateLobby
                // PrivateLobbyConfigDto is a separate type at key 414.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)value, source);
            }
            case 404:
            {
                // Result pair is key 448; bare type is key 954. Its CreateLobby namesake is key
                // 415.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, source);
            }
            case 405:
            {
                // Result pair is key 449; bare type is key 955. Its CreateLobby namesake is key
                // 416.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, source);
            }
            case 406:
            {
                // Result pair is key 450; bare type is key 956. Its CreateLobby namesake is key
                // 417.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)value, source);
            }
            case 407:
            {
                // Result pair is key 451; bare type is key 957. Its CreateLobby namesake is key
                // 418.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)value, source);
            }
            case 408:
            {
                // Result pair is key 452; bare type is key 958.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)value, source);
            }
            case 409:
            {
                // Result pair is key 453; bare type is key 959.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)value, source);
            }
            case 410:
            {
                // Result pair is key 454; bare type is key 960.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)value, source);
            }
            case 411:
            {
                // Result pair is key 455; bare type is key 961.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)value, source);
            }
            case 412:
            {
                // Result pair is key 456; bare type is key 962.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>)value, source);
            }
            case 413:
            {
                // Result pair is key 457; bare type is key 963. The Gateway QosResultDto with the
                // same short name is key 16.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>)value, source);
            }
            case 414:
            {
                // Result pair is key 458; bare type is key 964.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>)value, source);
            }
            case 415:
            {
                // Result pair is key 459; bare type is key 965.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, source);
            }
            case 416:
            {
                // Result pair is key 460; bare type is key 966.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, source);
            }
            case 417:
            {
                // Result pair is key 461; bare type is key 967.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview.PreviewLobbyConfigDto>)value, source);
            }
            case 418:
            {
                // Result pair is key 462; bare type is key 968.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto>)value, source);
            }
            case 419:
            {
                // Result pair is key 463; bare type is key 969.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.CloseLobby.CloseLobbyCommand>)value, source);
            }
            case 420:
            {
                // Result pair is key 464; bare type is key 970.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.ClearLobby.ClearLobbyCommand>)value, source);
            }
            case 421:
            {
                // Result pair is key 465; bare type is key 971.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Lobby.Protocol.Client.ChangeMemberStatus.ChangeMemberStatusCommand>)value, source);
            }
            // Counterpart of Message key 378; the bare type is read uncast at key 928.
            case 422:
            {
                // Lobby Result wrappers start here, in the same order as keys 378 to 421.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LobbyShowType>)value, source);
            }
            case 423:
            {
                // Message pair is key 379; the bare type is read uncast at key 929.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LobbyType>)value, source);
            }
            case 424:
            {
                // Message pair is key 380; bare type is key 930.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.RawJsonDto>)value, source);
            }
            case 425:
            {
                // Message pair is key 381; bare type is key 931.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand>)value, source);
            }
            case 426:
            {
                // Message pair is key 382; bare type is key 932.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand>)value, source);
            }
            case 427:
            {
                // Message pair is key 383; bare type is key 933.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand>)value, source);
            }
            case 428:
            {
                // Message pair is key 384; bare type is key 934.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto>)value, source);
            }
            case 429:
            {
                // Message pair is key 385; bare type is key 935.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto>)value, source);
            }
            case 430:
            {
                // Message pair is key 386; bare type is key 936.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto>)value, source);
            }
            case 431:
            {
                // Message pair is key 387; bare type is key 937.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto>)value, source);
            }
            case 432:
            {
                // Message pair is key 388; bare type is key 938.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto>)value, source);
            }
            case 433:
            {
                // Message pair is key 389; bare type is key 939.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.MemberStateChangedNotificationDto>)value, source);
            }
            case 434:
            {
                // Message pair is key 390; bare type is key 940.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Notifications.ShowsSelectedNotificationDto>)value, source);
            }
            case 435:
            {
                // Message pair is key 391; bare type is key 941.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Matchmaking.CancelMatchmakingCommand>)value, source);
            }
            case 436:
            {
                // Message pair is key 392; bare type is key 942.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Matchmaking.EpisodeStartingNotificationDto>)value, source);
            }
            case 437:
            {
                // Message pair is key 393; bare type is key 943.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Matchmaking.HostCancelledMatchmakingNotificationDto>)value, source);
            }
            case 438:
            {
                // Message pair is key 394; bare type is key 944.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Matchmaking.MatchmakingFailedNotificationDto>)value, source);
            }
            case 439:
            {
                // Message pair is key 395; bare type is key 945.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand>)value, source);
            }
            case 440:
            {
                // Message pair is key 396; bare type is key 946.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto>)value, source);
            }
            case 441:
            {
                // Message pair is key 397; bare type is key 947.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto>)value, source);
            }
            case 442:
            {
                // Message pair is key 398; bare type is key 948.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto>)value, source);
            }
            case 443:
            {
                // Message pair is key 399; the bare type is read uncast at key 949.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberRole>)value, source);
            }
            case 444:
            {
                // Message pair is key 400; the bare type is read uncast at key 950.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberStatus>)value, source);
            }
            case 445:
            {
                // Message pair is key 401; the bare type is read uncast at key 951.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyState>)value, source);
            }
            case 446:
            {
                // Message pair is key 402; the bare type is read uncast at key 952.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.ShowRole>)value, source);
            }
            case 447:
            {
                // Message pair is key 403; bare type is key 953.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto>)value, source);
            }
            case 448:
            {
                // Message pair is key 404; bare type is key 954.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, source);
            }
            case 449:
            {
                // Message pair is key 405; bare type is key 955.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, source);
            }
            case 450:
            {
                // Message pair is key 406; bare type is key 956.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto>)value, source);
            }
            case 451:
            {
                // Message pair is key 407; bare type is key 957.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto>)value, source);
            }
            case 452:
            {
                // Message pair is key 408; bare type is key 958.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand>)value, source);
            }
            case 453:
            {
                // Message pair is key 409; bare type is key 959.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand>)value, source);
            }
            case 454:
            {
                // Message pair is key 410; bare type is key 960.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand>)value, source);
            }
            case 455:
            {
                // Message pair is key 411; bare type is key 961.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery>)value, source);
            }
            case 456:
            {
                // Message pair is key 412; bare type is key 962.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand>)value, source);
            }
            case 457:
            {
                // Message pair is key 413; bare type is key 963.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>)value, source);
            }
            case 458:
            {
                // Message pair is key 414; bare type is key 964.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto>)value, source);
            }
            case 459:
            {
                // Message pair is key 415; bare type is key 965.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto>)value, source);
            }
            case 460:
            {
                // Message pair is key 416; bare type is key 966.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto>)value, source);
            }
            case 461:
            {
                // Message pair is key 417; bare type is key 967.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview.PreviewLobbyConfigDto>)value, source);
            }
            case 462:
            {
                // Message pair is key 418; bare type is key 968.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto>)value, source);
            }
            case 463:
            {
                // Message pair is key 419; bare type is key 969.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.CloseLobby.CloseLobbyCommand>)value, source);
            }
            case 464:
            {
                // Message pair is key 420; bare type is key 970.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.ClearLobby.ClearLobbyCommand>)value, source);
            }
            case 465:
            {
                // Message pair is key 421; bare type is key 971.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Lobby.Protocol.Client.ChangeMemberStatus.ChangeMemberStatusCommand>)value, source);
            }
            // The bare CompletedPurchaseDto is key 972. Store bare keys follow no single offset:
            // some sit in the 708 to 728 run, the rest in 972 to 1020 in a different order.
            case 466:
            {
                // Store Message wrappers run from 466 to 535. Their Result counterparts are at 536
                // to 605, offset by 70.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)value, source);
            }
            case 467:
            {
                // Result pair is key 537; bare type is key 973.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)value, source);
            }
            case 468:
            {
                // Result pair is key 538; the bare type is key 708, in the early concrete run.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)value, source);
            }
            case 469:
            {
                // Result pair is key 539; bare type is key 975.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)value, source);
            }
            case 470:
            {
                // Result pair is key 540; bare type is key 709.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)value, source);
            }
            case 471:
            {
                // Result pair is key 541; bare type is key 976.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)value, source);
            }
            case 472:
            {
                // Result pair is key 542; bare type is key 710. The PurchaseDtos NoPaymentDto with
                // the same short name is key 502.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)value, source);
            }
            case 473:
            {
                // Result pair is key 543; the bare type is key 974, placed before
                // IapRegionPriceDto in the bare block.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)value, source);
            }
            case 474:
            {
                // Result pair is key 544; bare type is key 977.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)value, source);
            }
            case 475:
            {
                // Result pair is key 545; bare type is key 978.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)value, source);
            }
            case 476:
            {
                // Result pair is key 546; bare type is key 979.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)value, source);
            }
            case 477:
            {
                // Result pair is key 547; bare type is key 980. The Player ReceiptsDto with the
                // same short name is key 118.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)value, source);
            }
            case 478:
            {
                // Result pair is key 548; bare type is key 981.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)value, source);
            }
            case 479:
            {
                // Result pair is key 549; bare type is key 982.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)value, source);
            }
            case 480:
            {
                // Result pair is key 550; bare type is key 983.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)value, source);
            }
            case 481:
            {
                // Result pair is key 551; bare type is key 984.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>)value, source);
            }
            case 482:
            {
                // Result pair is key 552; bare type is key 985.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>)value, source);
            }
            case 483:
            {
                // Result pair is key 553; bare type is key 986.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)value, source);
            }
            case 484:
            {
                // Result pair is key 554; bare type is key 711.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)value, source);
            }
            case 485:
            {
                // Result pair is key 555; bare type is key 712.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)value, source);
            }
            case 486:
            {
                // Result pair is key 556; bare type is key 713.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)value, source);
            }
            case 487:
            {
                // Result pair is key 557; bare type is key 988.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)value, source);
            }
            case 488:
            {
                // Result pair is key 558; bare type is key 989.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)value, source);
            }
            case 489:
            {
                // Result pair is key 559; bare type is key 714.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)value, source);
            }
            case 490:
            {
                // Result pair is key 560; bare type is key 990.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto>)value, source);
            }
            case 491:
            {
                // Result pair is key 561; bare type is key 991.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyBundleItemDto>)value, source);
            }
            case 492:
            {
                // Result pair is key 562; bare type is key 992.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)value, source);
            }
            case 493:
            {
                // Result pair is key 563; the bare type is key 987, ahead of PurchaseLineDto in
                // the bare block.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)value, source);
            }
            case 494:
            {
                // Result pair is key 564; bare type is key 993.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)value, source);
            }
            case 495:
            {
                // Result pair is key 565; bare type is key 994.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto>)value, source);
            }
            case 496:
            {
                // Result pair is key 566; bare type is key 995.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)value, source);
            }
            case 497:
            {
                // Result pair is key 567; bare type is key 996.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)value, source);
            }
            case 498:
            {
                // Result pair is key 568; bare type is key 997.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)value, source);
            }
            case 499:
            {
                // Result pair is key 569; bare type is key 998.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)value, source);
            }
            case 500:
            {
                // Result pair is key 570; bare type is key 715.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)value, source);
            }
            case 501:
            {
                // Result pair is key 571; bare type is key 716.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)value, source);
            }
            case 502:
            {
                // Result pair is key 572; bare type is key 717.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)value, source);
            }
            case 503:
            {
                // Result pair is key 573; bare type is key 999.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)value, source);
            }
            case 504:
            {
                // Result pair is key 574; bare type is key 1000.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)value, source);
            }
            case 505:
            {
                // Result pair is key 575; bare type is key 1001.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)value, source);
            }
            case 506:
            {
                // Result pair is key 576; bare type is key 1002.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)value, source);
            }
            case 507:
            {
                // Result pair is key 577; bare type is key 1003.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)value, source);
            }
            case 508:
            {
                // Result pair is key 578; bare type is key 1004.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)value, source);
            }
            case 509:
            {
                // Result pair is key 579; bare type is key 1005.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)value, source);
            }
            case 510:
            {
                // Result pair is key 580; bare type is key 1006.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)value, source);
            }
            case 511:
            {
                // Result pair is key 581; bare type is key 1007.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)value, source);
            }
            case 512:
            {
                // Result pair is key 582; bare type is key 718.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)value, source);
            }
            case 513:
            {
                // Result pair is key 583; bare type is key 719.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)value, source);
            }
            case 514:
            {
                // Result pair is key 584; bare type is key 1009.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)value, source);
            }
            case 515:
            {
                // Result pair is key 585; bare type is key 1010.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)value, source);
            }
            case 516:
            {
                // Result pair is key 586; bare type is key 1011.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)value, source);
            }
            case 517:
            {
                // Result pair is key 587; bare type is key 1012.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)value, source);
            }
            case 518:
            {
                // Result pair is key 588; bare type is key 720.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)value, source);
            }
            case 519:
            {
                // Result pair is key 589; bare type is key 721.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)value, source);
            }
            case 520:
            {
                // Result pair is key 590; the bare type is key 1008, before the purchase commands
                // in the bare block.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)value, source);
            }
            case 521:
            {
                // Result pair is key 591; bare type is key 1013.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, source);
            }
            case 522:
            {
                // Result pair is key 592; bare type is key 722.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)value, source);
            }
            case 523:
            {
                // Result pair is key 593; bare type is key 1014.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)value, source);
            }
            case 524:
            {
                // Result pair is key 594; bare type is key 1015.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)value, source);
            }
            case 525:
            {
                // Result pair is key 595; bare type is key 1016.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)value, source);
            }
            case 526:
            {
                // Result pair is key 596; bare type is key 723.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)value, source);
            }
            case 527:
            {
                // Result pair is key 597; bare type is key 1017.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)value, source);
            }
            case 528:
            {
                // Result pair is key 598; bare type is key 1018.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)value, source);
            }
            case 529:
            {
                // Result pair is key 599; bare type is key 724.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)value, source);
            }
            case 530:
            {
                // Result pair is key 600; bare type is key 1019.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)value, source);
            }
            case 531:
            {
                // Result pair is key 601; bare type is key 725.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)value, source);
            }
            case 532:
            {
                // Result pair is key 602; bare type is key 726.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)value, source);
            }
            case 533:
            {
                // Result pair is key 603; bare type is key 1020.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, source);
            }
            case 534:
            {
                // Result pair is key 604; bare type is key 727.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)value, source);
            }
            case 535:
            {
                // Result pair is key 605; bare type is key 728.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)value, source);
            }
            // Counterpart of Message key 466; the bare type is key 972.
            case 536:
            {
                // Store Result wrappers start here, in the same order as keys 466 to 535.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto>)value, source);
            }
            case 537:
            {
                // Message pair is key 467; bare type is key 973.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto>)value, source);
            }
            case 538:
            {
                // Message pair is key 468; bare type is key 708.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto>)value, source);
            }
            case 539:
            {
                // Message pair is key 469; bare type is key 975.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto>)value, source);
            }
            case 540:
            {
                // Message pair is key 470; bare type is key 709.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto>)value, source);
            }
            case 541:
            {
                // Message pair is key 471; bare type is key 976.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)value, source);
            }
            case 542:
            {
                // Message pair is key 472; bare type is key 710.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)value, source);
            }
            case 543:
            {
                // Message pair is key 473; bare type is key 974.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)value, source);
            }
            case 544:
            {
                // Message pair is key 474; bare type is key 977.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)value, source);
            }
            case 545:
            {
                // Message pair is key 475; bare type is key 978.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)value, source);
            }
            case 546:
            {
                // Message pair is key 476; bare type is key 979.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)value, source);
            }
            case 547:
            {
                // Message pair is key 477; bare type is key 980.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)value, source);
            }
            case 548:
            {
                // Message pair is key 478; bare type is key 981.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)value, source);
            }
            case 549:
            {
                // Message pair is key 479; bare type is key 982.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)value, source);
            }
            case 550:
            {
                // Message pair is key 480; bare type is key 983.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)value, source);
            }
            case 551:
            {
                // Message pair is key 481; bare type is key 984.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>)value, source);
            }
            case 552:
            {
                // Message pair is key 482; bare type is key 985.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>)value, source);
            }
            case 553:
            {
                // Message pair is key 483; bare type is key 986.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)value, source);
            }
            case 554:
            {
                // Message pair is key 484; bare type is key 711.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)value, source);
            }
            case 555:
            {
                // Message pair is key 485; bare type is key 712.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)value, source);
            }
            case 556:
            {
                // Message pair is key 486; bare type is key 713.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)value, source);
            }
            case 557:
            {
                // Message pair is key 487; bare type is key 988.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)value, source);
            }
            case 558:
            {
                // Message pair is key 488; bare type is key 989.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)value, source);
            }
            case 559:
            {
                // Message pair is key 489; bare type is key 714.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)value, source);
            }
            case 560:
            {
                // Message pair is key 490; bare type is key 990.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto>)value, source);
            }
            case 561:
            {
                // Message pair is key 491; bare type is key 991.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyBundleItemDto>)value, source);
            }
            case 562:
            {
                // Message pair is key 492; bare type is key 992.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)value, source);
            }
            case 563:
            {
                // Message pair is key 493; bare type is key 987.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)value, source);
            }
            case 564:
            {
                // Message pair is key 494; bare type is key 993.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)value, source);
            }
            case 565:
            {
                // Message pair is key 495; bare type is key 994.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto>)value, source);
            }
            case 566:
            {
                // Message pair is key 496; bare type is key 995.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>)value, source);
            }
            case 567:
            {
                // Message pair is key 497; bare type is key 996.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>)value, source);
            }
            case 568:
            {
                // Message pair is key 498; bare type is key 997.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto>)value, source);
            }
            case 569:
            {
                // Message pair is key 499; bare type is key 998.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>)value, source);
            }
            case 570:
            {
                // Message pair is key 500; bare type is key 715.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto>)value, source);
            }
            case 571:
            {
                // Message pair is key 501; bare type is key 716.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto>)value, source);
            }
            case 572:
            {
                // Message pair is key 502; bare type is key 717.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto>)value, source);
            }
            case 573:
            {
                // Message pair is key 503; bare type is key 999.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto>)value, source);
            }
            case 574:
            {
                // Message pair is key 504; bare type is key 1000.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery>)value, source);
            }
            case 575:
            {
                // Message pair is key 505; bare type is key 1001.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery>)value, source);
            }
            case 576:
            {
                // Message pair is key 506; bare type is key 1002.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery>)value, source);
            }
            case 577:
            {
                // Message pair is key 507; bare type is key 1003.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery>)value, source);
            }
            case 578:
            {
                // Message pair is key 508; bare type is key 1004.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)value, source);
            }
            case 579:
            {
                // Message pair is key 509; bare type is key 1005.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)value, source);
            }
            case 580:
            {
                // Message pair is key 510; bare type is key 1006.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)value, source);
            }
            case 581:
            {
                // Message pair is key 511; bare type is key 1007.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)value, source);
            }
            case 582:
            {
                // Message pair is key 512; bare type is key 718.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)value, source);
            }
            case 583:
            {
                // Message pair is key 513; bare type is key 719.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)value, source);
            }
            case 584:
            {
                // Message pair is key 514; bare type is key 1009.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)value, source);
            }
            case 585:
            {
                // Message pair is key 515; bare type is key 1010.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)value, source);
            }
            case 586:
            {
                // Message pair is key 516; bare type is key 1011.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)value, source);
            }
            case 587:
            {
                // Message pair is key 517; bare type is key 1012.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine>)value, source);
            }
            case 588:
            {
                // Message pair is key 518; bare type is key 720.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption>)value, source);
            }
            case 589:
            {
                // Message pair is key 519; bare type is key 721.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption>)value, source);
            }
            case 590:
            {
                // Message pair is key 520; bare type is key 1008.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption>)value, source);
            }
            case 591:
            {
                // Message pair is key 521; bare type is key 1013.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, source);
            }
            case 592:
            {
                // Message pair is key 522; bare type is key 722.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption>)value, source);
            }
            case 593:
            {
                // Message pair is key 523; bare type is key 1014.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand>)value, source);
            }
            case 594:
            {
                // Message pair is key 524; bare type is key 1015.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice>)value, source);
            }
            case 595:
            {
                // Message pair is key 525; bare type is key 1016.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand>)value, source);
            }
            case 596:
            {
                // Message pair is key 526; bare type is key 723.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption>)value, source);
            }
            case 597:
            {
                // Message pair is key 527; bare type is key 1017.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult>)value, source);
            }
            case 598:
            {
                // Message pair is key 528; bare type is key 1018.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand>)value, source);
            }
            case 599:
            {
                // Message pair is key 529; bare type is key 724.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption>)value, source);
            }
            case 600:
            {
                // Message pair is key 530; bare type is key 1019.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand>)value, source);
            }
            case 601:
            {
                // Message pair is key 531; bare type is key 725.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption>)value, source);
            }
            case 602:
            {
                // Message pair is key 532; bare type is key 726.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption>)value, source);
            }
            case 603:
            {
                // Message pair is key 533; bare type is key 1020.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand>)value, source);
            }
            case 604:
            {
                // Message pair is key 534; bare type is key 727.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption>)value, source);
            }
            case 605:
            {
                // Message pair is key 535; bare type is key 728.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption>)value, source);
            }
            // The offset here is 9, so Message key 606 pairs with Result key 615. The bare type is
            // key 1021, the Message key plus 415.
            case 606:
            {
                // Match Message wrappers run from 606 to 614. Their Result counterparts are at 615
                // to 623.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>)value, source);
            }
            case 607:
            {
                // Result pair is key 616; bare type is key 1022.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery>)value, source);
            }
            case 608:
            {
                // Result pair is key 617; the bare type at key 1023 is read uncast through
                // ReadBoxedMatchStatus.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus>)value, source);
            }
            case 609:
            {
                // Result pair is key 618; bare type is key 1024.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto>)value, source);
            }
            case 610:
            {
                // Result pair is key 619; bare type is key 1025.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto>)value, source);
            }
            case 611:
            {
                // Result pair is key 620; bare type is key 1026.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.Matches.MatchDto>)value, source);
            }
            case 612:
            {
                // Result pair is key 621; bare type is key 1027.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.Matches.PartyDto>)value, source);
            }
            case 613:
            {
                // Result pair is key 622; bare type is key 1028.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.Matches.PlayerDto>)value, source);
            }
            case 614:
            {
                // Result pair is key 623; bare type is key 1029.
                return Read((global::Catapult.Protocol.Message<global::FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)value, source);
            }
            case 615:
            {
                // Match Result wrappers start here, in the same order as keys 606 to 614. Message
                // pair is key 606; bare type is key 1021.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto>)value, source);
            }
            case 616:
            {
                // Message pair is key 607; bare type is key 1022.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery>)value, source);
            }
            case 617:
            {
                // Message pair is key 608; the bare type is read uncast at key 1023.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus>)value, source);
            }
            case 618:
            {
                // Message pair is key 609; bare type is key 1024.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto>)value, source);
            }
            case 619:
            {
                // Message pair is key 610; bare type is key 1025.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto>)value, source);
            }
            case 620:
            {
                // Message pair is key 611; bare type is key 1026.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.Matches.MatchDto>)value, source);
            }
            case 621:
            {
                // Message pair is key 612; bare type is key 1027.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.Matches.PartyDto>)value, source);
            }
            case 622:
            {
                // Message pair is key 613; bare type is key 1028.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.Matches.PlayerDto>)value, source);
            }
            case 623:
            {
                // Message pair is key 614; bare type is key 1029.
                return Read((global::Catapult.Protocol.Result<global::FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)value, source);
            }
            // The offset here is 26, so Message key 624 pairs with Result key 650. The bare type
            // is key 1030, the Message key plus 406 throughout this block.
            case 624:
            {
                // Login Message wrappers run from 624 to 649. Their Result counterparts are at 650
                // to 675.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)value, source);
            }
            case 625:
            {
                // Result pair is key 651; bare type is key 1031.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)value, source);
            }
            case 626:
            {
                // Result pair is key 652; bare type is key 1032.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)value, source);
            }
            case 627:
            {
                // Result pair is key 653; bare type is key 1033.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)value, source);
            }
            case 628:
            {
                // Result pair is key 654; bare type is key 1034.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)value, source);
            }
            case 629:
            {
                // Result pair is key 655; bare type is key 1035.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)value, source);
            }
            case 630:
            {
                // Result pair is key 656; bare type is key 1036.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)value, source);
            }
            case 631:
            {
                // Result pair is key 657; bare type is key 1037.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)value, source);
            }
            case 632:
            {
                // Result pair is key 658; bare type is key 1038.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)value, source);
            }
            case 633:
            {
                // Result pair is key 659; bare type is key 1039. From here the wrapped types are
                // Requests rather than Responses.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)value, source);
            }
            case 634:
            {
                // Result pair is key 660; bare type is key 1040.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)value, source);
            }
            case 635:
            {
                // Result pair is key 661; bare type is key 1041.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)value, source);
            }
            case 636:
            {
                // Result pair is key 662; bare type is key 1042.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)value, source);
            }
            case 637:
            {
                // Result pair is key 663; bare type is key 1043.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)value, source);
            }
            case 638:
            {
                // Result pair is key 664; bare type is key 1044.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest>)value, source);
            }
            case 639:
            {
                // Result pair is key 665; bare type is key 1045.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)value, source);
            }
            case 640:
            {
                // Result pair is key 666; bare type is key 1046.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)value, source);
            }
            case 641:
            {
                // Result pair is key 667; bare type is key 1047.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)value, source);
            }
            case 642:
            {
                // Result pair is key 668; bare type is key 1048.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)value, source);
            }
            case 643:
            {
                // Result pair is key 669; bare type is key 1049.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)value, source);
            }
            case 644:
            {
                // Result pair is key 670; bare type is key 1050.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest>)value, source);
            }
            case 645:
            {
                // Result pair is key 671; bare type is key 1051.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)value, source);
            }
            case 646:
            {
                // Result pair is key 672; bare type is key 1052.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)value, source);
            }
            case 647:
            {
                // Result pair is key 673; bare type is key 1053.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)value, source);
            }
            case 648:
            {
                // Result pair is key 674; bare type is key 1054.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)value, source);
            }
            case 649:
            {
                // Result pair is key 675; bare type is key 1055.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)value, source);
            }
            case 650:
            {
                // Login Result wrappers start here, in the same order as keys 624 to 649. Message
                // pair is key 624; bare type is key 1030.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)value, source);
            }
            case 651:
            {
                // Message pair is key 625; bare type is key 1031.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)value, source);
            }
            case 652:
            {
                // Message pair is key 626; bare type is key 1032.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)value, source);
            }
            case 653:
            {
                // Message pair is key 627; bare type is key 1033.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)value, source);
            }
            case 654:
            {
                // Message pair is key 628; bare type is key 1034.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)value, source);
            }
            case 655:
            {
                // Message pair is key 629; bare type is key 1035.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)value, source);
            }
            case 656:
            {
                // Message pair is key 630; bare type is key 1036.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)value, source);
            }
            case 657:
            {
                // Message pair is key 631; bare type is key 1037.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)value, source);
            }
            case 658:
            {
                // Message pair is key 632; bare type is key 1038.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)value, source);
            }
            case 659:
            {
                // Message pair is key 633; bare type is key 1039.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)value, source);
            }
            case 660:
            {
                // Message pair is key 634; bare type is key 1040.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)value, source);
            }
            case 661:
            {
                // Message pair is key 635; bare type is key 1041.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)value, source);
            }
            case 662:
            {
                // Message pair is key 636; bare type is key 1042.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)value, source);
            }
            case 663:
            {
                // Message pair is key 637; bare type is key 1043.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)value, source);
            }
            case 664:
            {
                // Message pair is key 638; bare type is key 1044.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest>)value, source);
            }
            case 665:
            {
                // Message pair is key 639; bare type is key 1045.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest>)value, source);
            }
            case 666:
            {
                // Message pair is key 640; bare type is key 1046.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest>)value, source);
            }
            case 667:
            {
                // Message pair is key 641; bare type is key 1047.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)value, source);
            }
            case 668:
            {
                // Message pair is key 642; bare type is key 1048.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)value, source);
            }
            case 669:
            {
                // Message pair is key 643; bare type is key 1049.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)value, source);
            }
            case 670:
            {
                // Message pair is key 644; bare type is key 1050.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest>)value, source);
            }
            case 671:
            {
                // Message pair is key 645; bare type is key 1051.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest>)value, source);
            }
            case 672:
            {
                // Message pair is key 646; bare type is key 1052.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest>)value, source);
            }
            case 673:
            {
                // Message pair is key 647; bare type is key 1053.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest>)value, source);
            }
            case 674:
            {
                // Message pair is key 648; bare type is key 1054.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)value, source);
            }
            case 675:
            {
                // Message pair is key 649; bare type is key 1055, the last Login key.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)value, source);
            }
            // KeepAliveMessage has no Message or Result wrapper key anywhere in this switch.
            case 676:
            {
                // From here on, the keys name concrete or non-generic types directly rather than
                // Message or Result wrappers around them.
                return Read((global::Catapult.Protocol.KeepAliveMessage)value, source);
            }
            case 677:
            {
                // The non-generic Result, a different type from the Result wrappers above; the
                // non-generic Message is key 738.
                return Read((global::Catapult.Protocol.Result)value, source);
            }
            case 678:
            {
                // ErrorMessage has no wrapper key. On the object returned here, IsSuccess is true
                // only while Error is null, and GetErrorCode then yields 0.
                return Read((global::Catapult.Protocol.Internal.ErrorMessage)value, source);
            }
            case 679:
            {
                // Heartbeat has no wrapper key; its only entry is this one.
                return Read((global::Catapult.Protocol.Internal.Heartbeat)value, source);
            }
            case 680:
            {
                // Core Message wrappers run 680 to 684, with Results at 685 to 689. Result pair is
                // key 685; bare type is key 1057.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Protocol.ContentTargeting>)value, source);
            }
            case 681:
            {
                // Result pair is key 686; bare type is key 1058. The surrogate read here is the
                // one the implicit DateTimeOffset conversion fills with an "o"-format string.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Protocol.DateTimeOffsetSurrogate>)value, source);
            }
            case 682:
            {
                // Result pair is key 687; bare type is key 1059.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Protocol.MessageBatch>)value, source);
            }
            case 683:
            {
                // Result pair is key 688; bare type is key 1060, the type that ErrorMessage.Error
                // is set from.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Protocol.Internal.ErrorDescription>)value, source);
            }
            case 684:
            {
                // Result pair is key 689; bare type is key 1061.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Protocol.Internal.ErrorDetails>)value, source);
            }
            case 685:
            {
                // Message pair is key 680; bare type is key 1057.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Protocol.ContentTargeting>)value, source);
            }
            case 686:
            {
                // Message pair is key 681; bare type is key 1058.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Protocol.DateTimeOffsetSurrogate>)value, source);
            }
            case 687:
            {
                // Message pair is key 682; bare type is key 1059.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Protocol.MessageBatch>)value, source);
            }
            case 688:
            {
                // Message pair is key 683; bare type is key 1060.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Protocol.Internal.ErrorDescription>)value, source);
            }
            case 689:
            {
                // Message pair is key 684; bare type is key 1061.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Protocol.Internal.ErrorDetails>)value, source);
            }
            case 690:
            {
                // Gateway service Messages run 690 to 698, with Results at 699 to 707. Result pair
                // is key 699; bare type is key 1062.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)value, source);
            }
            case 691:
            {
                // Result pair is key 700; bare type is key 1063.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)value, source);
            }
            case 692:
            {
                // Result pair is key 701; bare type is key 1064.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification>)value, source);
            }
            case 693:
            {
                // Result pair is key 702; bare type is key 1065.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand>)value, source);
            }
            case 694:
            {
                // Result pair is key 703; bare type is key 1066.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventsCommand>)value, source);
            }
            case 695:
            {
                // Result pair is key 704; bare type is key 1067.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)value, source);
            }
            case 696:
            {
                // Result pair is key 705; the bare type at key 1068 is read uncast through
                // ReadBoxedSessionClosedReason.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)value, source);
            }
            case 697:
            {
                // Result pair is key 706; bare type is key 1069.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)value, source);
            }
            case 698:
            {
                // Result pair is key 707; bare type is key 1070.
                return Read((global::Catapult.Protocol.Message<global::Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)value, source);
            }
            case 699:
            {
                // Message pair is key 690; bare type is key 1062.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)value, source);
            }
            case 700:
            {
                // Message pair is key 691; bare type is key 1063.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)value, source);
            }
            case 701:
            {
                // Message pair is key 692; bare type is key 1064.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification>)value, source);
            }
            case 702:
            {
                // Message pair is key 693; bare type is key 1065.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand>)value, source);
            }
            case 703:
            {
                // Message pair is key 694; bare type is key 1066.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventsCommand>)value, source);
            }
            case 704:
            {
                // Message pair is key 695; bare type is key 1067.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)value, source);
            }
            case 705:
            {
                // Message pair is key 696; the bare type is read uncast at key 1068.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)value, source);
            }
            case 706:
            {
                // Message pair is key 697; bare type is key 1069.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)value, source);
            }
            case 707:
            {
                // Message pair is key 698; bare type is key 1070.
                return Read((global::Catapult.Protocol.Result<global::Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)value, source);
            }
            // Wrapped as Message key 468 and Result key 538. It sits here rather than in the 972
            // to 1020 store run.
            case 708:
            {
                // Keys 708 to 728 are the concrete store payment, bundle and purchase types read
                // on their own, apart from their wrappers.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.IapPaymentDto)value, source);
            }
            case 709:
            {
                // Wrapped as Message key 470 and Result key 540.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentDto)value, source);
            }
            case 710:
            {
                // Wrapped as Message key 472 and Result key 542; the PurchaseDtos NoPaymentDto is
                // key 717.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto)value, source);
            }
            case 711:
            {
                // Wrapped as Message key 484 and Result key 554.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto)value, source);
            }
            case 712:
            {
                // Wrapped as Message key 485 and Result key 555.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto)value, source);
            }
            case 713:
            {
                // Wrapped as Message key 486 and Result key 556.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)value, source);
            }
            case 714:
            {
                // Wrapped as Message key 489 and Result key 559.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto)value, source);
            }
            case 715:
            {
                // Wrapped as Message key 500 and Result key 570.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.IapPurchaseDto)value, source);
            }
            case 716:
            {
                // Wrapped as Message key 501 and Result key 571.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto)value, source);
            }
            case 717:
            {
                // Wrapped as Message key 502 and Result key 572; the Dtos NoPaymentDto is key 710.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.NoPaymentDto)value, source);
            }
            case 718:
            {
                // Wrapped as Message key 512 and Result key 582.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption)value, source);
            }
            case 719:
            {
                // Wrapped as Message key 513 and Result key 583.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)value, source);
            }
            case 720:
            {
                // Wrapped as Message key 518 and Result key 588.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentOption)value, source);
            }
            case 721:
            {
                // Wrapped as Message key 519 and Result key 589.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.NoPaymentOption)value, source);
            }
            case 722:
            {
                // Wrapped as Message key 522 and Result key 592.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PsnPaymentOption)value, source);
            }
            case 723:
            {
                // Wrapped as Message key 526 and Result key 596.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamPaymentOption)value, source);
            }
            case 724:
            {
                // Wrapped as Message key 529 and Result key 599.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCostumeSetPaymentOption)value, source);
            }
            case 725:
            {
                // Wrapped as Message key 531 and Result key 601.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyItemPaymentOption)value, source);
            }
            case 726:
            {
                // Wrapped as Message key 532 and Result key 602.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyNoPaymentOption)value, source);
            }
            case 727:
            {
                // Wrapped as Message key 534 and Result key 604.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonySeasonPassItemPaymentOption)value, source);
            }
            case 728:
            {
                // Wrapped as Message key 535 and Result key 605, the last of this run.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.WindowsReceiptPaymentOption)value, source);
            }
            // AuthHeader comes from the Internal namespace while the other seven come from
            // Headers. None of them has a Message or Result key.
            case 729:
            {
                // Keys 729 to 736 are the header types.
                return Read((global::Catapult.Protocol.Internal.AuthHeader)value, source);
            }
            case 730:
            {
                // CorrelationHeader has no wrapper key.
                return Read((global::Catapult.Protocol.Headers.CorrelationHeader)value, source);
            }
            case 731:
            {
                // DateTimeOverrideHeader has no wrapper key.
                return Read((global::Catapult.Protocol.Headers.DateTimeOverrideHeader)value, source);
            }
            case 732:
            {
                // OperationHeader has no wrapper key. The bare OperationType is read uncast at key
                // 1078.
                return Read((global::Catapult.Protocol.Headers.OperationHeader)value, source);
            }
            case 733:
            {
                // RequestTimeHeader has no wrapper key.
                return Read((global::Catapult.Protocol.Headers.RequestTimeHeader)value, source);
            }
            case 734:
            {
                // TimestampHeader has no wrapper key.
                return Read((global::Catapult.Protocol.Headers.TimestampHeader)value, source);
            }
            case 735:
            {
                // TraceHeader has no wrapper key.
                return Read((global::Catapult.Protocol.Headers.TraceHeader)value, source);
            }
            case 736:
            {
                // UserSessionHeader closes the header run. MessageHeader is elsewhere, at key
                // 1056.
                return Read((global::Catapult.Protocol.Headers.UserSessionHeader)value, source);
            }
            case 737:
            {
                // Wrapped by Message key 0 and Result key 4.
                return Read((global::FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto)value, source);
            }
            case 738:
            {
                // The non-generic Message sits between the targeting bare types, so those skip
                // from 737 to 739.
                return Read((global::Catapult.Protocol.Message)value, source);
            }
            case 739:
            {
                // Wrapped by Message key 1 and Result key 5.
                return Read((global::FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand)value, source);
            }
            case 740:
            {
                // Wrapped by Message key 2 and Result key 6.
                return Read((global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto)value, source);
            }
            case 741:
            {
                // Wrapped by Message key 3 and Result key 7.
                return Read((global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto)value, source);
            }
            case 742:
            {
                // Wrapped by Message key 8 and Result key 41.
                return Read((global::FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)value, source);
            }
            case 743:
            {
                // Wrapped by Message key 9 and Result key 42.
                return Read((global::FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand)value, source);
            }
            case 744:
            {
                // Wrapped by Message key 10 and Result key 43; the Lobby namesake is key 941.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.CancelMatchmakingCommand)value, source);
            }
            case 745:
            {
                // Wrapped by Message key 11 and Result key 44.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.CreateGameEntryTokenCommand)value, source);
            }
            case 746:
            {
                // Wrapped by Message key 12 and Result key 45.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.JoinMatchmakingCommand)value, source);
            }
            case 747:
            {
                // Wrapped by Message key 13 and Result key 46.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchFoundResponse)value, source);
            }
            case 748:
            {
                // Wrapped by Message key 14 and Result key 47.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingCancelled)value, source);
            }
            case 749:
            {
                // Wrapped by Message key 15 and Result key 48.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.MatchmakingSessionDto)value, source);
            }
            case 750:
            {
                // Wrapped by Message key 16 and Result key 49; the CreateLobby namesake is key
                // 963.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)value, source);
            }
            case 751:
            {
                // Wrapped by Message key 17 and Result key 50.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto)value, source);
            }
            case 752:
            {
                // Wrapped by Message key 18 and Result key 51.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery)value, source);
            }
            case 753:
            {
                // Wrapped by Message key 19 and Result key 52.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto)value, source);
            }
            case 754:
            {
                // Wrapped by Message key 20 and Result key 53.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto)value, source);
            }
            case 755:
            {
                // Wrapped by Message key 21 and Result key 54.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery)value, source);
            }
            // The bare MatchmakingResult, wrapped by Message key 22 and Result key 55.
            case 756:
            {
                // This key is handed to ReadBoxedMatchmakingResult with the uncast value, unlike the neighbouring cases,
                // so no type check happens in this method for it. The same holds for every other
                // case that calls a ReadBoxed helper.
                return ReadBoxedMatchmakingResult(value, source);
            }
            case 757:
            {
                // Wrapped by Message key 23 and Result key 56.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto)value, source);
            }
            case 758:
            {
                // Wrapped by Message key 24 and Result key 57.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PlayerMatchmakingTokenDto)value, source);
            }
            case 759:
            {
                // Wrapped by Message key 25 and Result key 58.
                return Read((global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.ReportMatchmakingExperienceCommand)value, source);
            }
            case 760:
            {
                // Uncast, as at key 756; wrapped by Message key 26 and Result key 59.
                return ReadBoxedSessionStartResult(value, source);
            }
            case 761:
            {
                // Wrapped by Message key 27 and Result key 60.
                return Read((global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)value, source);
            }
            case 762:
            {
                // Wrapped by Message key 28 and Result key 61.
                return Read((global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)value, source);
            }
            case 763:
            {
                // Wrapped by Message key 29 and Result key 62.
                return Read((global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)value, source);
            }
            case 764:
            {
                // Wrapped by Message key 30 and Result key 63.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)value, source);
            }
            case 765:
            {
                // Wrapped by Message key 31 and Result key 64.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)value, source);
            }
            case 766:
            {
                // Uncast, as at key 756; wrapped by Message key 32 and Result key 65.
                return ReadBoxedPlatformType(value, source);
            }
            case 767:
            {
                // Wrapped by Message key 33 and Result key 66.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand)value, source);
            }
            case 768:
            {
                // Wrapped by Message key 34 and Result key 67.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand)value, source);
            }
            case 769:
            {
                // Wrapped by Message key 35 and Result key 68.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand)value, source);
            }
            case 770:
            {
                // Wrapped by Message key 36 and Result key 69.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)value, source);
            }
            case 771:
            {
                // Wrapped by Message key 37 and Result key 70.
                return Read((global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)value, source);
            }
            case 772:
            {
                // Uncast, as at key 756; wrapped by Message key 38 and Result key 71.
                return ReadBoxedSyncPointType(value, source);
            }
            case 773:
            {
                // Wrapped by Message key 39 and Result key 72.
                return Read((global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand)value, source);
            }
            case 774:
            {
                // Wrapped by Message key 40 and Result key 73.
                return Read((global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse)value, source);
            }
            case 775:
            {
                // Wrapped by Message key 74 and Result key 226.
                return Read((global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand)value, source);
            }
            case 776:
            {
                // Wrapped by Message key 75 and Result key 227.
                return Read((global::FallGuys.Player.Protocol.Client.PlayerTagDto)value, source);
            }
            case 777:
            {
                // Wrapped by Message key 76 and Result key 228.
                return Read((global::FallGuys.Player.Protocol.Client.Wallet.AdminPlayerWalletDto)value, source);
            }
            case 778:
            {
                // Wrapped by Message key 78 and Result key 230; placed before GetWalletQuery here,
                // the reverse of the wrapper order.
                return Read((global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto)value, source);
            }
            case 779:
            {
                // Wrapped by Message key 77 and Result key 229.
                return Read((global::FallGuys.Player.Protocol.Client.Wallet.GetWalletQuery)value, source);
            }
            case 780:
            {
                // Wrapped by Message key 79 and Result key 231.
                return Read((global::FallGuys.Player.Protocol.Client.Wallet.WalletDto)value, source);
            }
            case 781:
            {
                // Wrapped by Message key 80 and Result key 232.
                return Read((global::FallGuys.Player.Protocol.Client.SymphonyRewards.AdminPlayerSymphonyRewardsDto)value, source);
            }
            case 782:
            {
                // Wrapped by Message key 81 and Result key 233.
                return Read((global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)value, source);
            }
            case 783:
            {
                // Wrapped by Message key 82 and Result key 234.
                return Read((global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)value, source);
            }
            case 784:
            {
                // Wrapped by Message key 83 and Result key 235.
                return Read((global::FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery)value, source);
            }
            case 785:
            {
                // Wrapped by Message key 84 and Result key 236.
                return Read((global::FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)value, source);
            }
            case 786:
            {
                // Wrapped by Message key 85 and Result key 237.
                return Read((global::FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto)value, source);
            }
            case 787:
            {
                // Wrapped by Message key 86 and Result key 238.
                return Read((global::FallGuys.Player.Protocol.Client.SkillScores.DebugOverrideSkillScoreCommand)value, source);
            }
            case 788:
            {
                // Wrapped by Message key 87 and Result key 239.
                return Read((global::FallGuys.Player.Protocol.Client.ShowSelector.ActiveShowsDto)value, source);
            }
            case 789:
            {
                // Wrapped by Message key 88 and Result key 240.
                return Read((global::FallGuys.Player.Protocol.Client.ShowSelector.GetActiveShowsQuery)value, source);
            }
            case 790:
            {
                // Wrapped by Message key 89 and Result key 241.
                return Read((global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto)value, source);
            }
            case 791:
            {
                // Wrapped by Message key 90 and Result key 242.
                return Read((global::FallGuys.Player.Protocol.Client.Settings.ConfigureSettingsCommand)value, source);
            }
            case 792:
            {
                // Wrapped by Message key 91 and Result key 243.
                return Read((global::FallGuys.Player.Protocol.Client.Settings.DeleteSettingsCommand)value, source);
            }
            case 793:
            {
                // Wrapped by Message key 92 and Result key 244.
                return Read((global::FallGuys.Player.Protocol.Client.Settings.GetAllSettingsQuery)value, source);
            }
            case 794:
            {
                // Wrapped by Message key 93 and Result key 245.
                return Read((global::FallGuys.Player.Protocol.Client.Settings.SettingsDto)value, source);
            }
            case 795:
            {
                // Wrapped by Message key 94 and Result key 246.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery)value, source);
            }
            case 796:
            {
                // Wrapped by Message key 95 and Result key 247.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery)value, source);
            }
            case 797:
            {
                // Wrapped by Message key 96 and Result key 248.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)value, source);
            }
            case 798:
            {
                // Wrapped by Message key 97 and Result key 249.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto)value, source);
            }
            case 799:
            {
                // Wrapped by Message key 98 and Result key 250.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)value, source);
            }
            case 800:
            {
                // Wrapped by Message key 99 and Result key 251.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)value, source);
            }
            case 801:
            {
                // Wrapped by Message key 100 and Result key 252.
                return Read((global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto)value, source);
            }
            case 802:
            {
                // Wrapped by Message key 101 and Result key 253.
                return Read((global::FallGuys.Player.Protocol.Client.SeasonPasses.GetSeasonPassesQuery)value, source);
            }
            case 803:
            {
                // Wrapped by Message key 102 and Result key 254.
                return Read((global::FallGuys.Player.Protocol.Client.SeasonPasses.GrantDisabledSeasonPassesCommand)value, source);
            }
            case 804:
            {
                // Wrapped by Message key 103 and Result key 255.
                return Read((global::FallGuys.Player.Protocol.Client.SeasonPasses.SeasonPassesDto)value, source);
            }
            case 805:
            {
                // Wrapped by Message key 104 and Result key 256.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.BulkClaimRewardsCommand)value, source);
            }
            case 806:
            {
                // Wrapped by Message key 105 and Result key 257.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.BulkRewardClaimResult)value, source);
            }
            case 807:
            {
                // Wrapped by Message key 110 and Result key 262; moved ahead of ClaimedRewardsDto
                // in this run.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto)value, source);
            }
            case 808:
            {
                // Wrapped by Message key 106 and Result key 258.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.ClaimedRewardsDto)value, source);
            }
            case 809:
            {
                // Wrapped by Message key 107 and Result key 259.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.ClaimRewardCommand)value, source);
            }
            case 810:
            {
                // Wrapped by Message key 108 and Result key 260.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.ClaimRewardsCommand)value, source);
            }
            case 811:
            {
                // Wrapped by Message key 109 and Result key 261.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.GetUnclaimedRewardsQuery)value, source);
            }
            case 812:
            {
                // Wrapped by Message key 111 and Result key 263.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.RewardDto)value, source);
            }
            case 813:
            {
                // Wrapped by Message key 112 and Result key 264.
                return Read((global::FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto)value, source);
            }
            case 814:
            {
                // Wrapped by Message key 113 and Result key 265.
                return Read((global::FallGuys.Player.Protocol.Client.Reputation.GetReputationQuery)value, source);
            }
            case 815:
            {
                // Wrapped by Message key 114 and Result key 266.
                return Read((global::FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto)value, source);
            }
            case 816:
            {
                // Wrapped by Message key 115 and Result key 267.
                return Read((global::FallGuys.Player.Protocol.Client.Reputation.ReputationScoreDto)value, source);
            }
            case 817:
            {
                // Wrapped by Message key 116 and Result key 268.
                return Read((global::FallGuys.Player.Protocol.Client.Receipts.AmazonEntitlementReceiptDto)value, source);
            }
            case 818:
            {
                // Wrapped by Message key 117 and Result key 269.
                return Read((global::FallGuys.Player.Protocol.Client.Receipts.PsnReceiptDto)value, source);
            }
            case 819:
            {
                // Wrapped by Message key 118 and Result key 270; the Store namesake is key 980.
                return Read((global::FallGuys.Player.Protocol.Client.Receipts.ReceiptsDto)value, source);
            }
            case 820:
            {
                // Wrapped by Message key 119 and Result key 271.
                return Read((global::FallGuys.Player.Protocol.Client.Receipts.SteamDlcReceiptDto)value, source);
            }
            case 821:
            {
                // Wrapped by Message key 120 and Result key 272.
                return Read((global::FallGuys.Player.Protocol.Client.Receipts.SteamReceiptDto)value, source);
            }
            case 822:
            {
                // Wrapped by Message key 121 and Result key 273.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.ClaimedRankScoreRewardsDto)value, source);
            }
            case 823:
            {
                // Wrapped by Message key 122 and Result key 274.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.ClaimRankedScoreRewardsCommand)value, source);
            }
            case 824:
            {
                // Wrapped by Message key 123 and Result key 275.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.DebugOverrideRankedScoreCommand)value, source);
            }
            case 825:
            {
                // Wrapped by Message key 124 and Result key 276.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.GetRankedScoresQuery)value, source);
            }
            case 826:
            {
                // Wrapped by Message key 125 and Result key 277.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto)value, source);
            }
            case 827:
            {
                // Wrapped by Message key 126 and Result key 278.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto)value, source);
            }
            case 828:
            {
                // Wrapped by Message key 127 and Result key 279.
                return Read((global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoresDto)value, source);
            }
            case 829:
            {
                // Wrapped by Message key 128 and Result key 280.
                return Read((global::FallGuys.Player.Protocol.Client.Profile.GetProfileQuery)value, source);
            }
            case 830:
            {
                // Wrapped by Message key 129 and Result key 281.
                return Read((global::FallGuys.Player.Protocol.Client.Profile.GetRandomNameQuery)value, source);
            }
            case 831:
            {
                // Wrapped by Message key 130 and Result key 282.
                return Read((global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto)value, source);
            }
            case 832:
            {
                // Uncast, as at key 756; wrapped by Message key 131 and Result key 283.
                return ReadBoxedPlayerNameLanguage(value, source);
            }
            case 833:
            {
                // Wrapped by Message key 132 and Result key 284.
                return Read((global::FallGuys.Player.Protocol.Client.Profile.ProfileDto)value, source);
            }
            case 834:
            {
                // Wrapped by Message key 133 and Result key 285.
                return Read((global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)value, source);
            }
            case 835:
            {
                // Wrapped by Message key 134 and Result key 286.
                return Read((global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)value, source);
            }
            case 836:
            {
                // Wrapped by Message key 135 and Result key 287.
                return Read((global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)value, source);
            }
            case 837:
            {
                // Wrapped by Message key 136 and Result key 288.
                return Read((global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)value, source);
            }
            case 838:
            {
                // Wrapped by Message key 137 and Result key 289.
                return Read((global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)value, source);
            }
            case 839:
            {
                // Wrapped by Message key 138 and Result key 290.
                return Read((global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto)value, source);
            }
            case 840:
            {
                // Wrapped by Message key 139 and Result key 291.
                return Read((global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto)value, source);
            }
            case 841:
            {
                // Wrapped by Message key 140 and Result key 292.
                return Read((global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest)value, source);
            }
            case 842:
            {
                // Wrapped by Message key 141 and Result key 293.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery)value, source);
            }
            case 843:
            {
                // Wrapped by Message key 142 and Result key 294.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand)value, source);
            }
            case 844:
            {
                // Wrapped by Message key 145 and Result key 297; it comes before MetricContextType
                // here, unlike the wrapper order.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateDto)value, source);
            }
            case 845:
            {
                // Uncast, as at key 756; wrapped by Message key 143 and Result key 295.
                return ReadBoxedMetricContextType(value, source);
            }
            case 846:
            {
                // Wrapped by Message key 144 and Result key 296.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection)value, source);
            }
            case 847:
            {
                // Wrapped by Message key 146 and Result key 298.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.MetricValueDto)value, source);
            }
            case 848:
            {
                // Wrapped by Message key 147 and Result key 299.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricDto)value, source);
            }
            case 849:
            {
                // Wrapped by Message key 148 and Result key 300.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricsDto)value, source);
            }
            case 850:
            {
                // Wrapped by Message key 149 and Result key 301.
                return Read((global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto)value, source);
            }
            case 851:
            {
                // Wrapped by Message key 150 and Result key 302.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.ClaimPendingLiveEventRewardsCommand)value, source);
            }
            case 852:
            {
                // Wrapped by Message key 151 and Result key 303.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand)value, source);
            }
            case 853:
            {
                // Wrapped by Message key 152 and Result key 304.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand)value, source);
            }
            case 854:
            {
                // Wrapped by Message key 153 and Result key 305.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand)value, source);
            }
            case 855:
            {
                // Wrapped by Message key 154 and Result key 306.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand)value, source);
            }
            case 856:
            {
                // Wrapped by Message key 155 and Result key 307.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand)value, source);
            }
            case 857:
            {
                // Wrapped by Message key 156 and Result key 308.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery)value, source);
            }
            case 858:
            {
                // Wrapped by Message key 157 and Result key 309.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)value, source);
            }
            case 859:
            {
                // Wrapped by Message key 158 and Result key 310.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)value, source);
            }
            case 860:
            {
                // Wrapped by Message key 159 and Result key 311.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto)value, source);
            }
            case 861:
            {
                // Wrapped by Message key 160 and Result key 312.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto)value, source);
            }
            case 862:
            {
                // Wrapped by Message key 161 and Result key 313.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto)value, source);
            }
            case 863:
            {
                // Wrapped by Message key 162 and Result key 314.
                return Read((global::FallGuys.Player.Protocol.Client.LiveEvents.TryRefreshLiveEventCommand)value, source);
            }
            case 864:
            {
                // Wrapped by Message key 163 and Result key 315.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto)value, source);
            }
            case 865:
            {
                // Wrapped by Message key 164 and Result key 316.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto)value, source);
            }
            case 866:
            {
                // Wrapped by Message key 165 and Result key 317.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.EpisodeHistoryDto)value, source);
            }
            case 867:
            {
                // Wrapped by Message key 166 and Result key 318.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.GetEpisodeHistoryQuery)value, source);
            }
            case 868:
            {
                // Wrapped by Message key 167 and Result key 319.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery)value, source);
            }
            case 869:
            {
                // Wrapped by Message key 168 and Result key 320.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)value, source);
            }
            case 870:
            {
                // Wrapped by Message key 169 and Result key 321.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse)value, source);
            }
            case 871:
            {
                // Wrapped by Message key 170 and Result key 322.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto)value, source);
            }
            case 872:
            {
                // Wrapped by Message key 171 and Result key 323.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.ProcessCompletedRoundCommand)value, source);
            }
            case 873:
            {
                // Wrapped by Message key 172 and Result key 324.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.RoundReportDto)value, source);
            }
            case 874:
            {
                // Wrapped by Message key 173 and Result key 325.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto)value, source);
            }
            // This List has no Message or Result key of its own; its element type alone is key
            // 876, wrapped at 175 and 327.
            case 875:
            {
                // A list type is registered under its own key here, so a whole list of these items
                // is read as one value rather than one item at a time.
                return Read((global::System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>)value, source);
            }
            case 876:
            {
                // Wrapped by Message key 175 and Result key 327; the List of it is key 875.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto)value, source);
            }
            case 877:
            {
                // Wrapped by Message key 174 and Result key 326, placed after the fame tier reward
                // keys here.
                return Read((global::FallGuys.Player.Protocol.Client.Episodes.UgcLevel)value, source);
            }
            case 878:
            {
                // Wrapped by Message key 176 and Result key 328.
                return Read((global::FallGuys.Player.Protocol.Client.EpicEntitlements.ProcessPendingEgsDlcPurchasesCommand)value, source);
            }
            case 879:
            {
                // Wrapped by Message key 177 and Result key 329.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto)value, source);
            }
            case 880:
            {
                // Wrapped by Message key 178 and Result key 330.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureEmotesCommand)value, source);
            }
            case 881:
            {
                // Wrapped by Message key 179 and Result key 331.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.ConfigureLoadoutCommand)value, source);
            }
            case 882:
            {
                // Wrapped by Message key 180 and Result key 332.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.CosmeticsCollectionDto)value, source);
            }
            case 883:
            {
                // Wrapped by Message key 181 and Result key 333.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto)value, source);
            }
            case 884:
            {
                // Wrapped by Message key 182 and Result key 334.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)value, source);
            }
            case 885:
            {
                // Wrapped by Message key 183 and Result key 335.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)value, source);
            }
            case 886:
            {
                // Wrapped by Message key 184 and Result key 336.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)value, source);
            }
            case 887:
            {
                // Wrapped by Message key 185 and Result key 337.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)value, source);
            }
            case 888:
            {
                // Wrapped by Message key 186 and Result key 338.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto)value, source);
            }
            case 889:
            {
                // Wrapped by Message key 187 and Result key 339.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.LoadoutDto)value, source);
            }
            case 890:
            {
                // Wrapped by Message key 188 and Result key 340.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto)value, source);
            }
            case 891:
            {
                // Wrapped by Message key 189 and Result key 341.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto)value, source);
            }
            case 892:
            {
                // Wrapped by Message key 190 and Result key 342.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto)value, source);
            }
            case 893:
            {
                // Wrapped by Message key 191 and Result key 343.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto)value, source);
            }
            case 894:
            {
                // Wrapped by Message key 192 and Result key 344.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto)value, source);
            }
            case 895:
            {
                // Wrapped by Message key 193 and Result key 345.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto)value, source);
            }
            case 896:
            {
                // Wrapped by Message key 194 and Result key 346.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto)value, source);
            }
            case 897:
            {
                // Wrapped by Message key 195 and Result key 347.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.UpdateFavouriteCosmeticsCommand)value, source);
            }
            case 898:
            {
                // Wrapped by Message key 196 and Result key 348.
                return Read((global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto)value, source);
            }
            case 899:
            {
                // Wrapped by Message key 197 and Result key 349.
                return Read((global::FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto)value, source);
            }
            case 900:
            {
                // Wrapped by Message key 198 and Result key 350.
                return Read((global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)value, source);
            }
            case 901:
            {
                // Wrapped by Message key 199 and Result key 351.
                return Read((global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto)value, source);
            }
            case 902:
            {
                // Wrapped by Message key 200 and Result key 352.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto)value, source);
            }
            case 903:
            {
                // Wrapped by Message key 201 and Result key 353.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto)value, source);
            }
            case 904:
            {
                // Wrapped by Message key 202 and Result key 354.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupsDto)value, source);
            }
            case 905:
            {
                // Wrapped by Message key 203 and Result key 355.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.ChallengesDto)value, source);
            }
            case 906:
            {
                // Wrapped by Message key 204 and Result key 356.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugChallengeProgressByIdCommand)value, source);
            }
            case 907:
            {
                // Wrapped by Message key 205 and Result key 357.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeByIdCommand)value, source);
            }
            case 908:
            {
                // Wrapped by Message key 206 and Result key 358.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugCompleteChallengeCommand)value, source);
            }
            case 909:
            {
                // Wrapped by Message key 207 and Result key 359.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugProgressChallengeCommand)value, source);
            }
            case 910:
            {
                // Wrapped by Message key 208 and Result key 360.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshAllChallengesCommand)value, source);
            }
            case 911:
            {
                // Wrapped by Message key 209 and Result key 361.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugRefreshChallengeGroupsCommand)value, source);
            }
            case 912:
            {
                // Wrapped by Message key 210 and Result key 362.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressByIdCommand)value, source);
            }
            case 913:
            {
                // Wrapped by Message key 211 and Result key 363.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.DebugResetChallengeProgressCommand)value, source);
            }
            case 914:
            {
                // Wrapped by Message key 212 and Result key 364.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.GetChallengesQuery)value, source);
            }
            case 915:
            {
                // Wrapped by Message key 213 and Result key 365.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery)value, source);
            }
            case 916:
            {
                // Wrapped by Message key 214 and Result key 366.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)value, source);
            }
            case 917:
            {
                // Wrapped by Message key 215 and Result key 367.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand)value, source);
            }
            case 918:
            {
                // Wrapped by Message key 216 and Result key 368.
                return Read((global::FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand)value, source);
            }
            case 919:
            {
                // Wrapped by Message key 217 and Result key 369.
                return Read((global::FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand)value, source);
            }
            case 920:
            {
                // Wrapped by Message key 218 and Result key 370.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto)value, source);
            }
            case 921:
            {
                // Wrapped by Message key 219 and Result key 371.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto)value, source);
            }
            case 922:
            {
                // Wrapped by Message key 220 and Result key 372.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto)value, source);
            }
            case 923:
            {
                // Wrapped by Message key 221 and Result key 373.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.AchievementsDto)value, source);
            }
            case 924:
            {
                // Wrapped by Message key 222 and Result key 374.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery)value, source);
            }
            case 925:
            {
                // Wrapped by Message key 223 and Result key 375.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery)value, source);
            }
            case 926:
            {
                // Wrapped by Message key 224 and Result key 376.
                return Read((global::FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand)value, source);
            }
            case 927:
            {
                // Wrapped by Message key 225 and Result key 377.
                return Read((global::FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand)value, source);
            }
            case 928:
            {
                // Uncast, as at key 756; wrapped by Message key 378 and Result key 422.
                return ReadBoxedLobbyShowType(value, source);
            }
            case 929:
            {
                // Uncast, as at key 756; wrapped by Message key 379 and Result key 423.
                return ReadBoxedLobbyType(value, source);
            }
            case 930:
            {
                // Wrapped by Message key 380 and Result key 424.
                return Read((global::FallGuys.Lobby.Protocol.Client.RawJsonDto)value, source);
            }
            case 931:
            {
                // Wrapped by Message key 381 and Result key 425.
                return Read((global::FallGuys.Lobby.Protocol.Client.UnlockLobby.UnlockLobbyCommand)value, source);
            }
            case 932:
            {
                // Wrapped by Message key 382 and Result key 426.
                return Read((global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectNextShowCommand)value, source);
            }
            case 933:
            {
                // Wrapped by Message key 383 and Result key 427.
                return Read((global::FallGuys.Lobby.Protocol.Client.SelectShows.SelectShowsCommand)value, source);
            }
            case 934:
            {
                // Wrapped by Message key 384 and Result key 428.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClearedNotificationDto)value, source);
            }
            case 935:
            {
                // Wrapped by Message key 385 and Result key 429.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.LobbyClosedNotificationDto)value, source);
            }
            case 936:
            {
                // Wrapped by Message key 386 and Result key 430.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberJoinedNotificationDto)value, source);
            }
            case 937:
            {
                // Wrapped by Message key 387 and Result key 431.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberKickedNotificationDto)value, source);
            }
            case 938:
            {
                // Wrapped by Message key 388 and Result key 432.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberLeftNotificationDto)value, source);
            }
            case 939:
            {
                // Wrapped by Message key 389 and Result key 433.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.MemberStateChangedNotificationDto)value, source);
            }
            case 940:
            {
                // Wrapped by Message key 390 and Result key 434.
                return Read((global::FallGuys.Lobby.Protocol.Client.Notifications.ShowsSelectedNotificationDto)value, source);
            }
            case 941:
            {
                // Wrapped by Message key 391 and Result key 435; the Gateway namesake is key 744.
                return Read((global::FallGuys.Lobby.Protocol.Client.Matchmaking.CancelMatchmakingCommand)value, source);
            }
            case 942:
            {
                // Wrapped by Message key 392 and Result key 436.
                return Read((global::FallGuys.Lobby.Protocol.Client.Matchmaking.EpisodeStartingNotificationDto)value, source);
            }
            case 943:
            {
                // Wrapped by Message key 393 and Result key 437.
                return Read((global::FallGuys.Lobby.Protocol.Client.Matchmaking.HostCancelledMatchmakingNotificationDto)value, source);
            }
            case 944:
            {
                // Wrapped by Message key 394 and Result key 438.
                return Read((global::FallGuys.Lobby.Protocol.Client.Matchmaking.MatchmakingFailedNotificationDto)value, source);
            }
            case 945:
            {
                // Wrapped by Message key 395 and Result key 439.
                return Read((global::FallGuys.Lobby.Protocol.Client.Matchmaking.StartMatchmakingCommand)value, source);
            }
            case 946:
            {
                // Wrapped by Message key 396 and Result key 440.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.EpisodeDto)value, source);
            }
            case 947:
            {
                // Wrapped by Message key 397 and Result key 441.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto)value, source);
            }
            case 948:
            {
                // Wrapped by Message key 398 and Result key 442.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.LobbyMemberDto)value, source);
            }
            case 949:
            {
                // Uncast, as at key 756; wrapped by Message key 399 and Result key 443.
                return ReadBoxedLobbyMemberRole(value, source);
            }
            case 950:
            {
                // Uncast, as at key 756; wrapped by Message key 400 and Result key 444.
                return ReadBoxedLobbyMemberStatus(value, source);
            }
            case 951:
            {
                // Uncast, as at key 756; wrapped by Message key 401 and Result key 445.
                return ReadBoxedLobbyState(value, source);
            }
            case 952:
            {
                // Uncast, as at key 756; wrapped by Message key 402 and Result key 446.
                return ReadBoxedShowRole(value, source);
            }
            case 953:
            {
                // Wrapped by Message key 403 and Result key 447; the CreateLobby namesake is key
                // 964.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.PrivateLobbyConfigDto)value, source);
            }
            case 954:
            {
                // Wrapped by Message key 404 and Result key 448; the CreateLobby namesake is key
                // 965.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.Playlist.PlaylistShowConfigDto)value, source);
            }
            case 955:
            {
                // Wrapped by Message key 405 and Result key 449; the CreateLobby namesake is key
                // 966.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private.Show.CmsShow.CmsShowConfigDto)value, source);
            }
            case 956:
            {
                // Wrapped by Message key 406 and Result key 450; the CreateLobby namesake is key
                // 967.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Preview.PreviewLobbyConfigDto)value, source);
            }
            case 957:
            {
                // Wrapped by Message key 407 and Result key 451; the CreateLobby namesake is key
                // 968.
                return Read((global::FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug.DebugLobbyConfigDto)value, source);
            }
            case 958:
            {
                // Wrapped by Message key 408 and Result key 452.
                return Read((global::FallGuys.Lobby.Protocol.Client.LeaveLobby.LeaveLobbyCommand)value, source);
            }
            case 959:
            {
                // Wrapped by Message key 409 and Result key 453.
                return Read((global::FallGuys.Lobby.Protocol.Client.KickMember.KickMemberCommand)value, source);
            }
            case 960:
            {
                // Wrapped by Message key 410 and Result key 454.
                return Read((global::FallGuys.Lobby.Protocol.Client.JoinLobby.JoinLobbyCommand)value, source);
            }
            case 961:
            {
                // Wrapped by Message key 411 and Result key 455.
                return Read((global::FallGuys.Lobby.Protocol.Client.GetLobby.GetLobbyQuery)value, source);
            }
            case 962:
            {
                // Wrapped by Message key 412 and Result key 456.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.CreateLobbyCommand)value, source);
            }
            case 963:
            {
                // Wrapped by Message key 413 and Result key 457; the Gateway namesake is key 750.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto)value, source);
            }
            case 964:
            {
                // Wrapped by Message key 414 and Result key 458.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.PrivateLobbyConfigDto)value, source);
            }
            case 965:
            {
                // Wrapped by Message key 415 and Result key 459.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist.PlaylistShowConfigDto)value, source);
            }
            case 966:
            {
                // Wrapped by Message key 416 and Result key 460.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow.CmsShowConfigDto)value, source);
            }
            case 967:
            {
                // Wrapped by Message key 417 and Result key 461.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview.PreviewLobbyConfigDto)value, source);
            }
            case 968:
            {
                // Wrapped by Message key 418 and Result key 462.
                return Read((global::FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug.DebugLobbyConfigDto)value, source);
            }
            case 969:
            {
                // Wrapped by Message key 419 and Result key 463.
                return Read((global::FallGuys.Lobby.Protocol.Client.CloseLobby.CloseLobbyCommand)value, source);
            }
            case 970:
            {
                // Wrapped by Message key 420 and Result key 464.
                return Read((global::FallGuys.Lobby.Protocol.Client.ClearLobby.ClearLobbyCommand)value, source);
            }
            case 971:
            {
                // Wrapped by Message key 421 and Result key 465.
                return Read((global::FallGuys.Lobby.Protocol.Client.ChangeMemberStatus.ChangeMemberStatusCommand)value, source);
            }
            case 972:
            {
                // Wrapped by Message key 466 and Result key 536.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchaseDto)value, source);
            }
            case 973:
            {
                // Wrapped by Message key 467 and Result key 537.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.CompletedPurchasesDto)value, source);
            }
            case 974:
            {
                // Wrapped by Message key 473 and Result key 543; moved ahead of IapRegionPriceDto
                // in this run.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto)value, source);
            }
            case 975:
            {
                // Wrapped by Message key 469 and Result key 539.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto)value, source);
            }
            case 976:
            {
                // Wrapped by Message key 471 and Result key 541.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto)value, source);
            }
            case 977:
            {
                // Wrapped by Message key 474 and Result key 544.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto)value, source);
            }
            case 978:
            {
                // Wrapped by Message key 475 and Result key 545.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto)value, source);
            }
            case 979:
            {
                // Wrapped by Message key 476 and Result key 546.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)value, source);
            }
            case 980:
            {
                // Wrapped by Message key 477 and Result key 547; the Player namesake is key 819.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto)value, source);
            }
            case 981:
            {
                // Wrapped by Message key 478 and Result key 548.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)value, source);
            }
            case 982:
            {
                // Wrapped by Message key 479 and Result key 549.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)value, source);
            }
            case 983:
            {
                // Wrapped by Message key 480 and Result key 550.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto)value, source);
            }
            case 984:
            {
                // Wrapped by Message key 481 and Result key 551.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreDto)value, source);
            }
            case 985:
            {
                // Wrapped by Message key 482 and Result key 552.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.StoresDto)value, source);
            }
            case 986:
            {
                // Wrapped by Message key 483 and Result key 553.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto)value, source);
            }
            case 987:
            {
                // Wrapped by Message key 493 and Result key 563; it leads the Symphony run here,
                // unlike the wrapper order.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)value, source);
            }
            case 988:
            {
                // Wrapped by Message key 487 and Result key 557.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)value, source);
            }
            case 989:
            {
                // Wrapped by Message key 488 and Result key 558.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)value, source);
            }
            case 990:
            {
                // Wrapped by Message key 490 and Result key 560.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto)value, source);
            }
            case 991:
            {
                // Wrapped by Message key 491 and Result key 561.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyBundleItemDto)value, source);
            }
            case 992:
            {
                // Wrapped by Message key 492 and Result key 562.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)value, source);
            }
            case 993:
            {
                // Wrapped by Message key 494 and Result key 564.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)value, source);
            }
            case 994:
            {
                // Wrapped by Message key 495 and Result key 565.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto)value, source);
            }
            case 995:
            {
                // Wrapped by Message key 496 and Result key 566.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto)value, source);
            }
            case 996:
            {
                // Wrapped by Message key 497 and Result key 567.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto)value, source);
            }
            case 997:
            {
                // Wrapped by Message key 498 and Result key 568.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto)value, source);
            }
            case 998:
            {
                // Wrapped by Message key 499 and Result key 569.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto)value, source);
            }
            case 999:
            {
                // Wrapped by Message key 503 and Result key 573.
                return Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)value, source);
            }
            case 1000:
            {
                // Wrapped by Message key 504 and Result key 574.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByCurrencyQuery)value, source);
            }
            case 1001:
            {
                // Wrapped by Message key 505 and Result key 575.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.DebugGetAllSymphonyStoresByDateQuery)value, source);
            }
            case 1002:
            {
                // Wrapped by Message key 506 and Result key 576.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllActiveStoresQuery)value, source);
            }
            case 1003:
            {
                // Wrapped by Message key 507 and Result key 577.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetAllSymphonyStoresQuery)value, source);
            }
            case 1004:
            {
                // Wrapped by Message key 508 and Result key 578.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery)value, source);
            }
            case 1005:
            {
                // Wrapped by Message key 509 and Result key 579.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery)value, source);
            }
            case 1006:
            {
                // Wrapped by Message key 510 and Result key 580.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery)value, source);
            }
            case 1007:
            {
                // Wrapped by Message key 511 and Result key 581.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem)value, source);
            }
            case 1008:
            {
                // Wrapped by Message key 520 and Result key 590; the concrete payment options are
                // at 718 to 728.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)value, source);
            }
            case 1009:
            {
                // Wrapped by Message key 514 and Result key 584.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand)value, source);
            }
            case 1010:
            {
                // Wrapped by Message key 515 and Result key 585.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand)value, source);
            }
            case 1011:
            {
                // Wrapped by Message key 516 and Result key 586.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)value, source);
            }
            case 1012:
            {
                // Wrapped by Message key 517 and Result key 587.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)value, source);
            }
            case 1013:
            {
                // Wrapped by Message key 521 and Result key 591.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.ProcessPendingPsnDlcPurchasesAndRefundsCommand)value, source);
            }
            case 1014:
            {
                // Wrapped by Message key 523 and Result key 593.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseBundleCommand)value, source);
            }
            case 1015:
            {
                // Wrapped by Message key 524 and Result key 594.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice)value, source);
            }
            case 1016:
            {
                // Wrapped by Message key 525 and Result key 595.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseSymphonyBundleCommand)value, source);
            }
            case 1017:
            {
                // Wrapped by Message key 527 and Result key 597.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SteamTransactionResult)value, source);
            }
            case 1018:
            {
                // Wrapped by Message key 528 and Result key 598.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyCheckSteamDlcAndRefundCommand)value, source);
            }
            case 1019:
            {
                // Wrapped by Message key 530 and Result key 600.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyInitSteamTransactionCommand)value, source);
            }
            case 1020:
            {
                // Wrapped by Message key 533 and Result key 603.
                return Read((global::FallGuys.Store.Protocol.Client.Commands.Purchase.SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand)value, source);
            }
            case 1021:
            {
                // Wrapped by Message key 606 and Result key 615.
                return Read((global::FallGuys.Match.Protocol.Client.UpdateMatch.MatchUpdateDto)value, source);
            }
            case 1022:
            {
                // Wrapped by Message key 607 and Result key 616.
                return Read((global::FallGuys.Match.Protocol.Client.MatchStatus.GetMatchStatusQuery)value, source);
            }
            case 1023:
            {
                // Uncast, as at key 756; wrapped by Message key 608 and Result key 617.
                return ReadBoxedMatchStatus(value, source);
            }
            case 1024:
            {
                // Wrapped by Message key 609 and Result key 618.
                return Read((global::FallGuys.Match.Protocol.Client.MatchStatus.MatchStatusDto)value, source);
            }
            case 1025:
            {
                // Wrapped by Message key 610 and Result key 619.
                return Read((global::FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto)value, source);
            }
            case 1026:
            {
                // Wrapped by Message key 611 and Result key 620.
                return Read((global::FallGuys.Match.Protocol.Client.Matches.MatchDto)value, source);
            }
            case 1027:
            {
                // Wrapped by Message key 612 and Result key 621.
                return Read((global::FallGuys.Match.Protocol.Client.Matches.PartyDto)value, source);
            }
            case 1028:
            {
                // Wrapped by Message key 613 and Result key 622.
                return Read((global::FallGuys.Match.Protocol.Client.Matches.PlayerDto)value, source);
            }
            case 1029:
            {
                // Wrapped by Message key 614 and Result key 623.
                return Read((global::FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto)value, source);
            }
            case 1030:
            {
                // Wrapped by Message key 624 and Result key 650.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)value, source);
            }
            case 1031:
            {
                // Wrapped by Message key 625 and Result key 651.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse)value, source);
            }
            case 1032:
            {
                // Wrapped by Message key 626 and Result key 652.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse)value, source);
            }
            case 1033:
            {
                // Wrapped by Message key 627 and Result key 653.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse)value, source);
            }
            case 1034:
            {
                // Wrapped by Message key 628 and Result key 654.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse)value, source);
            }
            case 1035:
            {
                // Wrapped by Message key 629 and Result key 655.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse)value, source);
            }
            case 1036:
            {
                // Wrapped by Message key 630 and Result key 656.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse)value, source);
            }
            case 1037:
            {
                // Wrapped by Message key 631 and Result key 657.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse)value, source);
            }
            case 1038:
            {
                // Wrapped by Message key 632 and Result key 658.
                return Read((global::Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse)value, source);
            }
            case 1039:
            {
                // Wrapped by Message key 633 and Result key 659.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)value, source);
            }
            case 1040:
            {
                // Wrapped by Message key 634 and Result key 660.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)value, source);
            }
            case 1041:
            {
                // Wrapped by Message key 635 and Result key 661.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)value, source);
            }
            case 1042:
            {
                // Wrapped by Message key 636 and Result key 662.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)value, source);
            }
            case 1043:
            {
                // Wrapped by Message key 637 and Result key 663.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)value, source);
            }
            case 1044:
            {
                // Wrapped by Message key 638 and Result key 664.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest)value, source);
            }
            case 1045:
            {
                // Wrapped by Message key 639 and Result key 665.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.RefreshSessionTokenRequest)value, source);
            }
            case 1046:
            {
                // Wrapped by Message key 640 and Result key 666.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.RemoveAndAddIdentityRequest)value, source);
            }
            case 1047:
            {
                // Wrapped by Message key 641 and Result key 667.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)value, source);
            }
            case 1048:
            {
                // Wrapped by Message key 642 and Result key 668.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)value, source);
            }
            case 1049:
            {
                // Wrapped by Message key 643 and Result key 669.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest)value, source);
            }
            case 1050:
            {
                // Wrapped by Message key 644 and Result key 670.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)value, source);
            }
            case 1051:
            {
                // Wrapped by Message key 645 and Result key 671.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminRemoveIdentityRequest)value, source);
            }
            case 1052:
            {
                // Wrapped by Message key 646 and Result key 672.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdentityRequest)value, source);
            }
            case 1053:
            {
                // Wrapped by Message key 647 and Result key 673.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminSearchUsersByIdRequest)value, source);
            }
            case 1054:
            {
                // Wrapped by Message key 648 and Result key 674.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)value, source);
            }
            case 1055:
            {
                // Wrapped by Message key 649 and Result key 675.
                return Read((global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)value, source);
            }
            case 1056:
            {
                // MessageHeader has no wrapper key and is kept apart from the header run at 729 to
                // 736.
                return Read((global::Catapult.Protocol.MessageHeader)value, source);
            }
            case 1057:
            {
                // Wrapped by Message key 680 and Result key 685.
                return Read((global::Catapult.Protocol.ContentTargeting)value, source);
            }
            case 1058:
            {
                // Wrapped by Message key 681 and Result key 686. Its DateTimeOffsetString is what
                // the implicit conversion from DateTimeOffset fills.
                return Read((global::Catapult.Protocol.DateTimeOffsetSurrogate)value, source);
            }
            case 1059:
            {
                // Wrapped by Message key 682 and Result key 687.
                return Read((global::Catapult.Protocol.MessageBatch)value, source);
            }
            case 1060:
            {
                // Wrapped by Message key 683 and Result key 688. ErrorMessage.Error is set from
                // this type, and GetErrorCode reads its ErrorCode.
                return Read((global::Catapult.Protocol.Internal.ErrorDescription)value, source);
            }
            case 1061:
            {
                // Wrapped by Message key 684 and Result key 689.
                return Read((global::Catapult.Protocol.Internal.ErrorDetails)value, source);
            }
            case 1062:
            {
                // Wrapped by Message key 690 and Result key 699.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest)value, source);
            }
            case 1063:
            {
                // Wrapped by Message key 691 and Result key 700.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse)value, source);
            }
            case 1064:
            {
                // Wrapped by Message key 692 and Result key 701.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification)value, source);
            }
            case 1065:
            {
                // Wrapped by Message key 693 and Result key 702.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventCommand)value, source);
            }
            case 1066:
            {
                // Wrapped by Message key 694 and Result key 703.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.LogAnalyticsEventsCommand)value, source);
            }
            case 1067:
            {
                // Wrapped by Message key 695 and Result key 704.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage)value, source);
            }
            case 1068:
            {
                // Uncast, as at key 756; wrapped by Message key 696 and Result key 705.
                return ReadBoxedSessionClosedReason(value, source);
            }
            case 1069:
            {
                // Wrapped by Message key 697 and Result key 706.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.TimestampRequest)value, source);
            }
            case 1070:
            {
                // Wrapped by Message key 698 and Result key 707.
                return Read((global::Catapult.Services.Gateway.Protocol.Client.TimestampResponse)value, source);
            }
            // ItemAddedDto is cast and read like most cases. In this run, keys 1073, 1077 and 1078
            // go through ReadBoxed helpers instead.
            case 1071:
            {
                // Keys 1071 to 1079 are item and lobby-common types that have no Message or Result
                // wrapper in this switch.
                return Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)value, source);
            }
            case 1072:
            {
                // ItemRemovedDto is cast before reading, so a value of another type throws here.
                return Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto)value, source);
            }
            case 1073:
            {
                // Uncast, as at key 756; no other key in this switch names this pair type.
                return ReadBoxedUnclaimedFameTierRewardsPair(value, source);
            }
            case 1074:
            {
                // ItemDto comes between the helper-read pair at 1073 and the lobby common types.
                return Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemDto)value, source);
            }
            case 1075:
            {
                // CosmeticLoadoutDto is from the Lobby Common namespace, not the Lobby Client
                // types at 928 to 971.
                return Read((global::FallGuys.Lobby.Protocol.Common.Lobbies.CosmeticLoadoutDto)value, source);
            }
            case 1076:
            {
                // LobbyMemberNameDto is also a Lobby Common type with no wrapper key.
                return Read((global::FallGuys.Lobby.Protocol.Common.LobbyMemberNameDto)value, source);
            }
            case 1077:
            {
                // Uncast, as at key 756; no wrapper key names this type.
                return ReadBoxedAccountDeletionReasonResponse(value, source);
            }
            case 1078:
            {
                // Uncast, as at key 756; no wrapper key names this type, and OperationHeader is
                // key 732.
                return ReadBoxedOperationType(value, source);
            }
            case 1079:
            {
                // ItemChangedDto is registered last, apart from ItemAddedDto and ItemRemovedDto at
                // 1071 and 1072.
                return Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto)value, source);
            }
        }
        // Any key that no case matches, including a negative key or one above 1079, yields null
        // without reading from source.
        return null;
    }
}
