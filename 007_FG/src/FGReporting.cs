/*
 * Forwards each reporting call to two crash-reporting backends, Backtrace and Sentry, through
 * their static report instances. Each call goes through the null-conditional operator, so a
 * backend with no instance is skipped silently, and calls can be made whether one, both or neither
 * is set up. Level data and server ID each come as set and clear pairs. Matchmaking environment is
 * the one value that also involves each manager's general Instance.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using Rewired;
using UnityEngine.ResourceManagement.AsyncOperations;

public static class FGReporting
{
    public static void SendReport(string message)
    {
        BacktraceManager.BacktraceInstance?.SendReport(message);
        SentryManager.SentryInstance?.SendReport(message);
    }

    public static void SendReportForAddressablesFailedToLoad(string addressableKey, AsyncOperationStatus status)
    {
        // The Backtrace variant takes two further arguments, which are passed as null here.
        BacktraceManager.BacktraceInstance?.SendForAddressablesFailedToLoad(addressableKey, status, null, null);
        SentryManager.SentryInstance?.SendReportForAddressablesFailedToLoad(addressableKey, status);
    }

    public static void SendForErrorPopupTracking(string errorTitle, string errorMessage, string[] messageParams,
        string errorInfo)
    {
        BacktraceManager.BacktraceInstance?.SendForErrorPopupTracking(errorTitle, errorMessage, messageParams,
            errorInfo);
        SentryManager.SentryInstance?.SendForErrorPopupTracking(errorTitle, errorMessage, messageParams,
            errorInfo);
    }

    public static void SendForErrorGlyphTracking(string message, Player player, Controller activeController,
        Guid fallbackGuid, InputAction actionId, int joystickLayoutId, bool isJoystick)
    {
        BacktraceManager.BacktraceInstance?.SendForErrorGlyphTracking(message, player, activeController,
            fallbackGuid, actionId, joystickLayoutId, isJoystick);
        SentryManager.SentryInstance?.SendForErrorGlyphTracking(message, player, activeController, fallbackGuid,
            actionId, joystickLayoutId, isJoystick);
    }

    public static void SendReportForFailedRequest(string tag, Exception exception,
        Dictionary<string, string> attributes = null)
    {
        BacktraceManager.BacktraceInstance?.SendReportForFailedRequest(tag, exception, attributes);
        SentryManager.SentryInstance?.SendReportForFailedRequest(tag, exception, attributes);
    }

    public static void SendForFailedEOSRequest(string tag, EOSException exception)
    {
        BacktraceManager.BacktraceInstance?.SendForFailedEOSRequest(tag, exception);
        SentryManager.SentryInstance?.SendForFailedEOSRequest(tag, exception);
    }

    /// <summary>
    /// Paired with RemoveLevelDataForReport, which drops the values again on both backends.
    /// </summary>
    public static void AddLevelDataForReport(string gameMode, string roundId, int playerCount)
    {
        BacktraceManager.BacktraceInstance?.AddLevelDataForReport(gameMode, roundId, playerCount);
        SentryManager.SentryInstance?.AddLevelDataForReport(gameMode, roundId, playerCount);
    }

    public static void RemoveLevelDataForReport()
    {
        BacktraceManager.BacktraceInstance?.RemoveLevelDataForReport();
        SentryManager.SentryInstance?.RemoveLevelDataForReport();
    }

    public static void ClearServerId()
    {
        BacktraceManager.BacktraceInstance?.ClearServerId();
        SentryManager.SentryInstance?.ClearServerId();
    }

    /// <summary>
    /// Paired with ClearServerId.
    /// </summary>
    public static void SetServerId(int id)
    {
        BacktraceManager.BacktraceInstance?.SetServerId(id);
        SentryManager.SentryInstance?.SetServerId(id);
    }

    public static void SetMatchmakingEnvironment(MatchmakingEnvironment matchmakingEnvironment)
    {
        // With a Backtrace report instance, that instance takes the environment and the general
        // Instance's value is cleared; without one, the general Instance holds it.
        if (BacktraceManager.BacktraceInstance != null)
        {
            BacktraceManager.BacktraceInstance?.SetMatchmakingEnvironment(matchmakingEnvironment);
            BacktraceManager.Instance?.ClearMatchmakingEnvironment();
        }
        else
        {
            BacktraceManager.Instance?.SetMatchmakingEnvironment(matchmakingEnvironment);
        }
        
        // The same hand-off for Sentry: report instance when it exists, otherwise the general
        // Instance.
        if (SentryManager.SentryInstance != null)
        {
            SentryManager.SentryInstance?.SetMatchmakingEnvironment(matchmakingEnvironment);
            SentryManager.Instance?.ClearMatchmakingEnvironment();
        }
        else
        {
            SentryManager.Instance?.SetMatchmakingEnvironment(matchmakingEnvironment);
        }
    }
}
