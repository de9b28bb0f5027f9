/*
 * Shows one item definition by turning on the style GameObject that matches its kind and passing
 * data to kind-specific sub view models. Refresh caches the definition and hides every style. It
 * then either hands the definition to a sub view model or fills in the nickname, player name or
 * currency sprite. Finally it raises all property changes and enables the chosen style, which sets
 * IsItemSet. SetItem and OnEnable both call Refresh. OnEnable always refreshes skin patterns and
 * nicknames, and refreshes other kinds only while IsItemSet is false. IsItemFullyInitialized
 * combines IsItemSet with the base class's sprite-loaded flag.
 */
using System;
using DG.Tweening;
using FG.Common;
using FG.Common.CMS;
using static FG.Common.PlayerDetailsService;
using FG.Common.Utils;
using BrisaRa;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

public class GenericItemViewModel : ItemDefinitionViewModel
{
    /// <summary>
    /// Each style is a child object enabled for one item kind. itemStyle is the fallback for any
    /// kind without its own branch in SetStyleOnActive.
    /// </summary>
    [Header("Required styles")] public GameObject itemStyle;
    public GameObject hardCurrencyStyle;
    public GameObject skinPatternStyle;
    public GameObject faceplateStyle;
    public GameObject emoteStyle;
    public GameObject punchlineStyle;
    public GameObject colourPlateStyle;
    public GameObject nicknameStyle;

    /// <summary>
    /// SetStyleOnActive checks these for null, so when one is unassigned its item kind falls
    /// through to itemStyle.
    /// </summary>
    [Header("Optional styles")]
    public GameObject nameplateStyle;
    public GameObject topCostumeStyle;
    public GameObject bottomCostumeStyle;

    /// <summary>
    /// Each sub view model is used only when assigned; Refresh skips any that is null.
    /// </summary>
    [Header("View Models")]
    [SerializeField] private FaceplateOptionViewModel _faceplateVM = null;
    [SerializeField] private SkinPatternOptionViewModel _skinPatternVM = null;
    [SerializeField] private ColourOptionViewModel _colourVM = null;
    [SerializeField] private EmoteOptionViewModel _emoteVM = null;

    [Header("References")]
    [SerializeField] [DefaultToFirstInstance] private PlayerProfile _playerProfile = null;

    public string Nickname { get; private set; }
    
    /// <summary>
    /// Cleared by DisableAllStyles and set by SetStyleOnActive. It stays false for gems when hard
    /// currency is disabled.
    /// </summary>
    public bool IsItemSet { get; private set; }

    private string _hardCurrencySpriteName = string.Empty;
    /// <summary>
    /// Written in Refresh only for the gems currency when hard currency is enabled, the DLC
    /// override is on and the CMS icon name is non-empty.
    /// </summary>
    public string DlcDisplaySpriteName
    {
        get => _hardCurrencySpriteName;
        private set { _hardCurrencySpriteName = value; }
    }

    private string _userName;

    public string UserName
    {
        get => _userName;
        private set
        {
            _userName = value;
            // Raises a change on every assignment, even when the name has not changed.
            RaisePropertyChanged(nameof(UserName));
        }
    }

    public bool IsItemFullyInitialized => IsItemSet && IsDisplaySpriteLoaded;

    private IItemDefinition _itemDefinitionCached = null;

    /// <summary>
    /// Every style starts hidden until an item is shown.
    /// </summary>
    private void Awake()
    {
        DisableAllStyles();
    }

    private void OnEnable()
    {
        // Skin patterns and nicknames refresh on every enable. Other kinds refresh only while
        // IsItemSet is false, for example gems hidden because hard currency is off. A null
        // ItemData makes Refresh return at once.
        if (ItemData is SkinPatternOption || ItemData is NicknameOption)
            Refresh(ItemData);
        else if (!IsItemSet)
            Refresh(ItemData);
    }

    public override void SetItem(IItemDefinition item)
    {
        base.SetItem(item);
        Refresh(item);
    }
    
    private void Refresh(IItemDefinition itemDefinition)
    {
        if (itemDefinition == null)
        {
            return;
        }

        _itemDefinitionCached = itemDefinition;
        // Also clears IsItemSet, so the previous style is hidden before the new one is chosen.
        DisableAllStyles();

        // Handle sub scenes ViewModels
        if (_itemDefinitionCached is FaceplateOption)
        {
            // The first matching branch wins. Definitions handled by a sub view model get no
            // nickname, name or sprite handling below.
            if (_faceplateVM != null)
                _faceplateVM.SetData(itemDefinition);
        }
        else if (_itemDefinitionCached is SkinPatternOption)
        {
            if (_skinPatternVM != null)
                _skinPatternVM.SetData(itemDefinition);
        }
        else if (_itemDefinitionCached is ColourOption)
        {
            if (_colourVM != null)
                _colourVM.SetData(itemDefinition);
        }
        else if (_itemDefinitionCached is EmotesOption)
        {
            if (_emoteVM != null)
                _emoteVM.SetData(itemDefinition);
        }
        // Handle rest
        else if (_itemDefinitionCached is NicknameOption nickname)
        {
            // A nickname item shows its own display name. The change is deferred rather than
            // raised immediately.
            Nickname = nickname.DisplayName;
            RaisePropertyChangedDeferred(nameof(Nickname));
        }
        else if (_itemDefinitionCached is NameplateOption)
        {
            // Prefers the platform's player details for the local player. It falls back to the
            // game-state player name when the service is missing or has no details.
            if (PlatformServices.Current != null &&
                PlatformServices.Current.PlayerDetailsService != null &&
                PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(
                    GlobalGameStateClient.Instance.GetLocalPlayerKey(), out var playerDetails))
            {
                // A subscribed name updates UserName on every change until this component is
                // disabled; otherwise the current value is read once.
                if(playerDetails.ShouldSubscribeToName())
                {
                    playerDetails.Name
                        .TakeUntilDisable(this)
                        .Subscribe(newName => UserName = newName);
                }
                else
                {
                    UserName = playerDetails.Name.Value;
                }
            }
            else
            {
                UserName = GlobalGameStateClient.Instance.GetLocalPlayerName();
            }
            
            // A nameplate shows the nickname the player currently has selected, not one from the
            // item, and null when none is selected.
            Nickname = _playerProfile.CustomisationSelections?.NicknameOption?.DisplayName;
            RaisePropertyChangedDeferred(nameof(Nickname));
        }
        else if (_itemDefinitionCached is CurrencyDefinition currency)
        {
            // Only the gems currency with hard currency enabled can take a DLC sprite; other
            // currencies leave the sprite name untouched.
            if (currency.ItemId == "gems")
            {
                if (PlayerTargetSettings.HardCurrencyEnabled)
                {
                    if (currency.OverrideDisplaySpriteWithDlc && !string.IsNullOrEmpty(currency.CMSData.IconName))
                    {
                        DlcDisplaySpriteName = currency.CMSData.IconName;
                    }
                }
            }
        }

        // After the specific data changes above. We call a generic property changed
        // so the property binding can get refreshed when there's a change. 
        RaiseAllPropertiesChanged();
        SetStyleOnActive(itemDefinition);
    }

    private void DisableAllStyles()
    {
        // Also clears IsItemSet, so IsItemFullyInitialized stays false until a style is chosen
        // again.
        IsItemSet = false;
        itemStyle.SetActiveIfNotNull(false);
        skinPatternStyle.SetActiveIfNotNull(false);
        faceplateStyle.SetActiveIfNotNull(false);
        emoteStyle.SetActiveIfNotNull(false);
        punchlineStyle.SetActiveIfNotNull(false);
        colourPlateStyle.SetActiveIfNotNull(false);
        hardCurrencyStyle.SetActiveIfNotNull(false);
        nicknameStyle.SetActiveIfNotNull(false);
        nameplateStyle.SetActiveIfNotNull(false);
        topCostumeStyle.SetActiveIfNotNull(false);
        bottomCostumeStyle.SetActiveIfNotNull(false);
    }

    /// <summary>
    /// onFinished is invoked on every path, including a null definition.
    /// </summary>
    private void SetStyleOnActive(IItemDefinition itemDefinition, Action onFinished = null)
    {
        if (itemDefinition == null)
        {
            onFinished?.Invoke();
            return;
        }

        // Checked in order and the first match wins, so a CurrencyDefinition other than gems
        // reaches the itemStyle fallback.
        if (itemDefinition is EmotesOption)
        {
            emoteStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (itemDefinition is VictoryOption)
        {
            punchlineStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (itemDefinition is FaceplateOption)
        {
            faceplateStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (itemDefinition is SkinPatternOption)
        {
            skinPatternStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (itemDefinition is ColourOption)
        {
            colourPlateStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (itemDefinition is NicknameOption)
        {
            nicknameStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (itemDefinition is CurrencyDefinition currency && currency.ItemId == "gems")
        {
            // The gems style follows the hard-currency setting. When it is off nothing is shown
            // and IsItemSet stays false, so the next OnEnable refreshes again.
            hardCurrencyStyle.SetActiveIfNotNull(PlayerTargetSettings.HardCurrencyEnabled);
            IsItemSet = PlayerTargetSettings.HardCurrencyEnabled;
        }
        else if (nameplateStyle != null && itemDefinition is NameplateOption)
        {
            nameplateStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (topCostumeStyle != null && itemDefinition is CostumeOption loadoutDefTop &&
                 loadoutDefTop.CostumeType == CostumeType.Top)
        {
            topCostumeStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else if (bottomCostumeStyle != null && itemDefinition is CostumeOption loadoutDefBottom &&
                 loadoutDefBottom.CostumeType == CostumeType.Bottom)
        {
            bottomCostumeStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }
        else
        {
            // Fallback for every other kind: non-gems currencies, nameplates without
            // nameplateStyle, and costumes without their matching style.
            itemStyle.SetActiveIfNotNull();
            IsItemSet = true;
        }

        onFinished?.Invoke();
    }
    
    public void SetColourOnPattern(ColourOption customisationSelectionsColourOption)
    {
        if(customisationSelectionsColourOption != null)
        {
            // Forwards the colour to the skin pattern view model; a null colour is ignored.
            _skinPatternVM.UpdateColour(customisationSelectionsColourOption);
        }
    }
}
