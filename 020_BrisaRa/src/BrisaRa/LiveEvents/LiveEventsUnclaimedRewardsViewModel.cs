/*
 * Popup that walks through the unclaimed milestone rewards of expired live events, one reward at a
 * time. SetData flattens the unclaimed milestones of every given event into a single list, resets
 * the index to zero and binds the first entry. The claim methods ask the live-events manager to
 * claim the current entry. On success they either advance directly or first equip the item and
 * then advance. On failure they close the popup and report. Advancing past the last entry hides
 * the screen.
 */
#region

using System.Collections.Generic;
using Catapult;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.UI;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Events;
using UnityEngine;

#endregion

namespace BrisaRa.LiveEvents
{
    public class ExpiredLiveEventsWithUnclaimedRewardsData
    {
        public List<LiveEventData> UnclaimedLiveEvents;
    }

    /// <summary>
    /// One milestone reward to claim, with the event, XP threshold and milestone index that the
    /// claim call sends.
    /// </summary>
    public class UnclaimedRewardData
    {
        public LiveEventData LiveEventData;
        public RewardContents UnclaimedReward;
        public int XpRequired;
        public int MilestoneIndex;

        public UnclaimedRewardData(LiveEventData liveEventData, RewardContents unclaimedReward, int xpRequired,
            int milestoneIndex)
        {
            LiveEventData = liveEventData;
            UnclaimedReward = unclaimedReward;
            XpRequired = xpRequired;
            MilestoneIndex = milestoneIndex;
        }
    }

    public class LiveEventsUnclaimedRewardsViewModel : FramedRewardPopupViewModel
    {
        private List<UnclaimedRewardData> _unclaimedRewards = new();
        private int _unclaimedRewardIndex;
        /// <summary>
        /// Indexes the list directly, so it may only be read while _unclaimedRewardIndex is below
        /// the list count.
        /// </summary>
        private UnclaimedRewardData UnclaimedRewardData => _unclaimedRewards[_unclaimedRewardIndex];
        protected override bool AbleToEquipItem => false;

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
        }

        public override void SetData(object data)
        {
            // Other data types are ignored entirely and are not passed to the base class.
            if (data is ExpiredLiveEventsWithUnclaimedRewardsData expiredLiveEventsUnclaimedRewards)
            {
                _unclaimedRewardIndex = 0;

                InitUnclaimedRewardsData(expiredLiveEventsUnclaimedRewards);

                // With no unclaimed milestones, nothing is bound.
                if (!_unclaimedRewards.IsNullOrEmpty())
                {
                   BindCurrentReward();
                }
            }
        }

        private void InitUnclaimedRewardsData(
            ExpiredLiveEventsWithUnclaimedRewardsData expiredLiveEventsUnclaimedRewardsData)
        {
            _unclaimedRewards?.Clear();
            
            // Entries are ordered by event and then by milestone. Example: events with two and one
            // unclaimed milestones give three entries, at indices 0 to 2.
            foreach (var liveEventData in expiredLiveEventsUnclaimedRewardsData.UnclaimedLiveEvents)
            {
                var unclaimedMilestones = liveEventData.GetAllUnclaimedMilestones();

                foreach (var unclaimedMilestone in unclaimedMilestones)
                {
                    // Null milestones are skipped and do not take up an index.
                    if (unclaimedMilestone != null)
                    {
                        var unclaimedReward = unclaimedMilestone.DataCMS.Reward.Contents;
                        var xpRequired = unclaimedMilestone.DataCMS.XpRequired;
                        var milestoneIndex = unclaimedMilestone.Index;

                        _unclaimedRewards.Add(new UnclaimedRewardData(liveEventData, unclaimedReward, xpRequired,
                            milestoneIndex));
                    }
                }
            }
        }

        private void TryShowNextReward()
        {
            // The index is increased before the check. Example with three entries: index 2 becomes
            // 3, 3 is not below the count, so the popup closes.
            _unclaimedRewardIndex++;
            if (_unclaimedRewards.Count > _unclaimedRewardIndex)
            {
                BindCurrentReward();
            }
            else
            {
                CloseUnclaimedReward();
            }
        }

        private void BindCurrentReward()
        {
            var unclaimedReward = _unclaimedRewards[_unclaimedRewardIndex].UnclaimedReward;
            // Only the first item of the reward contents is shown and, in the equip path,
            // equipped.
            var rewardItem = unclaimedReward.Items[0];
            var framedRewardPopupData = new FramedRewardPopupData
            {
                RewardItem = rewardItem
            };
            // The base popup is given the wrapped item first. The item definition is then resolved
            // from the CMS database and bound separately.
            base.SetData(framedRewardPopupData);
            
            _itemDefinition = CMSDatabaseSO.GetAssetWithId(rewardItem.GroupIdString, rewardItem.ItemId);
            _itemDefinitionViewModel.SetData(_itemDefinition);
        }

        private void EquipAndTryShowNextReward()
        {
            // A non-equippable item returns without advancing, so the popup stays on the current
            // reward.
            if (!_itemDefinition.IsEquippable)
            {
                return;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);

            GDbg.DebugLog("Equip item " + _itemDefinition.ItemId);
            this.PerformAction(_framedRewardPopupData.DelayToEquipReward, () =>
            {
                // A copy of the current selections is taken before equipping so it can be restored
                // if the save request fails.
                var previousCustomisations = new CustomisationSelections();
                _playerProfile?.CustomisationSelections?.CopyTo(previousCustomisations);
                var currentCustomisations = _playerProfile?.CustomisationSelections;

                PlayerUtils.EquipItemAndSendConfigureLoadoutCommand(_itemDefinition, currentCustomisations,
                        () =>
                        {
                            Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent());

                            // Advancing happens only in the success callback. After a failed save,
                            // the popup stays on the same reward.
                            TryShowNextReward();
                        })
                    .SubscribeWithOnError(error => HandleConfigureLoadoutRequestFailed(error, previousCustomisations));
            });
        }

        private void HandleConfigureLoadoutRequestFailed(System.Exception error, CustomisationSelections previousCustomisations)
        {
            PopupUtils.ShowErrorPopup("request_error", "request_error_save_config");
            FGReporting.SendReportForFailedRequest("ConfigureLoadoutOrEmotes", error);
            
            // The previous selections are restored and broadcast only if the loadout actually
            // changed.
            if (!previousCustomisations.LoadoutSelectionEquals(_playerProfile.CustomisationSelections))
            {
                _playerProfile.CustomisationSelections = previousCustomisations;
                CustomisationSelectionUtils.BroadcastCustomisationSelections(previousCustomisations);
            }
        }

        private void ShowClaimRewardErrorPopup(System.Exception error)
        {
            // A failed claim closes the whole popup, so any remaining rewards are not shown.
            CloseUnclaimedReward();

            PopupUtils.ShowErrorPopup("request_error", "request_error_claim_reward");

            FGReporting.SendReportForFailedRequest("ClaimLiveEventsRewards", error);
        }

        private void CloseUnclaimedReward()
        {
            HideScreen();
        }

        /// <summary>
        /// Claims the current entry and, on success, moves to the next one or closes the popup.
        /// </summary>
        public void ClaimAndTryShowNextReward()
        {
            Singleton<LiveEventsManager>.Instance.ClaimLiveEventMilestoneReward(
                UnclaimedRewardData.LiveEventData,
                UnclaimedRewardData.XpRequired,
                UnclaimedRewardData.MilestoneIndex,
                false,
                TryShowNextReward,
                ShowClaimRewardErrorPopup);
        }

        /// <summary>
        /// Claims the current entry and, on success, tries to equip it before moving on.
        /// </summary>
        public void ClaimThenEquipAndTryShowNextReward()
        {
            Singleton<LiveEventsManager>.Instance.ClaimLiveEventMilestoneReward(
                UnclaimedRewardData.LiveEventData,
                UnclaimedRewardData.XpRequired,
                UnclaimedRewardData.MilestoneIndex,
                false,
                EquipAndTryShowNextReward,
                ShowClaimRewardErrorPopup);
        }
    }
}
