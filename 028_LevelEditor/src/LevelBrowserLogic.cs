/*
 * Holds the level browser's data model and the event payloads it sends as IEvent values. PageData
 * groups a page's tile slots with its page indices and tracks a selected tile, which starts as the
 * first tile. LevelBrowserTileData flattens either raw fields or a level aggregate DTO into
 * display fields, tags and an image URL. The DTO path also registers the level with the editor's
 * level collection. Its nested sorter puts local levels first, then levels with unpublished
 * changes, then the rest.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using LevelOptionsDataParsers;
using Albenia.Framework;
using Events;

/// <summary>
/// As a struct, PageData is copied on assignment, so setting SelectedTile on a copy leaves the
/// original page's selection unchanged.
/// </summary>
public struct PageData
{
    public int SelectedStartPage;
    public int PageIndex;
    public LevelBrowserTileData[] TilesData;

    LevelBrowserTileData _selectedTile;
    public LevelBrowserTileData SelectedTile { get => _selectedTile; set => _selectedTile = value; }

 
    public PageData(LevelBrowserTileData[] tilesData, int pageIndex, int selectedStartPage)
    {
        TilesData = tilesData;
        PageIndex = pageIndex;
        SelectedStartPage = selectedStartPage;

        // An empty array or a null first slot leaves nothing selected, even if later slots hold
        // tiles.
        if (TilesData.Length > 0 && TilesData[0] != null)
        {
            _selectedTile = TilesData[0];
        }
        else
        {
            _selectedTile = null;
        }
    }

    /// <summary>
    /// Skips empty slots and tiles without a level, so the list can be shorter than TilesData.
    /// </summary>
    public List<LevelEditorLevel> GetLevels()
    {
        List<LevelEditorLevel> levels = new List<LevelEditorLevel>();
        foreach (LevelBrowserTileData levelBrowserTileData in TilesData)
        {
            if (levelBrowserTileData == null)
                continue;
            
            if (levelBrowserTileData.level == null)
                continue;
            
            levels.Add(levelBrowserTileData.level);
        }
        return levels;
    }
}

public class LevelBrowserTileData
{
    /// <summary>
    /// A reference-type constant can only be null; it names an empty slot in a page's tile array.
    /// </summary>
    public const LevelBrowserTileData EMPTY_TILE = null;
    
    public readonly LevelEditorLevel level;
    private string _name;
    private string _description;
    private string _levelCode;
    private bool _isPublished;
    private bool _hasChanges;
    private bool _underModeration;
    private bool _delisted;
    private bool _isCompleted;
    
    private LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] _tileTags;
    
    public string Name => _name;
    public string Description => _description;

    public string LevelCode => _levelCode;

    public bool HasUnpublishedChanges => _hasChanges;
    public bool IsPublished => _isPublished;
    public void Unpublish() => _isPublished = false;
    public bool IsUnderModeration => _underModeration;
    public bool IsDelisted => _delisted;
    /// <summary>
    /// A published level with unpublished changes still counts as not in progress, because only the
    /// published flag is checked.
    /// </summary>
    public bool IsInProgress => !IsPublished && !IsDelisted && !IsUnderModeration;
    public bool IsCompleted => _isCompleted;
    public string ImageUrl { get; private set; }
    
    public LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] TileTags => _tileTags;
    
    public bool _startSelected = false;
    public bool StartSelected { get => _startSelected; set => _startSelected = value; }

    /// <summary>
    /// Builds a tile with no level and leaves IsCompleted false. The sorter places such tiles last,
    /// and PageData.GetLevels skips them.
    /// </summary>
    public LevelBrowserTileData(string name, string description, string levelCode, string imageUrl, bool isPublished, bool hasChanges, bool underModeration, bool delisted, LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] tileTags)
    {
        _name = name;
        _description = description;
        _levelCode = levelCode;
        _isPublished = isPublished;
        _hasChanges = hasChanges;
        _underModeration = underModeration;
        _delisted = delisted;
        _tileTags = tileTags;
        ImageUrl = imageUrl ?? string.Empty;
    }

    public LevelBrowserTileData(LevelAggregateDto level)
    {
        LevelVersionMetadataDto latestVersion = level.LatestVersion;
        _name = latestVersion.Title;
        _description = latestVersion.Description;
        if (level.LocalLevel)
        {
            // Local levels have no share code, so a fixed label takes its place.
            _levelCode = "LOCAL LEVEL (DEV ONLY, NO SHARE CODE)";
        }
        else
        {
            _levelCode = level.ShareCode;
        }
        
        // Counts as published if the latest version is published or a latest published version
        // exists.
        _isPublished = latestVersion.IsVersionPublished || level.GetLatestPublishedVersion != null;
        _hasChanges = level.HasUnpublishedChanges;
        _underModeration = latestVersion.IsVersionUnderModeration;
        _delisted = latestVersion.IsVersionRejected;
        _isCompleted = latestVersion.IsCompleted;
        _tileTags = CreateTileTags(latestVersion);
        
        
        // Registers the DTO with the editor's level collection and keeps the result as this tile's
        // level. The sorter reads dates and the local flag through it.
        this.level = LevelEditorManagerProxy.LevelEditorLevels.Add(level, false);

        ImageUrl = latestVersion.ThumbUrl ?? string.Empty;

        // A preview image replaces the thumbnail. The newest one by createdAt is used unless its
        // status is "rej"; otherwise the thumbnail, or an empty string, stays.
        if (level.Images != null && level.Images.TryGetValue("PreviewImage", out List<GatewayImageDto> previewImages))
        {
            GatewayImageDto latestImage = previewImages?.OrderByDescending(image => image.createdAt).FirstOrDefault();
            if (latestImage != null && latestImage.Status != "rej")
            {
                ImageUrl = latestImage.Url;
            }
        }
    }

    /// <summary>
    /// Yields at most two tags, game mode then theme. Each is added only when its id is set and
    /// resolves to available data; a null version gives an empty array.
    /// </summary>
    private LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] CreateTileTags(LevelVersionMetadataDto version)
    {
        List<LevelEditor_LevelBrowserTileTagViewModel.TileTagData> tileTags = new List<LevelEditor_LevelBrowserTileTagViewModel.TileTagData>();
        // set the tile tags
        if (Helpers.IsNotNull(version))
        {
            if (!version.GameModeId.IsNullOrEmpty())
            {
                //
                // Add game mode tag
                //
                
                GameModeData gameModeData = GameModeManager.GetAvailableGameMode(version.GameModeId);
                if (gameModeData != null)
                {
                    tileTags.Add(new LevelEditor_LevelBrowserTileTagViewModel.TileTagData(LevelEditorOptionsDataParserGatherer.OptionSetParserType.None, gameModeData.CarouselItemData.titleKey));
                }
            }
            
            if (!version.LevelThemeId.IsNullOrEmpty())
            {
                //
                // Add theme tag
                //
                
                ThemeData themeData = ThemeManager.GetAvailableThemeData(version.LevelThemeId);
                if (themeData != null)
                {
                    tileTags.Add(new LevelEditor_LevelBrowserTileTagViewModel.TileTagData(LevelEditorOptionsDataParserGatherer.OptionSetParserType.None, themeData.CarouselItemData.titleKey));
                }
            }
        }
        
        return tileTags.ToArray();
    }

    /// <summary>
    /// Orders local levels first, then levels with unpublished changes, then the rest, and puts
    /// tiles without a level last. Within the first two groups, older modification dates come
    /// first.
    /// </summary>
    public class LevelBrowserTileDataSorter : IComparer<LevelBrowserTileData>
    {
        public int CompareDates(LevelBrowserTileData x, LevelBrowserTileData y)
        {
            // Older dates sort first; equal dates compare as equal.
            if (x.level.Dto.LatestVersion.LastModifiedDate < y.level.Dto.LatestVersion.LastModifiedDate)
            {
                return -1;
            }
        
            if (x.level.Dto.LatestVersion.LastModifiedDate > y.level.Dto.LatestVersion.LastModifiedDate)
            {
                return 1;
            }

            return 0;
        }
        public int Compare(LevelBrowserTileData x, LevelBrowserTileData y)
        {
            if (x.level == null)
                return y.level == null ? 0 : 1;
        
            if (y.level == null)
                return -1;

            // For example, a local x against a non-local y returns -1, and an x with changes
            // against a local y returns 1.
            if (x.level.Dto.LocalLevel)
            {
                if (y.level.Dto.LocalLevel)
                {
                    return CompareDates(x, y);
                }
                else
                    return -1;
            }
                
            else if (x.HasUnpublishedChanges)
            {
                if (y.level.Dto.LocalLevel)
                    return 1;
                if (y.HasUnpublishedChanges)
                {
                    return CompareDates(x, y);
                }
                else
                    return -1;
            }
            else
                return (y.level.Dto.LocalLevel || y.HasUnpublishedChanges) ? 1 : 0;


        }
    }
}

    public readonly struct LevelBrowserFilterEvent : IEvent
    {
        public readonly LevelBrowserFilter.EFilterType FilterType;

        public LevelBrowserFilterEvent(LevelBrowserFilter.EFilterType filterType)
        {
            FilterType = filterType;
        }
    }
    
    public readonly struct  LevelBrowserCodeChangeFilterEvent : IEvent
    {
        public readonly LevelBrowserFilter.EFilterType FilterType;

        public LevelBrowserCodeChangeFilterEvent(LevelBrowserFilter.EFilterType filterType)
        {
            FilterType = filterType;
        }
    }

    /// <summary>
    /// Row and Col default to 0, so events such as page turns can leave them out.
    /// </summary>
    public readonly struct LevelBrowserPageEvent : IEvent
    {
        public readonly int Row;
        public readonly int Col;
        public readonly ScrollType EventScrollType;
        
        public enum ScrollType
        {
            PreviousPage,
            NextPage,
            FilterTabs,
            Pages,
            Close,
        }
        
        public LevelBrowserPageEvent(ScrollType scrollType, int row = 0, int col = 0)
        {
            EventScrollType = scrollType;
            Row = row;
            Col = col;
        }
    }

    public readonly struct LevelBrowserPageSelectEvent : IEvent
    {
        public readonly int PageIndex;

        public LevelBrowserPageSelectEvent(int pageIndex)
        {
            PageIndex = pageIndex;
        }
    }

    public readonly struct LevelBrowserHighlightEvent : IEvent
    {
        public readonly LevelBrowserTileData TileData;
        
        public LevelBrowserHighlightEvent(LevelBrowserTileData tileData)
        {
            TileData = tileData;
        }
    }
    
    public readonly struct LevelBrowserTileSelectEvent : IEvent
    {
        public readonly LevelBrowserTileData TileData;
        
        public LevelBrowserTileSelectEvent(LevelBrowserTileData tileData)
        {
            TileData = tileData;
        }
    }

    /// <summary>
    /// LevelBrowserCustomToggle blocks interaction while IsScrolling is true.
    /// </summary>
    public readonly struct LevelBrowserScrollingEvent : IEvent
    {
        public readonly bool IsScrolling;
        
        public LevelBrowserScrollingEvent(bool isScrolling)
        {
            IsScrolling = isScrolling;
        }
    }

    public readonly struct LevelBrowserPagesRebuildEvent : IEvent
    {
        public readonly bool IsRebuilding;

        public LevelBrowserPagesRebuildEvent(bool isRebuilding)
        {
            IsRebuilding = isRebuilding;
        }
    }
