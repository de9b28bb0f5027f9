/*
 * Exposes the active live event's milestones and XP progress as bindable properties and highlights
 * one milestone in the reward grid. Data is rebuilt on enable, on SetData, and whenever the live
 * events manager reports an update. Each rebuild clears the list first and raises change
 * notifications. The grid's children may not exist yet when data arrives, so highlighting can be
 * deferred to a coroutine that checks at each end of frame until enough children exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaRa.LiveEvents;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{	
    public class LiveEventsMilestonesViewModel : ViewModel
    {
        #region Public properties
        public List<LiveEventMilestoneData> EventMilestones { get; private set; } = new List<LiveEventMilestoneData>();
        public string RewardIconDLCId { get; private set; }

        public string PlayerProgress { get; private set; }
        public float PlayerProgressNormalised { get; private set; }
        #endregion
        #region Private fields
        [SerializeField] private RewardGrid _rewardGrid;
        private System.Collections.IEnumerator _highlightCoroutine;
        #endregion

        #region Unity callbacks
        private void OnEnable()
        {
            if (LiveEventsManager.Instance != null)
            {
                LiveEventsManager.Instance.OnLiveEventUpdate += UpdateMilestoneData;
            }

            // Fills the data right away on enable rather than waiting for the next update event.
            var activeEvent = LiveEventsManager.Instance.GetActiveLiveEvent();
            if (activeEvent != null)
            {
                SetData(activeEvent);
            }
        }

        private void OnDisable()
        {
            if (LiveEventsManager.Instance != null)
            {
                LiveEventsManager.Instance.OnLiveEventUpdate -= UpdateMilestoneData;
            }
        }

        private void OnDestroy()
        {
            StopCoroutine(_highlightCoroutine);
        }
        #endregion
        #region MVVM 
        /// <summary>
        /// Any non-null data triggers a rebuild from the manager's active event; the contents of
        /// the passed object are not read.
        /// </summary>
        public override void SetData(object data)
        {
            if (data != null)
            {
               UpdateMilestoneData();
            }
        }

        private void UpdateMilestoneData()
        {
            // Clearing and notifying before the lookup leaves bound views empty when no live event
            // is active.
            EventMilestones.Clear();
            RaisePropertiesChanged(nameof(EventMilestones));

            var eventData = LiveEventsManager.Instance.GetActiveLiveEvent();

            if (eventData == null)
            {
                return;
            }
            
            foreach (var data in eventData.MilestoneDatas)
            {
                EventMilestones.Add(data);
            }
            RewardIconDLCId = eventData.RewardIconId;                        
            // Produces text such as "350/1000" from the current XP and the XP needed to complete.
            PlayerProgress = eventData.GetCurrentXp() + "/" + eventData.GetXpRequiredToComplete();
            // For example, 3 of 8 milestones completed gives 0.375. With no milestones the
            // previous value is kept.
            if (eventData.MilestoneDatas.Count > 0)
            {
                PlayerProgressNormalised = (float) eventData.GetMilestonesCompleted() / eventData.MilestoneDatas.Count;
            }

            // The grid builds its children asynchronously; highlighting before they exist would
            // index missing children. They follow the grid's children that are not rewards.
            if (_rewardGrid.transform.childCount < _rewardGrid.StartChildIndex + EventMilestones.Count)
            {
                _highlightCoroutine = WaitToHighlight(eventData);
                StartCoroutine(_highlightCoroutine);
            }
            else
            {
                RaisePropertiesAndHighlightMilestone();
            }
        }        
        #endregion
        private System.Collections.IEnumerator WaitToHighlight(LiveEventData liveEventData)
        {
            // Checks once per end of frame and keeps waiting for as long as the child count stays
            // short.
            while (_rewardGrid.transform.childCount < _rewardGrid.StartChildIndex + EventMilestones.Count)
            {
                yield return CoroutineUtils.WaitForEndOfFrame;
            }

            RaisePropertiesAndHighlightMilestone();
        }

        private void RaisePropertiesAndHighlightMilestone()
        {
            // Properties are raised before highlighting.
            RaiseAllPropertiesChanged();
            HighlightMilestone();
        }

        private void HighlightMilestone()
        {
            // An existing highlight is kept: its sibling index minus one is used, so sibling 3
            // gives 2. Otherwise the first unclaimed milestone is chosen, and FindIndex gives -1
            // when all are claimed. Any result below StartChildIndex, including -1, becomes
            // StartChildIndex - 1 with a floor of 0. For example, StartChildIndex 1 with all
            // milestones claimed highlights 0.
            var highlightIndex = 0;
            var option = _rewardGrid.HighlightedOption;
            if (option != null)
            {
                highlightIndex = _rewardGrid.HighlightedOption.transform.GetSiblingIndex() - 1;
            }
            else
            {
                highlightIndex = EventMilestones.FindIndex(x => !x.DataDto.IsClaimed);
            }

            if (highlightIndex < _rewardGrid.StartChildIndex)
            {
                highlightIndex = Mathf.Max(0, _rewardGrid.StartChildIndex - 1);
            }
            _rewardGrid.SetHightlightedReward(highlightIndex);
        }
    }
}
