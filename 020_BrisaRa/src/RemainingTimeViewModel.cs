/*
 * Displays a countdown to ExpirationTime using a composite format string, which can be loaded from
 * a localised id. Update calls RefreshText every _updateInterval seconds. RefreshText queues a
 * RemainingTimeText change, then either picks a days, hours, minutes or seconds localised id, or
 * swaps the placeholder between a days pattern and an hours pattern. The current time comes from
 * the adjusted schedule date or from the Catapult server time. The timer shows only after a set
 * reveal time has passed and before expiry. CMS-parsed and reload events re-fetch the format or
 * reset the first-time flag.
 */
using System;
using DG.Tweening;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Utils;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class RemainingTimeViewModel : ViewModel
{
    #region HourFormat
    /// <summary>
    /// Patterns swapped in by ReplaceTextFormat. For example, 1 day 3 h 4 min 5 s reads 1.03:04:05
    /// with the days pattern; 3 h 4 min 5 s reads 03:04:05 with the hours pattern.
    /// </summary>
    private const string _hoursFormat = @"{0:hh\:mm\:ss}";
    #endregion
    #region DaysFormat
    private const string _daysFormat = @"{0:%d}.{0:hh\:mm\:ss}";
    #endregion
    
    /// <summary>
    /// CalculateRemainingTime calls this on every read after expiry, so it can fire many times.
    /// </summary>
    public Action OnRemainingTimeFinish = null;

    /// <summary>
    /// Forces a load of the localised format even when the id is unchanged, then draws the first
    /// text.
    /// </summary>
    private void Start()
    {
        SetTextFormatFromLocalisedId(_localisedId, true);
        RefreshText();
    }

    /// <summary>
    /// Composite format whose {0} is the remaining TimeSpan. It is overwritten by localised strings
    /// and by ReplaceTextFormat.
    /// </summary>
    [FormerlySerializedAs("textFormat")] [SerializeField] private string _textFormat = "{0}";
    
    [FormerlySerializedAs("localisedId")]
    [Header("Localisation")]
    [Tooltip("Localised id used to set the TextFormat")]
    [SerializeField] private string _localisedId;
    
    /// <summary>
    /// When set, this takes precedence over _updateLocalisedTextFormat in RefreshText.
    /// </summary>
    [Tooltip("Use Dynamic Localised Format")]
    [SerializeField] private bool _useDynamicLocalisedFormat;
    
    [Tooltip("Switch between Days and Hours Localised Text Format")]
    [SerializeField] private bool _updateLocalisedTextFormat;
    
    [DefaultToFirstInstance]
    [FormerlySerializedAs("localisedStrings")] [SerializeField] private LocalisedStrings _localisedStrings;

    /// <summary>
    /// Seconds between refreshes, measured with Time.time against _lastUpdateTime.
    /// </summary>
    [SerializeField] private float _updateInterval = 1.0f;
    
    [Header("Time adjustments")] 
    [Tooltip("Use the adjusted datetime instead of server time")] 
    [SerializeField] private bool _useTimeJumpDateTime;

    /// <summary>
    /// True after Awake or a reload event; the next RefreshText sets it back to false.
    /// </summary>
    protected bool IsFirstTime { get; set; } = true;

    public string LocalisedId => _localisedId;

    public DateTime ExpirationTime { get; private set; }
    public DateTime RevealTime { get; private set; }

    public TimeSpan RemainingTime => CalculateRemainingTime();

    public string RemainingTimeText => string.Format(_textFormat, RemainingTime);

    /// <summary>
    /// Hidden once expired, and also while no reveal time is set (default) or the reveal time is
    /// still ahead.
    /// </summary>
    public virtual bool ShouldShowTimer => !HasExpired && HasRevealed;
    public bool HasExpired => _currentTime > ExpirationTime;
    public bool HasRevealed => RevealTime != default && _currentTime > RevealTime;

    /// <summary>
    /// Null when no CatapultServices instance exists.
    /// </summary>
    private Catapult.Network.Time.ITimeRemoteService _timeService => BrisaRa.CatapultServices.CatapultServices.Instance?.TimeService;

    private DateTime _currentTime => _useTimeJumpDateTime ? ScheduleItemsUtils.GetCurrentDate() : _timeService.GetCurrentServerTime();

    private float _lastUpdateTime;

    #region TextFormats
    private enum TextFormat
    {
        Days,
        Hours
    }
    #endregion

    private Events.EventSystem.Handle? _cmsDataParsedHandle;
    private Events.EventSystem.Handle? _reloadGameEventHandler;
    
    protected virtual void Awake()
    {
        // Both handles are released in OnDestroy.
        _cmsDataParsedHandle = Events.Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsed);
        _reloadGameEventHandler = Events.Broadcaster.Instance.Register<BrisaRa.ReloadGameEvent>(OnReloadGameEvent);
        SetFirstTimeValue(true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (_reloadGameEventHandler != null)
        {
            Events.Broadcaster.Instance.Deregister(_reloadGameEventHandler);
        }

        Events.Broadcaster.Instance.Deregister(_cmsDataParsedHandle);
    }

    protected void Update()
    {
        // For example, with an interval of 1.0 and the last refresh at 10.0, the next refresh runs
        // on the first frame after Time.time passes 11.0.
        if (Time.time > _lastUpdateTime + _updateInterval)
        {
            RefreshText();
            
            // Raise this property change separately since it's not invoked within
            // RefreshText() unless targeted with RaisePropertyChangedDeferred().
            RaisePropertyChanged("ShouldShowTimer", ShouldShowTimer);
        }
    }
    
    private void OnReloadGameEvent(BrisaRa.ReloadGameEvent evt)
    {
        SetFirstTimeValue(true);
    }

    protected void SetFirstTimeValue(bool forceValue = false)
    {
        // true forces the flag on; false turns it off if set, so the flag is always false after a
        // non-forced call.
        if (forceValue)
        {
            IsFirstTime = forceValue;
        }
        else if (IsFirstTime)
        {
            IsFirstTime = false;
        }
    }

    private void OnCMSDataParsed(CMSDataParsedEvent _)
    {
        // Reset to Hours because the freshly loaded format is treated as the hours pattern; a
        // remaining time of a day or more switches it to Days on the next refresh.
        _currentTextFormat = TextFormat.Hours;
        SetTextFormatFromLocalisedId(_localisedId, true);
    }

    protected virtual void RefreshText()
    {
        SetFirstTimeValue(false);
        
        RaisePropertyChangedDeferred(nameof(RemainingTimeText));
        _lastUpdateTime = Time.time;
        // Only one of the two format adaptations runs per refresh, and the dynamic one wins.
        if (_useDynamicLocalisedFormat)
        {
            UpdateDynamicLocalisedFormat();
        }
        else if (_updateLocalisedTextFormat)
        {
            UpdateTextFormat(RemainingTime);
        }
    }

    public void SetTextFormat(string textFormat)
    {
        _textFormat = textFormat;
        RaisePropertyChangedDeferred(nameof(RemainingTimeText));
    }

    public virtual void SetTextFormatFromLocalisedId(string localisedId, bool forceRefresh = false)
    {
        if (string.IsNullOrWhiteSpace(localisedId))
        {
            return;
        }

        // Loading the same id again is skipped unless forced.
        if (this._localisedId == localisedId && !forceRefresh)
        {
            return;
        }

        this._localisedId = localisedId;

        // Once the strings are ready, SetTextFormat receives the localised text for this id.
        _localisedStrings.AssignWhenReady((LocalisedStrings.WhenReady)SetTextFormat, localisedId);
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Other payloads get only the base handling.
        if (data is DateTime)
        {
            var expirationTime = (DateTime)data;
            SetExpirationTime(expirationTime);
        }
    }

    public void SetExpirationTime(DateTime expirationTime)
    {
        ExpirationTime = expirationTime;

        // Visibility is re-raised immediately, because the new time can change whether the timer
        // shows.
        RaisePropertyChanged("ShouldShowTimer", ShouldShowTimer);

        RefreshText();
    }
    
    public void SetRevealTime(DateTime expirationTime)
    {
        // Follows the same flow as SetExpirationTime, but for the reveal time that gates
        // ShouldShowTimer.
        RevealTime = expirationTime;

        RaisePropertyChanged("ShouldShowTimer", ShouldShowTimer);

        RefreshText();
    }

    /// <summary>
    /// Records which pattern ReplaceTextFormat last inserted; starts as Hours.
    /// </summary>
    private TextFormat _currentTextFormat = TextFormat.Hours;

    private TimeSpan CalculateRemainingTime()
    {
        // Returns zero whenever no time service exists, even when the adjusted schedule date would
        // be used.
        if (_timeService == null)
        {
            return TimeSpan.Zero;
        }

        // Read once so the comparison and the subtraction use the same instant.
        var currentTime = _currentTime;

        if (ExpirationTime > currentTime)
        {
            return ExpirationTime - currentTime;
        }

        // After expiry, every read re-raises visibility and invokes the finish callback.
        RaisePropertyChanged("ShouldShowTimer", ShouldShowTimer);
        OnRemainingTimeFinish?.Invoke();
        return TimeSpan.Zero;
    }

    private void UpdateTextFormat(TimeSpan remainingTime)
    {
        // Switches only across the one-day boundary. For example, 1 day 2 h in Hours mode moves to
        // Days, and 23 h in Days mode moves back to Hours.
        switch (_currentTextFormat)
        {
            case TextFormat.Hours:
                if (remainingTime.TotalDays >= 1)
                {
                    SetDaysTextFormat();
                }
                break;
            case TextFormat.Days:
            {
                if (remainingTime.TotalDays < 1)
                {
                    SetHoursTextFormat();
                }
                break;
            }
        }
    }

    private void SetDaysTextFormat()
    {
        ReplaceTextFormat(_daysFormat);
        _currentTextFormat = TextFormat.Days;
    }

    private void SetHoursTextFormat()
    {
        ReplaceTextFormat(_hoursFormat);
        _currentTextFormat = TextFormat.Hours;
    }

    private void ReplaceTextFormat(string textFormat)
    {
        // Everything from the first '{' to the last '}' counts as the placeholder, so the two-part
        // days pattern is replaced as a whole when switching back. For example, 'Ends in {0}'
        // becomes 'Ends in {0:hh\:mm\:ss}'.
        int openKeyIndex = _textFormat.IndexOf('{');
        int closeKeyIndex = _textFormat.LastIndexOf('}');

        // Without braces the format is left unchanged and an error is logged.
        if (openKeyIndex == -1 || closeKeyIndex == -1)
        {
            Debug.LogError("Can't find text format.");
            return;
        }

        string oldFormat = _textFormat.Substring(openKeyIndex, closeKeyIndex + 1 - openKeyIndex);
        string newTextFormat = _textFormat.Replace(oldFormat, textFormat);
        SetTextFormat(newTextFormat);
    }

    /// <summary>
    /// The last localised id chosen by the dynamic format; null until the first dynamic refresh.
    /// </summary>
    protected string _currentFormat;

    private void UpdateDynamicLocalisedFormat()
    {
        // Computed directly rather than through RemainingTime, so this path neither re-raises
        // visibility nor invokes OnRemainingTimeFinish. It is clamped at zero, so after expiry the
        // seconds id is used.
        var remainingTime = ExpirationTime - _currentTime;
        if (remainingTime < TimeSpan.Zero)
        {
            remainingTime = TimeSpan.Zero;
        }

        string newFormat;
        // For example, 1 day 2 h picks days, 2 h 10 min picks hours, 59 min picks minutes and 45 s
        // picks seconds.
        if (remainingTime.TotalDays >= 1)
        {
            newFormat = "remaining_time_days";
        }
        else if (remainingTime.TotalHours >= 1)
        {
            newFormat = "remaining_time_hours";
        }
        else if (remainingTime.TotalMinutes >= 1)
        {
            newFormat = "remaining_time_minutes";
        }
        else
        {
            newFormat = "remaining_time_seconds";
        }

        // A load starts only when the id changes, without forcing, so a steady countdown does not
        // fetch strings every tick.
        if (_currentFormat == null || _currentFormat != newFormat)
        {
            _currentFormat = newFormat;
            SetTextFormatFromLocalisedId(_currentFormat);
        }
    }
}
