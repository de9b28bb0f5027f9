/*
 * Runs the Sentry error reporter as a ReportToolManager singleton that survives scene loads. Awake
 * reads the saved limiter and enabled values, creates the shared SentryWrapper unless reporting is
 * limited, and subscribes to the login event. On login the CMS settings are written to prefs and
 * checked again, and the wrapper is then created or disposed to match. A ForceEnableSentry pref
 * overrides the limiter.
 */
using UnityEngine;
 using Events;
 using MIVAREX.Utility;

public class SentryManager : ReportToolManager
{
    private static SentryManager _instance;
    public  static SentryManager Instance => _instance;
    /// <summary>
    /// Static, so the wrapper lives apart from any one manager. Create and Dispose both check it,
    /// so repeated calls do nothing.
    /// </summary>
    public  static SentryWrapper SentryInstance { get; private set; }

    private          Coroutine _sentryInitializationRoutine;

    protected override Keys.Prefs LimiterValuePrefsKey =>
        Keys.Prefs.SENTRY_REPORT_LIMITER_VALUE;

    protected override Keys.Prefs ToolEnabledValuePrefsKey =>
        Keys.Prefs.SENTRY_REPORT_TOOL_ENABLED_VALUE;


    public bool IsPlatformSupported()
    {
        return true;
    }

    protected override void Awake()
    {
        // IsPlatformSupported returns true here, so only a second, different instance ends up
        // disabled instead of taking over.
        if (!IsPlatformSupported() || _instance != null && _instance != this)
        {
            enabled = false;
        }
        else
        {
            base.Awake();

            _instance = this;
            DontDestroyOnLoad(gameObject);
            OnSentryClientInitialization();
        }
    }

    private void OnSentryClientInitialization()
    {
        int  limiterValue = GetSavedLimiterValue();
        bool toolEnabled  = GetSavedToolEnabledValue();

        TryInitSentryIfNotLimited(limiterValue, toolEnabled);
        _loginSuccessfulHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessful);
    }

    private void TryCreateSentryInstance()
    {
        if (SentryInstance != null)
        {
            GDbg.DebugLog($"[Sentry] Instance already initialized, skip.");
            return;
        }
        // The wrapper is built from the build commit and build number in the common config.
        SentryInstance = new SentryWrapper(_commonConfig.buildInfo.commit, _commonConfig.buildInfo.buildNumber);
        SentryInstance.Init();
        Debug.Log($"[Sentry] Initialized.");

        // A matchmaking environment saved before the wrapper existed is applied once and then
        // cleared.
        if (!_matchmakingEnvironment.IsNullOrEmpty())
        {
            SentryInstance.SetMatchmakingEnvironment(_matchmakingEnvironment);
            _matchmakingEnvironment = string.Empty;
        }
    }

    private void TryDisposeSentryInstance()
    {
        if (SentryInstance != null)
        {
            SentryInstance.Dispose();
            SentryInstance = null;
            Debug.Log($"[Sentry] Disposed instance.");
        }
    }

    /// <summary>
    /// onInitialized runs only when reporting is not limited, including when the wrapper already
    /// existed.
    /// </summary>
    private void TryInitSentryIfNotLimited(int limiterValue, bool toolEnabled, System.Action onInitialized = null)
    {
        bool isReporterLimited = IsReporterLimited(limiterValue, toolEnabled);
        GDbg.DebugLog($"[Sentry] Identifier: {_sessionIdentifier} - Limiter: {limiterValue} - Limited? {isReporterLimited}");
        if (isReporterLimited) return;

        TryCreateSentryInstance();
        onInitialized?.Invoke();
    }

    private void OnDestroy()
    {
        if (Broadcaster.Instance != null)
        {
            Broadcaster.Instance.Deregister(_loginSuccessfulHandle);
        }
    }

    private void SaveSentryReportToolReferences()
    {
        // Copies the server-side limiter, enabled flag and sampling rate into player prefs, so the
        // check in Awake on a later launch uses them before login.
        SaveReportToolReferences(CMSGlobalSettings.SentryLimiter, CMSGlobalSettings.SentryEnabled, LimiterValuePrefsKey, ToolEnabledValuePrefsKey);

        float sentrySamp = 1f;
        sentrySamp = CMSGlobalSettings.SentrySampling;

        PlayerPrefsSerializer.Set(Keys.Prefs.SentrySamplingRate, sentrySamp, false);
    }

    protected override void OnLoginSuccessful(LoginSuccessfulEvent evt)
    {
        SaveSentryReportToolReferences();

        int  limiterValue = GetSavedLimiterValue();
        bool toolEnabled  = GetSavedToolEnabledValue();
        var isReporterLimited = IsReporterLimited(limiterValue, toolEnabled);
        
        GDbg.DebugLog($"[Sentry] Identifier: {_sessionIdentifier} - Limiter: {limiterValue} - Limited? {isReporterLimited}");

        // Limits can change at login, so a wrapper created at startup is disposed if reporting is
        // now limited.
        if (!isReporterLimited)
        {
            TryInitSentryIfNotLimited(limiterValue, toolEnabled);
        }
        else
        {
            TryDisposeSentryInstance();
        }
    }
    
    protected override bool IsReporterLimited(int limiterValue, bool toolEnabled)
    {
        // A saved true value skips the base limiter check, so Sentry starts whatever the limiter
        // and enabled values are.
        var forceEnabled = PlayerPrefsSerializer.Load<bool>(Keys.Prefs.ForceEnableSentry, false, false);
        if (forceEnabled == true)
            return false;
        return base.IsReporterLimited(limiterValue, toolEnabled);
    }
}
