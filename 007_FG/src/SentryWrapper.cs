/*
 * Reports errors and diagnostic messages to Sentry, attaching tags that describe the build,
 * machine, scene, level and failing network request. The constructor builds two provider lists.
 * Static providers write their tags once onto the scope in Init. Dynamic providers also register
 * on the scope, then fill in per-event values in the BeforeSend callback that SetSentryOptions
 * installs, which also samples events by a stored rate. Level data can be added and removed at
 * runtime, which inserts or removes a provider in the dynamic list. Each Send method builds an
 * event, adds call-specific tags and passes it to SentrySdk.CaptureEvent.
 */
using System.Collections;
using System.Collections.Generic;
using Catapult.Network.Exceptions;
using Catapult.Protocol;
using FG.Common.Utils;
using MIVAREX.Utility;
using Rewired;
using Sentry;
using Sentry.Unity;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

public class SentryWrapper : ReportToolWrapper
{
    private SentryUnityOptions _sentryOptions;
    /// <summary>
    /// Used twice: once for the scope in SetTagsToScope and again on every outgoing event in
    /// AddTagsBeforeSend. The level provider is appended to and removed from this list at runtime.
    /// </summary>
    private IList<IFGDynamicTagProvider> _dynamicTagsProviders;
    /// <summary>
    /// Providers whose tags are written only to the scope during Init and are not refreshed per
    /// event.
    /// </summary>
    private IList<IFGTagProvider> _tagsProviders;
    /// <summary>
    /// Created lazily by AddLevelDataForReport and reset to null by RemoveLevelDataForReport, so it
    /// is non-null only while level data is registered.
    /// </summary>
    private LevelTagProvider _levelTagProvider;

    public SentryWrapper(string commit, string buildNumber) : base(commit, buildNumber)
    {
        _tagsProviders = new List<IFGTagProvider>();
        _tagsProviders.Add(new RuntimeTagProvider());
        _tagsProviders.Add(new MachineTagProvider());
        
        _dynamicTagsProviders = new List<IFGDynamicTagProvider>();
        _dynamicTagsProviders.Add(new SceneTagProvider());
        _dynamicTagsProviders.Add(new ProcccessTagProvider());
        _dynamicTagsProviders.Add(new MachineStateTagProvider());
    }

    /// <summary>
    /// Returns the rate stored under Keys.Prefs.SentrySamplingRate, or 1 when none is stored. It is
    /// read afresh on every call, so a change to the stored preference affects the next event.
    /// </summary>
    public float GetSamplingValue()
    {
        const float samplingValue = 1f;
        float samplingValueSet = PlayerPrefsSerializer.Load(Keys.Prefs.SentrySamplingRate, samplingValue);

        if (samplingValueSet != samplingValue)
        {
            return samplingValueSet;
        }
        
        return samplingValue;
    }
    
    /// <summary>
    /// Returns early if the SDK is already enabled, so repeated calls neither reinitialise Sentry
    /// nor reapply the scope tags. Tags are configured after SentryInitialization.Init so they land
    /// on the scope of the initialised SDK.
    /// </summary>
    public void Init()
    {
        if (SentrySdk.IsEnabled) return;
        SentryInitialization.Init();
        ConfigureCustomTags();
        Debug.Log("[SentryWrapper] Initialized.");
    }

    public void SetSentryOptions(SentryUnityOptions sentryOptions)
    {
        _sentryOptions = sentryOptions;
        // An event is kept only if a random draw in [0, 1] is at or below the sampling rate. Kept
        // events get general, request and dynamic tags, and returning null makes Sentry drop the
        // event. For example, with a rate of 0.25 a draw of 0.1 keeps the event and a draw of 0.6
        // drops it.
        _sentryOptions.SetBeforeSend((sentryEvent, _) =>
        {
            if (Random.Range(0f, 1f) <= GetSamplingValue())
            {
                AddTagsBeforeSend(sentryEvent);
                return sentryEvent;
            }

            return null;
        });
    }

    private void CloseSentry()
    {
        // Skipped when the SDK is not enabled, so Dispose can run before Init or more than once.
        if (!SentrySdk.IsEnabled) return;
        SentrySdk.Close();
        Debug.Log("[Sentry] Closed.");
    }
    
    // waits until the end of frame
    protected IEnumerator WaitForCloseSentry()
    {
        // Yields a single time, resuming the coroutine at the end of the current frame.
        yield return new WaitForEndOfFrame();
    }

    private void ConfigureCustomTags()
    {
        // Clears any user identity on the scope before writing tags, so events carry no user field
        // or user tag.
        SentrySdk.ConfigureScope(scope =>
        {
            scope.User = null;
            scope.UnsetTag("user");
            SetTagsToScope(scope);
        });
    }

    /// <summary>
    /// Order is general tags, then static providers, then dynamic ones. Dynamic providers such as
    /// the scene provider only put placeholder entries on the scope here; their real values are
    /// written per event in AddTagsBeforeSend.
    /// </summary>
    private void SetTagsToScope(Sentry.Scope scope)
    {
        SetGeneralTags(scope);
        foreach (IFGTagProvider tag in _tagsProviders)
        {
            tag.SetTags(scope);
        }

        foreach (IFGDynamicTagProvider tag in _dynamicTagsProviders)
        {
            tag.SetTags(scope);
        }
    }
    
    /// <summary>
    /// Environment, commit, build number, platform product id and server ids come from inherited
    /// state, and each is written only when present. The five catapult.request tags get a "-"
    /// placeholder, which GetGeneralTags overwrites when an event carries a request error.
    /// </summary>
    private void SetGeneralTags(Sentry.Scope scope)
    {
        scope.Environment = _matchmakingEnvironment;

        if (!_commit.IsNullOrEmpty())
        {
            scope.SetTag("application.commit.version", _commit);
        }

        if (!_buildNumber.IsNullOrEmpty())
        {
            scope.SetTag("application.build.number", _buildNumber);
        }

        string platformProductID = GetPlatformProductID();
        if (!platformProductID.IsNullOrEmpty())
        {
            scope.SetTag("application.platform.product_id", GetPlatformProductID());
        }

        if (_gameServerId.HasValue)
        {
            scope.SetTag("server.id", _gameServerId.Value.ToString());
        }

        if (_lastGameServerId.HasValue)
        {
            scope.SetTag("server.id.last", _lastGameServerId.Value.ToString());
        }
        
        scope.SetTag("catapult.request.request_type", "-");
        scope.SetTag("catapult.request.request_id", "-");
        scope.SetTag("catapult.request.error_code", "-");
        scope.SetTag("catapult.request.server_code", "-");
        scope.SetTag("catapult.request.result_type", "-");
    }

    /// <summary>
    /// Per-event counterpart of SetGeneralTags, run from the BeforeSend callback so that
    /// environment and server ids reflect their values at send time rather than at Init.
    /// </summary>
    private void GetGeneralTags(Sentry.SentryEvent sentryEvent)
    {
        sentryEvent.Environment = _matchmakingEnvironment;

        if (!_commit.IsNullOrEmpty())
        {
            sentryEvent.SetTag("application.commit.version", _commit);
        }

        if (!_buildNumber.IsNullOrEmpty())
        {
            sentryEvent.SetTag("application.build.number", _buildNumber);
        }

        string platformProductID = GetPlatformProductID();
        if (!platformProductID.IsNullOrEmpty())
        {
            sentryEvent.SetTag("application.platform.product_id", GetPlatformProductID());
        }

        if (_gameServerId.HasValue)
        {
            sentryEvent.SetTag("server.id", _gameServerId.Value.ToString());
        }

        if (_lastGameServerId.HasValue)
        {
            sentryEvent.SetTag("server.id.last", _lastGameServerId.Value.ToString());
        }

        // Looks for an ErrorResultException either as the event's exception or as its direct inner
        // exception. The inner check matters because SendReportForFailedRequest may wrap the
        // exception in a new one carrying a rewritten message. Deeper nesting is not searched, and
        // when nothing is found the "-" placeholders from the scope remain.
        if (sentryEvent.Exception != null)
        {
            ErrorResultException exception = sentryEvent.Exception as ErrorResultException 
                                             ?? sentryEvent.Exception.InnerException as ErrorResultException;
            if (exception != null)
            {
                sentryEvent.SetTag("catapult.request.request_type", exception.Request?.GetTypeName());
                sentryEvent.SetTag("catapult.request.request_id", exception.Request?.GetRequestId()?.ToString());
                sentryEvent.SetTag("catapult.request.error_code", exception.ErrorCode.ToString());
                // ServerCode is nullable; when it has no value, the tag value is null rather than
                // a number.
                sentryEvent.SetTag("catapult.request.server_code", exception.ServerCode.HasValue ? exception.ServerCode.ToString() : null);

                // A protocol Message result reports its own type name and any other result reports
                // its CLR type name. A null result leaves the tag value null.
                string responseTypeTag = null;
                if (exception.Result != null)
                {
                    if (exception.Result is Message resultMessage)
                    {
                        responseTypeTag = resultMessage.GetTypeName();
                    }
                    else
                    {
                        responseTypeTag = $"{exception.Result.GetType()}";
                    }
                }
                sentryEvent.SetTag("catapult.request.result_type", responseTypeTag);
            }
        }
    }

    /// <summary>
    /// Writes the general tags first, then lets each dynamic provider write its current values onto
    /// the event, including the level provider while it is registered.
    /// </summary>
    private void AddTagsBeforeSend(Sentry.SentryEvent sentryEvent)
    {
        GetGeneralTags(sentryEvent);
        
        foreach (IFGDynamicTagProvider tag in _dynamicTagsProviders)
        {
            tag.GetTags(sentryEvent);
        }
    }

    /// <summary>
    /// The provider is created once and its data is updated on every call. It is added to the
    /// dynamic list, and its scope tags are set, only the first time; later calls only update the
    /// data the provider holds.
    /// </summary>
    public void AddLevelDataForReport(string gameMode, string roundId, int playerCount)
    {
        if (_levelTagProvider == null)
        {
            _levelTagProvider = new LevelTagProvider();
        }
        _levelTagProvider.SetLevelData(gameMode, roundId, playerCount);

        if(!_dynamicTagsProviders.Contains(_levelTagProvider))
        {
            GDbg.DebugLog($"[SentryWrapper] Added attribute provider: {_levelTagProvider.GetType().Name}");
            _dynamicTagsProviders.Add(_levelTagProvider);
            SentrySdk.ConfigureScope(scope =>
            {
                _levelTagProvider.SetTags(scope);
            });
        }
    }

    /// <summary>
    /// Guarded by Contains, so calling it without prior level data does nothing. The provider's
    /// tags are cleared from the scope before it leaves the list, and the field is nulled so the
    /// next AddLevelDataForReport starts with a fresh provider.
    /// </summary>
    public void RemoveLevelDataForReport()
    {
        if (_dynamicTagsProviders.Contains(_levelTagProvider))
        {
            GDbg.DebugLog($"[SentryWrapper] Removed attribute provider: {_levelTagProvider.GetType().Name}");
            SentrySdk.ConfigureScope(scope =>
            {
                _levelTagProvider.RemoveTags(scope);
            });
            _dynamicTagsProviders.Remove(_levelTagProvider);
            _levelTagProvider = null;
        }
    }

    /// <summary>
    /// Closes the SDK if it is enabled and drops the stored options reference.
    /// </summary>
    public override void Dispose()
    {
        CloseSentry();
        _sentryOptions = null;
    }
    
    /// <summary>
    /// Shared send path for every report method; null events are ignored. Call-specific tags go on
    /// the event itself rather than the scope, so they do not carry over to later events.
    /// </summary>
    private void CaptureEvent(Sentry.SentryEvent sentryEvent, Dictionary<string, string> tags = null)
    {
        if (sentryEvent == null) return;
        // Set tags if provided
        if (tags != null) sentryEvent.SetTags(tags);
        SentrySdk.CaptureEvent(sentryEvent);
    }

    public override void SendReportForAddressablesFailedToLoad(string addressableKey, AsyncOperationStatus status)
    {
        // The status is formatted by its enum name, for example Failed, in both the tag and the
        // message.
        Dictionary<string, string> tags = new Dictionary<string, string>();
        tags["addressables.key"] = addressableKey;
        tags["addressables.status"] = $"{status}";
            
        string message = $"Addressable with key: {addressableKey} failed to load with status: {status}.";
        CaptureEvent(CreateSentryEvent(message), tags);
    }

    public override void SendForErrorGlyphTracking(string message, Player player, Controller activeController, System.Guid fallbackGuid, InputAction actionId, int joystickLayoutId, bool isJoystick)
    {
        // Each input that may be null is written as the literal string "null", so the tag is still
        // present and the dictionary holds no null value.
        Dictionary<string, string> tags = new Dictionary<string, string>();
        tags["playerId"] = player?.id.ToString() ?? "null";
        tags["activeControllerGuid"] = activeController?.hardwareTypeGuid.ToString() ?? "null";
        tags["fallbackGuid"] = fallbackGuid.ToString();
        tags["actionId"] = actionId?.id.ToString() ?? "null";
        tags["actionName"] = actionId?.name ?? "null";
        tags["joystickLayoutId"] = joystickLayoutId.ToString();
        tags["isJoystick"] = isJoystick.ToString();
            
        CaptureEvent(CreateSentryEvent(message), tags);
    }

    /// <summary>
    /// Each entry of messageParams becomes its own numbered tag; for example ["5", "lobby"] yields
    /// errorMessageParams_0 = 5 and errorMessageParams_1 = lobby. errorInfo is added only when it
    /// is non-empty.
    /// </summary>
    public override void SendForErrorPopupTracking(string errorTitle, string errorMessage, string[] messageParams, string errorInfo)
    {
        Dictionary<string, string> tags = new Dictionary<string, string>();
        tags["errorTitle"] = errorTitle;
        tags["errorMessage"] = errorMessage;
            
        // Add message parameters if they exist
        if (messageParams != null && messageParams.Length > 0)
        {
            for (int i = 0; i < messageParams.Length; i++)
            {
                tags[$"errorMessageParams_{i}"] = messageParams[i];
            }
        }
            
        // Add error info if it exists
        if (!string.IsNullOrEmpty(errorInfo))
        {
            tags["errorInfo"] = errorInfo;
        }
            
        // Create descriptive message
        var message = $"Error Message with title: {errorTitle} shown with message: {errorMessage}";
            
        // Send to Sentry with tags
        CaptureEvent(CreateSentryEvent(message), tags);
    }

    /// <summary>
    /// Message-only event with no extra tags; an empty message leaves the event without a message.
    /// </summary>
    public override void SendReport(string message)
    {
        CaptureEvent(CreateSentryEvent(message));
    }

    /// <summary>
    /// The exception is unwrapped before the blacklist check, so blacklisting applies to the
    /// unwrapped exception. A caller-supplied attributes dictionary has the catapult.request.tag
    /// entry written into it.
    /// </summary>
    public override void SendReportForFailedRequest(string tag, System.Exception exception, Dictionary<string, string> attributes = null)
    {
        exception = CheckToUnwrapException(exception);
            
        if (IsExceptionBlacklisted(exception)) return;

        if (attributes == null)
        {
            attributes = new Dictionary<string, string>();
        }

        // mark the attributes as coming from Catapult
        attributes["catapult.request.tag"] = tag;

        // if possible, create a new exception that carries the obfuscated message instead
        System.Exception exceptionForReporting = exception;
        if (exception != null && PiiObfuscator.Instance.TryObfuscateString(exception.Message, out string newMessage))
        {
            // The original exception becomes the inner exception, so its type and stack stay
            // available and GetGeneralTags can still find an ErrorResultException one level down.
            exceptionForReporting = new System.Exception(newMessage, exception);
        }
        CaptureEvent(CreateSentryEvent(exceptionForReporting), attributes);
    }

    public override void SendForFailedEOSRequest(string tag, EOSException exception)
    {
        // Results listed in EOSResultBlacklist are dropped without a report.
        if (EOSResultBlacklist.Contains(exception.EOSResult)) return;

        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes["eos.tag"] = tag;
        // Written as the enum name followed by its numeric value in parentheses, so both forms
        // appear in the tag.
        attributes["eos.result"] = $"{exception.EOSResult} ({(int)exception.EOSResult})";

        CaptureEvent(CreateSentryEvent(exception), attributes);
    }

    /// <summary>
    /// Creates a event based on an exception.
    /// </summary>
    /// <param name="exception">Exception</param>
    private Sentry.SentryEvent CreateSentryEvent(System.Exception exception)
    {
        Sentry.SentryEvent sentryEvent = new Sentry.SentryEvent(exception);
        return sentryEvent;
    }

    /// <summary>
    /// Creates an event that contains only a string message.
    /// </summary>
    /// <param name="message">Event Message</param>
    private Sentry.SentryEvent CreateSentryEvent(string message = null)
    {
        // Message is set only for non-empty text, so a null or empty argument yields an event with
        // no message.
        Sentry.SentryEvent sentryEvent = new Sentry.SentryEvent();
        if (!message.IsNullOrEmpty())
        {
            sentryEvent.Message = message;
        }

        return sentryEvent;
    }
}
