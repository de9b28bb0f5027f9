/*
 * Drives the post-match reward screen. A prepared event from the broadcaster calls SetupScreen,
 * which dresses the 3D character in the player's saved customisations and prepares the reward
 * sequences from the completed episode and the previous service snapshot. BeginSequences then
 * plays the sequences one after another in a single coroutine, but only once the character
 * initialiser and any pending costume are ready. If the profile or character is missing, the
 * sequences start straight away. Bindable flags for skip and continue are mirrored into the nav
 * prompts. A fast-forward flag, read through FastForwardEnabled, lets a skip cut the opening wait
 * short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using FG.Common.CMS;
using UnityEngine.Events;
using BrisaRa.UI.Core;

namespace BrisaRa
{
	public class RewardScreenViewModel : ScreenViewModel
	{
		/// <summary>
		/// Each value is passed as an int to the bottom SwitchableView, so it doubles as a view
		/// index; None passes -1.
		/// </summary>
		public enum BottomContainerStyle
		{
			None = -1,
			Seasons = 0,
			PlayerLevel = 1,
			CrownShards = 2,
		}

		/// <summary>
		/// Used the same way as the bottom style, as a view index for the left SwitchableView.
		/// </summary>
		public enum LeftContainerStyle
		{
			None = -1,
			Challenges = 0,
			Medals = 1,
		}

		[Header("References")]
		[SerializeField] private CurrenciesViewModel _currenciesViewModel;
		[SerializeField] private GameObject          _fallGuyGameObject;
		[SerializeField] private Animator            _animator;
		[SerializeField] private PlayerLevel.UI.PlayerLevelRewardScreenTween _playerLevelRewardScreenTween;
		[SerializeField, DefaultToFirstInstance] private FG.Common.CommonConfig _commonConfig;

		[Header("Containers")]
		[SerializeField] private FG.Common.UI.SwitchableView _switchableViewBottom;
		[SerializeField] private FG.Common.UI.SwitchableView _switchableViewLeft;

		[Header("Sequences")]
		[SerializeField] private RewardScreenRoundsSequence _roundSequence;
		[SerializeField] private RewardScreenCurrencySequence _currencySequence;
		[SerializeField] private RewardScreenSeasonSequence _seasonSequence;
		[SerializeField] private RewardScreenPlayerLevelSequence _playerLevelSequence;
		[SerializeField] private RewardScreenCrownShardsSequence _crownShardsSequence;
		[SerializeField] private RewardScreenCompletedChallengesSequence _completedChallengesSequence;

		[Header("SO")]
		[SerializeField, DefaultToFirstInstance] private RewardScreenSettings _rewardScreenSettings;
		[SerializeField, DefaultToFirstInstance] private PlayerProfile _playerProfile;

		[Header("Events")]
		public UnityEvent OnStartSequence;
		public UnityEvent OnCompleteSequence;
		
		/// <summary>
		/// Each setter raises a property-changed notification even when the value is the same; nav
		/// prompts are refreshed separately through UpdateNavPrompts.
		/// </summary>
		public bool CanEnableContinueButtons
		{
			get => _canEnableContinueButtons;
			set 
			{
				_canEnableContinueButtons = value;
				RaisePropertyChanged(nameof(CanEnableContinueButtons));
			}
		}
		public bool CanEnableSkipButton
		{
			get => _canEnableSkipButton;
			set 
			{
				_canEnableSkipButton = value;
				RaisePropertyChanged(nameof(CanEnableSkipButton));
			}
		}

		private bool _isDebug;

		private FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto _currentSeason;
		private DG.Tweening.Tween _currentTween;
		private Rewired.Player _player;

		/// <summary>
		/// Set by FastForward and cleared by StopFastForward after the opening wait of
		/// PerformRewardScreenRoutine.
		/// </summary>
		private bool _fastForward = false;
		/// <summary>
		/// Kept so OnDestroy can deregister the prepared-event listener that Awake registers.
		/// </summary>
		private System.Nullable<Events.EventSystem.Handle> _rewardScreenPreparedHandle;
		/// <summary>
		/// The wallet as it stood before this episode's rewards; it is filled by SetupCurrencies
		/// and rebroadcast after each achieved-reward popup.
		/// </summary>
		private FallGuys.Player.Protocol.Client.Wallet.WalletDto _previousWallet;

		public RewardScreenViewModel.BottomContainerStyle CurrentBottomStyle { get; private set; } = BottomContainerStyle.None;
		public RewardScreenViewModel.LeftContainerStyle CurrentLeftStyle { get; private set; } = LeftContainerStyle.None;
		private Action OnContinueAction { get; set; } = null;
		private List<UnityEngine.Coroutine> _achievedRewardsCoroutines = new List<Coroutine>();
		private bool _canEnableContinueButtons = false;
		private bool _canEnableSkipButton = false;
		private static readonly HashedAnimatorString AnimatorArmWave = new HashedAnimatorString("ArmWave");
		private UnityEngine.Coroutine _waitForCostumeCoroutine;

		protected override void Awake() 
		{
			base.Awake();

			_rewardScreenPreparedHandle = Events.Broadcaster.Instance.Register<RewardScreenPreparedEvent>(OnRewardScreenPrepared);

			// Runs before any prepared event can arrive, because SetupScreen needs the character
			// object taken from the 3D handler.
			HookUp3DReferences();

			_player = Rewired.ReInput.players.GetPlayer(0);

			// Starts with no bottom view, which passes index -1.
			SetBottomContainerStyle(BottomContainerStyle.None);
		}

		private void HookUp3DReferences()
		{
			var rs3dRefs = FindObjectOfType<RewardScreen3DReferencesHandler>();

			// Without the handler, the character and animator keep their serialized values, and no
			// crown or particle listeners are added.
			if (rs3dRefs == null)
			{
				Debug.LogError("RewardScreenViewModel.HookUp3DReferences - 3D reference handler not found!");
				return;
			}

			_fallGuyGameObject = rs3dRefs.FallGuyGameObject;
			_animator = rs3dRefs.CharacterAnimator;

			_currencySequence.OnUserVictory.AddListener(() => rs3dRefs.CharacterCrown.SetActive(true));

			for (int i = 0; i < rs3dRefs.OnPunchRewardParticles.Length; i++)
			{
				// Copied into a local first so each lambda captures its own particle system rather
				// than the shared loop index.
				ParticleSystem punchRewardParticleSystem = rs3dRefs.OnPunchRewardParticles[i];
				_playerLevelRewardScreenTween.onPunchReward.AddListener(() => punchRewardParticleSystem.Play());
			}
		}

		public override void OnGainFocus()
		{
			base.OnGainFocus();
			UpdateNavPrompts();
		}

		protected override void OnDestroy()
		{
			// Stops a pending costume wait so that it does not start the sequences afterwards.
			if(_waitForCostumeCoroutine != null)
			{
				StopCoroutine(_waitForCostumeCoroutine);
				_waitForCostumeCoroutine = null;
			}

			Events.Broadcaster.Instance.Deregister(_rewardScreenPreparedHandle);
		}

		private void OnRewardScreenPrepared(RewardScreenPreparedEvent evt)
		{
			_isDebug = evt.IsDebug;

			SetupScreen(evt.CompletedEpisodeDto, evt.OnContinue);
		}

		public void SetupScreen(FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto completedEpisodeData, Action onContinue)
		{
			// Stored for Continue, which invokes it before hiding the screen.
			OnContinueAction = onContinue;

			// If either the profile or the character is missing, customisation is skipped and the
			// sequences start at once.
			if (_playerProfile != null && _fallGuyGameObject)
			{
				var initialiser = _fallGuyGameObject.GetComponent<FallGuysCharacterInitialiser>();
				if(initialiser != null)
				{
					// Whichever branch starts the sequences, they are prepared by
					// SetCompleteEpisodeDto at the end of this method.
					initialiser.ExecuteWhenInitialised(() => {
						// Set customizations
						CustomisationManager.Instance.ApplyCustomisationsToFallGuy(_fallGuyGameObject, _playerProfile.CustomisationSelections);
						// Costume need special handling
						var customisationHandler = _fallGuyGameObject.GetComponent<FG.Common.FallguyCustomisationHandler>();
						// While a costume is still loading, WaitForCostume polls it every frame
						// and only then starts the sequences.
						if(customisationHandler != null && customisationHandler.IsWaitingForCostume())
						{
							_waitForCostumeCoroutine = StartCoroutine(WaitForCostume());
						}
						else
						{
							// Begin sequences
							BeginSequences();
						}
					});
				}
				else
				{
					MIVAREX.Utility.GDbg.DebugLogError($"RewardScreenViewModel.SetupScreen - playerProfile = {_playerProfile}, _fallGuyGameObject = {_fallGuyGameObject} Missing initialiser");
				}
			}
			else
			{
				MIVAREX.Utility.GDbg.DebugLogError($"RewardScreenViewModel.SetupScreen - playerProfile = {_playerProfile}, _fallGuyGameObject = {_fallGuyGameObject}");

				// Begin sequences
				BeginSequences();
			}

			SetCompleteEpisodeDto(completedEpisodeData);
		}

		IEnumerator WaitForCostume()
		{
			var customisationHandler = _fallGuyGameObject.GetComponent<FG.Common.FallguyCustomisationHandler>();
			while(customisationHandler.IsWaitingForCostume())
			{
				yield return null;
			}

			// Begin sequences
			BeginSequences();
			// Cleared so that OnDestroy does not try to stop a coroutine that has already
			// finished.
			_waitForCostumeCoroutine = null;
		}

		private void BeginSequences()
		{
			HideLoadingScreenEvent evt = new HideLoadingScreenEvent(false, null);
			Events.Broadcaster.Instance.Broadcast(evt);

			// Stops any earlier run of the routine, and any other coroutine on this component, so
			// that a second start does not play two routines at once.
			StopAllCoroutines();
			StartCoroutine(PerformRewardScreenRoutine());
		}

		private void SetCompleteEpisodeDto(FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto completedEpisodeDto)
		{
			MIVAREX.Utility.GDbg.assert(completedEpisodeDto != null, "completedEpisodeDto can't be null!");
			// Returns even when the assert does not halt execution, so nothing is prepared for a
			// null episode.
			if (completedEpisodeDto == null) return;

			ServiceDataSnapshot previousSnapshot = GlobalGameStateClient.Instance.ServiceDataSnapshot;
			// A missing snapshot is logged only outside debug; the sequences are still prepared
			// with a null snapshot.
			if (previousSnapshot == null && _isDebug == false) // while regular matches should be executed on the rewards screen, at the least, debug should be able to show itself
			{
				UnityEngine.Debug.LogError("[RewardScreenViewModel] Snapshot is null!");
			}

			// Sets the displayed wallet to its pre-episode values before any sequence is prepared.
			SetupCurrencies(previousSnapshot);

			_completedChallengesSequence.PrepareSequence(completedEpisodeDto, previousSnapshot, _isDebug);

			_roundSequence.PrepareSequence(completedEpisodeDto, previousSnapshot, _isDebug);

			// -- CURRENCY -- //
			_currencySequence.PrepareSequence(completedEpisodeDto, previousSnapshot, _isDebug);

			// -- PLAYER LEVEL -- //
			if (PlayerTargetSettings.PlayerLevelEnabled)
			{
				// Player level is prepared only when enabled, while seasons are always prepared
				// and played only when SeasonsEnabled is set.
				_playerLevelSequence.PrepareSequence(completedEpisodeDto, previousSnapshot, _isDebug);
			}

			// -- SEASONS -- //
			_seasonSequence.PrepareSequence(completedEpisodeDto, previousSnapshot, _isDebug);

			// Comes after the season preparation, so the season state it reads is the one just
			// prepared for this episode.
			_currencySequence.SetSeasonActive(_seasonSequence.IsInASeason);

			// -- CROWN SHARDS -- //
			if (PlayerTargetSettings.CrownShardsEnabled)
			{
				_crownShardsSequence.PrepareSequence(completedEpisodeDto, previousSnapshot, _isDebug);
			}

			// Hands the currency sequence to the challenges sequence after both are prepared.
			_completedChallengesSequence.SetRewardScreenCurrencySequence(_currencySequence);

			RaiseAllPropertiesChanged();
		}

		private void SetupCurrencies(ServiceDataSnapshot previousSnapshot)
		{
			// In debug, or when there is no snapshot, the live wallet's GetCopy result is used; if
			// no wallet is available, the display is left as it was.
			if (_isDebug || previousSnapshot == null)
			{
				var wallet = CatapultServices.CatapultServices.Instance?.PlayerWalletService?.Wallet;
				if (wallet == null)
				{
					return;
				}
				_previousWallet = wallet.GetCopy();
			}
			else
			{
				_previousWallet = previousSnapshot.Wallet;
			}
			_currenciesViewModel.SetWallet(_previousWallet);
		}

		public void SetBottomContainerStyle(RewardScreenViewModel.BottomContainerStyle style)
		{
			// The enum value selects the view, for example CrownShards selects view 2.
			_switchableViewBottom.SetView((int)style);
			CurrentBottomStyle = style;
		}

		public void SetLeftContainerStyle(RewardScreenViewModel.LeftContainerStyle style)
		{
			_switchableViewLeft.SetView((int)style);
			CurrentLeftStyle = style;
		}

		public void SetAnimatorArmWave(bool value)
		{
			_animator.SetBool(AnimatorArmWave, value);
		}

		private void UpdateNavPrompts()
		{
			// At most one prompt is offered. Continue wins over skip, and skip also needs the
			// settings to allow it; an empty dictionary is still raised when neither applies.
			Dictionary<NavPrompt, Action> navDictionary = new Dictionary<NavPrompt, Action>();

			if (CanEnableContinueButtons)
			{
				navDictionary.Add(NavPrompt.RewardsContinue, Continue);
			}
			else if (CanEnableSkipButton && _rewardScreenSettings.isSkippable)
			{
				navDictionary.Add(NavPrompt.RewardsSkip, FastForward);
			}

			Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navDictionary));
		}

		public void Continue()
		{
			// Turns off the continue binding before invoking the stored callback and hiding the
			// screen.
			CanEnableContinueButtons = false;

			OnContinueAction?.Invoke();
			HideScreen();
		}

		public void FastForward()
		{
			CanEnableSkipButton = false;
			// Only raises the flag, which PerformRewardScreenRoutine reads during its opening
			// wait.
			_fastForward = true;
		}

		private IEnumerator PerformRewardScreenRoutine()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.RewardScreenWhoosh, Vector3.zero);

			// Waits startWaitingTime seconds and ends early once FastForwardEnabled returns true;
			// the flag is then cleared so that a skip here does not carry into the sequences.
			yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSecondsSkippable(_rewardScreenSettings.startWaitingTime, FastForwardEnabled);
			StopFastForward();

			// The play order is challenges, rounds and currency, always in that order, followed by
			// seasons, crown shards and player level when their settings are enabled.
			List<RewardScreenSequence> sequences = new List<RewardScreenSequence>();
			sequences.Add(_completedChallengesSequence);
			sequences.Add(_roundSequence);
			sequences.Add(_currencySequence);

			if (PlayerTargetSettings.SeasonsEnabled)
			{
				sequences.Add(_seasonSequence);
			}
			if (PlayerTargetSettings.CrownShardsEnabled)
			{
				sequences.Add(_crownShardsSequence);
			}
			if (PlayerTargetSettings.PlayerLevelEnabled)
			{
				sequences.Add(_playerLevelSequence);
			}

			OnStartSequence.Invoke();

			foreach (RewardScreenSequence seq in sequences)
			{
				// Skip is re-enabled before each sequence because FastForward turns it off.
				CanEnableSkipButton = true;
				if (IsViewOnTop)
				{
					UpdateNavPrompts();// refresh nav prompts if the screen is on top when the sequence starts
				}
				// Each sequence runs to completion before the next one starts.
				yield return seq.PerformRoutine();
			}

			OnCompleteSequence.Invoke();

			// After the final delay, the skip prompt is swapped for continue.
			yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(_rewardScreenSettings.delayToCompleteSequence);

			CanEnableSkipButton = false;
			CanEnableContinueButtons = true;

			if (IsViewOnTop)// refresh nav prompts if the screen is on top when the sequence has completed
			{
				UpdateNavPrompts();
			}
		}

		/// <summary>
		/// Shows one popup per reward content and waits for each popup to close before showing the
		/// next. For season rewards, crowns across all contents are summed first and passed to the
		/// player level sequence; for example, contents with 3 and 2 crowns add 5.
		/// </summary>
		public IEnumerator PerformAchievedRewardRoutine(RewardContents[] rewardsData, FG.Common.Prefab_UI_RewardBase.ModalRewardType rewardType)
		{
			if (rewardsData != null && rewardType == FG.Common.Prefab_UI_RewardBase.ModalRewardType.Season)
			{
				var crownsEarned = 0;
				for (int i = 0; i < rewardsData.Length; i++)
				{
					crownsEarned += rewardsData[i].GetItemQuantity(RewardItem.RewardItemGroup.progression, "crowns");
				}
				if (crownsEarned > 0 && PlayerTargetSettings.PlayerLevelEnabled)
				{
					_playerLevelSequence.AddCrownsEarnedBySeasonRewards(crownsEarned);
				}
			}

			_achievedRewardsCoroutines.Clear();
			for (int i = 0; i < rewardsData.Length; i++)
			{
				// Only the first item of each content is shown.
				RewardItem rewardItem = rewardsData[i].Items[0];

				bool wasPopupClosed = false;
				var audioToPlay = AudioManager.EventMasterData.EarnedCurrency;
				ShowRewardPopup(new FramedRewardPopupViewModel.FramedRewardPopupData
				{
					DelayToEquipReward = _rewardScreenSettings.delayToEquipReward,
					RewardItem = rewardItem
				}, audioToPlay, () =>  
				{
					// Closing a popup restores skip only while continue is not yet available.
					if (!CanEnableContinueButtons)
					{
						CanEnableSkipButton = true;
					}

					wasPopupClosed = true;
				});

				yield return Rennelor.Tools.Utils.CoroutineUtils.WaitUntil(() => wasPopupClosed);

				// Rebroadcasts the pre-episode wallet after each popup closes.
				Events.Broadcaster.Instance.Broadcast(new CatapultServices.WalletUpdateEvent(_previousWallet));
			}
		}

		private void ShowRewardPopup(FramedRewardPopupViewModel.FramedRewardPopupData data, string audioOnShow, Action onClosedAction = null)
		{
			var screenMetaData = new ScreenMetaData()
			{
				ScreenStack = ScreenStackType.Popup,
				RewiredMap = 5,
				Transition = ScreenTransitionType.None,
				Data = data,
				OnClosedAction = onClosedAction,
				AudioOnShow = audioOnShow
			};

			UIManager.Instance.ShowScreen<FramedRewardPopupViewModel>(screenMetaData);
		}

		/// <summary>
		/// Exposed as a predicate so that skippable waits can poll the flag.
		/// </summary>
		public bool FastForwardEnabled() => _fastForward;
		public void StopFastForward() => _fastForward = false;
	}
}
