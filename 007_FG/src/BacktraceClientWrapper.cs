/*
 * Wraps a Backtrace client so game code can report errors through the ReportToolWrapper base,
 * while every outgoing report is tagged with shared context. The constructor hooks the client's
 * BeforeSend event. That handler stamps each report's attributes with environment, commit, build,
 * product ID, server IDs and values from registered attribute providers, plus request details for
 * Catapult ErrorResultException failures. Several Send paths first unwrap configured wrapper
 * exception types, drop blacklisted exceptions and increment the inherited _totalErrorsSent before
 * handing off to the client. Level context is added and removed through AddLevelDataForReport and
 * RemoveLevelDataForReport, and Dispose unhooks the event.
 */
using System;
using System.Collections.Generic;
using Backtrace.Unity;
using Backtrace.Unity.Interfaces;
using Backtrace.Unity.Model;
using Backtrace.Unity.Model.Breadcrumbs;
using Catapult.Network.Exceptions;
using Catapult.Protocol;
using FG.Common;
using FG.Common.Utils;
using MIVAREX.Utility;
using Rewired;
using UnityEngine.ResourceManagement.AsyncOperations;
using Exception = System.Exception;

public class BacktraceClientWrapper : ReportToolWrapper, IBacktraceClient
{
    private readonly BacktraceClient _backtraceClient;
    /// <summary>
    /// Consulted for every outgoing report in AddAttributesToDict; within this class only the level
    /// provider is ever added to or removed from it.
    /// </summary>
    private IList<IFGDynamicAttributeProvider> _attributesProviders;
    private LevelAttributeProvider _levelAttributeProvider;

    public IBacktraceBreadcrumbs Breadcrumbs => _backtraceClient.Breadcrumbs;
    public IBacktraceMetrics Metrics => _backtraceClient.Metrics;

    public BacktraceClientWrapper(BacktraceClient backtraceClient, string commit, string buildNumber) : base(commit, buildNumber)
    {
        _backtraceClient = backtraceClient;
        _attributesProviders = new List<IFGDynamicAttributeProvider>();
        // Attributes are attached at send time, so each report carries the environment, server IDs
        // and level data current when it leaves, not when the wrapper was built.
        _backtraceClient.BeforeSend += AttachAttributesBeforeSending;
    }

    /// <summary>
    /// Only detaches the BeforeSend handler; the wrapped client itself is not disposed here.
    /// </summary>
    public override void Dispose()
    {
        if (_backtraceClient != null)
        {
            _backtraceClient.BeforeSend -= AttachAttributesBeforeSending;
        }
    }

    private BacktraceData AttachAttributesBeforeSending(BacktraceData data)
    {
        AddAttributesToBacktraceData(data);
        return data;
    }

    public override void SendReport(string message) => Send(message);
    /// <summary>
    /// Counts and forwards a plain message with no blacklist check, since there is no exception to
    /// test.
    /// </summary>
    public void Send(string message, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null)
    {
        _totalErrorsSent++;
        _backtraceClient.Send(message, attachmentPaths, attributes);
    }

    public void Send(Exception exception, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null)
    {
        // Unwrapping first means the blacklist is tested against the innermost non-wrapper
        // exception, and that same exception is what gets sent.
        exception = CheckToUnwrapException(exception);
        if (IsExceptionBlacklisted(exception))
            return;
        _totalErrorsSent++;
        _backtraceClient.Send(exception, attachmentPaths, attributes);
    }

    public override void SendReportForAddressablesFailedToLoad(string addressableKey, AsyncOperationStatus status) => SendForAddressablesFailedToLoad(addressableKey, status);
    /// <summary>
    /// Creates a dictionary when none is passed; a caller's dictionary is modified in place. Unlike
    /// the Send overloads, this skips the blacklist and does not add to _totalErrorsSent.
    /// </summary>
    public void SendForAddressablesFailedToLoad(string addressableKey, AsyncOperationStatus status, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null)
    {
        attributes ??= CreateEmptyAttributesDict();
        attributes["addressables.key"] = addressableKey;
        attributes["addressables.status"] = $"{status}";
        string message = $"Addressable with key: {addressableKey} failed to load with status: {status}.";
        _backtraceClient.Send(message, attachmentPaths, attributes);
    }

    public override void SendForErrorPopupTracking(string errorTitle, string errorMessage, string[] messageParams, string errorInfo)
    {
        Dictionary<string, string> attributes = CreateEmptyAttributesDict();
        attributes["errorTitle"] = errorTitle;
        attributes["errorMessage"] = errorMessage;
        if (messageParams != null && messageParams.Length > 0)
        {
            // Each parameter gets its own indexed key, for example {"3", "lobby"} gives
            // errorMessageParams_0 = "3" and errorMessageParams_1 = "lobby".
            for (int i = 0; i < messageParams.Length; i++)
            {
                attributes["errorMessageParams_" + i] = messageParams[i];
            }
        }

        if (!string.IsNullOrEmpty(errorInfo))
        {
            attributes["errorInfo"] = errorInfo;
        }
        string message = $"Error Message with title: {errorTitle} shown with message: {errorMessage}";
        _backtraceClient.Send(message, null, attributes);
    }

    public override void SendReportForFailedRequest(string tag, Exception exception, Dictionary<string, string> attributes = null) => SendForFailedRequest(tag, exception, attributes: attributes);
    public void SendForFailedRequest(string tag, Exception exception, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null)
    {
        exception = CheckToUnwrapException(exception);

        if (IsExceptionBlacklisted(exception))
            return;

        _totalErrorsSent++;

        attributes ??= CreateEmptyAttributesDict();
        attributes["catapult.request.tag"] = tag;

        Exception exceptionToSend = exception;
        if (exception != null && PiiObfuscator.Instance.TryObfuscateString(exception.Message, out string message))
        {
            exceptionToSend = new Exception(message, exception);
        }

        _backtraceClient.Send(exceptionToSend, attachmentPaths, attributes);
    }

    public override void SendForFailedEOSRequest(string tag, EOSException exception)
    {
        // Filtered by EOS result code rather than by exception type, and without unwrapping; the
        // exception must not be null because its EOSResult is read first.
        if (ReportToolWrapper.EOSResultBlacklist.Contains(exception.EOSResult))
            return;

        _totalErrorsSent++;

        Dictionary<string, string> attributes = CreateEmptyAttributesDict();
        attributes["eos.tag"] = tag;
        // Stored as the enum name followed by its numeric value in parentheses, so the raw code is
        // available alongside the name.
        attributes["eos.result"] = $"{exception.EOSResult} ({(int)exception.EOSResult})";

        _backtraceClient.Send(exception, attributes: attributes);
    }

    public override void SendForErrorGlyphTracking(string message, Player player, Controller activeController, Guid fallbackGuid, InputAction actionId, int joystickLayoutId, bool isJoystick)
    {
        Dictionary<string, string> attributes = CreateEmptyAttributesDict();
        // A missing player, controller or action is recorded as the literal string "null" rather
        // than left out, so every glyph report has the same keys.
        attributes["playerId"] = player != null ? player.id.ToString() : "null";
        attributes["activeControllerGuid"] = activeController != null ? activeController.hardwareTypeGuid.ToString() : "null";
        attributes["fallbackGuid"] = fallbackGuid.ToString();
        attributes["actionId"] = actionId != null ? actionId.id.ToString() : "null";
        attributes["actionName"] = actionId != null ? actionId.name : "null";
        attributes["joystickLayoutId"] = joystickLayoutId.ToString();
        attributes["isJoystick"] = isJoystick.ToString();
        _backtraceClient.Send(message, attributes: attributes);
    }

    public void Send(BacktraceReport report, Action<BacktraceResult> sendCallback)
    {
        // Tests the report's exception as is, without the unwrapping the other exception paths
        // apply.
        if (IsExceptionBlacklisted(report.Exception))
            return;

        _totalErrorsSent++;
        _backtraceClient.Send(report, sendCallback);
    }

    public void SetClientReportLimit(uint reportPerMin)
    {
        _backtraceClient?.SetClientReportLimit(reportPerMin);
    }

    public void Refresh()
    {
        _backtraceClient?.Refresh();
    }

    private Exception CheckToUnwrapException(Exception exception)
    {
        // Walks inward while the current exception's exact type is listed. A listed wrapper around
        // an unlisted exception yields the inner one, nested listed wrappers are all stripped, and
        // a listed wrapper with no inner exception yields null.
        while (exception != null)
        {
            if (ReportToolWrapper.UnwrapExceptions.Contains(exception.GetType()))
            {
                exception = exception.InnerException;
                continue;
            }
            break;
        }

        return exception;
    }

    public Dictionary<string, string> CreateEmptyAttributesDict()
    {
        return new Dictionary<string, string>(64);
    }

    private void AddAttributesToBacktraceData(BacktraceData data)
    {
        if (data?.Attributes == null)
            return;

        AddAttributesToDict(data.Attributes.Attributes, data.Report?.Exception);
    }

    private void AddAttributesToDict(Dictionary<string, string> attributes, Exception exception)
    {
        // Written by indexer, so these overwrite any value already under the same keys; server IDs
        // become null when none is set.
        attributes["catapult.environment"] = _matchmakingEnvironment;
        attributes["application.commit.version"] = _commit;
        attributes["application.build.number"] = _buildNumber;
        attributes["application.platform.product_id"] = GetPlatformProductID();
        attributes["server.id"] = _gameServerId.HasValue ? _gameServerId.Value.ToString() : null;
        attributes["server.id.last"] = _lastGameServerId.HasValue ? _lastGameServerId.Value.ToString() : null;

        // Providers run after the fixed keys and in list order, so a later writer wins on a shared
        // key.
        foreach (var attributeProvider in _attributesProviders)
        {
            attributeProvider.GetAttributes(attributes);
        }

        if (exception == null)
            return;

        // Checks only the exception itself and its direct inner exception, which covers the
        // wrapper built in SendForFailedRequest.
        var errorResultException = (exception as ErrorResultException) ?? (exception.InnerException as ErrorResultException);
        if (errorResultException != null)
        {
            attributes["catapult.request.request_type"] = errorResultException.Request?.GetTypeName();
            attributes["catapult.request.request_id"] = errorResultException.Request?.GetRequestId()?.ToString();
            attributes["catapult.request.error_code"] = errorResultException.ErrorCode.ToString();
            attributes["catapult.request.server_code"] = errorResultException.ServerCode.HasValue ? errorResultException.ServerCode.ToString() : null;

            string responseType = null;
            if (errorResultException.Result != null)
            {
                if (errorResultException.Result is Catapult.Protocol.Message protoMsg)
                {
                    responseType = protoMsg.GetTypeName();
                }
                else
                {
                    responseType = errorResultException.Result.GetType().ToString();
                }
            }
            attributes["catapult.request.result_type"] = responseType;
        }
    }

    public void AddLevelDataForReport(string gameMode, string roundId, int playerCount)
    {
        // Created once and reused, so repeated calls update the same provider instead of adding
        // another.
        if (_levelAttributeProvider == null)
            _levelAttributeProvider = new LevelAttributeProvider();

        _levelAttributeProvider.SetLevelData(gameMode, roundId, playerCount);

        if (!_attributesProviders.Contains(_levelAttributeProvider))
        {
            GDbg.DebugLog($"[{nameof(BacktraceClientWrapper)}] Added attribute provider: {_levelAttributeProvider.GetType().Name}");
            _attributesProviders.Add(_levelAttributeProvider);
        }
    }

    public void RemoveLevelDataForReport()
    {
        // With no provider, Contains(null) is false and nothing is removed; clearing the field
        // makes the next AddLevelDataForReport build a fresh provider.
        if (_attributesProviders.Contains(_levelAttributeProvider))
        {
            GDbg.DebugLog($"[{nameof(BacktraceClientWrapper)}] Removed attribute provider: {_levelAttributeProvider.GetType().Name}");
            _attributesProviders.Remove(_levelAttributeProvider);
        }

        _levelAttributeProvider = null;
    }

    public bool EnableBreadcrumbsSupport()
    {
        return _backtraceClient.EnableBreadcrumbsSupport();
    }

    public void EnableMetrics()
    {
        _backtraceClient.EnableMetrics();
    }

    public void EnableMetrics(string uniqueEventsSubmissionUrl, string summedEventsSubmissionUrl, uint timeIntervalInSec, string uniqueEventName)
    {
        _backtraceClient.EnableMetrics(uniqueEventsSubmissionUrl, summedEventsSubmissionUrl, timeIntervalInSec, uniqueEventName);
    }
}
