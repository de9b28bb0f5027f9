/*
 * Shows a single reward item. Setup_Internal takes the first item of the contents, finds its
 * definition in the CMS database, passes it to the item view model and raises the bound
 * properties. It also checks the current season's pass schema to flag season and premium rewards.
 * PerformRewardRoutine_Internal waits briefly, reveals the buttons and then yields each frame.
 * EquipAndContinue or Continue clears _waitingInput, after which the routine invokes the
 * completion callback. Both handlers ignore calls before the buttons appear, play a sound, cancel
 * any item preview and hide the screen. EquipAndContinue also hands the definition to OnEquip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using BrisaRa.CatapultServices.Utils;
using FG.Common;
using FG.Common.CMS;
using static FG.Common.CMS.Config;
using static GameStateEvents;
using Camera = UnityEngine.Camera;
using Events;

namespace FG.Common
{
    [RequireComponent(typeof(CanvasGroup))]
    public class Prefab_UI_RewardDirect : Prefab_UI_RewardBase
    {
        // Models
        [Space]
        [SerializeField] private ItemDefinitionViewModel _itemDefinitionViewModel;

        /// <summary>
        /// Hidden in Start and shown only when the routine reaches its input phase, so the buttons
        /// cannot be pressed earlier.
        /// </summary>
        [SerializeField] private GameObject buttonContainer;

        private CMS.RewardItem _rewardItem;
        private IItemDefinition _rewardItemDefinition;
        /// <summary>
        /// Set by the routine and cleared by either button handler. This flag is the only signal
        /// that ends the routine's wait loop.
        /// </summary>
        private bool _waitingInput;
        private Season _seasonCMSData;

        private bool _isPremium = false;
        private bool _isSeasonReward = false;

        /// <summary>
        /// IsPremium and IsSeasonReward read false whenever the current season pass is disabled,
        /// whatever the stored flags hold.
        /// </summary>
        public bool IsPremium => SeasonPass.Instance.IsCurrentSeasonPassEnabled && _isPremium;
        public bool SeasonPremiumEnabled => SeasonPass.Instance.IsCurrentSeasonPassEnabled;

        public bool IsSeasonReward => SeasonPass.Instance.IsCurrentSeasonPassEnabled && _isSeasonReward;

        /// <summary>
        /// A currencies item with quantity 500 returns "500". Any other group, or no item, returns
        /// an empty string.
        /// </summary>
        public string RewardQuantityText
        {
            get
            {
                if (_rewardItem != null && _rewardItem.GroupId == CMS.RewardItem.RewardItemGroup.currencies)
                {
                    return _rewardItem.Quantity.ToString();
                }

                return string.Empty;
            }
        }

        public string RarityDisplayName => _itemDefinitionViewModel != null ? _itemDefinitionViewModel.RarityDisplayName : "";
        /// <summary>
        /// Returns -1 when no view model is assigned.
        /// </summary>
        public int RarityLevel => _itemDefinitionViewModel != null ? _itemDefinitionViewModel.RarityLevel : -1;
        public string ItemTypeName => _itemDefinitionViewModel != null ? _itemDefinitionViewModel.ItemTypeName : "";
        /// <summary>
        /// Blank for items in the "cosmetics_nicknames" group as well as when the view model is
        /// missing. The null-conditional chain makes missing item data count as not that group.
        /// </summary>
        public string DisplayName => _itemDefinitionViewModel != null && _itemDefinitionViewModel.ItemData?.CMSData?.GroupId != "cosmetics_nicknames" ? _itemDefinitionViewModel.DisplayName : "";
        /// <summary>
        /// These checks compare the CMS group or id strings. Missing item data makes each of them
        /// false.
        /// </summary>
        public bool IsCurrencyItem => _itemDefinitionViewModel != null && _itemDefinitionViewModel.ItemData?.CMSData?.GroupId == "currencies";
        public bool IsKudosItem => _itemDefinitionViewModel != null && _itemDefinitionViewModel.ItemData?.CMSData?.Id == "kudos";
        public bool IsCrownItem => _itemDefinitionViewModel != null && _itemDefinitionViewModel.ItemData?.CMSData?.Id == "crowns";
        public bool IsCrownShardsItem => _itemDefinitionViewModel != null && _itemDefinitionViewModel.ItemData?.CMSData?.Id == "crown_shards";
        public bool IsGemsItem => _itemDefinitionViewModel != null && _itemDefinitionViewModel.ItemData?.CMSData?.Id == "gems";

        private void Start()
        {
            buttonContainer.SetActive(false);
        }

        protected override void Setup_Internal(CMS.RewardContents rewardContents)
        {
            // Reads the RewardContents property that Setup assigned just before this call, and
            // only the first item is shown.
            _rewardItem = RewardContents.Items[0];
            _rewardItemDefinition = CMSDatabaseSO.GetAssetWithId(_rewardItem.GroupIdString, _rewardItem.ItemId);
            Debug.LogWarning($"Setting up RewardDirect popup: item = {_rewardItem} ({_rewardItem?.ItemId}), item definition = {_rewardItemDefinition}, definition VM = {_itemDefinitionViewModel}");


            // Update ItemDefinitionView
            _itemDefinitionViewModel.SetData(_rewardItemDefinition);

            // Update view models and set UI accordingly
            RaisePropertyChanged(nameof(ItemTypeName));
            RaisePropertyChanged(nameof(DisplayName));
            RaisePropertyChanged(nameof(RarityDisplayName));
            RaisePropertyChanged(nameof(RarityLevel));

            RaisePropertyChanged(nameof(IsCurrencyItem));
            // The four currency flags are re-raised only for currency items, so bindings to them
            // on other items are not refreshed here.
            if (IsCurrencyItem)
            {
                RaisePropertyChanged(nameof(IsKudosItem));
                RaisePropertyChanged(nameof(IsCrownItem));
                RaisePropertyChanged(nameof(IsCrownShardsItem));
                RaisePropertyChanged(nameof(IsGemsItem));
            }

            // Get current season from SPS
            BrisaRa.CatapultServices.IPlayerSeasonService seasonPassService = BrisaRa.CatapultServices.CatapultServices.Instance.PlayerSeasonService;
            // _seasonCMSData is assigned only when the service reports a current season; otherwise
            // it keeps whatever it held before.
            if (seasonPassService != null && seasonPassService.PlayerSeason != null && seasonPassService.PlayerSeason.CurrentSeason != null)
            {
                _ = CMSUtils.TryGetSeasonCMSData(seasonPassService.PlayerSeason.CurrentSeason.SeasonId, out _seasonCMSData);
            }

            // Look up the schema and see if this item is premium and whether its part of season pass
            SeasonPassSchema schema = _seasonCMSData?.GetSeasonPassSchemaFromReward(rewardContents);
            // isSchemaPremium equals schema != null, so any reward found in a season pass schema
            // is marked premium. When no schema is found, _isPremium is left unchanged.
            bool isSchemaPremium = schema != null;
            if (schema != null)
            {
                _isPremium = isSchemaPremium;
                _isSeasonReward = true;
            }
            else
            {
                _isSeasonReward = false;
            }
            RaisePropertyChanged(nameof(IsSeasonReward));

            // Read from the definition here, so Setup_Internal needs a found definition.
            IsEquippable = _rewardItemDefinition.IsEquippable;
        }

        protected override IEnumerator PerformRewardRoutine_Internal()
        {
            // The 0.2 s pause happens only when a definition was found; otherwise the buttons
            // appear at once.
            if (_rewardItemDefinition != null)
            {
                yield return CoroutineUtils.WaitForSeconds.Get(0.2f);
            }

            buttonContainer.SetActive(true);
            this._waitingInput = true;

            while (this._waitingInput)
            {
                yield return null;
            }

            // Runs on the frame after a button handler clears _waitingInput, which is after that
            // handler has already called HideScreen.
            OnCompleteAction?.Invoke();
        }

        public override void EquipAndContinue()
        {
            // Guards against presses before the buttons appear and against a second press once the
            // flag is cleared.
            if (!_waitingInput)
            {
                return;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            _waitingInput = false;

            GDbg.assert(_rewardItemDefinition != null, "Reward can't be null", this);
            Debug.Log("Equip item " + _rewardItemDefinition.ItemId);

            // OnEquip is optional, so with no callback the item is only acknowledged, not
            // equipped.
            OnEquip?.Invoke(_rewardItemDefinition);

            // Clear any items that might be shown in the preview
            Broadcaster.Instance.RaiseEvent<CancelPreviewItemEvent>(new CancelPreviewItemEvent());

            HideScreen();
        }

        public override void Continue()
        {
            if (!_waitingInput)
            {
                return;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);
            _waitingInput = false;
            Debug.Log("Continue...");

            // Clear any items that might be shown in the preview
            Broadcaster.Instance.RaiseEvent<CancelPreviewItemEvent>(new CancelPreviewItemEvent());

            HideScreen();
        }

        /// <summary>
        /// Set in Setup_Internal from the reward definition.
        /// </summary>
        public bool IsEquippable { get; private set; } = false;
    }
}
