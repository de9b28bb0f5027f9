/*
 * Shows the player's level worked out from a crown count. The count is looked up in the level
 * schema from CMS data to find a tier, which sets the level number, the max-level flag, the
 * progress bar range and the reward view. All state goes through SetPlayerLevel, which stores the
 * data, resolves the tier, updates the child views and then raises property changes. The crown
 * count is kept, so OnEnable and each CMS reparse rebuild the view from it against the current
 * schema.
 */
using FG.Common.CMS;
using Rennelor.Tools.MVVM;
using TMPro;
using UnityEngine;

namespace BrisaRa.PlayerLevel.UI
{
	public class PlayerLevelBaseViewModel : ViewModel
	{
		public int CrownCount => PlayerLevelData.CrownCount;
		public int PlayerLevel
		{
			get
			{
				// At max level the shown number is one past the tier's own: a last tier at index 9
				// shows 10 normally and 11 once it is reached.
				if (IsAtMaxLevel)
				{
					// playerLevelTier.PlayerLevelIndex starts at 0
					return PlayerLevelTier.PlayerLevelIndex + 2;
				}
				
				// playerLevelTier.PlayerLevelIndex starts at 0
				return PlayerLevelTier.PlayerLevelIndex + 1;
			}
		}
		public string PlayerLevelString => PlayerLevel.ToString();
		public PlayerLevelData PlayerLevelData { get; private set; } = PlayerLevelData.Zero;
		public PlayerLevelTier PlayerLevelTier { get; private set; } = PlayerLevelTier.Empty;
		public bool IsAtMaxLevel
		{
			get => _isAtMaxLevel;
			set
			{
				_isAtMaxLevel = value;
				RaisePropertyChangedDeferred(nameof(IsAtMaxLevel));
			}
		}

		[Header("References")]
		[SerializeField]
		private ProgressViewModel _progressVM;
		[SerializeField]
		private PlayerLevelRewardViewModel playerRewardVM;
		[Space]
		[SerializeField]
		private TextMeshProUGUI _progressText;
		[SerializeField]
		private TextMeshProUGUI _maxLevelText;
		
		private bool _isAtMaxLevel;
		/// <summary>
		/// Handle returned when registering for CMS parse events, kept so UnregisterListeners
		/// removes exactly that registration.
		/// </summary>
		private Events.EventSystem.Handle? _cmsDataParsed;

		private void OnEnable()
		{
			RegisterListeners();
			RefreshView();
		}

		private void OnDisable()
		{
			UnregisterListeners();
		}

		public override void SetData(object data)
		{
			base.SetData(data);
			
			if (data is PlayerLevelData playerLevelData)
			{
				SetPlayerLevel(playerLevelData);
			}
		}

		protected virtual void RegisterListeners()
		{
			_cmsDataParsed = Events.Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsed);
		}

		protected virtual void UnregisterListeners()
		{
			Events.Broadcaster.Instance.Deregister(_cmsDataParsed);
		}

		private void OnCMSDataParsed(CMSDataParsedEvent evt)
		{
			RefreshView();
		}

		/// <summary>
		/// Recomputes from the stored crown count, so a schema that changed after a CMS parse can
		/// give a different tier for the same count.
		/// </summary>
		protected virtual void RefreshView()
		{
			SetCrownCount(PlayerLevelData.CrownCount);
		}

		public void SetCrownCount(int crownCount)
		{
			SetPlayerLevel(new PlayerLevelData(crownCount));
		}

		public void SetPlayerLevel(PlayerLevelData playerLevelData)
		{
			// State is set before RefreshUI and the property changes so both read the new tier and
			// flag.
			SetInternalState(playerLevelData);

			RefreshUI();
			RaiseAllPropertiesChanged();
		}
		
		private void SetInternalState(PlayerLevelData playerLevelData)
		{
			PlayerLevelData = playerLevelData;
			if (TryGetPlayerLevelCMSData(out PlayerLevelsSchema data) && data.TryGetPlayerLevelProgress(PlayerLevelData.CrownCount, out PlayerLevelTier playerLevelTier))
			{
				PlayerLevelTier = playerLevelTier;
				// Max level needs the count to reach the tier's UnlocksAt and the tier to be the
				// last entry; with 10 levels that means index 9 or above.
				bool isCrownCountAtTierThreshold = playerLevelData.CrownCount >= playerLevelTier.UnlocksAt;
				bool isTierAtMaxThreshold = playerLevelTier.PlayerLevelIndex >= data.PlayerLevels.Length - 1;
				IsAtMaxLevel = isCrownCountAtTierThreshold && isTierAtMaxThreshold;
			}
			else
			{
				// With no CMS data or no matching tier it falls back to the empty tier, so the
				// level comes from that tier's index and max level is off.
				PlayerLevelTier = PlayerLevelTier.Empty;
				IsAtMaxLevel = false;
			}
		}
		
		public void RefreshUI()
		{
			if (_progressVM != null)
			{
				_progressVM.SetProgress(CrownCount, PlayerLevelTier.BeginsAt, PlayerLevelTier.UnlocksAt);
			}

			if (playerRewardVM != null)
			{
				playerRewardVM.SetPlayerLevelReward(PlayerLevelTier);
			}
		}
		
		/// <summary>
		/// Fails when the loader, its data or the "singleton" schema entry is missing; data is then
		/// null.
		/// </summary>
		protected bool TryGetPlayerLevelCMSData(out PlayerLevelsSchema data)
		{
			data = null;
			return CMSLoader.Instance != null && CMSLoader.Instance.CMSData != null && CMSLoader.Instance.CMSData.PlayerLevels.TryGetValue("singleton", out data);
		}
	}
}
