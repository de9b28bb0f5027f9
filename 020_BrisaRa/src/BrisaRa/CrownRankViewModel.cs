using BrisaRa;
using UnityEngine;
using Localisation;

namespace BrisaRa
{
	/// <summary>
	/// One reward tile on the crown rank grid. It shows the crown progress for its level, its lock
	/// state, its overlays and its arrows.
	/// </summary>
	public class CrownRankViewModel : RewardViewModel
	{
		[DefaultToFirstInstance(typeof(LocalisedStrings))]
		[SerializeField]
		LocalisedStrings _localisedStrings;

		[Header("References")]
		[SerializeField]
		ProgressViewModel _progressViewModel;

		bool _isSelected = false;
		bool _shouldHighlight = false;
		bool _showLightOverlay = false;
		bool _showDarkOverlay = false;
		bool _isNextAward = false;
		bool _shouldShowDisabledArrows = false;
		bool _shouldShowActivedArrows = false;

		int _earnedCrowns;
		int _crownsRequiredForThisLevel;

		string _currentLevelCrowns;
		string _unlocksAt;

		bool _isMilestone;
		bool _isUnlocked;

		void Awake()
		{
			Events.Broadcaster.Instance.Register<LocalisedStrings.StringsChangedEvent>(HandleStringsChangedEvent);
		}

		void OnDestroy()
		{
			Events.Broadcaster.Instance.Deregister<LocalisedStrings.StringsChangedEvent>(HandleStringsChangedEvent);
		}

		void HandleStringsChangedEvent(LocalisedStrings.StringsChangedEvent evt)
		{
			UpdateCurrentLevelCrowns();
		}

		void UpdateCurrentLevelCrowns()
		{
			// Reaching or passing the level's requirement shows the completion text instead of a
			// count, for example 12 of 10 crowns shows complete.
			if (_earnedCrowns >= _crownsRequiredForThisLevel)
				CurrentLevelCrowns = _localisedStrings.GetString("challenge_complete");
			else
				CurrentLevelCrowns = _earnedCrowns.ToLocalizedCultureString() + "/" + _crownsRequiredForThisLevel.ToLocalizedCultureString();
		}

		public override void SetData(object data)
		{
			base.SetData(data);

			if (data is CrownRankRewardData crownData)
			{
				SetCrownReward(crownData);
			}
		}

		public void SetSelected(bool value)
		{
			IsSelected = value;
			UpdateDarkOverlay();
		}

		void SetCrownReward(CrownRankRewardData crownData)
		{
			// Unlock state is set first because the arrow and overlay values below depend on it.
			IsUnlocked = CrownRankManager.Instance.IsUnlocked(crownData);

			// unlocksAt is the CrownRank which this tile belongs. It is zero indexed, but all UI's are Levels which are 1 indexed.
			// so adding 1 allows us to show 1 as the first level, not zero.
			UnlocksAt = (crownData.CrownRankLevelRequired + 1).ToString();

			IsMilestone = crownData.LevelCollection.IsMilestone;

			// All three must hold: this is the next reward, it is above the start level, and the
			// player is not at the final level with max crowns.
			IsNextAward = CrownRankManager.Instance.IsNextCrownReward(crownData)                            // Is it the next Crown Reward.
						&& crownData.LevelCollection.UnlocksAt > 1                                          // Multiple crowns unlock for Level 0, so ignore them
						&& (CrownRankManager.Instance.IsInLastLevelWithMaxCrowns == false); // never show the arrows when disabling

			// Update prgoress on CrownRank levels
			_earnedCrowns = CrownRankManager.Instance.GetEarnedCrowns();
			_crownsRequiredForThisLevel = CrownRankManager.Instance.GetRequiredCrownsInLevel(crownData.CrownRankLevelRequired);
			UpdateCurrentLevelCrowns();

			// Disabled and activated arrows never show together, and neither shows on the next
			// reward or on start-level tiles. Locked tiles get disabled arrows and unlocked ones
			// get activated arrows.
			ShouldShowDisabledArrows = !IsNextAward && !IsUnlocked && crownData.LevelCollection.UnlocksAt > 1;
			ShouldShowActivedArrows = !ShouldShowDisabledArrows && !IsNextAward && crownData.LevelCollection.UnlocksAt > 1; // These arrows are shown to let the player know that this is theirs

			UpdateDarkOverlay();

			SetReward(crownData.LevelCollection.Reward.Contents);

			// Raises change for every property at once, since several values above may not have
			// changed and so raised nothing.
			RaiseAllPropertiesChanged();
		}

		void UpdateDarkOverlay()
		{
			// A selected tile is never darkened; otherwise the tile is darkened only while locked.
			if (IsSelected)
			{
				ShowDarkOverlay = false;
			}
			else
			{
				ShowDarkOverlay = IsUnlocked ? false : true;
			}
		}

		public string CurrentLevelCrowns
		{
			get { return _currentLevelCrowns; }
			private set { _currentLevelCrowns = value; RaisePropertyChanged(nameof(CurrentLevelCrowns)); }
		}

		public string UnlocksAt
		{
			get { return _unlocksAt; }
			private set { _unlocksAt = value; RaisePropertyChanged(nameof(UnlocksAt)); }
		}

		public bool IsMilestone
		{
			get { return _isMilestone; }
			private set { _isMilestone = value; RaisePropertyChanged(nameof(IsMilestone)); }
		}

		public bool IsUnlocked
		{
			get { return _isUnlocked; }
			private set { _isUnlocked = value; RaisePropertyChanged(nameof(IsUnlocked)); }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					RaisePropertyChanged(nameof(IsSelected));
					RaisePropertyChanged(nameof(IsHighlighted));
				}
			}
		}

		// Indicates if this item should be highlighted (such as when showing the preview)
		public bool ShouldHighlight
		{
			get { return _shouldHighlight; }
			set
			{
				if (_shouldHighlight != value)
				{
					_shouldHighlight = value;
					RaisePropertyChanged(nameof(ShouldHighlight));
					RaisePropertyChanged(nameof(IsHighlighted));
				}
			}
		}

		// Indicates if this item should be highlighted (borders) based on given parameters. These parameters
		// vary depending on where this crown should be highlighted (selected in the main screen list or previewed in info popup)
		public bool IsHighlighted => IsSelected || ShouldHighlight;

		public bool ShowLightOverlay
		{
			get { return _showLightOverlay; }
			set
			{
				if (_showLightOverlay != value)
				{
					_showLightOverlay = value;
					RaisePropertyChanged(nameof(ShowLightOverlay));
				}
			}
		}

		public bool ShowDarkOverlay
		{
			get { return _showDarkOverlay; }
			set
			{
				if (_showDarkOverlay != value)
				{
					_showDarkOverlay = value;
					RaisePropertyChanged(nameof(ShowDarkOverlay));
				}
			}
		}

		/// <summary>
		/// Returns -1 when there is no item definition or rarity data.
		/// </summary>
		public int RarityLevel => ItemDefinition?.CMSData?.ItemRarity?.RarityLevel ?? -1;

		public bool IsNextAward
		{
			get { return _isNextAward; }
			set
			{
				if (_isNextAward != value)
				{
					_isNextAward = value;
					RaisePropertyChanged(nameof(IsNextAward));
				}
			}
		}

		public bool ShouldShowDisabledArrows
		{
			get { return _shouldShowDisabledArrows; }
			set
			{
				if (_shouldShowDisabledArrows != value)
				{
					_shouldShowDisabledArrows = value;
					RaisePropertyChanged(nameof(ShouldShowDisabledArrows));
				}
			}
		}

		public bool ShouldShowActivedArrows
		{
			get { return _shouldShowActivedArrows; }
			set
			{
				if (_shouldShowActivedArrows != value)
				{
					_shouldShowActivedArrows = value;
					RaisePropertyChanged(nameof(ShouldShowActivedArrows));
				}
			}
		}
	}
}
