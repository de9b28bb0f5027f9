/*
 * Drives one milestone slot of a live event's reward track. It takes a milestone record and reads
 * the active event's XP. From these it derives which one of claimed, completed or locked the slot
 * shows, whether it is next to claim, its icon and its progress bar. SetData or SetMilestoneReward
 * must run before CollectReward, which only broadcasts the claim.
 */
using BrisaRa.LiveEvents;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
	public class LiveEventsContainerViewModel : RewardViewModel
	{
		[Header("References")]
		[SerializeField] private ProgressViewModel _progressViewModel = null;

		private LiveEventMilestoneData _milestoneData;
		private int _milestoneIndex;
		private int _currentXp;
		private LiveEventMilestoneData _previousMilestone;
		private int _xpRequired;

		private bool _isLocked;
		private bool _isCompleted;
		private bool _isClaimed;
		private string _rewardImageDLCId;
		private bool _isReadyToBeClaimed;
		private bool _isFirstMilestone;
		
		public string XPRequired => _xpRequired.ToString();

		public bool IsLocked
		{
			get => _isLocked;
			private set { _isLocked = value; RaisePropertyChanged(); }
		}

		public bool IsCompleted
		{
			get => _isCompleted;
			private set { _isCompleted = value; RaisePropertyChanged(); }
		}

		public bool IsClaimed
		{
			get => _isClaimed;
			private set { _isClaimed = value; RaisePropertyChanged(); }
		}

		public string RewardImageDLCId
		{
			get => _rewardImageDLCId;
			private set { _rewardImageDLCId = value; RaisePropertyChanged(); }
				
		}

		public bool IsNextToBeClaimed
		{
			get => _isReadyToBeClaimed;
			private set { _isReadyToBeClaimed = value; RaisePropertyChanged(); }
		}

		public bool IsFirstMilestone
		{
			get => _isFirstMilestone;
			private set { _isFirstMilestone = value; RaisePropertyChanged(); }
		}
		
		public override void SetData(object data)
		{
			base.SetData(data);

			if (data is LiveEventMilestoneData milestoneData)
			{
				SetMilestoneReward(milestoneData);
			}
		}

		public void SetMilestoneReward(LiveEventMilestoneData milestoneData)
		{
			LiveEventData eventData = LiveEventsManager.Instance.GetActiveLiveEvent();
			if (eventData == null)
			{
				// With no active event, the XP cached by the previous call decides the state. On a
				// fresh instance both values are 0, so 0 >= 0 shows the slot as claimed.
				IsNextToBeClaimed = false;
				IsCompleted = false;
				if (_currentXp >= _xpRequired)
				{
					IsClaimed = true;
					IsLocked = false;
				}
				else
				{
					IsClaimed = false;
					IsLocked = true;
				} 
				return;
			}
			
			_milestoneData = milestoneData;

			_currentXp = eventData.GetCurrentXp();
			_xpRequired = _milestoneData.DataDto.XpRequired;
			
			_milestoneIndex = _milestoneData.Index;
			_previousMilestone = eventData.GetPreviousMilestone(_milestoneIndex);
			if (_milestoneIndex == -1)
			{
				Debug.LogError($"Milestone index should not be -1");
			}
			
			// RefreshUILayout and RefreshProgress both read the fields cached above, so they must
			// run after them.
			RefreshUILayout();
			RefreshProgress();

			RaiseAllPropertiesChanged();
		}

		private void RefreshUILayout()
		{
			IsLocked = false;
			IsCompleted = false;
			IsClaimed = false;
			IsFirstMilestone = _milestoneIndex == 0;

			// Exactly one of the three states ends up true. The stored claimed flag wins, then
			// reaching the XP target, otherwise the slot is locked.
			if (_milestoneData.DataDto.IsClaimed)
			{
				IsClaimed = true;
			}
			else if (_currentXp >= _xpRequired)
			{
				IsCompleted = true;
			}
			else
			{
				IsLocked = true;
			}

			LiveEventData eventData = LiveEventsManager.Instance.GetActiveLiveEvent();
			
			SetReward(_milestoneData.DataCMS.Reward.Contents);
			
			// Claims go in order. A completed slot 2 whose slot 1 is unclaimed is not next, while
			// slot 0 only needs to be completed.
			IsNextToBeClaimed = IsCompleted && (_previousMilestone is { IsClaimed: true } || _milestoneIndex == 0);
			RewardImageDLCId = eventData.RewardIconId;

			RaisePropertyChanged(nameof(XPRequired));
		}
		
		private void RefreshProgress()
		{
			if (_progressViewModel != null)
			{
				// The bar runs from the previous milestone's target to this one's, or from 0 for
				// the first. With previous 100, this 250 and 175 XP, it calls SetProgress(175,
				// 100, 250).
				int prevMilestoneXp = _previousMilestone?.DataCMS?.XpRequired != null ? (int)_previousMilestone?.DataCMS?.XpRequired : 0;
				_progressViewModel.SetProgress(_currentXp, prevMilestoneXp, _xpRequired);
			}
		}

		public void CollectReward()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.LiveEventsAccept, Vector3.zero);
			// Only announces the claim with the contents, XP target and index. IsClaimed here
			// changes only when new data is set.
			Events.Broadcaster.Instance.Broadcast(new MilestoneRewardClaimedEvent(RewardContents, _xpRequired, _milestoneIndex));
		}
	}
}
