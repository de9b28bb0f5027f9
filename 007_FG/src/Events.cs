/*
 * Event payload classes that implement Events.IEvent; each constructor only copies its arguments
 * into members. The first five types expose public mutable fields. LoginSuccessfulEvent uses
 * private setters, and SetWalletItemDebugEvent uses get-only properties, so those values are fixed
 * after construction.
 */
using FG.Common;
using FG.Common.Utils;
using System;
using UnityEngine;

public class CheckEOSVoicePermissionsEvent : Events.IEvent
{
    /// <summary>
    /// The handler of this event is expected to call this with the permission result; nothing here
    /// invokes it.
    /// </summary>
    public Action<bool> OnPermissionsChecked;

    public CheckEOSVoicePermissionsEvent(Action<bool> onGotPermissions)
    {
        OnPermissionsChecked = onGotPermissions;
    }
}
public class EOSAccountAttemptLinkEvent : Events.IEvent
{
    public string ProcessId;
    public DateTime EOSAccountAttemptLinkTimestamp;

    public EOSAccountAttemptLinkEvent(string processId, DateTime eosAccountAttemptLinkTimestamp)
    {
        ProcessId = processId;
        EOSAccountAttemptLinkTimestamp = eosAccountAttemptLinkTimestamp;
    }
}
public class EOSAccountLinkedEvent : Events.IEvent
{
    public string ProcessId;
    public DateTime EOSAccountLinkedTimestamp;

    public EOSAccountLinkedEvent(string processId, DateTime eosAccountLinkedTimestamp)
    {
        ProcessId = processId;
        EOSAccountLinkedTimestamp = eosAccountLinkedTimestamp;
    }
}
public class EOSLobbyStartedMatchmakingEvent : Events.IEvent
{
    public bool IsLobbyHost;
    public string DirectorId;
    public string MatchType;
    public string RegionId;
    public string SeasonId;
    public int ShowMaxPlayers;
    public int ShowMinPlayers;
    public string ShowId;

    /// <summary>
    /// showMaxPlayers comes before showMinPlayers, and both are ints, so swapping them at a call
    /// site compiles without error.
    /// </summary>
    public EOSLobbyStartedMatchmakingEvent(bool isLobbyHost, string directorId, string matchType, string regionId, string seasonId, int showMaxPlayers, int showMinPlayers, string showId)
    {
        IsLobbyHost = isLobbyHost;
        DirectorId = directorId;
        MatchType = matchType;
        RegionId = regionId;
        SeasonId = seasonId;
        ShowMaxPlayers = showMaxPlayers;
        ShowMinPlayers = showMinPlayers;
        ShowId = showId;
    }
}
public class EOSLobbyTypeChangedEvent : Events.IEvent
{
    public string EOSLobbyType;

    public EOSLobbyTypeChangedEvent(string eosLobbyType)
    {
        EOSLobbyType = eosLobbyType;
    }
}

public class LoginSuccessfulEvent : Events.IEvent {
    public string AccountId { get; private set; }
    public bool FromSplashScreen { get; private set; }
    
    public LoginSuccessfulEvent(string accountId, bool fromSplashScreen) {
        AccountId = accountId;
        FromSplashScreen = fromSplashScreen;
    }
}

public class SetWalletItemDebugEvent : Events.IEvent
{
    /// <summary>
    /// Get-only properties, settable only in the constructor.
    /// </summary>
    public string ItemKey { get; }
    public int Amount { get; }

    public SetWalletItemDebugEvent(string itemKey, int amount)
    {
        ItemKey = itemKey;
        Amount = amount;
    }
}
