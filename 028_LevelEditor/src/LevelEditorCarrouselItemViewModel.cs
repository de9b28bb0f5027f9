/*
 * Backs one carrousel tile, which can be a plain item or a folder of variants. SetData takes a
 * LevelEditorCarrouselItemViewModelData and derives the name, identifier, cost, stock, overlap,
 * thumbnail and folder arrow state from the placeable prefab. From Start until OnDestroy the tile
 * listens on the Broadcaster. A folder opening or closing dims or restores it, a folder item
 * change swaps the variant a folder tile shows, and a cached reopen refreshes cost and stock.
 * Click, highlight and folder-button calls raise events that the input controller and other tiles
 * consume. The static last-highlighted index is shared by every tile.
 */
using Events;
using BrisaRa;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using ScriptableObjects;
using System;
using System.Linq;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorCarrouselItemViewModel : ViewModel
{
    /// <summary>
    /// Index is the tile's carrousel position, compared with the indices carried by folder events.
    /// IsOpened tracks whether this folder tile is open.
    /// </summary>
    public struct LevelEditorCarrouselItemViewModelData
    {
        public TreeView.VariantTreeElement ItemData;
        public int Index;
        public bool IsOpened;
        public CarrouselItemType Type;
        public ScriptableObjects.PlaceableVariant_Base Variant;
    };

    private LevelEditorCarrouselItemViewModelData _carrouselData;
    private TreeView.VariantTreeElement _itemData;

    /// <summary>
    /// Shared by all tiles; when set, a folder closing plays no hide sound.
    /// </summary>
    public static bool SkipClosingSFX = false;

    private Sprite _thumbnail;
    public Sprite Thumbnail { get => _thumbnail; }

    [Space(10)]
    public int IndexInCarousel;

    /// <summary>
    /// Shared across tiles and set by OnHighlight. OnFolderButton acts only on the tile that was
    /// highlighted last.
    /// </summary>
    private static int _currentlySelectedIndex = 0;

    public bool IsFolder { get => _itemData.hasChildren; }
    public bool IsFolderUp { get; set; }
    public bool IsFolderDown { get; set; }

    public bool IsButtonEnabled { get; set; }
    /// <summary>
    /// Folder items stay highlightable even while their buttons are disabled.
    /// </summary>
    public bool IsButtonHighlightable { get => IsButtonEnabled || this._itemType == CarrouselItemType.FolderItem; }

    public float DisabledCanvasGroupAlpha { get; set; }

    [HideInNormalInspector]
    public byte[] _objectIdentifier_raw;
    private Guid _objectIdentifier;
    /// <summary>
    /// Parsed lazily from the serialized bytes on first read and cached; the setter writes both the
    /// bytes and the cached value.
    /// </summary>
    public Guid ObjectIdentifier
    {
        get
        {
            if(_objectIdentifier == Guid.Empty)
                _objectIdentifier = new Guid(_objectIdentifier_raw);

            return _objectIdentifier;
        }
        set
        {
            _objectIdentifier_raw = value.ToByteArray();
            _objectIdentifier = value;
        }
    }

    private LevelEditorPlaceableObject _placeableObject;

    public bool IsCostDynamic { get;set; }
    public int Cost { get;set; }
    public bool IsFree { get;set; }

    public bool CanObjectOverlap { get; set; }

    public int StockAmount { get; set; }
    public bool UsingStock { get; set; }
    public bool StockAvailable { get; set; }
    public bool StockUnavailable { get; set; }

    /// <summary>
    /// A payload of the wrong type is logged and leaves all state untouched. Folder arrows, alpha
    /// and enablement are set before the prefab checks, but the thumbnail and the property-change
    /// notification happen only when both checks pass. The name is "Tile_", the category, "_" and
    /// the placeable name, so Walls and Brick give "Tile_Walls_Brick".
    /// </summary>
    public override void SetData(object data)
    {
        if (data.GetType() != typeof(LevelEditorCarrouselItemViewModelData))
        {
            GDbg.DebugLogError("LevelEditorCarrouselItemViewModel: Wrong Data being sent to button ");
            return;
        }
        _carrouselData = (LevelEditorCarrouselItemViewModelData)data;
        _itemData = _carrouselData.ItemData;
        _itemType = _carrouselData.Type;


        // The data asset comes from the tree element's selected variant, while the prefab comes
        // from the struct's Variant; OnFolderItemChangedEvent sets both from the same selection.
        var placeableData = _itemData.Selected.Variant.Owner  as PlaceableObjectData;
        var objectPrefab = _carrouselData.Variant.Prefab;

        DisabledCanvasGroupAlpha = 1;
        IsFolderUp = IsFolder && !_carrouselData.IsOpened;
        IsFolderDown = IsFolder && _carrouselData.IsOpened;
        IsButtonEnabled = true;
        if (objectPrefab == null)
        {
            GDbg.DebugLogError("LevelEditorCarrouselItemViewModel: Object not set in data " + placeableData.name);
            return;
        }

        _placeableObject = objectPrefab.GetComponent<LevelEditorPlaceableObject>();

        if(Helpers.IsNull(_placeableObject))
        {
            GDbg.DebugLogError("LevelEditorCarrouselItemViewModel: data does not possess valid Placeable " + placeableData.name);
            return;
        }

        name = "Tile_" + placeableData.Category + "_" + _placeableObject.name;
        ObjectIdentifier = placeableData.Guid;
        
        UpdateCostsStocks();
        UpdateObjectOverlapping();
        
        _thumbnail = placeableData.MenuSprite;
        RaiseAllPropertiesChanged();
    }

    public void UpdateCostsStocks()
    {
        if (Helpers.IsNull(_placeableObject))
            return;

        IsCostDynamic = _placeableObject.GetCostHandler(true).IsCostDynamic;
        SetCost(_placeableObject.GetCost(false, false), _placeableObject, true);
        SetStock(_placeableObject.GetRemainingStockCount(false), _placeableObject.GetCostHandler(true).UseStock);
    }

    /// <summary>
    /// When the placeable's owner has a secondary-prefab variant, the given cost is replaced by its
    /// calculated cost. The stored Cost changes only with overrideCost, or when it is 0 and the new
    /// cost is not. For example, with Cost 0, SetCost(5) stores 5, a later SetCost(8) keeps 5, and
    /// SetCost(0, null, true) stores 0. IsFree is derived from the stored Cost, not from the
    /// argument.
    /// </summary>
    public void SetCost(int cost, LevelEditorPlaceableObject lepo = null, bool overrideCost = false)
    {
        if (Helpers.IsNotNull(lepo))
        {
            PlaceableVariant_SecondaryPrefab variant = lepo.ObjectData.Owner.GetVariant<PlaceableVariant_SecondaryPrefab>();
            if (variant != null)
            {
                cost = variant.Owner.GetCostHandler().GetCalculatedCost(lepo.SecondaryPlaceableObject);
            }
        }
        if ((Cost == 0 && cost != 0) || overrideCost)
        {
            Cost = cost;
        }

        IsFree = Cost <= 0;
    }

    /// <summary>
    /// Both flags are false when stock is not used. With stock in use, 0 or a negative count gives
    /// StockUnavailable and a positive count gives StockAvailable.
    /// </summary>
    public void SetStock(int stock, bool usingStock)
    {
        UsingStock = usingStock;
        StockAvailable = usingStock && stock > 0;
        StockUnavailable = usingStock && stock <= 0;
        StockAmount = stock;
    }

    /// <summary>
    /// Subscriptions span Start to OnDestroy, not the enabled state.
    /// </summary>
    private void Start()
    {
        Broadcaster.Instance.Register<CarrouselFolderEvent>(OnFolderEvent);
        Broadcaster.Instance.Register<CarrouselFolderItemChangedEvent>(OnFolderItemChangedEvent);
        Broadcaster.Instance.Register<CarrouselCachedReopenEvent>(OnReopenEvent);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Broadcaster.Instance.Deregister<CarrouselFolderEvent>(OnFolderEvent);
        Broadcaster.Instance.Deregister<CarrouselFolderItemChangedEvent>(OnFolderItemChangedEvent);
        Broadcaster.Instance.Deregister<CarrouselCachedReopenEvent>(OnReopenEvent);
    }

    private CarrouselItemType _itemType = CarrouselItemType.None;

    private void OnFolderEvent(CarrouselFolderEvent evt)
    {
        // The folder named by the event flips its arrows and plays its show or hide sound. Every
        // other tile, and any non-folder tile, disables and dims to 0.3 alpha on open and restores
        // on close. Opening folder 3 leaves tile 3 enabled with IsFolderDown true, while all
        // others dim.
        if (evt.Index != _carrouselData.Index || !IsFolder)
        {
            IsButtonEnabled = !evt.IsOpen;
            DisabledCanvasGroupAlpha = evt.IsOpen ? 0.3f : 1;
            RaisePropertyChanged("IsButtonEnabled");
            RaisePropertyChanged("DisabledCanvasGroupAlpha");
            RaisePropertyChanged("IsButtonHighlightable");
        }
        else
        {
            _carrouselData.IsOpened = evt.IsOpen;
            IsFolderUp = IsFolder && !_carrouselData.IsOpened;
            IsFolderDown = IsFolder && _carrouselData.IsOpened;
            IsButtonEnabled = true;

            RaisePropertyChanged("IsButtonEnabled");
            RaisePropertyChanged("IsFolderUp");
            RaisePropertyChanged("IsFolderDown");
            if (IsFolderUp)
            {
                if (!SkipClosingSFX)
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeVariationPanelHide);
            }
            else if (IsFolderDown)
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeVariationPanelShow);
        }
    }

    /// <summary>
    /// CMS settings, when present, decide overlap; otherwise the placeable's CanBeClipped does.
    /// </summary>
    private void UpdateObjectOverlapping()
    {
        if (Helpers.IsNull(_placeableObject))
            return;

        var cms = _placeableObject.GetCostHandler(true).CMSData;
        if (cms != null && cms.Settings != null)
        {
            CanObjectOverlap = cms.Settings.IsOverlappingEnabled;
            return;
        }
    
        CanObjectOverlap = _placeableObject.CanBeClipped();
    }

    private void OnFolderItemChangedEvent(CarrouselFolderItemChangedEvent evt)
    {
        // Only the folder tile whose index matches reacts.
        if (evt.CarrouselIndex != _carrouselData.Index || !IsFolder)
            return;

        // The selection is a place among the open folder's items, which list only its shown
        // children; the folder keeps the child's place among all its children.
        TreeView.VariantTreeElement chosen = FindObjectOfType<LevelEditorCarrouselViewModel>().FolderItems[evt.PrefabSelection].ItemData;
        _carrouselData.ItemData.SetSelected(_carrouselData.ItemData.children.IndexOf(chosen));
        _carrouselData.Variant = _carrouselData.ItemData.Selected.Variant;

        // Re-running SetData makes the name, identifier, thumbnail and costs follow the newly
        // selected child.
        SetData(_carrouselData);

    }

    public void OnClickedRight()
    {
        // Only an open folder reacts, so the raised event always closes it.
        if (!IsFolder || !_carrouselData.IsOpened)
            return;

        Broadcaster.Instance.RaiseEvent(new CarrouselFolderEvent(!_carrouselData.IsOpened, _carrouselData.Index));
    }

    public void OnClicked()
    {
        if (!IsButtonEnabled)
            return;

        // The input controller stores this index when the type is CarrouselItem.
        Broadcaster.Instance.RaiseEvent(new CarrouselItemSelectedEvent(_itemData,_carrouselData.Index, _itemType));
    }

    public void OnHighlight()
    {
        if (!IsButtonEnabled)
            return;

        // The index is recorded before the event is raised, which arms OnFolderButton for this
        // tile.
        _currentlySelectedIndex = _carrouselData.Index;

        Broadcaster.Instance.RaiseEvent(new CarrouselItemHighlightedEvent(_itemData, _carrouselData.Variant, _carrouselData.Index, _itemType));
    }

    public void OnFolderButton()
    {

        // Toggling needs an enabled button on the last highlighted tile; non-folders then do
        // nothing.
        if (IsButtonEnabled && _currentlySelectedIndex == _carrouselData.Index)
        {
            if (!IsFolder)
                return;

            Broadcaster.Instance.RaiseEvent(new CarrouselFolderEvent(!_carrouselData.IsOpened, _carrouselData.Index));
        }
    }

    /// <summary>
    /// UpdateCostsStocks passes overrideCost, so the refreshed cost replaces any stored value
    /// before the changes are announced.
    /// </summary>
    private void OnReopenEvent(CarrouselCachedReopenEvent evt)
    {
        UpdateCostsStocks();
        UpdateObjectOverlapping();
        RaisePropertyChanged("StockAmount");
        RaisePropertyChanged("UsingStock");
        RaisePropertyChanged("StockAvailable");
        RaisePropertyChanged("StockUnavailable");
        RaisePropertyChanged("IsCostDynamic");
        RaisePropertyChanged("Cost");
        RaisePropertyChanged("IsFree");        
    }
}
