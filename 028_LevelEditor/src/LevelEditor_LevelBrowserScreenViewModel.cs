/*
 * Keeps one static screen instance that is created hidden in the UI cache and then shown and
 * hidden by the static methods, with _isOpen marking whether it is currently on screen. SetData
 * takes the tile list, builds a LevelBrowserFilter that splits the tiles into pages, and selects
 * the first page. While the component is enabled, broadcast filter, page and highlight events
 * change the filter, the page or the highlighted tile. Open, delete and duplicate run one request
 * at a time, guarded by _requestInProgress. After a delete or a duplicate, _data is rebuilt and
 * the filter is applied again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaRa.UI.Core;
using Events;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// The level browser screen: splits the levels it is opened with into pages of tiles, filters them
/// (all, local, published), scrolls between pages, and opens, creates, duplicates or deletes levels
/// for the tiles.
/// </summary>
public class LevelEditor_LevelBrowserScreenViewModel : ScreenViewModel
{
    /// <summary>
    /// Two rows of four give eight tiles per page, the size GetPageTiles and GetLastPageIndex work
    /// with.
    /// </summary>
    public const int TileRows = 2;
    public const int TileColumns = 4;
    public const int TilesPerPage = TileRows * TileColumns;

    /// <summary>
    /// The tiles the browser opens with: built from the server's level list (sorted as the tile
    /// sorter orders them) or given directly.
    /// </summary>
    public readonly struct LevelBrowserData
    {
        public readonly LevelBrowserTileData[] Tiles;

        public LevelBrowserData(LevelBrowserTileData[] tiles)
        {
            // A null array becomes an empty one, so constructed values never hold null Tiles; a
            // default(LevelBrowserData) still does, which ApplyFilter guards against.
            Tiles = tiles ?? Array.Empty<LevelBrowserTileData>();
        }

        public LevelBrowserData(GetLevelsResponse levelsResponse)
        {
            var tiles = new List<LevelBrowserTileData>();
            // A null response or null Aggregates gives no tiles, and null aggregates are skipped.
            if (levelsResponse?.Aggregates != null)
            {
                foreach (LevelAggregateDto aggregate in levelsResponse.Aggregates)
                {
                    if (aggregate != null)
                    {
                        tiles.Add(new LevelBrowserTileData(aggregate));
                    }
                }
            }

            // Only this constructor sorts; the tile-array constructor keeps the given order, so
            // the copy added by OnDuplicateAction sits after the sorted tiles in _data.
            tiles.Sort(new LevelBrowserTileData.LevelBrowserTileDataSorter());
            Tiles = tiles.ToArray();
        }
    }

    /// <summary>
    /// _instance lives from preload until unload or destroy, while _isOpen is true only between
    /// OpenScreen and CloseScreen, so a hidden cached instance can exist with _isOpen false.
    /// </summary>
    private static LevelEditor_LevelBrowserScreenViewModel _instance;
    private static bool _isOpen;

    private LevelBrowserData _data;
    private LevelBrowserFilter _filter;
    private int _currentPageIndex;
    private LevelBrowserTileData _highlightedTile;
    /// <summary>
    /// Set before an open, delete or duplicate request starts and cleared in its callback; any
    /// action arriving meanwhile is ignored.
    /// </summary>
    private bool _requestInProgress;
    private readonly List<Events.EventSystem.Handle> _eventHandles = new List<Events.EventSystem.Handle>();

    public PageData[] Pages => _filter?.Pages ?? Array.Empty<PageData>();
    public int CurrentPageIndex => _currentPageIndex;
    public int PageCount => Pages.Length;
    /// <summary>
    /// Before any filter exists this reads AllLevels, so the first SetData applies the all-levels
    /// filter; later SetData calls keep whatever filter was last chosen.
    /// </summary>
    public LevelBrowserFilter.EFilterType FilterType => _filter?.FilterType ?? LevelBrowserFilter.EFilterType.AllLevels;
    public LevelBrowserTileData HighlightedTile => _highlightedTile;

    #region Static

    /// <summary>
    /// Both checks are needed because the cached instance outlives a close.
    /// </summary>
    public static bool IsScreenOpen() => _isOpen && _instance != null;

    /// <summary>
    /// Creates the screen ahead of time, hidden in the UI cache, so opening it later only shows it.
    /// </summary>
    public static void PreloadScreen()
    {
        // Repeated calls do nothing once an instance exists.
        if (_instance == null)
        {
            _instance = Singleton<UIManager>.Instance.ShowScreen<LevelEditor_LevelBrowserScreenViewModel>(CreateMetaData());
        }
    }

    public static void UnloadScreen()
    {
        if (_instance != null)
        {
            Singleton<UIManager>.Instance.HideScreenImmediate(_instance);
        }

        // Reset even when no instance existed, so the next PreloadScreen creates a fresh one.
        _instance = null;
        _isOpen = false;
    }

    public static void OpenScreen(LevelBrowserData data)
    {
        // Preloads when needed, so the first open both creates and shows the screen; when no
        // instance could be made it returns without opening.
        PreloadScreen();
        if (_instance == null)
        {
            return;
        }

        Singleton<UIManager>.Instance.ShowCachedScreen<LevelEditor_LevelBrowserScreenViewModel>(ScreenStackType.Default);
        _instance.SetData(data);
        _isOpen = true;
        // CloseScreen and OnDestroy undo this registration.
        ServiceLocator.Service<LevelEditor_LevelBrowserScreenViewModel>.Register(_instance, true);
    }

    /// <summary>
    /// Closes the browser; false when it was not open.
    /// </summary>
    public static bool CloseScreen(bool playCloseSound = true)
    {
        if (!IsScreenOpen())
        {
            return false;
        }

        // Cleared before hiding so IsScreenOpen is false at once; _instance is kept for the next
        // open. TryOpenLevel and TryCreateNewLevel pass false because they play the accept sound
        // instead.
        _isOpen = false;
        if (playCloseSound)
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorBack, Vector3.zero);
        }

        ServiceLocator.Service<LevelEditor_LevelBrowserScreenViewModel>.Unregister(_instance, false);
        // The screen fades out and goes back to the UI cache, ready to be opened again.
        Singleton<UIManager>.Instance.HideScreen(_instance);
        return true;
    }

    /// <summary>
    /// Index of the last page for this many tiles; no tiles still give one (empty) page.
    /// </summary>
    public static int GetLastPageIndex(int tileCount)
    {
        // Eight tiles give (8 - 1) / 8 = 0, nine give 8 / 8 = 1, and zero or negative counts give
        // 0.
        return tileCount <= 0 ? 0 : (tileCount - 1) / TilesPerPage;
    }

    /// <summary>
    /// The tiles of one page, padded with empty tiles to a full page.
    /// </summary>
    public static PageData GetPageTiles(int pageIndex, int currentPageIndex, LevelBrowserTileData[] tiles)
    {
        var pageTiles = new LevelBrowserTileData[TilesPerPage];
        int first = pageIndex * TilesPerPage;
        for (int i = 0; i < TilesPerPage; i++)
        {
            int index = first + i;
            // For page 1 of ten tiles, slots 0 and 1 hold tiles[8] and tiles[9] and slots 2 to 7
            // hold EMPTY_TILE; a null array gives an all-empty page.
            pageTiles[i] = tiles != null && index < tiles.Length ? tiles[index] : LevelBrowserTileData.EMPTY_TILE;
        }

        return new PageData(pageTiles, pageIndex, currentPageIndex);
    }

    private static ScreenMetaData CreateMetaData()
    {
        return new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Default,
            CacheDontDestroyOnPop = true,
        };
    }

    #endregion //Static

    #region ViewModel

    public override void SetData(object data)
    {
        // Data of any other type leaves the browser unchanged.
        base.SetData(data);
        if (!(data is LevelBrowserData browserData))
        {
            return;
        }

        _data = browserData;
        // A new list clears the highlight and returns to page 0 before the current filter is
        // applied to it.
        _highlightedTile = null;
        _currentPageIndex = 0;
        ApplyFilter(FilterType);
        Broadcaster.Instance.Broadcast(new LevelBrowserCodeChangeFilterEvent(FilterType));
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers are registered on each enable and released on disable; clearing the list keeps
        // a later disable from releasing the same handles twice.
        _eventHandles.Add(Broadcaster.Instance.Register<LevelBrowserFilterEvent>(OnFilterEvent));
        _eventHandles.Add(Broadcaster.Instance.Register<LevelBrowserPageEvent>(OnPageEvent));
        _eventHandles.Add(Broadcaster.Instance.Register<LevelBrowserHighlightEvent>(OnHighlightEvent));
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (var handle in _eventHandles)
        {
            Broadcaster.Instance.Deregister(handle);
        }

        _eventHandles.Clear();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only the tracked instance clears the statics, so destroying a stale instance leaves a
        // newer one registered.
        if (_instance == this)
        {
            ServiceLocator.Service<LevelEditor_LevelBrowserScreenViewModel>.Unregister(this, false);
            _instance = null;
            _isOpen = false;
        }
    }

    #endregion //ViewModel

    #region Pages

    private void ApplyFilter(LevelBrowserFilter.EFilterType filterType)
    {
        var tiles = _data.Tiles ?? Array.Empty<LevelBrowserTileData>();
        // The filter gets its own copy of the tiles, so later changes to _data reach it only
        // through another ApplyFilter.
        _filter = new LevelBrowserFilter(filterType, tiles.ToList(), 0);
        _currentPageIndex = 0;

        RaisePropertyChanged(nameof(Pages), Pages);
        RaisePropertyChanged(nameof(PageCount), PageCount);
        SelectPage(0);
        // Asks for thumbnails of the levels on every page of the filter, not just the visible
        // page.
        Broadcaster.Instance.Broadcast(new LevelEditorBrowserLoadThumbnailsEvent(Pages.SelectMany(page => page.GetLevels()).ToList()));
    }

    private void SelectPage(int pageIndex)
    {
        // With three pages, -1 becomes 0 and 5 becomes 2; with no pages, Math.Max makes the range
        // 0..0, so the index is 0 and no tile is selected.
        _currentPageIndex = Mathf.Clamp(pageIndex, 0, Math.Max(0, PageCount - 1));
        RaisePropertyChanged(nameof(CurrentPageIndex), _currentPageIndex);
        Broadcaster.Instance.Broadcast(new LevelBrowserPageSelectEvent(_currentPageIndex));

        if (PageCount > 0)
        {
            Broadcaster.Instance.Broadcast(new LevelBrowserTileSelectEvent(Pages[_currentPageIndex].SelectedTile));
        }
    }

    private void OnFilterEvent(LevelBrowserFilterEvent filterEvent)
    {
        // Choosing the filter already shown does nothing, so the current page is kept.
        if (filterEvent.FilterType != FilterType)
        {
            ApplyFilter(filterEvent.FilterType);
        }
    }

    private void OnPageEvent(LevelBrowserPageEvent pageEvent)
    {
        switch (pageEvent.EventScrollType)
        {
            case LevelBrowserPageEvent.ScrollType.NextPage:
                // On the last page NextPage does nothing; the scrolling events with true and false
                // bracket the page change.
                if (_currentPageIndex < PageCount - 1)
                {
                    Broadcaster.Instance.Broadcast(new LevelBrowserScrollingEvent(true));
                    SelectPage(_currentPageIndex + 1);
                    Broadcaster.Instance.Broadcast(new LevelBrowserScrollingEvent(false));
                }
                break;
            case LevelBrowserPageEvent.ScrollType.PreviousPage:
                if (_currentPageIndex > 0)
                {
                    Broadcaster.Instance.Broadcast(new LevelBrowserScrollingEvent(true));
                    SelectPage(_currentPageIndex - 1);
                    Broadcaster.Instance.Broadcast(new LevelBrowserScrollingEvent(false));
                }
                break;
            case LevelBrowserPageEvent.ScrollType.FilterTabs:
                // -1 is clamped to 0, so moving to the filter tabs returns to the first page.
                SelectPage(-1);
                break;
        }
    }

    private void OnHighlightEvent(LevelBrowserHighlightEvent highlightEvent)
    {
        // Delete and duplicate act on the tile last reported here.
        _highlightedTile = highlightEvent.TileData;
        RaisePropertyChanged(nameof(HighlightedTile), _highlightedTile);
    }

    #endregion //Pages

    #region Actions

    /// <summary>
    /// Reads the tile's level from its file (a level saved on this machine) or fetches it, makes it
    /// the current one and enters the editor's state with it, which loads the editor's build scene.
    /// </summary>
    public void TryOpenLevel(LevelEditorLevel level)
    {
        // A null level, or a click while a request is running, is ignored.
        if (level == null || _requestInProgress)
        {
            return;
        }

        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);
        _requestInProgress = true;
        // Runs once the level data is ready: it releases the guard, makes the level current and
        // leaves for the editor without the close sound.
        void Open()
        {
            _requestInProgress = false;
            LevelEditorManagerProxy.LevelEditorLevels.SetCurrentLevel(level);
            CloseScreen(false);
            LevelEditorScreenViewModel.GoToLevelEditor(LevelEditorOptionsSingleton.StartModeType.LevelEditorFromLevelSelect);
        }
        if (level.IsLocalLevel)
        {
            // The local load runs as a coroutine on this component; for other levels the fetch
            // callback's argument is not read, and Open runs when it arrives.
            StartCoroutine(level.LoadLocalLevel(Open));
        }
        else
        {
            level.FetchLevelJSON(_ => Open());
        }
    }

    /// <summary>
    /// Starts the editor on a fresh level.
    /// </summary>
    public void TryCreateNewLevel()
    {
        // Creating starts no request here, so _requestInProgress is only checked, never set.
        if (_requestInProgress)
        {
            return;
        }

        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept, Vector3.zero);
        CloseScreen(false);
        LevelEditorScreenViewModel.GoToLevelEditor(LevelEditorOptionsSingleton.StartModeType.Create);
    }

    /// <summary>
    /// Deletes the highlighted level: archived on the game services and taken off the list and
    /// the pages. Ignored while an earlier request is still running.
    /// </summary>
    public void OnDeleteAction()
    {
        // Captured so the callback removes the tile highlighted when delete was pressed, even if
        // the highlight moves meanwhile.
        LevelBrowserTileData tile = _highlightedTile;
        if (_requestInProgress || tile?.level == null)
        {
            return;
        }

        _requestInProgress = true;
        Broadcaster.Instance.Broadcast(new LevelEditorDeleteLevelEvent(tile));
        tile.level.Archive(response =>
        {
            _requestInProgress = false;
            if (!response.Failed)
            {
                // A failed archive leaves the tile in place.
                RemoveTile(tile);
            }
        });
    }

    /// <summary>
    /// Duplicates the highlighted level on the game services and adds the copy to the pages.
    /// </summary>
    public void OnDuplicateAction()
    {
        LevelBrowserTileData tile = _highlightedTile;
        if (_requestInProgress || tile?.level == null)
        {
            return;
        }

        _requestInProgress = true;
        Broadcaster.Instance.Broadcast(new LevelEditorDuplicateLevelEvent(tile));
        LevelEditorManagerProxy.LevelEditorLevels.DuplicateLevelInList(tile.level, response =>
        {
            _requestInProgress = false;
            if (!response.Failed && response.NewLevel != null)
            {
                // The copy is appended after the existing tiles, and ApplyFilter then returns to
                // page 0.
                var tiles = new List<LevelBrowserTileData>(_data.Tiles) { new LevelBrowserTileData(response.NewLevel.Dto) };
                _data = new LevelBrowserData(tiles.ToArray());
                ApplyFilter(FilterType);
            }
        });
    }

    private void RemoveTile(LevelBrowserTileData tile)
    {
        _data = new LevelBrowserData(_data.Tiles.Where(t => t != tile).ToArray());
        if (_highlightedTile == tile)
        {
            _highlightedTile = null;
        }

        // ApplyFilter resets to page 0, so the page is saved and restored; if the filter now
        // yields fewer pages, SelectPage clamps to the last one.
        int page = _currentPageIndex;
        ApplyFilter(FilterType);
        SelectPage(page);
    }

    #endregion //Actions
}
