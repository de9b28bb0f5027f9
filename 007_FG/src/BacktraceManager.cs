/*
 * Manages a single Backtrace error-reporting client, deciding from saved limiter and enabled
 * preferences whether reporting should run. Awake keeps only the first instance, creates the
 * client unless it is limited and registers for login. On login it saves the newer CMS settings,
 * re-evaluates them and either disposes of the client or creates it. The client wrapper is
 * published through the static BacktraceInstance and GDbg._backtraceClient, and OnDestroy of the
 * owning instance disposes of it.
 */
using System;
using Backtrace.Unity.Model;
using FG.Common;
using FG.Common.Definition;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class BacktraceManager : ReportToolManager
{
	public const int DefaultAttributeCapacity = 64;

	public static BacktraceManager Instance => _instance;
	private static BacktraceManager _instance;
	
	[SerializeField, Header("Client")]
	private Backtrace.Unity.BacktraceClient _backtraceDevelopmentPrefab;
	[SerializeField]
	private Backtrace.Unity.BacktraceClient _backtraceReleasePrefab;

	private Coroutine _backtraceInitializationRoutine;

	/// <summary>
	/// Null while reporting is limited or disposed; TryCreateBacktraceInstance checks it to avoid
	/// creating a second client.
	/// </summary>
	public static BacktraceClientWrapper BacktraceInstance { get; protected set; }

	protected override Keys.Prefs LimiterValuePrefsKey => Keys.Prefs.BacktraceUuid;

	protected override Keys.Prefs ToolEnabledValuePrefsKey => Keys.Prefs.BacktraceEnabled;

	public bool IsPlatformSupported()
	{
		return true;
	}

	/// <summary>
	/// Any later instance disables itself before base.Awake, so only the first one registers,
	/// persists and creates a client.
	/// </summary>
	protected override void Awake()
	{
		// [VALE-1558] This is not the desired way to do this but it is the quickest to ship a hotfix with.
		// Multiple other BacktraceManager exist and Awake approach for Singleton Bootstrap system kills the game.
		if (!IsPlatformSupported() || 
		    (_instance != null && 
		     _instance != this))
		{
			enabled = false;
			return;
		}

		base.Awake();

		_instance = this;
		// Kept across scene loads so the client, instantiated as a child, lives with it.
		DontDestroyOnLoad(gameObject);

		OnBacktraceClientInitialization();
	}

	private void OnBacktraceClientInitialization()
	{
		int savedLimiterValue = GetSavedLimiterValue();
		bool savedToolEnabled = GetSavedToolEnabledValue();

		TryCreateBacktraceInstanceIfNotLimited(savedLimiterValue, savedToolEnabled);

		// The handle is kept so OnDestroy can deregister the login callback.
		_loginSuccessfulHandle = Events.Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessful);
	}

	private void TryCreateBacktraceInstanceIfNotLimited(int limiterValue, bool toolEnabled, Action onInitialized = null)
	{
		bool reporterLimited = IsReporterLimited(limiterValue, toolEnabled);

		GDbg.DebugLog(
			$"[BT] Identifier: {_sessionIdentifier} - Limiter: {limiterValue} - Enabled: {toolEnabled} - Limited? {reporterLimited}");

		if (!reporterLimited)
			InitializeBacktraceClient();

		// Runs only when not limited; onInitialized follows the creation attempt, even when an
		// existing instance was kept.
		void InitializeBacktraceClient()
		{
			TryCreateBacktraceInstance();

			onInitialized?.Invoke();
		}
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			TryDisposeBacktraceInstance();
		}
		
		if (Events.Broadcaster.Instance != null)
		{
			Events.Broadcaster.Instance.Deregister(_loginSuccessfulHandle);
		}
	}
	
	private void TryCreateBacktraceInstance()
	{
		if (BacktraceInstance != null)
		{
			// Already initialized, nothing to do
			GDbg.DebugLog("[BT] Instance already initialized, skip.");
			return;
		}

		var backtraceClient = GetBacktraceClientPrefab();
		GDbg.DebugLog("[BT] Initializing. Prefab: " + (backtraceClient != null ? backtraceClient.name : "NULL"));
		// Instantiated under this transform, so the client's GameObject is destroyed along with
		// the manager.
		var backtraceClientInstance = Instantiate(backtraceClient, transform);
		BacktraceInstance = new BacktraceClientWrapper(
			backtraceClientInstance,
			_commonConfig.buildInfo.commit,
			_commonConfig.buildInfo.buildNumber);

		GDbg._backtraceClient = BacktraceInstance;
		Debug.Log("[BT] Initialized.");

		// A matchmaking environment stored before the client existed is applied now and then
		// cleared so it isn't applied twice.
		if (!_matchmakingEnvironment.IsNullOrEmpty())
		{
			BacktraceInstance.SetMatchmakingEnvironment(_matchmakingEnvironment);
			_matchmakingEnvironment = string.Empty;
		}
	}

	private Backtrace.Unity.BacktraceClient GetBacktraceClientPrefab()
	{
		// Debug builds use the development prefab and all other builds the release prefab.
		return Debug.isDebugBuild ? _backtraceDevelopmentPrefab : _backtraceReleasePrefab;
	}

	private void TryDisposeBacktraceInstance()
	{
		if (BacktraceInstance != null)
		{
			// Both static references are cleared so later reports don't reach a disposed client.
			BacktraceInstance.Dispose();
			BacktraceInstance = null;
			GDbg._backtraceClient = null;
			Debug.Log("[BT] Disposed instance.");
		}
	}

	protected override void OnLoginSuccessful(LoginSuccessfulEvent evt)
	{
		// We may have a newer config that was used to persist BT UUID.
		SaveReportToolReferences(CMSGlobalSettings.BacktraceLimiter, CMSGlobalSettings.BacktraceEnabled, LimiterValuePrefsKey, ToolEnabledValuePrefsKey);
		
		int limiterValue = GetSavedLimiterValue();
		bool toolEnabled = GetSavedToolEnabledValue();

		bool reporterLimited = IsReporterLimited(limiterValue, toolEnabled);
		
		GDbg.DebugLog(
			$"[BT] Identifier: {_sessionIdentifier} - Limiter: {limiterValue} - Enabled: {toolEnabled} - Limited? {reporterLimited}");

		if (reporterLimited)
		{
			// Logging in can switch reporting off for this session by disposing of an existing
			// client.
			TryDisposeBacktraceInstance();
		}
		else
		{
			// At this point, CMS data is already available, so if BT should is limited,
			// the instance won't be initialized.
			string accountId = evt.AccountId;
			TryCreateBacktraceInstanceIfNotLimited(limiterValue, toolEnabled);
		}
	}

	protected override bool IsReporterLimited(int limiterValue, bool toolEnabled)
	{
		// The ForceEnableBacktrace preference overrides the limiter and the enabled flag.
		if (PlayerPrefsSerializer.Load(Keys.Prefs.ForceEnableBacktrace, false))
		{
			return false;
		}
		
		return base.IsReporterLimited(limiterValue, toolEnabled);
	}
}
