/*
 * Bridges object-typed read calls to the strongly typed Read overloads of this TypeModel subclass
 * for a set of protocol types, one of them a KeyValuePair of int to a list. Each ReadBoxed method
 * takes an existing value as object. If it is not null, the method casts it to its declared type;
 * if it is null, it substitutes that type's default. It then passes the value with the same
 * ProtoReader to Read and returns the result as object. The methods keep no state of their own, so
 * they can be called in any order.
 */
using System.Collections.Generic;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Metrics;
using FallGuys.Player.Protocol.Client.Profile;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol.Headers;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client.Responses;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Match.Protocol.Client.MatchStatus;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// The object parameter lets a caller holding only an untyped value reach the typed Read, and
    /// whatever Read produces is handed back as object.
    /// </summary>
    internal static object ReadBoxedMatchmakingResult(object obj, ProtoReader source)
    {
        // A null obj skips the cast and goes to the default branch below, so Read always receives
        // a value of its exact parameter type.
        if (obj != null)
        {
            // A non-null obj with an incompatible runtime type makes this cast throw
            // InvalidCastException before Read is called.
            return Read((MatchmakingResult)obj, source);
        }

        // default(T) feeds the same Read overload as the cast branch, so both paths end in one
        // typed call.
        return Read(default(MatchmakingResult), source);
    }

    internal static object ReadBoxedSessionStartResult(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((SessionStartResult)obj, source);
        }

        return Read(default(SessionStartResult), source);
    }

    internal static object ReadBoxedPlatformType(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((PlatformType)obj, source);
        }

        return Read(default(PlatformType), source);
    }

    internal static object ReadBoxedSyncPointType(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((SyncPointType)obj, source);
        }

        return Read(default(SyncPointType), source);
    }

    internal static object ReadBoxedPlayerNameLanguage(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((PlayerNameLanguage)obj, source);
        }

        return Read(default(PlayerNameLanguage), source);
    }

    internal static object ReadBoxedMetricContextType(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((MetricContextType)obj, source);
        }

        return Read(default(MetricContextType), source);
    }

    internal static object ReadBoxedLobbyShowType(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((LobbyShowType)obj, source);
        }

        return Read(default(LobbyShowType), source);
    }

    internal static object ReadBoxedLobbyType(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((LobbyType)obj, source);
        }

        return Read(default(LobbyType), source);
    }

    internal static object ReadBoxedLobbyMemberRole(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((LobbyMemberRole)obj, source);
        }

        return Read(default(LobbyMemberRole), source);
    }

    internal static object ReadBoxedLobbyMemberStatus(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((LobbyMemberStatus)obj, source);
        }

        return Read(default(LobbyMemberStatus), source);
    }

    internal static object ReadBoxedLobbyState(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((LobbyState)obj, source);
        }

        return Read(default(LobbyState), source);
    }

    internal static object ReadBoxedShowRole(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((ShowRole)obj, source);
        }

        return Read(default(ShowRole), source);
    }

    /// <summary>
    /// MatchStatus follows the same cast-or-default path as every other method here; only the
    /// target type differs.
    /// </summary>
    internal static object ReadBoxedMatchStatus(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((MatchStatus)obj, source);
        }

        return Read(default(MatchStatus), source);
    }

    internal static object ReadBoxedSessionClosedReason(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((SessionClosedReason)obj, source);
        }

        return Read(default(SessionClosedReason), source);
    }

    /// <summary>
    /// The pair type must be spelled out in full in both the cast and the default expression,
    /// because the Read overload is picked from the static type.
    /// </summary>
    internal static object ReadBoxedUnclaimedFameTierRewardsPair(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((KeyValuePair<int, List<UnclaimedFameTierRewardDto>>)obj, source);
        }

        // A default pair has Key 0 and a null Value list, and that is what Read receives whenever
        // obj is null.
        return Read(default(KeyValuePair<int, List<UnclaimedFameTierRewardDto>>), source);
    }

    internal static object ReadBoxedAccountDeletionReasonResponse(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((AccountDeletionReasonResponse)obj, source);
        }

        return Read(default(AccountDeletionReasonResponse), source);
    }

    /// <summary>
    /// OperationType uses the identical pattern, so any change to the null handling has to be
    /// repeated in every method.
    /// </summary>
    internal static object ReadBoxedOperationType(object obj, ProtoReader source)
    {
        if (obj != null)
        {
            return Read((OperationType)obj, source);
        }

        return Read(default(OperationType), source);
    }
}
