/*
 * Previews a reward in the main menu. SetData accepts a RewardItem, resolves its item definition
 * from the CMS database, shows the quantity and starts the preview. PreviewReward always cancels
 * the previous preview first, then runs a type-specific effect: a name-tag punch, a currency punch
 * on the plinth, or a celebration request. It then broadcasts events that show only the
 * local-character plinth and preview the item, and SetPreviewType sets the plinth controller state
 * and the matching icon. CancelPreviewReward, also run on disable, clears the celebration flag,
 * broadcasts a cancel event and puts the plinth back in its Character state. SetPlinthController
 * has to be called before any preview or disable, since both reach _plinthController.
 */
using DG.Tweening;
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class RewardPreviewViewModel : ItemDefinitionViewModel
    {
        [Header("Preview")]
        [SerializeField]
        private NameTagViewModel _nameTag;

        [Space]
        [SerializeField]
        private float _nameTagScalePunch = 0.1f;

        [SerializeField]
        private float _nameTagScalePunchDuration = 0.2f;

        [SerializeField]
        private Image _currencyIcon;

        /// <summary>
        /// Punch strength for the kudos and gem roots on the plinth controller, which is much
        /// larger than the name-tag punch.
        /// </summary>
        [SerializeField]
        private float _currencyScalePunch = 5f;

        [SerializeField]
        private float _currencyScalePunchDuration = 0.2f;

        [SerializeField]
        private GameObject _fameIcon;

        [SerializeField]
        private GameObject _shardIcon;

        [SerializeField]
        private GameObject _crownIcon;

        [SerializeField, DefaultToFirstInstance, Space]
        private PlayerProfile _playerProfile;

        /// <summary>
        /// Supplied through SetPlinthController; every SetPreviewType call uses it.
        /// </summary>
        private PlinthController _plinthController;

        /// <summary>
        /// Each tween is kept so the next punch first completes it, which snaps the scale back to
        /// its end value, so repeated previews do not stack their punches.
        /// </summary>
        private Tween _punchNameTagTween;
        private Tween _kudosPreviewTween;
        private Tween _gemPreviewTween;

        private string _quantity;
        private bool _showCelebrationPreview;

        /// <summary>
        /// The setter raises a property change under this name so bound views update.
        /// </summary>
        public string QuantityText
        {
            get => _quantity.ToString();
            set
            {
                _quantity = value;
                RaisePropertyChanged(nameof(QuantityText), _quantity);
            }
        }

        public bool ShowCelebrationPreview
        {
            get => _showCelebrationPreview;
            set
            {
                _showCelebrationPreview = value;
                RaisePropertyChanged(nameof(ShowCelebrationPreview), _showCelebrationPreview);
            }
        }

        /// <summary>
        /// Every preview visual starts hidden until SetPreviewType turns on the one that is needed.
        /// </summary>
        private void Awake()
        {
            _nameTag.gameObject.SetActive(false);
            _currencyIcon.gameObject.SetActive(false);
            _fameIcon.SetActive(false);
            _shardIcon.SetActive(false);
            _crownIcon.SetActive(false);
        }

        private void OnDisable()
        {
            CancelPreviewReward();
        }

        /// <summary>
        /// Data that is not a RewardItem is ignored.
        /// </summary>
        public override void SetData(object data)
        {
            if (data is RewardItem rewardItem)
            {
                SetReward(rewardItem);
            }
        }

        public void SetPlinthController(PlinthController plinthController)
        {
            _plinthController = plinthController;
        }

        private void SetReward(RewardItem rewardItem)
        {
            var item = CMSDatabaseSO.GetAssetWithId(rewardItem.GroupIdString, rewardItem.ItemId);
            SetItem(item);

            QuantityText = rewardItem.Quantity.ToString();
            // The quantity is passed on to PreviewItemEvent.
            PreviewReward(rewardItem.Quantity);
        }

        private void PreviewReward(int quantity = 1)
        {
            // Cancelling first resets the celebration flag and icons, and broadcasts a cancel
            // event even for the first preview.
            CancelPreviewReward();

            // With no resolved item the preview stops right after the cancel, so no plinth or
            // preview events are sent.
            if (ItemData == null)
            {
                return;
            }

            switch (ItemData.ItemType)
            {
                case ItemType.Interface:
                    PreviewInterface(ItemData);
                    break;
                case ItemType.Currency:
                    // "gems" goes to the hard-currency path. Every other currency goes to
                    // PreviewCurrency, which only punches for "kudos".
                    if (ItemData.ItemId == "gems")
                    {
                        PreviewHardCurrency(ItemData);
                    }
                    else
                    {
                        PreviewCurrency(ItemData);
                    }
                    break;
                case ItemType.Celebration:
                    if (ItemData is VictoryOption victoryOption)
                    {
                        PreviewCelebration(victoryOption);
                    }
                    break;
            }

            // Arguments: show the local-character plinth, hide the party plinth, animate.
            Events.Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, false, true));
            SetPreviewType(ItemData.ItemType, ItemData.ItemId);
            Events.Broadcaster.Instance.Broadcast(new PreviewItemEvent(ItemData, quantity)
                .SetId(PreviewEventId.AppCosmeticsPreview));

        }

        private void PreviewInterface(IItemDefinition item)
        {
            // Update the actual playerNameTag
            if (item is NameplateOption nameplateOption)
            {
                // A nameplate preview keeps the player's current nickname, and a nickname preview
                // keeps the current nameplate. If the profile has no selections, null is passed
                // for the other part.
                var playerKey = Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerKey();
                var playerNicknameOption = _playerProfile.CustomisationSelections?.NicknameOption;
                _nameTag.UpdateDisplay(playerKey, ClientBuildDetails.Platform, playerNicknameOption, nameplateOption);
            }
            else if (item is NicknameOption nicknameOption)
            {
                var playerKey = Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerKey();
                var playerNameplateOption = _playerProfile.CustomisationSelections?.NameplateOption;
                _nameTag.UpdateDisplay(playerKey, ClientBuildDetails.Platform, nicknameOption, playerNameplateOption);
            }

            _punchNameTagTween?.Complete();
            _punchNameTagTween = _nameTag.transform.DOPunchScale(_nameTagScalePunch * Vector3.one, _nameTagScalePunchDuration);
        }

        private void PreviewCelebration(VictoryOption victoryOption)
        {
            ShowCelebrationPreview = true;
            Events.Broadcaster.Instance.Broadcast(new RequestCelebrationPreview
            {
                VictoryOption = victoryOption
            });
        }

        /// <summary>
        /// Only "kudos" gets a punch here; other soft currencies rely on the icon chosen in
        /// SetPreviewType.
        /// </summary>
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
            // All icons are reset, then at most one is enabled. For example, "fame" gives the None
            // state with the fame icon, and an unknown currency id gives None with the generic
            // currency icon.
            _nameTag.gameObject.SetActive(itemType == ItemType.Interface);
            _currencyIcon.gameObject.SetActive(false);
            _fameIcon.SetActive(false);
            _shardIcon.SetActive(false);
            _crownIcon.SetActive(false);

            switch (itemType)
            {
                case ItemType.Interface:
                    _plinthController.SetState(PlinthController.State.None);
                    break;
                case ItemType.Currency:
                    switch (itemId)
                    {
                        case "kudos":
                            _plinthController.SetState(PlinthController.State.Kudos);
                            break;
                        case "gems":
                            _plinthController.SetState(PlinthController.State.Gems);
                            break;
                        case "crown_shards":
                            _plinthController.SetState(PlinthController.State.None);
                            _shardIcon.SetActive(true);
                            break;
                        case "fame":
                            _plinthController.SetState(PlinthController.State.None);
                            _fameIcon.SetActive(true);
                            break;
                        case "crowns":
                            _plinthController.SetState(PlinthController.State.None);
                            _crownIcon.SetActive(true);
                            break;
                        default:
                            _plinthController.SetState(PlinthController.State.None);
                            _currencyIcon.gameObject.SetActive(true);
                            break;
                    }
                    break;
                case ItemType.Celebration:
                    // A VictoryOption uses the None state while the celebration preview is shown;
                    // other celebration items fall back to the Character state.
                    if (ItemData is VictoryOption victoryOption)
                    {
                        _plinthController.SetState(PlinthController.State.None);
                        break;
                    }
                    _plinthController.SetState(PlinthController.State.Character);
                    break;
                // Also taken for ItemType.None from CancelPreviewReward, so cancelling leaves the
                // plinth in its Character state.
                default:
                    _plinthController.SetState(PlinthController.State.Character);
                    break;
            }
        }

        /// <summary>
        /// Runs before each preview and on disable; it broadcasts the cancel with the same event id
        /// that the preview used.
        /// </summary>
        private void CancelPreviewReward()
        {
            ShowCelebrationPreview = false;
            Events.Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent()
                .SetId(PreviewEventId.AppCosmeticsPreview));
            SetPreviewType(ItemType.None);
        }
    }
}
