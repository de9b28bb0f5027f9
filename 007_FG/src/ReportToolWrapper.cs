/*
 * Abstract base for error-reporting backends, holding build details, the matchmaking environment
 * and the game server id, plus shared filters that decide which failures are worth sending.
 * Derived classes implement the Send methods; before reporting a failed request they can pass the
 * exception through CheckToUnwrapException and then IsExceptionBlacklisted. Together these drop
 * listed connection, timeout and maintenance exception types and listed server or error codes.
 * ErrorCount reports how many errors were counted since it was last read.
 */
using Catapult.Network.Exceptions;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Epic.OnlineServices;
using FG.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

public abstract class ReportToolWrapper : IDisposable
{
    //Dependencies
    protected readonly string _commit;
    protected readonly string _buildNumber;
    /// <summary>
    /// Null until first set; SetMatchmakingEnvironment takes null to mean there is no earlier
    /// value, so the first assignment never warns.
    /// </summary>
    protected string _matchmakingEnvironment = null;

    //Statics
    public static readonly HashSet<Type> ExceptionBlacklist = new HashSet<Type>()
    {
        typeof(ManualDisconnectException),
        typeof(ConnectionIsClosedException),
        typeof(MaintenanceModeException),
        typeof(ConnectTimeoutException),
        typeof(RequestTimeoutException),
        typeof(LoginBackoffException),
    };
    /// <summary>
    /// Wrapper types removed by CheckToUnwrapException so that the exception inside them is the one
    /// checked and reported.
    /// </summary>
    public static readonly HashSet<Type> UnwrapExceptions = new HashSet<Type>()
    {
        typeof(RequestCancelledByConnectionClosingException),
    }; 
    /// <summary>
    /// Compared against ErrorResultException.ServerCode, and only when that code has a value.
    /// </summary>
    public static readonly HashSet<int> ServerCodeBlacklist = new HashSet<int>()
    {
        470,
        471,
        502, //Bad gateway
        503, //Service unavailable
        504, //Gateway timeout
        505, //HTTP version not supported
    };
    /// <summary>
    /// Compared against the integer value of ErrorResultException.ErrorCode.
    /// </summary>
    public static readonly HashSet<int> ErrorCodeBlacklist = new HashSet<int>()
    {
        900001000,
        900001013,
        900001006,
        900001007,
        906001000,
        906000009,
        906000006,
        906000005,
        906000007,
        906000000,
        906000008,
        906000003,
        108000003,
        109000009,
    };
    
    /// <summary>
    /// EOS result codes kept for derived reporters to filter on; this class does not read them.
    /// </summary>
    protected static readonly HashSet<Result> EOSResultBlacklist = new HashSet<Result>()
    {
        Result.Canceled,
        Result.NoConnection,
        Result.AuthNoRealId,
    };

    //Fields
    protected int _totalErrorsSent = 0;
    /// <summary>
    /// Reading this property resets the counter, so two reads in a row return the count and then 0;
    /// keep the value from the first read.
    /// </summary>
    public int ErrorCount
    {
        get
        {
            int count = _totalErrorsSent;
            _totalErrorsSent = 0;
            return count;
        }
    }

    public ReportToolWrapper(string commit, string buildNumber)
    {
        _commit = commit;
        _buildNumber = buildNumber;
    }

    /// <summary>
    /// Does nothing by default; derived reporters override it when they have resources to release.
    /// </summary>
    public virtual void Dispose() { }

    public abstract void SendReport(string message);

    public abstract void SendReportForAddressablesFailedToLoad (string addressableKey, AsyncOperationStatus status);
    public abstract void SendForErrorPopupTracking (string errorTitle, string errorMessage, string[] messageParams, string errorInfo);
    public abstract void SendForErrorGlyphTracking(string message, Rewired.Player player, Rewired.Controller activeController, Guid fallbackGuid, Rewired.InputAction actionId, int joystickLayoutId, bool isJoystick);

    public abstract void SendReportForFailedRequest(string tag, Exception exception, Dictionary <string, string> attributes = null);

    public abstract void SendForFailedEOSRequest(string tag, EOSException exception);

    protected string GetPlatformProductID()
    {
        string productId = "";
        return productId;
    }

    public void SetMatchmakingEnvironment(MatchmakingEnvironment matchmakingEnvironment)
    {
        var envString = matchmakingEnvironment.ToString();
        // Warns only when a previous environment exists and differs; the first assignment is
        // silent, and the new value is stored either way. The enum is stored by its name, so both
        // overloads compare the same kind of string.
        if (_matchmakingEnvironment != null && envString != _matchmakingEnvironment)
            UnityEngine.Debug.LogWarning($"[ToolReporterWrapper] '{GetType().Name}' Environment changed from '{_matchmakingEnvironment}' to '{envString}'");
        _matchmakingEnvironment = envString;
    }

    public void SetMatchmakingEnvironment(string matchmakingEnvironment)
    {
        if (_matchmakingEnvironment != null && matchmakingEnvironment != _matchmakingEnvironment)
            UnityEngine.Debug.LogWarning($"[ToolReporterWrapper] '{GetType().Name}' Environment changed from '{_matchmakingEnvironment}' to '{matchmakingEnvironment}'");
        _matchmakingEnvironment = matchmakingEnvironment;
    }

    protected int? _gameServerId = null;
    /// <summary>
    /// SetServerId fills both fields, while ClearServerId clears only the current one, so after
    /// SetServerId(7) then ClearServerId, _gameServerId is null and _lastGameServerId stays 7.
    /// </summary>
    protected int? _lastGameServerId = null;

    public void SetServerId(int id)
    {
        _gameServerId = id;
        _lastGameServerId = id;
    }

    public void ClearServerId()
    {
        _gameServerId = null;
    }

    protected Exception CheckToUnwrapException(Exception exception)
    {
        // Peels off wrapper types listed in UnwrapExceptions one InnerException at a time, e.g. a
        // RequestCancelledByConnectionClosingException around X yields X; a wrapper with no inner
        // exception yields null, as does null input.
        while (exception != null)
        {
            if (UnwrapExceptions.Contains(exception.GetType()))
                exception = exception.InnerException;
            else
                break;
        }
        return exception;
    }

    protected bool IsExceptionBlacklisted(Exception exception)
    {
        if (exception == null)
            return false;
        // Only the exception and its direct inner exception are examined; anything nested deeper
        // is not looked at.
        Exception innerException = exception.InnerException;
        if (ExceptionBlacklist.Contains(exception.GetType()) ||
           (innerException != null && ExceptionBlacklist.Contains(innerException.GetType())))
            return true;

        // The as cast yields null for anything that is not an ErrorResultException, and
        // IsStatusOrErrorCodeBlacklisted treats null as not blacklisted.
        return IsStatusOrErrorCodeBlacklisted(exception as ErrorResultException)
            || IsStatusOrErrorCodeBlacklisted(innerException as ErrorResultException);
    }

    protected bool IsStatusOrErrorCodeBlacklisted(ErrorResultException error)
    {
        if (error == null)
            return false;
        // A missing server code only skips the first test; the error code is still checked, so an
        // error with no server code but a listed error code returns true.
        return (error.ServerCode.HasValue && ServerCodeBlacklist.Contains(error.ServerCode.Value))
            || ErrorCodeBlacklist.Contains((int)error.ErrorCode);
    }
}
