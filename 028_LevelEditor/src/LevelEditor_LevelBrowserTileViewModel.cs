/*
 * View model behind one tile of the level browser. It wraps a LevelBrowserTileData, or null for an
 * empty tile, and exposes its fields as bindable properties. SetData swaps the data and raises a
 * change for every property. Selection is driven by the EventSystem and by
 * LevelBrowserTileSelectEvent broadcasts. A selection broadcasts a highlight event, and OnSelected
 * and SetData also update the tile's navigation prompts. While the tile is selected it also
 * listens for LevelBrowserTileClickedEvent. A click from the pointer or from that event opens the
 * level, or creates a new one from an empty tile.
 */
using System.Collections;
using Events;
using FG.Common;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using EventSystem = UnityEngine.EventSystems.EventSystem;

public class LevelEditor_LevelBrowserTileViewModel : ViewModel, IDeselectHandler, ISelectHandler, IPointerClickHandler {
    private static Color _transparentColor = new Color(1f, 1f, 1f, 0f);
    private static Color _whiteColor = Color.white;

    private LevelBrowserTileData _tileData = null;
    private bool _isSelected = false;
    private LevelEditorTweenOnToggleSubMenu _tweenOnToggleSubMenu = null;
    private IEnumerator _selectRoutine = null;
    private Events.EventSystem.Handle? _levelBrowserHighlightEventHandler;

    #region Properties
    public bool IsEmptyData => Albenia.Framework.Helpers.IsNull(_tileData) || _tileData == null;
    public bool HasLevel => IsEmptyData == false;
    public bool IsSelected => HasLevel && _isSelected;
    public string Name => _tileData != null ? _tileData.Name : string.Empty;
    public string Description => _tileData != null ? _tileData.Description : string.Empty;
    public string LevelCode => _tileData != null ? _tileData.LevelCode : string.Empty;
    public bool IsPublished => _tileData != null && _tileData.IsPublished;
    /// <summary>
    /// True for an empty tile as well as for unpublished levels.
    /// </summary>
    public bool IsLocal  => _tileData == null || _tileData.IsPublished == false;
    public bool HasChanges => _tileData != null && _tileData.HasUnpublishedChanges;
    public bool IsNotTested => _tileData != null && !_tileData.IsCompleted;
    /// <summary>
    /// Empty when the CMS setting is off. With the setting on, an empty tile yields null.
    /// </summary>
    public string ImageUrl => CMSGlobalSettings.UGCPreviewPicturesLevelBrowserEnabled ? _tileData?.ImageUrl : string.Empty;
    
    public bool ShowUnpublishedChangesIcon => _tileData != null && _tileData.HasUnpublishedChanges;
    public bool ShowPublishedChangesIcon => _tileData != null && _tileData.IsPublished;
    /// <summary>
    /// Shown only when the level is both under moderation and delisted, unlike the delisted tag,
    /// which needs delisting alone.
    /// </summary>
    public bool ShowModeratedIcon => _tileData != null && _tileData.IsUnderModeration && _tileData.IsDelisted;
    public bool ShowDelistedTagIcon => _tileData != null && _tileData.IsDelisted;
    public bool ShowInProgressIcon => _tileData is {IsInProgress: true};
    public LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] TileTags => _tileData != null ? _tileData.TileTags : System.Array.Empty<LevelEditor_LevelBrowserTileTagViewModel.TileTagData>();
    #endregion
    
    public override void SetData(object data)
    {
        // Do this asap
        _isSelected = false;
        
        base.SetData(data);
        
        if(data is LevelBrowserTileData == false && Albenia.Framework.Helpers.IsNotNull(data))
        {
            GDbg.DebugLogWarning("Data was not TileData");
        }
        
        // A non-null object of another type makes this cast throw InvalidCastException after the
        // warning. Null gives an empty tile.
        _tileData = (LevelBrowserTileData)data;

        if (_tileData != null)
        {
            gameObject.name = _tileData.level.Name;
        }
        
        // Selecting the GameObject makes the EventSystem call OnSelect here, which subscribes to
        // clicks and broadcasts the highlight. The SFX flag is off only for that call. Because
        // _isSelected is already true, OnSelected then returns at once, so the prompts are updated
        // separately below.
        if (Albenia.Framework.Helpers.IsNotNull(_tileData) && _tileData.StartSelected)
        {
            _isSelected = true;

            TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;
            EventSystem.current.SetSelectedGameObject(gameObject);
            TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
            
            OnSelected();
            
            UpdatePrompts();
        }

        if (Albenia.Framework.Helpers.IsNotNull(_tweenOnToggleSubMenu))
        {
            _tweenOnToggleSubMenu.ToggleHighlight(_tileData != null);
        }
        
        // Every bound property is raised, since any of them may change with new data.
        RaisePropertyChanged(nameof(IsEmptyData), IsEmptyData);
        RaisePropertyChanged(nameof(HasLevel), HasLevel);
        RaisePropertyChanged(nameof(IsSelected), IsSelected);
        RaisePropertyChanged(nameof(Name), Name);
        RaisePropertyChanged(nameof(Description), Description);
        RaisePropertyChanged(nameof(LevelCode), LevelCode);
        RaisePropertyChanged(nameof(IsPublished), IsPublished);
        RaisePropertyChanged(nameof(IsLocal), IsLocal);
        RaisePropertyChanged(nameof(HasChanges), HasChanges);
        RaisePropertyChanged(nameof(ImageUrl), ImageUrl);
        RaisePropertyChanged(nameof(ShowUnpublishedChangesIcon), ShowUnpublishedChangesIcon);
        RaisePropertyChanged(nameof(ShowPublishedChangesIcon), ShowPublishedChangesIcon);
        RaisePropertyChanged(nameof(ShowModeratedIcon), ShowModeratedIcon);
        RaisePropertyChanged(nameof(ShowDelistedTagIcon), ShowDelistedTagIcon);
        RaisePropertyChanged(nameof(ShowInProgressIcon), ShowInProgressIcon);
        RaisePropertyChanged(nameof(TileTags), TileTags);
        RaisePropertyChanged(nameof(IsNotTested), IsNotTested);
    }

    public void OnSelected()
    {
        // Skips the highlight broadcast and the prompts when the tile is already marked selected.
        if (_isSelected)
        {
            return;
        }

        Events.Broadcaster.Instance.Broadcast(new LevelBrowserHighlightEvent(_tileData));
        
        UpdatePrompts();
    }

    private void UpdatePrompts()
    {
        // Published levels get the select prompt in place of the delete prompt; the other prompts
        // and back stay the same.
        if (ShowPublishedChangesIcon)
        {
            Broadcaster.Instance.Broadcast(new NavPromptChanged(new()
            {
                { NavPrompt.LE_Move, null },
                { NavPrompt.LE_Down, null },
                { NavPrompt.LE_Up, null },
                { NavPrompt.LE_Select, null },
                { NavPrompt.LE_Back, ReturnToMainMenu }
            }));
            return;
        }

        Broadcaster.Instance.Broadcast(new NavPromptChanged(new()
        {
            { NavPrompt.LE_Move, null },
            { NavPrompt.LE_Down, null },
            { NavPrompt.LE_Up, null },
            { NavPrompt.LE_Delete, null },
            { NavPrompt.LE_Back, ReturnToMainMenu }
        }));
    }

    private void ReturnToMainMenu()
    {
        Events.Broadcaster.Instance.Broadcast<LevelBrowserViewModelClose>();
    }

    public void OnDeselect(BaseEventData data)
    {
        TryDeregisterOnClickedTile();
    }
    
    void TryDeregisterOnClickedTile()
    {
        // The handle serves only as a registered flag. Deregistration goes by the method, and
        // clearing the handle lets OnSelect subscribe again.
        if(_levelBrowserHighlightEventHandler == null)
        {
            return;
        }
        Broadcaster.Instance.Deregister<LevelBrowserTileClickedEvent>(OnLevelBrowserTileClicked);
        _levelBrowserHighlightEventHandler = null;
    }

    public void OnSelect(BaseEventData data)
    {
        // The null check keeps this to one subscription, so only the selected tile reacts to a
        // tile-clicked event.
        if(_levelBrowserHighlightEventHandler == null)
        {
            _levelBrowserHighlightEventHandler = Events.Broadcaster.Instance.Register<LevelBrowserTileClickedEvent>(OnLevelBrowserTileClicked);
        }
        
        Events.Broadcaster.Instance.Broadcast(new LevelBrowserHighlightEvent(_tileData));
    }

    private void OnLevelBrowserTileClicked(LevelBrowserTileClickedEvent obj)
    {
        OnClick();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    public void OnClick()
    {
        // Delisted levels first show the moderation popup, which gets EnterLevel as its callback.
        // Other tiles enter at once.
        if (Albenia.Framework.Helpers.IsNotNull(_tileData) && _tileData is {IsDelisted: true})
        {
            LevelEditorModerationReportedViewModel.OpenPopup(EnterLevel);
        }
        else
        {
            EnterLevel();
        }
    }

    private void EnterLevel()
    {
        var browser = ServiceLocator.Service<LevelEditor_LevelBrowserScreenViewModel>.Get();
        // A tile with a level opens it. An empty tile, or one whose data has no level, starts a
        // new level instead.
        if(Albenia.Framework.Helpers.IsNull(_tileData) == false && Albenia.Framework.Helpers.IsNull(_tileData.level) == false)
        {
            browser.TryOpenLevel(_tileData.level);
            return;
        }
        
        browser.TryCreateNewLevel();
    }

    #region Unity Functions
    public void Awake()
    {
        _tweenOnToggleSubMenu = GetComponent<LevelEditorTweenOnToggleSubMenu>();

        // Registered for the object's whole lifetime, unlike the click subscription. OnDestroy
        // removes both.
        Broadcaster.Instance.Register<LevelBrowserTileSelectEvent>(OnTileChange);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Broadcaster.Instance.Deregister<LevelBrowserTileSelectEvent>(OnTileChange);
        TryDeregisterOnClickedTile();
    }
    #endregion

    #region Receivers
    public void OnTileChange(LevelBrowserTileSelectEvent selectEvent)
    {
        // Inactive tiles ignore the event, since a coroutine cannot be started on an inactive
        // GameObject.
        if(gameObject.activeInHierarchy == false)
        {
            return;
        }
        
        if(_selectRoutine != null)
        {
            // Stops a pending selection, so only the latest event can select a tile.
            StopCoroutine(_selectRoutine);
        }
        
        // Selected only when the event carries this tile's own data and that data is not null, so
        // an empty tile never becomes selected.
        _isSelected = _tileData == selectEvent.TileData && _tileData != null;

        var eventSystem = EventSystem.current;
        // Selection is deferred through SelectObject only if the EventSystem has not already
        // selected this tile.
        if (_isSelected && eventSystem.currentSelectedGameObject != gameObject) 
        {
            _selectRoutine = SelectObject();
            StartCoroutine(_selectRoutine);
        }
        
        RaisePropertyChanged(nameof(IsSelected), IsSelected);
        
        // An update that may trigger if this tile becomes the selected editor tile
        RaisePropertyChanged(nameof(ShowPublishedChangesIcon), ShowPublishedChangesIcon);
    }

    private IEnumerator SelectObject()
    {
        // Tiles don't always have their Awake functions called before this event comes in.
        // At worst, we can select this object when the end of frame has hit to give this object some time
        yield return new WaitForEndOfFrame();
        
        EventSystem.current.SetSelectedGameObject(gameObject);
        // Cleared so OnTileChange knows no selection is pending.
        _selectRoutine = null;
    }
    #endregion
    
}
