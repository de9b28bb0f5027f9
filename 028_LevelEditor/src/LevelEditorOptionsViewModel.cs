/*
 * Declares the level editor's option-menu events and a screen view model that shows the level's
 * name, description, thumbnail, save state and tile tags and turns button presses into broadcaster
 * events. SetData copies a LevelEditorSettingPageData into notifying properties. While the screen
 * is enabled it listens for level-saved results and for blocking network requests, and shows a
 * loading spinner during the latter. Most actions play an accept sound and raise their event only
 * when the screen is on top. Opening, closing and gaining focus each announce themselves through
 * events, and gaining focus also refreshes the tile tags.
 */
using Events;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.UGCNetworking;
using BrisaRa;
using BrisaRa.Fraggle.Permissions;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rennelor;
using UnityEngine;
using UnityEngine.UI;
using Albenia.Framework;
using static LevelEditor_LevelBrowserTileTagViewModel;

public class LevelEditorPublishedPressedEvent : IEvent { }
public class LevelEditorOpenRulebookEvent : IEvent { }
public class LevelEditorToggleHowToScreenEvent : IEvent { }
/// <summary>
/// Carries whether the exit is enforced; ExitEditor raises it with the default value of false.
/// </summary>
public class LevelEditorExitEditorEvent : IEvent
{
    public bool EnforcedExit { get; }

    public LevelEditorExitEditorEvent(bool enforcedExit = false)
    {
        EnforcedExit = enforcedExit;
    }
}

public class LevelEditorClientSettingsEvent : IEvent { }
public class LevelEditorRevertEvent : IEvent { }
public class LevelEditorOptionsMenuOpened : IEvent { }
public class LevelEditorOptionsMenuClosed : IEvent { }
/// <summary>
/// Raised when the options screen gains focus; LevelEditorOptionsButton reacts by reselecting the
/// toggled-on option.
/// </summary>
public class LevelEditorOptionsFocus : IEvent { }

public class LevelEditorOptionsViewModel : ScreenViewModel
{
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings;
    
    [SerializeField]
    private Sprite _playerTagImage;
    [SerializeField]
    private Sprite _timerTagImage;

    private Events.EventSystem.Handle _levelSavedEventHandle;
    private Events.EventSystem.Handle _canPublishEventHandle;

    private string _levelName;
    private string _levelDescription;
    private Texture _levelImage;
    private bool _isLevelSaved;
    private bool _canPublish;
    private bool _hasSeenSettingsPrompt;

    /// <summary>
    /// Tag data taken from the page data and refreshed from its parsers in SetData and whenever the
    /// screen gains focus.
    /// </summary>
    private TileTagData[] _tileTags;

    private LoadingSpinnerScreenViewModel _spinningVM = null;
    private bool _hasThumbnail = false;

    public string LevelName
    {
        get => _levelName;
        set
        {
            _levelName = value;
            
            RaisePropertyChanged(nameof(LevelName));
        }
    }

    public string LevelDescription
    {
        get
        {
            return _levelDescription;
        }
        set
        {
            _levelDescription = value;

            RaisePropertyChanged(nameof(LevelDescription));
        }
    }

    public Texture LevelImage
    {
        get
        {
            return _levelImage;
        }
        set
        {
            _levelImage = value;

            RaisePropertyChanged(nameof(LevelImage));
        }
    }

    public bool IsLevelSaved
    {
        get
        {
            return _isLevelSaved;
        }
        set
        {
            _isLevelSaved = value;

            RaisePropertyChanged(nameof(IsLevelSaved));
        }
    }

    public bool HasThumbnail
    {
        get
        {
            return _hasThumbnail;
        }
        set
        {
            _hasThumbnail = value;

            RaisePropertyChanged(nameof(HasThumbnail));
        }
    }

    public bool CanPublish
    {
        get
        {
            return _canPublish;
        }
        set
        {
            _canPublish = value;

            RaisePropertyChanged(nameof(CanPublish));
        }
    }
    
    public bool HasSeenSettingsPrompt
    {
        get
        {
            return _hasSeenSettingsPrompt;
        }
        set
        {
            _hasSeenSettingsPrompt = value;

            // Notifies through the array overload; the effect matches a single-name notification.
            RaisePropertiesChanged(new string[]
            {
                nameof(HasSeenSettingsPrompt)
            });
        }
    }

    public TileTagData[] TileTags => _tileTags;

    public override void SetData(object data)
    {
        // The cast throws for data of another type; null page data leaves every property
        // unchanged.
        LevelEditorSettingPageData pageData = (LevelEditorSettingPageData)data;

        if (Helpers.IsNotNull(pageData))
        {
            LevelName = pageData.LevelName;
            LevelDescription = pageData.LevelDescription;
            LevelImage = pageData.LevelImage;
            IsLevelSaved = pageData.LevelSaved;
            
            // Only a present image changes HasThumbnail; without one the flag keeps its current
            // value.
            if(LevelImage != null)
            {
                HasThumbnail = true;
            }

            // Tags are stored before the refresh because UpdateLevelTags reads them through
            // TileTags.
            _tileTags = pageData.TileTags;

            UpdateLevelTags();

            CanPublish = pageData.CanPublish;

            HasSeenSettingsPrompt = pageData.SeenSettingsPrompt;

            // The setters above have already notified individually; this then notifies every
            // property at once, including TileTags.
            RaiseAllPropertiesChanged();
        }
    }

    private void OnEnable()
    {
        // Subscriptions follow enable and disable, so a disabled screen neither tracks saves nor
        // shows spinners.
        _levelSavedEventHandle = Broadcaster.Instance.Register<LevelEditorLevelSavedEvent>(OnLevelSaved);
        Singleton<UGCNRequestManager>.Instance.ActiveRequestsStateChanged += OnActiveRequestsStateChanged;

    }

    private void OnDisable()
    {
        Broadcaster.Instance.Deregister(_levelSavedEventHandle);
        // The request manager is only unsubscribed when an instance still exists, which avoids
        // touching it at teardown.
        if(Singleton<UGCNRequestManager>.HasInstance)
        {
            Singleton<UGCNRequestManager>.Instance.ActiveRequestsStateChanged -= OnActiveRequestsStateChanged;
        }
    }

    private void OnActiveRequestsStateChanged(UGCNRequestManager.EActiveRequestsState newState)
    {
        // Any state other than blocking hides the last spinner shown, if one exists.
        if(newState == UGCNRequestManager.EActiveRequestsState.BlockingRequestsActive)
        {
            // Each blocking state shows a new spinner and overwrites _spinningVM, and the reference is
            // kept after hiding.
            _spinningVM = UIManager.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                UseScrim = true
            });
        }
        else if(_spinningVM != null)
        {
            UIManager.Instance.HideScreenImmediate<LoadingSpinnerScreenViewModel>(_spinningVM);
        }
    }

    private void OnLevelSaved(LevelEditorLevelSavedEvent evt)
    {
        // Saved state depends only on the result being No_Error; the event's thumbnail then
        // replaces the current image and marks the thumbnail as present.
        IsLevelSaved = evt.Results == LevelEditorSavedEvent.Result.No_Error;

        // If we recieved a thumbnail from executing save, lets use that one
        if(Helpers.IsNotNull(evt))
        {
            LevelImage = evt.LevelThumbnail;
            HasThumbnail = true;
        }

        if (IsLevelSaved)
        {
            // The save sound plays only on a successful save.
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeSave, Vector3.zero);
        }
    }

    public void SaveLevel()
    {
        // Ignored unless this screen is on top; the save request carries
        // SaveLevelOrigin.WriteAModal as its origin.
        if (!IsViewOnTop) return;

        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);
        
        Broadcaster.Instance.RaiseEvent<LevelEditorSaveLevelEvent>(new LevelEditorSaveLevelEvent(SaveLevelOrigin.WriteAModal));
    }

    public void OpenRulebook()
    {
        if (!IsViewOnTop) return;

        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);

        Broadcaster.Instance.RaiseEvent(new LevelEditorOpenRulebookEvent());
    }

    /// <summary>
    /// Unlike most actions, raises its event without a top-of-stack check or a sound.
    /// </summary>
    public void OpenClientSettings()
    {
        Broadcaster.Instance.RaiseEvent(new LevelEditorClientSettingsEvent());
    }

    public void StartPublish()
    {
        // The permission check runs first. Cabin mode then takes precedence and shows its message
        // even when permission is granted, and publishing needs both permission and the screen on
        // top.
        bool canProceed = UGCPlatformPermissionsHandler.CheckPermission();

        if (CabinModeStatusHelper.IsUserInCabinMode())
        {
            CabinModeStatusHelper.ShowDisabledUGCPublishMessage();
        }
        else if (canProceed && IsViewOnTop)
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);

            Broadcaster.Instance.RaiseEvent(new LevelEditorPublishedPressedEvent());
        }
    }

    public void OpenHowTo()
    {
        if (!IsViewOnTop) return;

        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);

        Broadcaster.Instance.RaiseEvent(new LevelEditorToggleHowToScreenEvent());
    }

    public void ExitEditor()
    {
        if (!IsViewOnTop) return;

        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);
        
        Broadcaster.Instance.RaiseEvent(new LevelEditorExitEditorEvent());
    }

    /// <summary>
    /// Raised directly, with no top-of-stack check and no sound.
    /// </summary>
    public void Revert()
    {
        Broadcaster.Instance.RaiseEvent(new LevelEditorRevertEvent());
    }

    protected override void OnOpened()
    {
        base.OnOpened();

        Broadcaster.Instance.RaiseEvent(new LevelEditorOptionsMenuOpened());
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        Broadcaster.Instance.RaiseEvent(new LevelEditorOptionsMenuClosed());
    }

    public override void OnGainFocus()
    {
        base.OnGainFocus();

        Broadcaster.Instance.RaiseEvent(new LevelEditorOptionsFocus());
        
        UpdateLevelTags();
    }

    /// <summary>
    /// Does nothing when no tags are set; otherwise each tag re-reads its parser data before the
    /// array is notified again.
    /// </summary>
    private void UpdateLevelTags()
    {
        if (Helpers.IsNull(TileTags)) return;
        
        foreach(var tagData in TileTags)
        {
            tagData.UpdateDataFromParsers();
        }
        
        RaisePropertyChanged(nameof(TileTags));
    }
    
    /// <summary>
    /// True when the UI manager returns a screen of this type.
    /// </summary>
    public static bool IsShowing()
    {
        return Helpers.IsNotNull(UIManager.Instance.GetScreen<LevelEditorOptionsViewModel>());
    }
}
