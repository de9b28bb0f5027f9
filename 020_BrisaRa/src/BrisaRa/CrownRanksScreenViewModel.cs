/*
 * Drives the crown rank screen. When a reward tile in the grid is selected, it looks up that
 * tile's first reward, picks a plinth state from the item's type and id, and broadcasts a preview
 * event for the item. Each new preview first broadcasts a cancel and resets the plinth, so earlier
 * previews are cleared before the next is set up. Equipping runs as a coroutine whose handle
 * doubles as a busy flag, and on a failed request the profile's earlier selections are put back.
 * Focus changes set and clear the navigation prompts, and a button press or the pending FTUE opens
 * the info popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Catapult;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.UI;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa
{
	public class CrownRanksScreenViewModel : FocusableViewModel
	{
		[HeaderAttribute("References")]
		[SerializeField]
		[DefaultToFirstInstance]
		PlayerProfile _playerProfile;

		[SerializeField]
		[DefaultToFirstInstance(typeof(RewardsSO))]
		RewardsSO _rewardsSO;

		[SerializeField]
		ItemDefinitionViewModel _itemDefinitionViewModel;

		[SerializeField]
		NameTagViewModel _nameTag;

		[SerializeField]
		FocusableCenteredList _rewardGrid = null;

		[SerializeField]
		ProgressViewModel _shardProgress;

		/// <summary>
		/// Found on the first enable with FindObjectOfType; SetPreviewType uses it on every preview
		/// and cancel, so it relies on OnEnable having run.
		/// </summary>
		PlinthController _plinthController;
		/// <summary>
		/// Non-null while an equip request is in flight; Equip will not start another until the
		/// request's success or error callback sets it back to null.
		/// </summary>
		UnityEngine.Coroutine _equipRoutine;

		[SerializeField]
		TweenOnButton _tweenEquipButton;

		MainMenuManager _mainMenuManager;
		/// <summary>
		/// The tile last passed to the public PreviewReward; UpdateSelectedIsEquippable reads its
		/// IsUnlocked and does nothing while it is still null.
		/// </summary>
		CrownRankViewModel _currentSelectedItem;

		/// <summary>
		/// Rewired Player used to read input for this view.
		/// Used to determined if this view is the current active view when there are multiple views active.
		/// </summary>
		protected Rewired.Player _rewiredPlayer;

		public bool IsEquipping => _equipRoutine != null;
		/// <summary>
		/// Bound to the view; recomputed on each preview and again after a successful equip.
		/// </summary>
		public bool SelectedIsEquippable { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			// OnGainFocus repeats this lookup if the field is still null, because the back prompt
			// needs the manager.
			_mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
		}

		void Start()
		{
			// Input is read for the first Rewired player only; InFocusUpdate reads from this
			// player.
			_rewiredPlayer = ReInput.players.GetPlayer(0);
		}

		void OnEnable()
		{
			// Added on enable and removed in OnDisable, so a disabled screen gets no grid
			// selections and re-enabling does not subscribe twice.
			_rewardGrid.OnSelectGridOption.AddListener(OnCrownRankRewardSelected);
			// Refreshed on each enable with the current shards against a range from 0 to the
			// shards-per-crown conversion value.
			_shardProgress.SetProgress(CrownRankManager.Instance.GetCurrentShards(), 0, CrownRankManager.Instance.ShardsToCrownConversion);

			if (_plinthController == null)
			{
				_plinthController = FindObjectOfType<PlinthController>();
			}

			// Show the CrownRank Info popup if FTUE hasn't been viewed
			if (CrownRankManager.Instance.ShouldShowFtue && !GlobalGameStateClient.Instance.IsShowingLoadingScreen)
			{
				// Skipped while a loading screen shows, so in that case the FTUE popup waits for a
				// later enable.
				ScreenMetaData screenMetaData = new ScreenMetaData
				{
					Data = CrownRankInfoPopupViewModel.Mode.Ftue,
					UseScrim = true
				};
				UIManager.Instance.ShowScreen<CrownRankInfoPopupViewModel>(screenMetaData);
			}
		}

		void OnDisable()
		{
			_rewardGrid.OnSelectGridOption.RemoveListener(OnCrownRankRewardSelected);
			// Cancelling here stops a preview started on this screen from outliving it.
			CancelPreviewReward();
		}

		public override void OnGainFocus()
		{
			base.OnGainFocus();

			if (_mainMenuManager == null)
			{
				_mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
			}

			// Update nav prompts
			Events.Broadcaster broadcaster = Events.Broadcaster.Instance;
			// Select gets a null action and TouchBack returns to the main menu screen; OnLoseFocus
			// clears both by raising an empty NavPromptChanged.
			broadcaster.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>
				{
					{ NavPrompt.Select, null},
					{ NavPrompt.TouchBack, _mainMenuManager.SwitchToMainMenuScreen},
				}
			));
		}

		public override void OnLoseFocus()
		{
			base.OnLoseFocus();

			Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
		}

		public void OnCrownRankRewardSelected(GridOption grid)
		{
			if (grid != null)
			{
				PreviewReward(grid.GetComponent<CrownRankViewModel>());
			}
		}

		protected override void InFocusUpdate()
		{
			base.InFocusUpdate();

			// Checked only in the focused update, so only this view's input opens the info popup
			// while it has focus.
			if (_rewiredPlayer.GetButtonDown(75))
			{
				ShowInfoPopup();
			}
		}

		public void PreviewReward(CrownRankViewModel crown)
		{
			// Clears the previous item's preview and plinth state before the new one is set up.
			CancelPreviewReward();

			_currentSelectedItem = crown;

			// The tile's first reward item id is the key into the rewards asset; the null and
			// empty check below sends any unusable result to the cancel branch.
			_rewardsSO.TryGetReward(crown.RewardContents.Items[0].ItemId, out RewardContents reward);

			if (reward != null && reward.Items.Length > 0)
			{
				RewardItem rewardItem = reward.Items[0];
				// Only the first item in the looked-up contents is previewed; its group and item
				// id fetch the definition from the CMS database.
				IItemDefinition contentItemDef = CMSDatabaseSO.GetAssetWithId(rewardItem.GroupIdString, rewardItem.ItemId);

				SetPreviewType(contentItemDef.ItemType, contentItemDef.ItemId);

				// Calls the private IItemDefinition overload with a quantity of 1.
				PreviewReward(contentItemDef, 1);
			}
			else
			{
				CancelPreviewReward();
			}
		}

		void CancelPreviewReward()
		{
			const PreviewEventId PREVIEW_EVENT_ID = PreviewEventId.SeasonPass; //reuse the cancel preview item event from SeasonPass, it has proper cancellation logic
			Events.Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent().SetId(PREVIEW_EVENT_ID));
			// ItemType.None falls to the default branch, so a cancel hides the name tag and puts
			// the plinth in the Character state.
			SetPreviewType(ItemType.None);
		}

		void SetPreviewType(ItemType itemType, string itemId = "")
		{
			// The name tag is visible only for Interface items, which PreviewInterface then fills
			// in.
			_nameTag.gameObject.SetActive(itemType == ItemType.Interface);
			switch (itemType)
			{
				case ItemType.Interface:
					{
						_plinthController.SetState(PlinthController.State.None);
					}
					break;
				case ItemType.Currency:
					{
						// Currency ids other than these three leave the plinth state as it was.
						if (itemId == "kudos")
						{
							_plinthController.SetState(PlinthController.State.Kudos);
						}
						else if (itemId == "crowns")
						{
							_plinthController.SetState(PlinthController.State.Crown);
						}
						else if (itemId == "gems")
						{
							_plinthController.SetState(PlinthController.State.Gems);
						}
					}
					break;
				default:
					{
						_plinthController.SetState(PlinthController.State.Character);
					}
					break;
			}
		}

		void PreviewInterface(IItemDefinition item)
		{
			if (item is NameplateOption nameplate)
			{
				string playerKey = GlobalGameStateClient.Instance.GetLocalPlayerKey();
				// Pairs the previewed nameplate with the nickname already equipped, null when the
				// profile has no selections, so the tag shows the combination.
				NicknameOption equippedNickname = _playerProfile.CustomisationSelections?.NicknameOption;
				_nameTag.UpdateDisplay(playerKey, ClientBuildDetails.Platform, equippedNickname, nameplate);
			}
			else if (item is NicknameOption nickname)
			{
				string playerKey = GlobalGameStateClient.Instance.GetLocalPlayerKey();
				NameplateOption equippedNameplate = _playerProfile.CustomisationSelections?.NameplateOption;
				_nameTag.UpdateDisplay(playerKey, ClientBuildDetails.Platform, nickname, equippedNameplate);
			}
		}

		void PreviewReward(IItemDefinition item, int quantity = 1)
		{
			_itemDefinitionViewModel.SetItem(item);
			// Runs before the broadcast and depends on _currentSelectedItem having been set by the
			// public PreviewReward.
			UpdateSelectedIsEquippable(item);

			if (item.ItemType == ItemType.Interface)
			{
				PreviewInterface(item);
			}

			Events.Broadcaster.Instance.Broadcast(new PreviewItemEvent(item, quantity).SetId(PreviewEventId.SeasonPass)); // preview character on the main menu character rig
		}

		/// <summary>
		/// Update SelectedIsEquipable state for the given item definition.
		/// </summary>
		void UpdateSelectedIsEquippable(IItemDefinition itemDefinition)
		{
			CrownRankViewModel currentSelectedItem = _currentSelectedItem;
			if (currentSelectedItem != null)
			{
				// All three must hold; for example, an unlocked tile whose item is already
				// equipped gives false.
				SelectedIsEquippable = currentSelectedItem.IsUnlocked
					&& itemDefinition.IsEquippable
					&& !_playerProfile.CustomisationSelections.IsEquipped(itemDefinition);
				RaisePropertyChanged(nameof(SelectedIsEquippable));
			}
		}

		public void Equip()
		{
			IItemDefinition item = _itemDefinitionViewModel.ItemData;
			// The item comes from the definition view model, which holds the last previewed item.
			if (_equipRoutine == null && item.IsEquippable)
			{
				_equipRoutine = StartCoroutine(EquipReward(item));
			}
		}

		IEnumerator EquipReward(IItemDefinition item)
		{
			// Equip only starts this routine for equippable items, so this return is not reached from it.
			if (!item.IsEquippable)
			{
				yield break;
			}

			if (_tweenEquipButton != null)
			{
				yield return _tweenEquipButton.ScaleUp();
			}

			// Snapshot taken before equipping so the error handler has the earlier selections to
			// restore.
			CustomisationSelections previousCustomisations = new CustomisationSelections();
			_playerProfile?.CustomisationSelections?.CopyTo(previousCustomisations);

			CustomisationSelections updatedSelections = _playerProfile?.CustomisationSelections;

			// The coroutine ends right after subscribing, but _equipRoutine stays set until one of
			// these callbacks clears it, so IsEquipping covers the whole request.
			PlayerUtils.EquipItemAndSendConfigureLoadoutCommand(item, updatedSelections, () =>
			{
				UpdateSelectedIsEquippable(item);
				_equipRoutine = null;
			}).SubscribeWithOnError((e) =>
			{
				HandleConfigureLoadoutRequestFailed(e, previousCustomisations);
				_equipRoutine = null;
			});
		}

		void HandleConfigureLoadoutRequestFailed(Exception error, CustomisationSelections previousCustomisations)
		{
			// The error popup and failure report happen whether or not a restore is needed.
			PopupUtils.ShowErrorPopup("request_error", "request_error_save_config");

			FGReporting.SendReportForFailedRequest("ConfigureLoadoutOrEmotes", error);

			// If the selections got updated before the error, reset the previous ones
			if (!previousCustomisations.LoadoutSelectionEquals(_playerProfile.CustomisationSelections))
			{
				// Restores the snapshot and broadcasts it so listeners of customisation selections
				// see the reverted state.
				_playerProfile.CustomisationSelections = previousCustomisations;
				CustomisationSelectionUtils.BroadcastCustomisationSelections(previousCustomisations);
			}
		}

		public void ShowInfoPopup()
		{
			// Tell the lobby characters to face the player
			Events.Broadcaster.Instance.Broadcast(new MainMenuCharacterRotateEvent(0));

			AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears);

			// Uses Mode.Info, where the enable path uses Mode.Ftue.
			ScreenMetaData screenMetaData = new ScreenMetaData
			{
				Data = CrownRankInfoPopupViewModel.Mode.Info,
				UseScrim = true
			};
			UIManager.Instance.ShowScreen<CrownRankInfoPopupViewModel>(screenMetaData);
		}
	}
}
