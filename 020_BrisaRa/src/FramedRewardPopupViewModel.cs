/*
 * Runs a popup that shows one reward item. SetData takes a FramedRewardPopupData, looks up the
 * item definition in the CMS database and passes it to the item view model. It then sets the flags
 * that bindings use to play the pop-in and pop-out animations. Animation-end events from the
 * broadcaster clear those flags, and the pop-out end also deregisters the listener and hides the
 * screen. Equipping plays a sound, fires the equip event, starts the close, and after a delay
 * applies the item and sends a loadout command. If that request fails, the earlier selections are
 * restored.
 */
using System;
using System.Collections.Generic;
using Catapult;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
using Events;
using FallGuys.Lobby.Protocol.Common;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.Utils;
using UnityEngine.Events;

public class FramedRewardPopupViewModel : ScreenViewModel
{
    public class FramedRewardPopupData
    {
        /// <summary>
        /// With null, SetItemDefinitionData skips the lookup and ShouldShowQuantityText is false.
        /// </summary>
        public RewardItem RewardItem = null;
        /// <summary>
        /// Delay handed to PerformAction in OnEquipClicked before the equip request is made.
        /// </summary>
        public float DelayToEquipReward = 0.25f;
    }
    
    /// <summary>
    /// Compared against OnAnimationEventRaised.Context: the pop-in key clears ShouldPlayPopIn, and
    /// the pop-out key closes the popup.
    /// </summary>
    public const string FramedRewardPopInAnimationEndedKey = "FramedRewardPopInAnimationEnded";
    public const string FramedRewardPopOutAnimationEndedKey = "FramedRewardPopOutAnimationEnded";

    [SerializeField] protected ItemDefinitionViewModel _itemDefinitionViewModel;
    [SerializeField] protected LocalisedStrings _localisedStrings;

    [SerializeField] [DefaultToFirstInstance]
    protected PlayerProfile _playerProfile;

    /// <summary>
    /// Invoked as soon as an equip click is accepted. HookUp3DReferences adds a listener here that
    /// plays the reward particles.
    /// </summary>
    [SerializeField] private UnityEvent OnEquipReward;

    protected FramedRewardPopupData _framedRewardPopupData;
    protected IItemDefinition _itemDefinition;

    /// <summary>
    /// Non-null only between RegisterEvents and UnRegisterEvents, so deregistration runs at most
    /// once per registration.
    /// </summary>
    private Events.EventSystem.Handle? _onAnimationEventRaisedHandler;
    
    private bool _shouldPlayPopIn = false;
    public bool ShouldPlayPopIn
    {
        get => _shouldPlayPopIn;
        protected set
        {
            // Notifies only on a real change, so setting the same value twice raises no second
            // property change.
            if (value != _shouldPlayPopIn)
            {
                _shouldPlayPopIn = value;
                RaisePropertyChanged(nameof(ShouldPlayPopIn));
            }
        }
    }

    private bool _shouldPlayPopOut = false;
    public bool ShouldPlayPopOut
    {
        get => _shouldPlayPopOut;
        protected set
        {
            if (value != _shouldPlayPopOut)
            {
                _shouldPlayPopOut = value;
                RaisePropertyChanged(nameof(ShouldPlayPopOut));
            }
        }
    }
    
    public bool ShouldShowEquipButton => _itemDefinition != null && _itemDefinition.IsEquippable;

    public string QuantityText
    {
        get
        {
            // Reading the text also raises a change for ShouldShowQuantityText, so its visibility
            // binding refreshes whenever the text is read after SetData.
            RaisePropertyChanged(nameof(ShouldShowQuantityText));
            // Gives an empty string when there is no popup data or no reward item.
            return _framedRewardPopupData?.RewardItem?.Quantity.ToString() ?? string.Empty;
        }
    }
    
    /// <summary>
    /// True only for quantities above one, so a single item shows no number.
    /// </summary>
    public bool ShouldShowQuantityText => 
        _framedRewardPopupData?.RewardItem != null 
        && _framedRewardPopupData?.RewardItem?.Quantity > 1;
    
    /// <summary>
    /// Subclasses return false to skip hooking the equip particles in SetData.
    /// </summary>
    protected virtual bool AbleToEquipItem => true;
    
    public override void SetData(object data)
    {
        base.SetData(data);
    
        // Any other payload, including null, gets only the base handling and leaves the popup as
        // it was.
        if (!(data is FramedRewardPopupData framedRewardPopupData))
        {
            return;
        }

        // The listener is registered before ShouldPlayPopIn is set, so it is already in place when
        // the pop-in animation starts.
        RegisterEvents();
        _framedRewardPopupData = framedRewardPopupData;
        RewardInitialisation();
        if (AbleToEquipItem)
        {
            HookUp3DReferences();
        }
        
        RaisePropertyChanged(nameof(ShouldShowEquipButton));
        RaisePropertyChanged(nameof(QuantityText));
        ShouldPlayPopIn = true;
    }

    protected virtual void RewardInitialisation()
    {
        SetItemDefinitionData();
    }

    protected void SetItemDefinitionData()
    {
        if (_framedRewardPopupData?.RewardItem != null)
        {
            // Looked up by group id and item id. A miss leaves _itemDefinition null, which hides
            // the equip button and skips the item view model.
            _itemDefinition =
                CMSDatabaseSO.GetAssetWithId(_framedRewardPopupData.RewardItem.GroupIdString,
                    _framedRewardPopupData.RewardItem.ItemId);
            
            if (_itemDefinition != null)
            {
                _itemDefinitionViewModel.SetData(_itemDefinition);
            }
        }
    }

    private void HookUp3DReferences()
    {
        // Searches the scene for the handler. If none is found an error is logged and equipping
        // plays no particles.
        RewardScreen3DReferencesHandler rs3dRefs = FindObjectOfType<RewardScreen3DReferencesHandler>();
        if (rs3dRefs == null)
        {
            GDbg.DebugLogError("[FramedRewardPopupViewModel] RewardScreenViewModel.HookUp3DReferences - 3D reference handler not found!");
        }
        else
        {
            OnEquipReward.AddListener(() => rs3dRefs.OnEquipRewardParticles.Play());
        }
    }
    
    protected virtual void RegisterEvents()
    {
        _onAnimationEventRaisedHandler = Broadcaster.Instance.Register<OnAnimationEventRaised>(OnAnimationEventRaisedHandler);
    }

    protected virtual void UnRegisterEvents()
    {
        if (_onAnimationEventRaisedHandler != null)
        {
            Broadcaster.Instance.Deregister(_onAnimationEventRaisedHandler.Value);
            _onAnimationEventRaisedHandler = null;
        }
    }
    
    protected virtual void OnAnimationEventRaisedHandler(OnAnimationEventRaised evt)
    {
        if (evt.Context == FramedRewardPopInAnimationEndedKey)
        {
            ShouldPlayPopIn = false;
        }
        else if (evt.Context == FramedRewardPopOutAnimationEndedKey)
        {
            // Deregisters before hiding so the closed popup no longer reacts to animation events.
            UnRegisterEvents();
            ShouldPlayPopOut = false;
            HideScreen();
        }
    }

    public virtual void OnCloseClicked()
    {
        // The accept sound plays only on the first close request; further clicks while the pop-out
        // is pending are silent.
        if (!ShouldPlayPopOut)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
        }
        ShouldPlayPopOut = true;
    }

    public void OnEquipClicked()
    {
        // Does nothing when the item definition is missing or not equippable.
        if (!ShouldShowEquipButton)
            return;
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);
        // This delayed action is scheduled first, but OnEquipReward and OnCloseClicked below run
        // at once, so the particles and the pop-out start before the equip request is sent.
        this.PerformAction(_framedRewardPopupData.DelayToEquipReward, () => // By adding a delay to equip the item, the animation feel better
        {
            // Snapshot of the selections before equipping, kept so a failed request can roll them
            // back.
            var previousCustomisations = new CustomisationSelections();
            _playerProfile?.CustomisationSelections?.CopyTo(previousCustomisations);
            
            var currentCustomisationSelection = _playerProfile?.CustomisationSelections;
            // We call the equipment function + the condition. 
            // When the equipment changes, we need to hide the preview mode.
            PlayerUtils.EquipItemAndSendConfigureLoadoutCommand(_itemDefinition, currentCustomisationSelection, () =>
            { 
                Events.Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent());
            }).SubscribeWithOnError((_) => HandleConfigureLoadoutRequestFailed(_, previousCustomisations));
        });

        OnEquipReward.Invoke();
        OnCloseClicked();
    }

    private void HandleConfigureLoadoutRequestFailed(Exception error, CustomisationSelections previousCustomisations)
    {
        
        PopupUtils.ShowErrorPopup("request_error", "request_error_save_config");
        FGReporting.SendReportForFailedRequest("ConfigureLoadoutOrEmotes", error);
        
        // After the error popup and report, the selections are restored and rebroadcast only if
        // the loadout actually differs from the snapshot.
        if (!previousCustomisations.LoadoutSelectionEquals(_playerProfile.CustomisationSelections))
        {
            _playerProfile.CustomisationSelections = previousCustomisations;
            CustomisationSelectionUtils.BroadcastCustomisationSelections(previousCustomisations);
        }
    }
}
