/*
 * View model that exposes one IItemDefinition to UI bindings. SetData or SetItem stores the item,
 * derives its display name, starts an asynchronous load of its menu sprite and raises change
 * notifications for every property. The other properties are computed from the stored item on each
 * read. The loaded sprite's LoadableReference is held until a newer load replaces it or the
 * component is destroyed, and loads that finish after the item has changed release their reference
 * at once.
 */
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

// --------
// VIEW-MODEL
public class ItemDefinitionViewModel : ViewModel
{
    // --------
    // DATA
    private IItemDefinition _itemData = null;
    public IItemDefinition ItemData => _itemData;
    public bool HasItem => ItemData != null;

    private LoadableReference? _displaySpriteLoadableReference;
    public Sprite DisplaySprite { get; private set; }
    public bool IsDisplaySpriteLoaded { get; private set; }
    public string DisplayName { get; private set; }

    /// <summary>
    /// With no item, the cast of 0 yields whichever ItemType has the value 0.
    /// </summary>
    public ItemType ItemType => (ItemType)(_itemData?.ItemType ?? 0);
    public int ItemTypeInt => (int)ItemType;
    public bool ItemTypeVisible => ItemType != ItemType.Currency;

    /// <summary>
    /// False while the CustomisationManager singleton does not exist, so a costume read before then
    /// shows as not evolving.
    /// </summary>
    public bool IsCostumeEvolving => 
        ItemType == ItemType.Costume && 
        MIVAREX.Utility.Singleton<CustomisationManager>.HasInstance && 
        CustomisationManager.Instance.IsCostumeOptionEvolving(_itemData?.FullItemId);

    public string ItemTypeName
    {
        get
        {
            if (_itemData == null)
                return "";

            return $"item_type_{_itemData.CMSGroupID}";
        }
    }

    public int RarityLevel 
    {
        get
        {
            if (_itemData == null) 
            {
                return -1;
            }
            else 
            {
                // -1 stands for "no rarity", both for a missing item and for missing CMS or rarity
                // data.
                return _itemData?.CMSData?.ItemRarity?.RarityLevel ?? -1;
            }
        }
    }

    public string RarityDisplayName
    {
        get
        {
            var rarityName = _itemData?.CMSData?.ItemRarity?.Name;
            return rarityName is null ? "" : (string) rarityName;
        }
    }

    public Sprite ItemTypeIcon
    {
        get
        {
            if (_itemData == null)
                return null;
            var config = ScriptableObjectLoaderManager.Instance.GetScriptableObject<RewardTypeIconsConfig>();
            if (config == null)
                return null;
            return config.GetRewardTypeIcon(_itemData.CMSGroupID);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _displaySpriteLoadableReference.ReleaseReference();
    }

    // --------
    // API
    public override void SetData(object data)
    {
        base.SetData(data);

        // Any data that is not an IItemDefinition, null included, clears the view model.
        if (data is IItemDefinition item)
        {
            SetItem(item);
        }
        else
        {
            SetItem(null);
        }
    }

    public virtual void SetItem(IItemDefinition item)
    {
        // Clearing a view model that is already empty returns without any notifications.
        if (_itemData == null && item == null)
        {
            return;
        }

        _itemData = item;

        // Reset before the load starts, so bindings see the sprite as pending until the callback
        // below sets it.
        IsDisplaySpriteLoaded = false;

        if (item == null)
        {
            DisplaySprite = null;
            DisplayName = "";
            IsDisplaySpriteLoaded = true;
        }
        else
        {
            // A blank or whitespace name falls back to the raw ItemId.
            DisplayName = string.IsNullOrWhiteSpace(item.DisplayName) ? item.ItemId : item.DisplayName;
            RefreshMenuDisplaySprite(item);
        }

        RaiseAllPropertiesChanged();
    }

    private void RefreshMenuDisplaySprite(IItemDefinition itemDef)
    {
        itemDef.GetMenuDisplaySpriteWhenReady(this, (loadedSprite, loadableReference) => 
        {
            if (_itemData != itemDef)
            {
                LoadableReference? staleReference = loadableReference;
                staleReference.ReleaseReference();
                return;
            }

            // The previous reference is released before the new one is stored, so this view model
            // holds at most one loaded sprite.
            _displaySpriteLoadableReference.ReleaseReference();
            _displaySpriteLoadableReference = loadableReference;

            IsDisplaySpriteLoaded = true;

            // Callbacks for an item that was since replaced release their reference above; only a
            // change of sprite raises a notification.
            if (DisplaySprite != loadedSprite)
            {
                DisplaySprite = loadedSprite;
                RaisePropertyChanged(nameof(DisplaySprite));
            }
        });
    }
}
