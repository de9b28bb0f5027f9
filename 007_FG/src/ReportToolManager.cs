/*
 * Base for report tools that decide once per session whether to report. A random session id drawn
 * in Awake is tested against a limiter divisor and an enabled flag, both kept in player prefs
 * under keys each subclass supplies. It also records the matchmaking environment name.
 */
using Events;
using FG.Common;
using MIVAREX.Utility;
using static MIVAREX.Utility.Keys;
using UnityEngine;

public abstract class ReportToolManager : MonoBehaviour
{
    private const int DefaultLimiterValue = 50;

    [Space]
    [SerializeField] protected CommonConfig _commonConfig = null;

    protected EventSystem.Handle? _loginSuccessfulHandle = null;
    /// <summary>
    /// Static, so it is shared by every subclass, and each Awake draws a new id that overwrites the
    /// last one.
    /// </summary>
    protected static int _sessionIdentifier;
    protected string _matchmakingEnvironment;

    protected abstract Prefs LimiterValuePrefsKey { get; }
    protected abstract Prefs ToolEnabledValuePrefsKey { get; }

    protected abstract void OnLoginSuccessful(LoginSuccessfulEvent evt);
    protected void SaveReportToolReferences(int limiterValue, bool toolEnabled, Prefs limiterPrefsKey, Prefs toolEnabledPrefsKey)
    {
        PlayerPrefsSerializer.Set(limiterPrefsKey, limiterValue, save: false);
        PlayerPrefsSerializer.Set(toolEnabledPrefsKey, toolEnabled, save: false);
    }

    protected int GetSavedLimiterValue()
    {
        var prefLimiterVal = PlayerPrefsSerializer.Load(LimiterValuePrefsKey, -1);
        // -1 marks "nothing saved" and yields 50, so a stored -1 also becomes 50.
        return prefLimiterVal == -1 ? DefaultLimiterValue : prefLimiterVal;
    }

    protected bool GetSavedToolEnabledValue()
    {
        var toolEnabled = PlayerPrefsSerializer.Load(ToolEnabledValuePrefsKey, false);
        return toolEnabled;
    }

    protected virtual void Awake()
    {
        _sessionIdentifier = Random.Range(0, int.MaxValue);
    }

    protected virtual bool IsReporterLimited(int limiterValue, bool toolEnabled)
    {
        // Not limited only if the tool is enabled and the id divides evenly. With a limiter of 50
        // about one session in 50 passes, while a limiter of 0 throws DivideByZeroException.
        return _sessionIdentifier % limiterValue != 0 || !toolEnabled;
    }

    public void SetMatchmakingEnvironment(MatchmakingEnvironment matchmakingEnvironment)
    {
        var env = matchmakingEnvironment.ToString();
        // ClearMatchmakingEnvironment stores an empty string, not null, so the next set after a
        // clear logs this warning.
        if(_matchmakingEnvironment != null && env != _matchmakingEnvironment)
        {
            Debug.LogWarning($"[ToolReporterManager] '{this.GetType().Name}' Environment changed from '{_matchmakingEnvironment}' to '{env}'");
        }

        _matchmakingEnvironment = env;
    }

    public void ClearMatchmakingEnvironment()
    {
        _matchmakingEnvironment = string.Empty;
    }
}
