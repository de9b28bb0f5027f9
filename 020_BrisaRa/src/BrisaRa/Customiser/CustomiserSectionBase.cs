using UnityEngine;
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using Rennelor.Logging;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Store.Protocol.Client;
using BrisaRa.CatapultServices;
using FG.Common;
using Events;
using CatapultAnalytics;

namespace BrisaRa.Customiser { 

/// <summary>
/// Base for one customiser grid section: wires grid highlight and select events to virtual handlers
/// so the generic subclass can preview or select by index.
/// </summary>
public abstract class CustomiserSectionBase : global::Rennelor.Tools.MVVM.ViewModel
{
    [SerializeField]
    protected CustomiserMenuViewModel _customiserMenu;

    [SerializeField]
    protected CustomiserGridOptionSelection _gridOptionSelection;

    [Tooltip("Whether grid cells can be selected again in a selected state.")]
    [SerializeField]
    protected bool _allowCellRepeatSelection;

    public abstract object GetItemByIndex(int index);

    protected virtual void Awake()
    {
        // Awake dereferences the grid without a null check, so a section must have the grid
        // assigned even though OnEnable and OnDisable tolerate null.
        _gridOptionSelection.OnGridOptionHighlighted.AddListener(OnGridOptionHighlighted);
        _gridOptionSelection.OnGridOptionSelected.AddListener(OnGridOptionSelected);
        _gridOptionSelection.AllowRepeatSelection = _allowCellRepeatSelection;
    }

    protected virtual void OnEnable()
    {
        if (_gridOptionSelection != null)
        {
            _gridOptionSelection.enabled = true;
        }
    }

    protected virtual void OnDisable()
    {
        if (_gridOptionSelection != null)
        {
            _gridOptionSelection.enabled = false;
        }
    }

    protected virtual void OnGridOptionHighlighted(int idx)
    {
    }

    protected virtual void OnGridOptionSelected(int idx)
    {

    }
}

/// <summary>
/// Typed section that builds the Options list from owned cosmetics, keeps an optional pending
/// selection and previews, selects and equips items of one cosmetic type.
/// </summary>
public abstract class CustomiserSectionBase<TItemDefinition, TItemDto> : CustomiserSectionBase 
    where TItemDefinition : IItemDefinition 
    where TItemDto : IOwnedCosmeticDto
{
    [DefaultToFirstInstance(typeof(PlayerProfile))]
    [SerializeField]
    protected PlayerProfile _playerProfile;

    [Serializable]
    public class ItemFilterSettings : ItemFilterSettingsBase<TItemDefinition, TItemDto>
    {
    }

    public ItemFilterSettings FilterSettings { get; private set; } = new ItemFilterSettings();

    public List<TItemDefinition> Options { get; private set; } = new List<TItemDefinition>();
    protected TItemDefinition _defaultOption = default;
    protected TItemDefinition _selectedOption = default;

    /// <summary>
    /// Set when a favourite changes or a favourites submission fails, so the list is rebuilt on the
    /// next enable or equipped-info refresh rather than mid-interaction.
    /// </summary>
    private bool _refreshFavourites = false;

    protected abstract List<TItemDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection);
    protected abstract TItemDefinition GetItemFromDto(TItemDto itemDto);
    public abstract TItemDefinition GetEquippedItem(CustomisationSelections customisationSelections);
    public abstract TItemDefinition GetSelectedItem();

    protected abstract void PreviewOptionImplementation(TItemDefinition option);

    protected abstract void EquipOptionImplementation(TItemDefinition option);

    protected override void Awake()
    {
        base.Awake();

        // Registered for the object's whole lifetime, unlike the toggle event, so a failed
        // submission is still recorded while the section is disabled.
        Broadcaster.Instance.Register<OnFavouritesSubmissionFailed>(OnFavouritesSubmissionFailed);
    }

    protected override void OnDestroy()
    {
        Broadcaster.Instance.Deregister<OnFavouritesSubmissionFailed>(OnFavouritesSubmissionFailed);

        base.OnDestroy();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        Broadcaster.Instance.Register<CustomiserFavouriteToggleEvent>(CustomiserFavouriteToggle);

        CheckFavouritesRefresh();
    }

    protected override void OnDisable()
    {
        // Skips all teardown while the application quits, so no preview restore or deregistration
        // runs against objects being destroyed.
        if (ApplicationUtils.IsQuitting)
            return;

        base.OnDisable();

        Broadcaster.Instance.Deregister<CustomiserFavouriteToggleEvent>(CustomiserFavouriteToggle);

        // Leaving the section drops any hover preview and shows the pending selection, or the
        // equipped item if none.
        RestorePreviewingItem();
    }

    /// <summary>
    /// Refresh options and their selection state
    /// </summary>
    public void RefreshSectionData()
    {
        // Order matters: options must be rebuilt before the grid index and item info are looked up
        // in them.
        var cosmeticsCollection = BrisaRa.CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.CosmeticsCollection;

        RefreshOptions(cosmeticsCollection);
        RefreshGridOptionSelectionState();
        UpdateEquippedItemInfo();
    }

    /// <summary>
    /// Rebuilds Options in display order: the none item first if present, then the default option,
    /// then favourites, then the rest in sort order.
    /// </summary>
    protected virtual void RefreshOptions(CosmeticsCollectionDto cosmeticsCollection)
    {
        Options.Clear();

        ResetDefaultOption();

        List<TItemDto> OwnedList = GetOwnedList(cosmeticsCollection);

        // A null owned list leaves Options empty and skips the property-changed notification.
        if (OwnedList == null)
            return;

        List<TItemDefinition> FavouritesList = new List<TItemDefinition>();

        foreach (TItemDto item in OwnedList)
        {
            TItemDefinition itemDefinition = GetItemFromDto(item);

            bool isVisible = IsOptionVisible(item, itemDefinition);

            if (isVisible)
            {
                Options.Add(itemDefinition);

                if (item.IsFavourite)
                {
                    FavouritesList.Add(itemDefinition);
                }
            }
        }

        //So the selection index sync works we need to ensure options are in correct order
        Options.Sort();
        FavouritesList.Sort();

        // Index where the default and favourites start; 1 when the first sorted item is the none
        // option so it stays at index 0.
        int currentLowestSortedIndex = (Options.Count > 0 && CustomiserScreenViewModel.IsANoneID(Options[0].ItemId) ? 1 : 0);

        //Default place on plinth if it is in the list, so must be placed after the none item
        //Put favourites after standard default, so it can be in the standard default index
        //position
        //
        //Remove if existing, it will be at the end after the sort regardless
        if (Options.Count > 1 && _defaultOption != null)
        {
            // Example: sorted [None, A, B, D] with D default becomes [None, D, A, B]. If D is not
            // in the list, Remove does nothing and D is still inserted.
            Options.Remove(_defaultOption);
            Options.Insert(currentLowestSortedIndex, _defaultOption);

            // A favourite default already occupies the first favourite slot, so later favourites
            // go after it.
            if (FavouritesList.Contains(_defaultOption))
            {
                currentLowestSortedIndex++;
            }
        }

        //If non-default favourites in list, want to display them on plinth after standard default
        //Don't want them normally sorted, want them sorted to the lowest index after the default items
        //
        //Remove if existing, it will be at the end after the sort regardless
        foreach (TItemDefinition favourite in FavouritesList)
        {
            //Ignore previously inserted default option
            if (favourite.Equals(_defaultOption))
                continue;

            // Each favourite goes to the next slot, so favourites keep their sorted order among
            // themselves. Example: [None, D, A, B, C] with favourites B, C becomes [None, D, B, C,
            // A].
            Options.Remove(favourite);
            Options.Insert(currentLowestSortedIndex, favourite);

            currentLowestSortedIndex++;
        }

        RaisePropertyChanged("Options");
    }

    /// <summary>
    /// Customiser items can be filtered on an individual basis per sub-category
    /// </summary>
    protected virtual bool IsOptionVisible(IOwnedCosmeticDto cosmeticDto, TItemDefinition itemDef)
    {
        return (itemDef != null && FilterSettings.AllowedByFilter(itemDef, cosmeticDto));
    }

    protected virtual void RefreshGridOptionSelectionState()
    {
        // Get the equipped or previewed item
        TItemDefinition equippedOrPreviewed = default;

        if (IsAnOptionSelected)
        {
            equippedOrPreviewed = GetSelectedItem();
        }
        else
        {
            equippedOrPreviewed = GetEquippedItem(_playerProfile.CustomisationSelections);
        }

        // IndexOf gives -1 when the item is not listed, so the grid starts with nothing selected;
        // the clamp keeps the value within -1..Count.
        int equipOptionIdx = Mathf.Clamp(Options.IndexOf(equippedOrPreviewed), -1, Options.Count);
        _gridOptionSelection.InitGrid(equipOptionIdx);
    }

    public void SelectRandomItem(bool updateItemInfo = false)
    {
        if (Options.Count <= 0)
            return;

        int randIndex = UnityEngine.Random.Range(0, Options.Count);

        // Preview before select so the plinth shows the random item; the grid is then re-synced
        // and told to highlight only, unless item info is being updated.
        PreviewOption(Options[randIndex], updateItemInfo);
        SelectOption(Options[randIndex], updateItemInfo);

        bool HighlightOnly_NotSelect = !updateItemInfo;

        RefreshGridOptionSelectionState();
        _gridOptionSelection.SetSelected(randIndex, HighlightOnly_NotSelect);
    }

    protected virtual void UpdateItemInfo(IItemDefinition item)
    {
        if (item == null || item.CMSData == null)
        {
            Debug.Log("Null Item or null cmsdata passed to UpdateItemInfo");
            _customiserMenu.SelectedText = "";
            _customiserMenu.ShowRarityPill = false;
            _customiserMenu.IsCostumeEvolving = false;
        }
        else
        {
            _customiserMenu.ShowRarityPill = true;
            _customiserMenu.SelectedText = item.DisplayName;
            _customiserMenu.SelectedRarityLevel = item.CMSData.ItemRarity.RarityLevel;
            _customiserMenu.SelectedRarityName = (string)item.CMSData.ItemRarity.Name;
            // Evolving is only ever true for costumes; other item types always clear it.
            _customiserMenu.IsCostumeEvolving = (item.ItemType == ItemType.Costume) && CustomisationManager.Instance.IsCostumeOptionEvolving(item.FullItemId);
        }
    }

    void UpdateEquippedItemInfo()
    {
        // Get the equipped or previewed item
        TItemDefinition equippedOrPreviewed = default;
        
        if (IsAnOptionSelected)
        {
            equippedOrPreviewed = GetSelectedItem();
        }
        else
        {
            equippedOrPreviewed = GetEquippedItem(_playerProfile.CustomisationSelections);
        }

        // If the equipped item is not found in the list of options (maybe it's disabled, season, etc. which makes it filtered out of the list), then send to UpdateItemInfo null
        // to tell it we need to clear out the UI because the equipped item is not present anymore (just something to clear out what might be currently in the UI which is now outdated)
        UpdateItemInfo(Options.Contains(equippedOrPreviewed) ? (IItemDefinition)equippedOrPreviewed : null);
    }

    public void RefreshItemInfoWithEquipped()
    {
        RefreshGridOptionSelectionState();

        UpdateEquippedItemInfo();

        // Runs a deferred favourites rebuild after the grid and info refresh; the rebuild itself
        // refreshes both again.
        CheckFavouritesRefresh();
    }

    void CheckFavouritesRefresh()
    {
        if (_refreshFavourites)
        {
            RefreshSectionData();
            _refreshFavourites = false;
        }
    }

    private void CustomiserFavouriteToggle(CustomiserFavouriteToggleEvent obj)
    {
        FavouriteOptionViewModel favouriteViewModel = obj.FavouriteViewModel;

        // If favourite view model not passed in the event, see if we can get a one for
        // the current grid option selection (if attached) and if we can then use that
        if (favouriteViewModel == null)
        {
            if (_gridOptionSelection != null)
            {
                // Fallback for toggles raised without a view model, such as from a controller
                // prompt, using whichever grid cell is current.
                _gridOptionSelection.GetFavouriteOptionViewModel(out favouriteViewModel);
            }
        }

        // If no favourite view model or we can't toggle the state don't do anything else
        if (favouriteViewModel == null || !favouriteViewModel.OnFavouriteToggle())
            return;

        _customiserMenu.MarkFavouriteChanged(favouriteViewModel.ItemID, favouriteViewModel.IsFavourite);
        AudioManager.PlayOneShot(favouriteViewModel.IsFavourite ? AudioManager.EventMasterData.CustomiserFavorite : AudioManager.EventMasterData.CustomiserUnFavorite,
            Vector3.zero);
        // The rebuild is deferred so the grid does not reorder under the cursor while the player
        // is still in the section.
        _refreshFavourites = true;
    }

    /// <summary>
    /// Reverts local favourite flags for a submission the server rejected: ids that were added are
    /// unmarked and ids that were removed are marked again.
    /// </summary>
    private void OnFavouritesSubmissionFailed(OnFavouritesSubmissionFailed obj)
    {
        CosmeticsCollectionDto cosmeticsCollection = BrisaRa.CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.CosmeticsCollection;
        List<TItemDto> OwnedList = GetOwnedList(cosmeticsCollection);
        if (OwnedList == null)
        {
            return;
        }

        bool refreshRequired = false;

        foreach (TItemDto item in OwnedList)
        {
            if (obj.FavouriteIdsAdded.Contains(item.Item.Id))
            {
                item.IsFavourite = false;
                refreshRequired = true;
            }
            if (obj.FavouriteIdsRemoved.Contains(item.Item.Id))
            {
                item.IsFavourite = true;
                refreshRequired = true;
            }
        }

        if (refreshRequired)
        {
            _refreshFavourites = true;
        }
    }

    /// <summary>
    /// If user selected an option and is moving A or B only within the menu,
    /// do not require confirmation.  Only preview what was equipped before.
    /// Confirm or Cancel should reset, and Select, Re-Select is OK.
    /// </summary>
    protected virtual void RestorePreviewingItem()
    {
        // a little hacky but works for now (this method is overridden in the face customiser to give segmented
        // control for face customiser while preview is locked e.g. when Back is selected)

        // Get the equipped or previewed item, if an option is selected then restore the selected option otherwise restore the equipped option
        TItemDefinition equippedOrSelected = default;

        if (IsAnOptionSelected)
        {
            equippedOrSelected = _selectedOption;
        }
        else
        {
            equippedOrSelected = GetEquippedItem(_playerProfile.CustomisationSelections);
        }
        
        // Preview the equipped or selected item
        PreviewOption(equippedOrSelected);
    }

    protected override void OnGridOptionHighlighted(int idx)
    {
        // Empty list case when an HW Key switch interrupts button processing
        if (!IsOptionIndexValid(idx)) return;
        
        // Highlighting only previews; the pending selection is unchanged until the option is
        // selected.
        PreviewOption(Options[idx]);
    }

    protected override void OnGridOptionSelected(int idx)
    {
        // Empty list case when an HW Key switch interrupts button processing
        if (!IsOptionIndexValid(idx)) return;

        SelectOption(Options[idx]);
    }

    /// <summary>
    /// False also when Options is null, since the lifted comparison with null is false.
    /// </summary>
    protected bool IsOptionIndexValid(int idx) => (idx >= 0 && idx < Options?.Count);

    public void PreviewOption(TItemDefinition option, bool updateItemInfo = true)
    {
        if (option == null)
        {
            MTLog.Debug.LogError(Category.Customiser, $"[CustomiserSectionBase] Trying to preview a null option, is this intended?", this);
            return;
        }

        PreviewOptionImplementation(option);

        if (updateItemInfo)
        {
            UpdateItemInfo(option);
        }
    }

    /// <summary>
    /// Select an option from the Options list.
    /// </summary>
    /// <param name="option">The option to select.</param>
    /// <param name="updateItemInfo">Should we display the item info on the left-hand side of the menu.</param>
    /// <param name="triggerAnimation">Should we play a little animation next to the item info to indicate item is equipped.</param>
    public void SelectOption(TItemDefinition option, bool updateItemInfo = true, bool triggerAnimation = true)
    { 
        if (option == null)
        {
            MTLog.Debug.LogError(Category.Customiser, $"[CustomiserSectionBase] Trying to select a null option, is this intended?", this);
            return;
        }

        // Implementation
        SelectOptionImplementation(option);

        // Trigger an update of the item info on the UI (title bar, check marks, etc) only if requested (but helps avoid indirect recursion if a subclass is overriding SelectOptionImplementation that calls back into this function)
        if (updateItemInfo)
        {
            UpdateItemInfo(option);
        }

        // Play an item equip animation
        if (triggerAnimation)
        {
            _customiserMenu.TriggerEquipAnimation();
        }
    }

    /// <summary>
    /// Note that if subclasses are going to override and call this that they should be aware that there can be
    /// indirect recursion at play e.g. if calling a function in this base class that calls back into the subclass
    /// via a callback. Therefore the subclass needs to be careful to exit early or do else what is anticipated
    ///
    /// i.e. SubClass.SelectOptionImplementation() { BaseClass.SelectOptionImplementation() }
    ///          BaseClass.SelectOptionImplementation() { callback }
    ///              SubClass.callback() { BaseClass.xyz() } // ... this BaseClass function might also try to call SubClass.xyz()
    ///
    /// </summary>
    /// <param name="option">option to select</param>
    protected virtual void SelectOptionImplementation(TItemDefinition option)
    {
        // Selecting the item that is already equipped clears the pending selection, so nothing is
        // re-equipped on exit.
        _selectedOption = option.ItemId == GetEquippedItem(_playerProfile.CustomisationSelections).ItemId ? default : option;
    }

    /// <summary>
    /// Equip the given option.  This is called only if a new item is selected,
    /// OR if the user hits exit or back with changes still to be saved.
    /// </summary>
    public void EquipOption(TItemDefinition option, bool updateItemInfo = true, bool triggerAnimation = true)
    {
        if (option == null)
        {
            MTLog.Debug.LogError(Category.Customiser, $"[CustomiserSectionBase] Trying to equip a null option, is this intended?", this);
            return;
        }

        // Implementation
        EquipOptionImplementation(option);

        // Flags the menu as edited so the change is included in the update sent later.
        _customiserMenu.MarkCustomisationsAsEdited();

    }

    /// <summary>
    /// Whether there is currently a selected option.
    /// </summary>
    public virtual bool IsAnOptionSelected => _selectedOption != null;

    /// <summary>
    /// Save the selected item if it was changed and sent to server (actual save is sent on menu exit), restore if it has not
    /// </summary>
    public virtual void HandleExitScreen(bool keepChanges)
    {
        if (keepChanges)
        {
            //Apply the selected option, and any other items that were modified since last server send
            //(could be modified if changed and then exited through B path)
            if (_selectedOption != null)
            {
                // No info update or animation here because the screen is closing.
                EquipOption(_selectedOption, false, false);
                _selectedOption = default;
            }
        }
        else
        {
            //Restore previous equipped selection, reset grid to not be selected
            _gridOptionSelection.ResetHighlighted();
            _gridOptionSelection.ResetSelected();

            TItemDefinition equippedItem = GetEquippedItem(_playerProfile.CustomisationSelections);
            PreviewOption(equippedItem, false);

            _selectedOption = default;
        }
    }

    #region gamepad

    /// <summary>
    /// Throws if the index is out of range; callers must pass a valid index.
    /// </summary>
    public override object GetItemByIndex(int index) => Options[index];


    #endregion

    /// <summary>
    /// Adds an vanilla default to the list which may be removed when options are rebuilt
    /// If the asset contains _rarityNoneOverrideFilter, then the option will be removed again if its matching a filter.
    /// </summary>
    protected virtual void ResetDefaultOption() { }
}
}
