/*
 * Previews one live-event milestone reward. SetData resolves a CMS reward item to its item
 * definition, and PreviewReward branches on the item type. Nameplates and nicknames redraw a name
 * tag paired with the player's current other choice. Kudos and gems punch-scale their roots on the
 * plinth, and victory options request a celebration preview. Every previewed item then sets the
 * plinth rig and state and broadcasts a preview event with the quantity. SetPlinthController must
 * be called first because most previews use the plinth controller, and so does cancelling when the
 * object is disabled.
 */
using DG.Tweening;
using Events;
using BrisaRa.LiveEvents;
using BrisaRa.UI;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
    public class LiveEventsMilestoneRewardPreviewViewModel : ViewModel
    {
        #region Serialized fields
        [Header("Preview")]
        [SerializeField]
        private NameTagViewModel _nameTag;

        [Header("References")]
        [SerializeField]
        private RemainingTimeViewModel _remainingTimeViewModel;

        [Space, SerializeField, DefaultToFirstInstance]
        private PlayerProfile _playerProfile;

        [Space]
        [SerializeField] private float _nameTagScalePunch = 0.1f;
        [SerializeField] private float _nameTagScalePunchDuration = 0.2f;
        [SerializeField] private float _currencyScalePunch = 5.0f;
        [SerializeField] private float _currencyScalePunchDuration = 0.2f;
        #endregion
        #region Private fields
        private PlinthController _plinthController;

        /// <summary>
        /// Kept so that a repeated preview completes the running punch before starting a new one,
        /// instead of stacking two scale punches on the same transform.
        /// </summary>
        private Tween _punchNameTagTween;
        private Tween _kudosPreviewTween;
        private Tween _gemPreviewTween;
        #endregion

        #region Public properties
        /// <summary>
        /// True only while the current preview is a victory option. It is reset at the start of
        /// each PreviewReward.
        /// </summary>
        public bool ShowCelebrationPreview { get; private set; } = false;

        #endregion
        #region Unity callbacks
        /// <summary>
        /// Pairs with OnDisable, which raises the closing event after the preview has been torn
        /// down.
        /// </summary>
        private void OnEnable()
        {
            Broadcaster.Instance.RaiseEvent(new MenuSubscreenOpenCloseEvent(true));
        }

        private void OnDisable()
        {
            // Cancelling resets the plinth and hides the name tag before the celebration preview
            // is stopped.
            CancelPreviewReward();

            Broadcaster.Instance.Broadcast(new StopCelebrationPreview());
            Broadcaster.Instance.RaiseEvent(new MenuSubscreenOpenCloseEvent(false));
        }
        #endregion
        #region MVVM 
        public override void SetData(object data)
        {
            // The timer follows the manager's active live event, not the data passed in. With no
            // active event it keeps its previous expiry, and data that is not a RewardItem only
            // refreshes the timer.
            var activeEvent = LiveEventsManager.Instance.GetActiveLiveEvent();
            if (activeEvent != null)
            {
                _remainingTimeViewModel.SetExpirationTime(activeEvent.GetExpirationTime());
            }
            if (data is FG.Common.CMS.RewardItem milestoneRewardItem)
            {
                SetMilestoneReward(milestoneRewardItem);
            }
        }
        #endregion
        #region Public Interface


        public void SetPlinthController(PlinthController plinthController)
        {
            _plinthController = plinthController;
        }
        #endregion
        #region Preview rewards


        private void SetMilestoneReward(FG.Common.CMS.RewardItem item)
        {
            // Looks the definition up by group and item id. If the lookup yields null,
            // PreviewReward returns without changing anything.
            IItemDefinition itemDefinition = FG.Common.CMSDatabaseSO.GetAssetWithId(item.GroupIdString, item.ItemId);
            PreviewReward(itemDefinition, item.Quantity);
        }

        private void PreviewReward(IItemDefinition item, int quantity = 1)
        {
            if (item == null)
            {
                return;
            }

            // Reset here so that only the VictoryOption branch can leave it true.
            ShowCelebrationPreview = false;

            switch (item.ItemType)
            {
                case ItemType.Interface:
                    PreviewInterface(item);
                    break;
                case ItemType.Currency:
                    // Gems go to PreviewHardCurrency and every other currency goes to
                    // PreviewCurrency. That method animates only kudos, so other currency ids get
                    // no punch.
                    if (item.ItemId == "gems")
                    {
                        PreviewHardCurrency(item);
                    }
                    else
                    {
                        PreviewCurrency(item);
                    }
                    break;
                case ItemType.VictoryOption:
                    if (item is VictoryOption victoryOptionItem)
                    {
                        PreviewCelebration(victoryOptionItem);
                    }
                    break;
                default:
                    break;
            }
            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, false, false));
            // Types not handled in the switch above still reach this call and put the plinth in
            // its Character state.
            SetPreviewType(item.ItemType, item.ItemId);

            // quantity defaults to 1 when the caller passes none; SetMilestoneReward passes the
            // reward's own quantity.
            Broadcaster.Instance.Broadcast(new FG.Common.PreviewItemEvent(item, quantity).SetId(FG.Common.PreviewEventId.Default));
        }

        private void PreviewCelebration(VictoryOption victoryOption)
        {
            ShowCelebrationPreview = true;

            Broadcaster.Instance.Broadcast(new RequestCelebrationPreview() { VictoryOption = victoryOption });
        }

        private void PreviewInterface(IItemDefinition item)
        {
            if (item is NameplateOption nameplate)
            {
                // Shows the previewed nameplate with the player's current nickname, and the
                // nickname branch does the reverse. If the profile has no customisation
                // selections, the other part is null.
                string localPlayerId = GlobalGameStateClient.Instance.GetLocalPlayerKey();
                NicknameOption nicknameOption = _playerProfile.CustomisationSelections?.NicknameOption;
                _nameTag.UpdateDisplay(localPlayerId, ClientBuildDetails.Platform, nicknameOption, nameplate);
            }
            else if (item is NicknameOption nickname)
            {
                string localPlayerId = GlobalGameStateClient.Instance.GetLocalPlayerKey();
                NameplateOption nameplateOption = _playerProfile.CustomisationSelections?.NameplateOption;
                _nameTag.UpdateDisplay(localPlayerId, ClientBuildDetails.Platform, nickname, nameplateOption);
            }

            // The punch plays for every Interface item, even one that is neither a nameplate nor a
            // nickname.
            _punchNameTagTween?.Complete();
            _punchNameTagTween = _nameTag.transform.DOPunchScale(_nameTagScalePunch * Vector3.one, _nameTagScalePunchDuration);
        }

        private void PreviewCurrency(IItemDefinition item)
        {
            if (item.ItemId == "kudos")
            {
                _kudosPreviewTween?.Complete();
                _kudosPreviewTween = _plinthController.KudosRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one, _currencyScalePunchDuration);
            }
        }

        private void PreviewHardCurrency(IItemDefinition item)
        {
            if (item.ItemId == "gems")
            {
                _gemPreviewTween?.Complete();
                _gemPreviewTween = _plinthController.GemRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one, _currencyScalePunchDuration);
            }
        }

        private void SetPreviewType(ItemType itemType, string itemId = "")
        {
            // The name tag is visible only for Interface previews; every other type hides it,
            // including the Null type passed on cancel.
            _nameTag.gameObject.SetActive(itemType == ItemType.Interface);

            switch (itemType)
            {
                case ItemType.Interface:
                    _plinthController.SetState(PlinthController.State.None);
                    break;
                case ItemType.Currency:
                    // A currency that is neither kudos nor gems leaves the plinth state unchanged.
                    if (itemId == "kudos")
                    {
                        _plinthController.SetState(PlinthController.State.Kudos);
                    }
                    else if (itemId == "gems") // Hardcurrency
                    {
                        _plinthController.SetState(PlinthController.State.Gems);
                    }
                    break;
                case ItemType.VictoryOption:
                    _plinthController.SetState(PlinthController.State.None);
                    break;
                // Also reached with ItemType.Null from CancelPreviewReward, so cancelling puts the
                // plinth in its Character state.
                default:
                    // Character
                    _plinthController.SetState(PlinthController.State.Character);
                    break;
            }
        }

        private void CancelPreviewReward()
        {
            // Uses the same Default id as the PreviewItemEvent broadcast in PreviewReward.
            Broadcaster.Instance.Broadcast(new FG.Common.CancelPreviewItemEvent().SetId(FG.Common.PreviewEventId.Default));
            SetPreviewType(ItemType.Null);
        }
        #endregion
    }
}
