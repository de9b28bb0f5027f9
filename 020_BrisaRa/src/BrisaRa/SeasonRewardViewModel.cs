/*
 * Drives the UI for a single season reward and tells apart instant rewards from tier rewards by
 * their data type. SetData or SetSeasonReward stores the reward, computes unlock state, tier rank
 * and the progress bar range, then raises change notifications so bindings update. Three
 * broadcaster events reach every live instance: a container tween that plays only for the matching
 * content id, a lock that resets every instance, and a fame override that redraws each bar.
 * Selection, highlight and overlay flags are set from outside through SetSelected and
 * SetTierSkipsMode, and GetRewards is a static helper for pulling season pass items from store
 * bundles.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using FallGuys.Player.Protocol.Client.Seasons;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common.CMS;
using FG.Common.Definition;
using MIVAREX.Utility;
using Scripts.UI.RewardScreen;

namespace BrisaRa
{
    public class SeasonRewardViewModel : RewardViewModel
    {
        [Header("References")]
        [SerializeField]
        private ProgressViewModel _progressViewModel;

        [Header("Tween references")]
        [SerializeField]
        private Transform _rewardGO;
        [SerializeField]
        private RewardLockTween _rewardLock;

        [Header("Progress Bar Color")]
        [SerializeField]
        private Color _normalColor;
        [SerializeField]
        private Color _tierSkipsColor;

        [Space]
        [DefaultToFirstInstance(typeof(RewardsSO))]
        [SerializeField]
        private RewardsSO _rewardsSo;

        private bool _isUnlocked;
        private bool _isUnlockedOrSelected;
        private bool _tierSkipsMode = false;
        private bool _isSelected = false;
        private bool _shouldHighlight = false;
        private bool _showLightOverlay = false;
        private bool _showDarkOverlay = false;
        private bool _isUnlockTweenComplete = false;

        /// <summary>
        /// Kept so that OnDestroy can deregister the same registrations that Start made.
        /// </summary>
        private Events.EventSystem.Handle? _rewardContainerTweenHandle;
        private Events.EventSystem.Handle? _rewardContainerLockHandle;
        private Events.EventSystem.Handle? _overrideSeasonProgressHandle;

        /// <summary>
        /// Must be set through SetSeasonReward before the derived properties are read, because
        /// SeasonDto and the premium checks dereference it.
        /// </summary>
        private SeasonRewardData SeasonReward { get; set; }

        private SeasonHistoryDto SeasonDto => SeasonReward.SeasonDto;

        /// <summary>
        /// Null for instant rewards, which makes SetSeasonProgress take its SetCurrentProgress
        /// branch instead of a tier range.
        /// </summary>
        private SeasonFameTierDto SeasonFameTierDto
        {
            get
            {
                if (SeasonReward is SeasonTierRewardData tierReward)
                {
                    return tierReward.SeasonFameTierDto;
                }
                return null;
            }
        }

        /// <summary>
        /// Both IsPremium and IsFree are false while the current season pass is disabled, so every
        /// pass-related flag below reads as not premium in that case.
        /// </summary>
        public bool IsPremium => Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled && SeasonReward.IsPremium;

        public bool IsFree => Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled && !SeasonReward.IsPremium;

        public bool IsObtainable => !IsPremium || Singleton<SeasonPass>.Instance.HasCurrentSeasonPass;

        /// <summary>
        /// Because of the !IsInstant term, an instant reward is never counted here.
        /// </summary>
        public bool IsPremiumReceived => IsPremium && Singleton<SeasonPass>.Instance.HasCurrentSeasonPass && !SeasonReward.IsUnlocked && !IsInstant;

        public bool IsPremiumLocked => IsPremium && !Singleton<SeasonPass>.Instance.HasCurrentSeasonPass && PlayerTargetSettings.SeasonPassEnabled;

        public bool IsFreeLocked => !IsPremium && !IsUnlocked && Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled && PlayerTargetSettings.SeasonPassEnabled;

        public int FameTierRank { get; private set; } = 1;

        /// <summary>
        /// Tier rewards show FameTierRank + 2, so a tier with Index 0 shows "2" and Index 3 shows
        /// "5".
        /// </summary>
        public string FameTierRankText => IsInstant ? "1" : (FameTierRank + 2).ToString();

        /// <summary>
        /// Instant rewards and every tier after the first always show the bar; for the first tier
        /// (rank 0) it depends on both season pass switches being enabled.
        /// </summary>
        public bool ShouldShowProgressBar
        {
            get
            {
                if (IsInstant || FameTierRank > 0)
                {
                    return true;
                }
                return Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled && PlayerTargetSettings.SeasonPassEnabled;
            }
        }

        public bool IsInstant => SeasonReward is SeasonInstantRewardData;

        /// <summary>
        /// Falls back to -1 when the item definition, its CMS data or its rarity is missing.
        /// </summary>
        public int RarityLevel => ItemDefinition?.CMSData?.ItemRarity?.RarityLevel ?? -1;

        /// <summary>
        /// Like the other flag setters below, it returns early on an unchanged value, so
        /// notifications go out only on a real change, together with the properties derived from
        /// the flag.
        /// </summary>
        public bool TierSkipsMode
        {
            get => _tierSkipsMode;
            set
            {
                if (_tierSkipsMode == value)
                {
                    return;
                }
                _tierSkipsMode = value;
                RaisePropertyChanged("TierSkipsMode", null, false);
                RaisePropertyChanged("ProgressBarColor", null, false);
            }
        }

        public Color ProgressBarColor => _tierSkipsMode ? _tierSkipsColor : _normalColor;

        /// <summary>
        /// Only RefreshUILayout and SetUnlocked change this; ShowBlackScrim is raised as well
        /// because it is derived from it.
        /// </summary>
        public bool IsUnlocked
        {
            get => _isUnlocked;
            private set
            {
                if (_isUnlocked == value)
                {
                    return;
                }
                _isUnlocked = value;
                RaisePropertyChanged("IsUnlocked", null, false);
                RaisePropertyChanged("ShowBlackScrim", null, false);
            }
        }

        /// <summary>
        /// Stored rather than computed, so it goes stale unless SetSelected or RefreshUILayout
        /// recompute it after IsSelected or IsUnlocked change.
        /// </summary>
        public bool IsUnlockedOrSelected
        {
            get => _isUnlockedOrSelected;
            set
            {
                if (_isUnlockedOrSelected == value)
                {
                    return;
                }
                _isUnlockedOrSelected = value;
                RaisePropertyChanged("IsUnlockedOrSelected", IsUnlockedOrSelected, false);
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                RaisePropertyChanged("IsSelected", null, false);
                RaisePropertyChanged("ShowBlackScrim", null, false);
                RaisePropertyChanged("IsHighlighted", null, false);
            }
        }

        public bool ShowBlackScrim => !IsUnlocked;

        public bool ShouldHighlight
        {
            get => _shouldHighlight;
            set
            {
                if (_shouldHighlight == value)
                {
                    return;
                }
                _shouldHighlight = value;
                RaisePropertyChanged("ShouldHighlight", null, false);
                RaisePropertyChanged("IsHighlighted", null, false);
            }
        }

        public bool IsHighlighted => IsSelected || ShouldHighlight;

        public bool ShowLightOverlay
        {
            get => _showLightOverlay;
            set
            {
                if (_showLightOverlay == value)
                {
                    return;
                }
                _showLightOverlay = value;
                RaisePropertyChanged("ShowLightOverlay", null, false);
            }
        }

        public bool ShowDarkOverlay
        {
            get => _showDarkOverlay;
            set
            {
                if (_showDarkOverlay == value)
                {
                    return;
                }
                _showDarkOverlay = value;
                RaisePropertyChanged("ShowDarkOverlay", null, false);
            }
        }

        public bool IsUnlockTweenComplete
        {
            get => _isUnlockTweenComplete;
            set
            {
                if (_isUnlockTweenComplete == value)
                {
                    return;
                }
                _isUnlockTweenComplete = value;
                RaisePropertyChanged("IsUnlockTweenComplete", null, false);
            }
        }

        /// <summary>
        /// Registers for the three broadcaster events; the lambdas capture this instance, so the
        /// handles have to be released in OnDestroy.
        /// </summary>
        private void Start()
        {
            _rewardContainerTweenHandle = Events.Broadcaster.Instance.Register<RewardContainerTweenEvent>(DORewardContainerTween);
            _rewardContainerLockHandle = Events.Broadcaster.Instance.Register<RewardContainerLockEvent>(_ => SetLocked());
            _overrideSeasonProgressHandle = Events.Broadcaster.Instance.Register<OverrideSeasonProgressEvent>(evt => OverrideSeasonProgress(evt.OverridenFame));

            TierSkipsMode = false;
            ShouldHighlight = false;
            ShowLightOverlay = false;
            ShowDarkOverlay = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Events.Broadcaster.Instance.Deregister(_rewardContainerTweenHandle);
            Events.Broadcaster.Instance.Deregister(_rewardContainerLockHandle);
            Events.Broadcaster.Instance.Deregister(_overrideSeasonProgressHandle);
        }

        /// <summary>
        /// Resets the same four display flags as Start, which leaves a reused view with no
        /// tier-skip styling.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            TierSkipsMode = false;
            ShouldHighlight = false;
            ShowLightOverlay = false;
            ShowDarkOverlay = false;
        }

        /// <summary>
        /// Example: (true, true) turns on highlight and the light overlay with no dark overlay;
        /// (true, false) shows only the dark overlay; calling it with false and the default
        /// rewardInRange also turns the dark overlay on.
        /// </summary>
        public void SetTierSkipsMode(bool tierSkipsMode, bool rewardInRange = false)
        {
            TierSkipsMode = tierSkipsMode;
            ShouldHighlight = tierSkipsMode && rewardInRange;
            ShowLightOverlay = tierSkipsMode && rewardInRange;
            ShowDarkOverlay = !rewardInRange;
        }

        /// <summary>
        /// The selection event is broadcast on every call, even when the value has not changed.
        /// </summary>
        public void SetSelected(bool value)
        {
            IsSelected = value;
            IsUnlockedOrSelected = IsUnlocked || IsSelected;

            // Costume parts are detected by the CMS group id being either of the two costume
            // groups; this needs ItemDefinition to be set.
            bool isCostumePart = ItemDefinition.CMSGroupID.Equals("costumes_lower") || ItemDefinition.CMSGroupID.Equals("costumes_upper");
            Events.Broadcaster.Instance.Broadcast(new NewSeasonRewardViewModelSelectedEvent { IsCostumePart = isCostumePart });
        }

        public void SetUnlocked(bool value)
        {
            IsUnlocked = value;
        }

        /// <summary>
        /// Non-season data is handled only by the base class.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);
            if (data is SeasonRewardData seasonRewardData)
            {
                SetSeasonReward(seasonRewardData);
            }
        }

        public void RefreshView()
        {
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Layout comes before the progress refresh, and the progress refresh sets FameTierRank
        /// before FameTierRank and its text are raised below; with a null SeasonDto the rank,
        /// unlock state and contents stay as they were.
        /// </summary>
        public void SetSeasonReward(SeasonRewardData seasonRewardData)
        {
            SeasonReward = seasonRewardData;
            if (SeasonDto != null)
            {
                RefreshUILayout();
                RefreshSeasonProgress();
                SetRewardIfNeeded(SeasonReward.GetRewardContents(_rewardsSo));
            }

            RaisePropertyChanged("IsPremium", IsPremium, true);
            RaisePropertyChanged("IsFree", IsFree, true);
            RaisePropertyChanged("IsObtainable", IsObtainable, true);
            RaisePropertyChanged("IsPremiumReceived", IsPremiumReceived, true);
            RaisePropertyChanged("IsPremiumLocked", IsPremiumLocked, true);
            RaisePropertyChanged("IsFreeLocked", IsFreeLocked, true);
            RaisePropertyChanged("FameTierRank", FameTierRank, true);
            RaisePropertyChanged("FameTierRankText", FameTierRankText, true);
            RaisePropertyChanged("ShouldShowProgressBar", ShouldShowProgressBar, true);
            RaisePropertyChanged("IsInstant", IsInstant, true);
        }

        /// <summary>
        /// FameTierRank is updated only when a tier exists, so for an instant reward it keeps its
        /// earlier value (1 on a fresh instance).
        /// </summary>
        private void RefreshSeasonProgress()
        {
            if (SeasonDto == null)
            {
                return;
            }

            if (SeasonFameTierDto != null)
            {
                FameTierRank = SeasonFameTierDto.Index;
            }

            int accruedFame = SeasonDto?.AccruedFame ?? 0;
            SetSeasonProgress(accruedFame);
        }

        /// <summary>
        /// Reached through OverrideSeasonProgressEvent, so every reward view redraws against the
        /// same fame value, each within its own tier range.
        /// </summary>
        public void OverrideSeasonProgress(int overridenFame)
        {
            SetSeasonProgress(overridenFame);
        }

        /// <summary>
        /// For a tier reward the bar runs from the previous tier's required fame to this tier's.
        /// Example: Index 3, where tier 2 needs 300 and tier 3 needs 400, with 350 fame gives
        /// SetProgress(350, 300, 400); Index 0 starts the range at 0.
        /// </summary>
        private void SetSeasonProgress(int fromFame)
        {
            if (_progressViewModel != null && SeasonFameTierDto != null)
            {
                int previousTierFame = SeasonFameTierDto.Index > 0
                    ? SeasonDto.GetTierInfoForLevel(SeasonFameTierDto.Index - 1).FameRequired
                    : 0;
                int currentTierFame = SeasonFameTierDto.FameRequired;
                _progressViewModel.SetProgress(fromFame, previousTierFame, currentTierFame);
            }
            else
            {
                // Instant rewards have no tier range, so the raw fame value is passed on its own.
                _progressViewModel.SetCurrentProgress(fromFame, false);
            }
        }

        /// <summary>
        /// Recomputes the combined flag here as well, because IsUnlocked may just have changed.
        /// </summary>
        private void RefreshUILayout()
        {
            IsUnlocked = SeasonReward.IsUnlocked || (IsInstant && IsPremiumReceived);
            IsUnlockedOrSelected = IsUnlocked || IsSelected;
        }

        /// <summary>
        /// Every instance receives the event and only the one whose RewardContentId matches plays
        /// the animation.
        /// </summary>
        public void DORewardContainerTween(RewardContainerTweenEvent evt)
        {
            if (evt.RewardContentId != SeasonReward.RewardContentId)
            {
                return;
            }

            // The 0.25 s punch scale (strength 0.25, vibrato 10, elasticity 1) runs together with
            // the lock tween of the same length, and the callback fires only after both have
            // finished.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(_rewardGO.transform.DOPunchScale(Vector3.one * 0.25f, 0.25f, 10, 1f));
            sequence.Join(_rewardLock.DOUnlockTween(0.25f));
            sequence.AppendCallback(() => IsUnlockTweenComplete = true);
        }

        /// <summary>
        /// The lock event carries no id, so every instance clears its tween-complete flag and locks
        /// again.
        /// </summary>
        public void SetLocked()
        {
            IsUnlockTweenComplete = false;
            _rewardLock.SetLocked(true);
        }

        /// <summary>
        /// Collects, in bundle order, the items of season pass bundles whose ContentType is in
        /// rewardTypes; other bundle types are skipped, and an item found in more than one bundle
        /// is added each time.
        /// </summary>
        public static List<SymphonyStoreBundleItemDto> GetRewards(string storeId, string strorefrontId, string sectionId, HashSet<string> rewardTypes)
        {
            List<SymphonyStoreBundleItemDto> rewards = new List<SymphonyStoreBundleItemDto>();
            List<SymphonyStoreBundleDto> bundles = SymphonyDtoUtils.GetBundles(storeId, strorefrontId, sectionId);
            foreach (SymphonyStoreBundleDto bundle in bundles)
            {
                if (!(bundle is SeasonPassBundleDto seasonPassBundle))
                {
                    continue;
                }

                // Reads only bundle option 1 from each season pass bundle.
                IReadOnlyCollection<SymphonyStoreBundleItemDto> items = SymphonyDtoUtils.GetItemsFromBundleOption(seasonPassBundle, 1);
                foreach (SymphonyStoreBundleItemDto item in items)
                {
                    if (rewardTypes.Contains(item.ContentType))
                    {
                        rewards.Add(item);
                    }
                }
            }
            return rewards;
        }
    }
}
