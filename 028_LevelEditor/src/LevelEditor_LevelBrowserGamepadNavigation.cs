/*
 * Drives the level browser's gamepad tab carousel and keeps it in step with filter changes that
 * arrive as broadcast events. Filter buttons broadcast a LevelBrowserFilterEvent at the end of the
 * frame in which they are selected, and LevelBrowserFilter turns a filter type plus the full tile
 * list into a filtered tile array split into pages. Each page view model raises its tile list at
 * once for the selected start page, and one frame later per page of distance for the others. The
 * collection bindings rebuild layout and broadcast events around their own refreshes. The event
 * classes and dummy tile generator supply the data passed between these parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using Events;
using FG.Common.LevelEditor;
using FG.Common.UI;
using Framework;
using Rennelor;
using Rennelor.Tools.MVVM;
using System.Linq;
using UnityEngine.UI;
using Albenia.Framework;

/// <summary>
/// Responsible for dealing with all gamepad incoming interaction.
/// </summary>
public class LevelBrowserTabCarrousel : SimpleCarrouselInputHandler
{
    #region Unity Events

    /// <summary>
    /// Registers with the view model and the broadcaster on enable; OnDisable undoes both, so a
    /// disabled carousel gets no input and no filter-change callbacks.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        
        if (Helpers.IsNotNull(_viewModel))
        {
            _viewModel.AddInputHandler(this);
        }

        Broadcaster.Instance.Register<LevelBrowserCodeChangeFilterEvent>(OnChangeFilterEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        if (Helpers.IsNotNull(_viewModel))
        {
            _viewModel.RemoveInputHandler(this);
        }
        
        Broadcaster.Instance.Deregister<LevelBrowserCodeChangeFilterEvent>(OnChangeFilterEvent);
    }

    public override void SetOptions(GameObject[] options, int startIndex = 0, bool allowAnimation = true)
    {
        base.SetOptions(options, startIndex, allowAnimation);
        
        // Rebuilds the filter-button array after the base class takes the new options, so its
        // indices stay aligned with _menuOptions.
        FindFilterItems();
    }

    #endregion //Unity Events

    #region SimpleCarrouselInputHandler

    public override void NavigatePrevious()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);

        // Steps back with wraparound: at index 0 it jumps to the last option (for example 0
        // becomes 2 with three options), otherwise it subtracts one and takes the remainder, so an
        // _actualIndex of 4 with three options becomes 3 % 3 = 0.
        _currentIndex = _actualIndex = _actualIndex != 0 ? (_actualIndex - 1) % _menuOptions.Length : _menuOptions.Length - 1;

        if (Helpers.IsNotNull(UnityEngine.EventSystems.EventSystem.current))
        {
            // Clears the EventSystem's current selection before the base class selects the new
            // option.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }

        // The flag is switched off only around SelectOption and then set back to true, whatever
        // its value was before; the tab-move sound was already played explicitly above.
        TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;
        SelectOption(true);
        TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
    }

    public override void NavigateNext()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);

        // _actualIndex keeps counting up while _currentIndex wraps: with three options, an
        // _actualIndex of 2 becomes 3 and _currentIndex becomes 0.
        _currentIndex = ++_actualIndex % _menuOptions.Length;

        if (Helpers.IsNotNull(UnityEngine.EventSystems.EventSystem.current))
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }

        TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;

        SelectOption(true);

        TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
    }

    #endregion //SimpleCarrouselInputHandler

    #region Delegates

    private void OnChangeFilterEvent(LevelBrowserCodeChangeFilterEvent filterEvent)
    {
        // Builds the button lookup lazily in case the event arrives before SetOptions has run.
        if (_levelFilters == null)
        {
            FindFilterItems();
        }
        
        // Finds the carousel position whose button has the broadcast filter type, so an outside
        // filter change moves the carousel to the matching tab; both indices are set to that
        // position.
        _actualIndex = Array.FindIndex(_levelFilters, option => option.ButtonType == filterEvent.FilterType);
        _currentIndex = _actualIndex;

        TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;

        // Unlike gamepad navigation, this selection passes false and plays no tab-move sound.
        SelectOption(false);

        TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;
    }

    #endregion //Delegates
    
    #region Private

    private void FindFilterItems()
    {
        // The array runs parallel to _menuOptions; an option without a
        // LevelEditor_LevelFilterButton gives a null entry at its index.
        _levelFilters = _menuOptions.Select(gO => gO.GetComponent<LevelEditor_LevelFilterButton>()).ToArray();
    }

    #endregion//Private

    #region Vars

    [SerializeField] private LevelEditor_LevelBrowserScreenViewModel _viewModel;

    private int _actualIndex;

    private LevelEditor_LevelFilterButton[] _levelFilters = null;

    #endregion
}
/// <summary>
/// This override collectionBinding, will basically re-apply the broken layout to the menu, this is because this collection will load/remove items after the OnEnable method.
/// We need to re setup this up since the visuals are not showing up correctly.
/// </summary>
public class LevelBrowserTagHeaderCollectionBinding : CollectionBinding
{
    #region UnityEvents

    private void Awake()
    {
        // Cached once, because every OnHandleFinish call marks this transform for layout rebuild.
        _rectTransform = GetComponent<RectTransform>();
    }

    #endregion //Unity Events
    
    #region Protected

    protected override void OnHandleFinish()
    {
        base.OnHandleFinish();
        
        if (_staticTagsToOrganize != null && _staticTagsToOrganize.Length > 0)
        {
            // With _tagsOnStart set, each static tag is moved to the end in array order, so they
            // finish as the last children in that same order.
            if (_tagsOnStart)
            {
                for (int i = 0; i < _staticTagsToOrganize.Length; i++)
                {
                    _staticTagsToOrganize[i].SetAsLastSibling();
                }
            }
            else
            {
                // Walking backwards while moving each tag to the front keeps array order: for [A,
                // B], B goes first, then A goes in front of it, giving A, B at the start.
                for (int i = _staticTagsToOrganize.Length - 1; i >= 0; i--)
                {
                    _staticTagsToOrganize[i].SetAsFirstSibling();
                }
            }
            
        }
        
        // Marks the layout for rebuild after the children are reordered, so the new sibling order
        // is laid out again.
        LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);

        if (_broadcastFinishEvent)
        {
            // Sent only after reordering and marking the layout, so listeners see the final child
            // order.
            Broadcaster.Instance.Broadcast(new LevelBrowserTagsRebuildEvent());
        }
    }

    #endregion //Protected
    
    #region Private

    [SerializeField]
    private UnityEngine.Transform[] _staticTagsToOrganize;
    [SerializeField]
    private bool _tagsOnStart = true;
    [SerializeField]
    private bool _broadcastFinishEvent = true;

    private RectTransform _rectTransform;

    #endregion //Private

}
/// <summary>
/// This override collectionBinding, will update the navigation for the Levels browser screen's different pages.
/// So that it's easy to navigate through all the tiles.
/// </summary>
public class LevelBrowserTileCollectionBinding : CollectionBinding
{
    #region CollectionBinding

    protected override void HandleChanged(IEnumerable value)
    {
        // The true event goes out before the base class applies the new items, and OnHandleFinish
        // sends false afterwards, so listeners get a start and an end signal around each page
        // rebuild.
        Broadcaster.Instance.Broadcast(new LevelBrowserPagesRebuildEvent(true));
        base.HandleChanged(value);
    }

    protected override void OnHandleFinish()
    {
        base.OnHandleFinish();

        Broadcaster.Instance.Broadcast(new LevelBrowserPagesRebuildEvent(false));
    }

    #endregion //CollectionBinding
}
/// <summary>
/// Turns a UI selection of this button into a broadcast of its filter type.
/// </summary>
public class LevelEditor_LevelFilterButton : MonoBehaviour, ISelectHandler
{
    [SerializeField]
    private LevelBrowserFilter.EFilterType _buttonType;
    public LevelBrowserFilter.EFilterType ButtonType { get => _buttonType; }

    private IEnumerator _delayClick;

    private void OnFilterClick()
    {
        // Restarting the coroutine drops any broadcast still pending, so several selections in one
        // frame produce a single event carrying this button's type.
        if (Helpers.IsNotNull(_delayClick))
        {
            StopCoroutine(_delayClick);
        }

        _delayClick = DelayClick();
        StartCoroutine(_delayClick);
    }

    private IEnumerator DelayClick()
    {
        // Holds the broadcast until the end of the current frame rather than sending it from
        // inside the selection callback.
        yield return new WaitForEndOfFrame();
        Broadcaster.Instance.Broadcast(new LevelBrowserFilterEvent(_buttonType));
    }
    
    public void OnSelect(BaseEventData eventData)
    {
        OnFilterClick();
    }
}
public class LevelBrowserFilter
{
    public enum EFilterType
    {
        AllLevels,
        LocalLevels,
        PublishedLevels
    }

    /// <summary> Predicates to use for filtering data </summary>
    public static readonly Dictionary<EFilterType, Func<LevelBrowserTileData, bool>> FilterPredicates =
        new Dictionary<EFilterType, Func<LevelBrowserTileData, bool>>()
        {
            { EFilterType.AllLevels, data => true },
            { EFilterType.PublishedLevels, data => data.IsPublished },
            { EFilterType.LocalLevels, data => !data.IsPublished }
        };

    public readonly LevelBrowserTileData[] TileData;
    public readonly PageData[] Pages; 
    public readonly EFilterType FilterType;
    
    /// <summary>
    /// On null tile data it logs and returns early, leaving TileData and Pages null and FilterType
    /// at its default.
    /// </summary>
    public LevelBrowserFilter(EFilterType filterType, List<LevelBrowserTileData> tileData, int currentPageIndex)
    {
        if (tileData == null)
        {
            GDbg.DebugLogError("Tile Data was null");
            return;
        }

        FilterType = filterType;
        
        // The dictionary indexer throws for a filter type with no predicate; all three enum values
        // have entries.
        var predicate = FilterPredicates[filterType];
        
        TileData = tileData.Where(predicate).ToArray();
        
        var lastPageIndex = LevelEditor_LevelBrowserScreenViewModel.GetLastPageIndex(TileData.Length);
        
        var pageDataList = new List<PageData>();
        
        // The bound is inclusive, so there is one page for each index from 0 through
        // lastPageIndex; every page is built with the same currentPageIndex.
        for(int i = 0, l = lastPageIndex; i <= l; i++)
        {
            pageDataList.Add(LevelEditor_LevelBrowserScreenViewModel.GetPageTiles(i, currentPageIndex, TileData));
        }
        
        Pages = pageDataList.ToArray();
    }
}

public class LevelEditor_LevelBrowserPageViewModel : ViewModel
{
   #region Public

   public LevelBrowserTileData[] PageTiles { get => _pageData.TilesData; }

   public int PageIndex { get => _pageData.PageIndex; }
   public int SelectedStartPage { get => _pageData.SelectedStartPage; }
   
   public override void SetData(object data)
   {
      base.SetData(data);

      // base.SetData has already run, so a wrong data type is logged after the base class has
      // received it, and this class's state is left unchanged.
      if (Helpers.IsNull(data) || !(data is PageData))
      {
         GDbg.DebugLogWarning("Data was not PageData");
         return;
      }

      _pageData = (PageData)data;
      
      for (int i = 0; i < PageTiles.Length; ++i)
      {
         if(PageTiles[i] == null) { continue;}
         
         // Only the tile equal to the page's SelectedTile, on the page that is the selected start
         // page, ends up with StartSelected true; every other non-null tile is reset to false.
         PageTiles[i].StartSelected = _pageData.SelectedStartPage == PageIndex && PageTiles != null
                                                             && PageTiles[i] != null && _pageData.SelectedTile != null
                                                             && PageTiles[i] == _pageData.SelectedTile;
      }
      
      RaisePropertyChanged("PageIndex", PageIndex);
      RaisePropertyChanged("SelectedStartPage", SelectedStartPage);

      if (_deferredPageTilesUpdate != null)
      {
         // A pending deferred raise from an earlier SetData is stopped so the tile list is not
         // raised twice for one data change.
         StopCoroutine(_deferredPageTilesUpdate);
         _deferredPageTilesUpdate = null;
      }

      // The start page publishes its tiles at once; every other page waits, which spreads the page
      // rebuilds over several frames.
      if (PageIndex == SelectedStartPage)
      {
         RaisePropertyChanged("PageTiles", PageTiles);
      }
      else
      {
         _deferredPageTilesUpdate = StartCoroutine(RaisePageTilesChangedDeferred());
      }
   }
   
   #endregion //Public
   
   #region Private

   private IEnumerator RaisePageTilesChangedDeferred()
   {
      // Waits one frame per page of distance from the start page: page 5 with start page 2 waits
      // three frames, and the start page itself would wait none.
      int delay = Math.Abs(PageIndex - SelectedStartPage);
      for (int i = 0; i < delay; i++)
      {
         yield return null;
      }
      
      // PageTiles is read when the wait ends, so it reflects _pageData as it is then.
      RaisePropertyChanged("PageTiles", PageTiles);
   }

   #endregion //Private

   #region DataVars

   private PageData _pageData;

   private Coroutine _deferredPageTilesUpdate;
   
   #endregion //DataVars
}
public class LevelEditorBrowserLoadThumbnailsEvent : IEvent
{
    public readonly ReadOnlyCollection<LevelEditorLevel> LevelsToLoad;
    
    public LevelEditorBrowserLoadThumbnailsEvent(ICollection<LevelEditorLevel> levelsToLoad)
    {
        // The event exposes the levels as a read-only collection so handlers cannot add or remove
        // entries.
        LevelsToLoad = new ReadOnlyCollection<LevelEditorLevel>(levelsToLoad);
    }
}
public class LevelEditorUnpublishLevelEvent : IEvent
{
    public readonly LevelBrowserTileData TileData;
    
    public LevelEditorUnpublishLevelEvent(LevelBrowserTileData tileData)
    {
        TileData = tileData;
    }
}

public class LevelEditorDeleteLevelEvent : IEvent
{
    public readonly LevelBrowserTileData TileData;
    
    public LevelEditorDeleteLevelEvent(LevelBrowserTileData tileData)
    {
        TileData = tileData;
    }
}
public class LevelEditorDuplicateLevelEvent : IEvent
{
    public readonly LevelBrowserTileData TileData;
    
    public LevelEditorDuplicateLevelEvent(LevelBrowserTileData tileData)
    {
        TileData = tileData;
    }
}
public static class LevelEditor_LevelBrowserScreenViewModel_DummyData
{
    #region Const

    private const string loremIpsum = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Sed egestas et elit non rutrum." +
                                      "Integer molestie leo at erat pretium fringilla. Etiam scelerisque euismod nunc, in aliquet quam lobortis ut." +
                                      "Nulla quis ante id est faucibus fermentum. Class aptent taciti sociosqu ad litora torquent per conubia nostra, per inceptos himenaeos." +
                                      "Pellentesque tempus dapibus purus, eget rutrum arcu viverra non. Nullam vestibulum purus nec mauris viverra vestibulum. Nam gravida feugiat cursus." +
                                      "Proin et neque pharetra, varius neque at, mattis odio. Vivamus id ligula nisl. Nulla id aliquet nisl, id faucibus eros. Curabitur imperdiet lectus mi," +
                                      "vel dignissim tortor dignissim at. Ut sit amet nibh libero. Proin non massa at quam facilisis luctus et in nisi.";

    #endregion //Const
    
    /// <summary>
    /// Builds 53 sample tiles: the first 24 take their flags from the table in order, and tags
    /// alternate between the two tag sets by whether the index is even or odd.
    /// </summary>
    public static LevelBrowserTileData[] GenerateDummyTilesForNewLevelBrowserScreen()
    {
        string[] tagNames = 
        {
            "1-10",
            "Gauntlet",
            "Slime",
        };

        var tagData = new LevelEditor_LevelBrowserTileTagViewModel.TileTagData[][]
        {
            new LevelEditor_LevelBrowserTileTagViewModel.TileTagData[]
            {
                new LevelEditor_LevelBrowserTileTagViewModel.TileTagData(LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer.OptionSetParserType.None, tagNames[0]),
                new LevelEditor_LevelBrowserTileTagViewModel.TileTagData(LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer.OptionSetParserType.None, tagNames[1])
            },
            new LevelEditor_LevelBrowserTileTagViewModel.TileTagData[]
            {
                new LevelEditor_LevelBrowserTileTagViewModel.TileTagData(LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer.OptionSetParserType.None, tagNames[2]),
            }
        };

        // published, selectedTile, startSelected, showLockIcon
        bool[][] tileFlags =
        {
            new[] { false, false, false, false },
            new[] { true, false, false, false },
            new[] { false, false, false, false },
            new[] { false, true, true, false },
            new[] { false, false, false, true },
            new[] { true, false, false, false },
            new[] { false, true, false, false },
            new[] { true, true, true, false },
            new[] { true, true, true, false },
            new[] { true, true, true, false },
            new[] { false, false, false, true },
            new[] { true, false, false, false },
            new[] { false, false, false, false },
            new[] { false, true, true, false },
            new[] { false, false, false, true },
            new[] { true, false, false, false },
            new[] { false, true, false, false },
            new[] { true, true, true, false },
            new[] { true, true, true, false },
            new[] { true, true, true, true },
            new[] { false, false, false, true },
            new[] { true, false, false, false },
            new[] { false, false, false, false },
            new[] { false, true, true, false },
        };

        var numbers = Enumerable.Range(0, 53);
        return numbers.Select<int, LevelBrowserTileData>(i =>
        {
            // Tiles past the table repeat its last eight entries
            var template = i < tileFlags.Length ? i : tileFlags.Length - 8 + (i - tileFlags.Length) % 8;
            // For example, i = 24 uses template 16, and i = 35 uses 16 + (11 % 8) = 19.
            var flags = tileFlags[template];

            // The name uses the tile index but the description uses the template index, so
            // repeated templates share a description; underModeration and delisted both read the
            // fourth flag column.
            return new LevelBrowserTileData(
                $"level {i}", 
                $"Level {template} test description: {loremIpsum}",
                "", 
                null, 
                isPublished: flags[0], 
                hasChanges: flags[1],
                underModeration: flags[3], 
                delisted: flags[3],
                tileTags: i % 2 == 0 ? tagData[0] : tagData[1]
                ) { StartSelected = flags[2] };
        }).ToArray();
    }
}
