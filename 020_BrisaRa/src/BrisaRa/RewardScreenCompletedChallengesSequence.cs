/*
 * Plays the post-match challenge stage of the reward screen. It compares current challenge and
 * live-event progress against the previous snapshot and animates one row per changed entry, in
 * pages of rows. Completed rows add their currency, fame or live-event XP to the linked currency
 * sequence as their animation finishes. Direct rewards without a currency part are shown
 * afterwards in one modal. PerformRoutine collects the entries and builds each row's DOTween
 * sequence through the Process methods, and the rows' callbacks credit rewards. If fast-forward is
 * used, everything is credited in one pass, and _allRewardsCredited then blocks any callback that
 * would count a reward twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using BrisaRa.Challenges;
using BrisaRa.LiveEvents;
using FMOD.Studio;
using FallGuys.Player.Protocol.Client.LiveEvents;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    public class RewardScreenCompletedChallengesSequence : RewardScreenSequence
    {
        /// <summary>
        /// Wraps one entry of either kind; PerformRoutine sets exactly one of the two fields.
        /// </summary>
        public class ChallengesSequenceData
        {
            public bool IsCompleted
            {
                get
                {
                    // Uses the regular challenge when it is set and otherwise asks the live-event
                    // entry, so the sort can mix both kinds.
                    return ChallengeData != null ? ChallengeData.IsCompleted : LiveEventChallengeData.IsCompleted();
                }
            }
            public LiveEventChallengeData LiveEventChallengeData = null;
            public ChallengeData ChallengeData = null;
        }

        /// <summary>
        /// Rows per page. It is used as the list capacity and as the point where a page is flushed;
        /// with 5 rows and 7 entries, a page of 5 is shown, then a page of 2.
        /// </summary>
        [SerializeField] private int _maxChallengesRows = 5;

        [SerializeField] private GameObject _challengePrefab = null;
        [SerializeField] private GameObject _eventChallengePrefab = null;
        [SerializeField] private Transform _allChallengesContainer = null;
        /// <summary>
        /// Row n on a page starts after _startAnimationDelay + _startAnimationOffset * (n - 1);
        /// with 0.5 and 0.3 the third row waits 1.1 seconds.
        /// </summary>
        [SerializeField] private float _startAnimationDelay = 0.5f;
        [SerializeField] private float _startAnimationOffset = 0.3f;
        [SerializeField] private float _waitToShowNextChallenges = 0.2f;

        private RewardScreenCurrencySequence _rewardScreenCurrencySequence;
        /// <summary>
        /// Once true, both CreditRewards overloads do nothing, so totals rebuilt by
        /// CreditAllRewards are not raised again by callbacks that fire later.
        /// </summary>
        private bool _allRewardsCredited = false;
        /// <summary>
        /// A single looping audio instance shared by all credits; it is created only while no valid
        /// instance exists.
        /// </summary>
        private EventInstance _gainingRewardsAudioEvent;
        /// <summary>
        /// The pending delayed stop for the loop, kept so each new credit can restart it.
        /// </summary>
        private Coroutine _stopRewardAudioLoopCoroutine;

        /// <summary>
        /// Outside debug mode nothing happens here and _previousSnapshot is left as it is.
        /// </summary>
        protected override void PrepareSequenceImplementation(FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            if (IsDebug)
            {
                AddDebugTestChallenges();
            }
        }

        /// <summary>
        /// Replaces the snapshot with debug data and then pushes the live progress forward at
        /// random. Integer Random.Range excludes its maximum, hence the +1; progress 3 with goal 5
        /// becomes 3, 4 or 5, so some entries complete and some do not.
        /// </summary>
        private void AddDebugTestChallenges()
        {
            _previousSnapshot = ServiceDataSnapshot.CreateDebugChallengesSnapshot();

            if (_previousSnapshot.ChallengesData != null)
            {
                // some challenges will be completed some wont based on random generation
                var updatedChallenges = ChallengesManager.Instance.ActiveChallenges.GetAllChallenges();
                foreach (var challenge in updatedChallenges)
                {
                    var newChallengeDto = new FallGuys.Player.Protocol.Client.Challenges.ChallengeDto
                    {
                        Id = challenge.DataDto.Id,
                        Progress = UnityEngine.Random.Range(challenge.DataDto.Progress, challenge.DataDto.Goal + 1),
                        Goal = challenge.DataDto.Goal
                    };
                    challenge.DataDto = newChallengeDto;
                }
            }

            // The live event comes from a separate debug snapshot and is grafted onto the
            // challenge snapshot built above.
            var previousSnapshotNew = ServiceDataSnapshot.CreateDebugLiveEventsSnapshot();
            _previousSnapshot.LiveEvent = previousSnapshotNew.LiveEvent;
            if (_previousSnapshot.LiveEvent != null)
            {
                DebugPrintLiveEvent("RewardScreenLiveEventsSequence:PreviousLiveEvent", _previousSnapshot.LiveEvent);
                var currentEventData = LiveEventsManager.Instance.GetActiveLiveEvent();
                foreach (var challengeData in currentEventData.ChallengeDatas)
                {
                    var newChallengeDto = new FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto
                    {
                        Id = challengeData.DataDto.Id,
                        Progress = UnityEngine.Random.Range(challengeData.DataDto.Progress.GetValueOrDefault(), challengeData.DataCMS.Goal.Target.Value + 1)
                    } ;
                    challengeData.DataDto = newChallengeDto;
                }
                DebugPrintLiveEvent("RewardScreenLiveEventsSequence:CurrentLiveEvent", LiveEventsManager.Instance.GetActiveLiveEvent());
            }
        }

        /// <summary>
        /// Builds the whole dump as one string so it goes out as a single log call.
        /// </summary>
        private void DebugPrintLiveEvent(string title, LiveEventData eventData)
        {
            if (eventData != null)
            {
                string debugLog = $"//////////////////////\n";
                debugLog += title +$"\n LiveEventId:{eventData.DataCMS.Id}";
                foreach (LiveEventChallengeData challengeData in eventData.ChallengeDatas)
                {
                    debugLog += $"Progress:{challengeData.DataDto.Progress} target:{challengeData.DataCMS.Goal.Target.Value}\n";
                }
                debugLog += $"//////////////////////";
                GDbg.DebugLog(debugLog);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Stops the loop so it cannot keep playing after the screen is gone.
            AudioManager.StopAudioEvent(ref _gainingRewardsAudioEvent);
        }

        /// <summary>
        /// Must be called before PerformRoutine runs. Without it, both CreditRewards overloads and
        /// CreditAllRewards leave every total unchanged.
        /// </summary>
        public void SetRewardScreenCurrencySequence(RewardScreenCurrencySequence rewardScreenCurrencySequence)
        {
            _rewardScreenCurrencySequence = rewardScreenCurrencySequence;
        }

        public override IEnumerator PerformRoutine()
        {
            List<ChallengesSequenceData> diffChallengesData = new List<ChallengesSequenceData>();
            if (PlayerTargetSettings.ChallengesEnabled)
            {
                if (_previousSnapshot.ChallengesData != null)
                {
                    var diffChallenges = ChallengesManager.Instance.GetDiffChallenges(_previousSnapshot.ChallengesData);
                    if (!diffChallenges.IsNullOrEmpty())
                    {
                        foreach (var challenge in diffChallenges)
                        {
                            diffChallengesData.Add(new ChallengesSequenceData() { ChallengeData = challenge });
                        }
                    }
                }
            }
            if (PlayerTargetSettings.LiveEventsEnabled)
            {
                if (_previousSnapshot.LiveEvent != null)
                {
                    var diffChallenges = LiveEventsManager.Instance.GetDiffChallenges(_previousSnapshot.LiveEvent);
                    if (!diffChallenges.IsNullOrEmpty())
                    {
                        foreach (var challenge in diffChallenges)
                        {
                            diffChallengesData.Add(new ChallengesSequenceData() { LiveEventChallengeData = challenge });
                        }
                    }
                }
            }

            // With nothing changed, the stage ends at once: no audio, no modal and no fast-forward
            // stop.
            if (diffChallengesData.Count == 0)
            {
                yield break;
            }

            // Completed challenges first
            diffChallengesData.Sort((x, y) => y.IsCompleted.CompareTo(x.IsCompleted));

            List<GameObject> goRows = new List<GameObject>(_maxChallengesRows);

            // Each Process call replaces this with its row's own sequence. The page wait below
            // therefore follows the newest row, which has the largest start delay on its page.
            Sequence sequence = DOTween.Sequence();

            // Reset so credits from an earlier run of this routine do not block the animated
            // credits.
            _allRewardsCredited = false;

            // Resolve Challenge rewards
            List<RewardContents> rewardContents = new List<RewardContents>();

            for (int challengeCounter = 0; challengeCounter < diffChallengesData.Count; challengeCounter++)
            {
                ChallengesSequenceData challenge = diffChallengesData[challengeCounter];

                if (challenge == null)
                {
                    Debug.LogError($"PerformRoutine:cant find challenge at index:{challengeCounter}");
                    continue;
                }

                // goRows is cleared after every page, so this sound plays as the first row of each
                // page is about to be built.
                if (goRows.Count % _maxChallengesRows == 0)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.ChallengeAppear);
                }
                if (challenge.ChallengeData != null)
                {
                    ProcessChallengeData(challenge.ChallengeData, goRows, ref sequence);

                    // Only regular challenges can produce modal rewards; live-event entries only
                    // credit XP.
                    AddModalReward(challenge.ChallengeData, rewardContents);
                }
                else if(challenge.LiveEventChallengeData != null)
                {
                    ProcessLiveEventChallengeData(challenge.LiveEventChallengeData, goRows, ref sequence);
                }

                // Flushes when the page is full or the last entry has been handled. With 7 entries
                // and 5 rows, this happens at index 4 and index 6.
                if (goRows.Count >= _maxChallengesRows || challengeCounter + 1 == diffChallengesData.Count)
                {
                    yield return CoroutineUtils.WaitWhileSkippable(sequence, FastForwardEnabled);

                    yield return CoroutineUtils.WaitForSecondsSkippable(_waitToShowNextChallenges, FastForwardEnabled);

                    yield return DissapearAndDestroy(goRows);
                }

                // Killing the sequence without completing it drops its pending credit callbacks.
                // The rewards of entries not yet shown are still gathered for the modal, and rows
                // already on screen are removed at the end.
                if (FastForwardEnabled())
                {
                    DOTween.Kill(sequence);
                    for (int remaining = challengeCounter + 1; remaining < diffChallengesData.Count; remaining++)
                    {
                        AddModalReward(diffChallengesData[remaining]?.ChallengeData, rewardContents);
                    }
                    break;
                }
            }

            //Add a little wait before starting gaining currency and rewards
            yield return CoroutineUtils.WaitForSecondsSkippable(0.5f, FastForwardEnabled);

            // Rebuilds every total from scratch, replacing whatever the fired callbacks had
            // already added.
            if (FastForwardEnabled())
            {
                CreditAllRewards(diffChallengesData);
            }

            // The level-up sounds and the modal appear only when a completed challenge had a
            // direct reward with no currency part.
            if (rewardContents.Count > 0)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.LevelUp);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.LevelUpVO);

                yield return CoroutineUtils.WaitForSeconds.Get(_rewardScreenSettings.delayToShowRewardUI);
                yield return _rewardScreen.PerformAchievedRewardRoutine(rewardContents.ToArray(), Prefab_UI_RewardBase.ModalRewardType.Challenge);

                rewardContents.Clear();
            }

            // Fast-forward is turned off before the final clean-up.
            StopFastForward();

            // Removes rows left over when the loop broke mid-page; after a normal finish the list
            // is empty and the wait is zero.
            yield return DissapearAndDestroy(goRows);
        }

        /// <summary>
        /// Queues only completed challenges whose reward is direct and carries no kudos, crown
        /// shards or crowns. Rewards with any of these currencies are credited through the currency
        /// sequence instead.
        /// </summary>
        private static void AddModalReward(ChallengeData challenge, List<RewardContents> rewardContents)
        {
            if (challenge == null || !challenge.IsCompleted)
            {
                return;
            }

            RewardContents reward = challenge.DataCMS?.Reward?.Contents;
            if (reward != null && reward.Type == RewardContents.RewardType.Direct)
            {
                if (reward.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "kudos") <= 0 &&
                    reward.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "crown_shards") <= 0 &&
                    reward.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "crowns") <= 0)
                {
                    rewardContents.Add(reward);
                }
            }
        }

        /// <summary>
        /// Builds the row from the previous snapshot's data and then animates it to the current
        /// progress. If the snapshot lacks the id, no row is created and the caller's sequence is
        /// left unchanged.
        /// </summary>
        private void ProcessChallengeData(ChallengeData challenge, List<GameObject> goRows, ref Sequence sequence)
        {
            ChallengeData challengePreviousData = _previousSnapshot?.ChallengesData?.GetChallenge(challenge.DataDto.Id);
            if (challengePreviousData == null)
            {
                Debug.LogError($"PerformRoutine:cant find challengeId:{challenge.DataDto.Id} from the previousSnapshot");
                return;
            }

            GameObject goRow = Instantiate(_challengePrefab, _allChallengesContainer);
            ChallengesPostGameEntryViewModel challengeViewModel = goRow.GetComponent<ChallengesPostGameEntryViewModel>();
            goRows.Add(goRow);
            challengeViewModel.SetData(challengePreviousData);
            challengeViewModel.DoEntryTween();
            var progressTween = challengeViewModel.ChallengesEntryViewModel
                .SetCurrentProgressAnimated(challenge.DataDto.Progress, _rewardScreenSettings.timeToFillChallenges)
                .SetEase(_rewardScreenSettings.progressFillEase);

            // Each row gets its own sequence, written back through ref.
            sequence = DOTween.Sequence();
            sequence.AppendInterval(_startAnimationDelay + (_startAnimationOffset * (goRows.Count - 1)));
            sequence.Append(progressTween);
            
            if (challenge.IsCompleted)
            {
                sequence.Append(challengeViewModel.PunchCompletedCheck());
                sequence.AppendCallback(() => challengeViewModel.PlayCompletedSFX());
                // Credits at the moment the completed check punches, so the currency totals rise
                // in step with the animation.
                sequence.AppendCallback(() => CreditRewards(challenge));
                sequence.AppendInterval(0.1f);
                sequence.Append(challengeViewModel.transform.DOPunchScale(Vector3.one * 0.1f, 0.25f, 10, 1));
            }
        }

        private void ProcessLiveEventChallengeData(LiveEventChallengeData liveEventChallengeData, List<GameObject> goRows, ref Sequence sequence)
        {
            LiveEventChallengeData previousData = _previousSnapshot?.LiveEvent?.GetChallengeData(liveEventChallengeData.DataDto.Id);
            if (previousData == null)
            {
                Debug.LogError($"PerformRoutine:cant find challengeId:{liveEventChallengeData.DataDto.Id} from the previousSnapshot");
                return;
            }
            // Progress is read with .Value, so the current progress must be set here.
            int progress = liveEventChallengeData.DataDto.Progress.Value;
            GameObject goRow = Instantiate(_eventChallengePrefab, _allChallengesContainer);
            LiveEventsChallengeViewModel eventViewModel = goRow.GetComponent<LiveEventsChallengeViewModel>();
            goRows.Add(goRow);
            eventViewModel.DisableTextAnimation = true;
            eventViewModel.SetData(previousData);
            // Completion is worked out from the current progress against the goal target; progress
            // 10 with target 10 counts as completed.
            bool isCompleted = progress >= liveEventChallengeData.DataCMS.Goal.Target.Value;
            eventViewModel.ChallengeAnims.DoEntryTween(isCompleted);
            var progressTween = eventViewModel
                .SetCurrentProgressAnimated(progress, _rewardScreenSettings.timeToFillLiveEventChallenge)
                .SetEase(_rewardScreenSettings.progressFillEase);

            sequence = DOTween.Sequence();
            sequence.AppendInterval(_startAnimationDelay + (_startAnimationOffset * (goRows.Count - 1)));
            sequence.AppendCallback(() => eventViewModel.ChallengeAnims.PlayProgressSFX());
            sequence.Append(progressTween);

            if (isCompleted)
            {
                sequence.Append(eventViewModel.ChallengeAnims.PunchCompletedCheck());
                sequence.AppendCallback(() => eventViewModel.ChallengeAnims.PlayCompletedSFX());
                sequence.AppendCallback(() => CreditRewards(liveEventChallengeData));
                sequence.AppendInterval(0.1f);
                sequence.Append(eventViewModel.transform.DOPunchScale(Vector3.one * 0.1f, 0.25f, 10, 1));
            }
        }

        /// <summary>
        /// Plays the close tween on rows that have ChallengesPostGameEntryViewModel, takes waitTime
        /// from the last such row and destroys every row after it. A row without that component
        /// uses the time from an earlier row, or is destroyed at once if none came before. The list
        /// is shared with PerformRoutine, and clearing it starts the next page count at zero.
        /// </summary>
        private IEnumerator DissapearAndDestroy(List<GameObject> goRows)
        {
            float waitTime = 0f;

            foreach (GameObject challengeGO in goRows)
            {
                ChallengesPostGameEntryViewModel anim = challengeGO.GetComponent<ChallengesPostGameEntryViewModel>();
                if (anim != null)
                {
                    waitTime = anim.DoCloseTween();
                }
                Destroy(challengeGO, waitTime);
            }

            yield return CoroutineUtils.WaitForSeconds.Get(waitTime);

            goRows.Clear();
        }

        /// <summary>
        /// A direct reward adds its crowns, crown shards and kudos. Any other type adds fame, or,
        /// when the fame fallback applies, the fallback item's quantity to the matching currency.
        /// An unrecognised fallback id adds nothing.
        /// </summary>
        private void CreditRewards(ChallengeData challenge)
        {
            if (challenge != null && _rewardScreenCurrencySequence != null)
            {
                if (!_allRewardsCredited)
                {
                    RewardContents rewardContents = challenge?.DataCMS?.Reward?.Contents;
                    if (rewardContents != null)
                    {
                        StartGainingRewardsAudio();
                        if (rewardContents.Type == RewardContents.RewardType.Direct)
                        {
                            int crownsQty = rewardContents.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "crowns");
                            int crownShardsQty = rewardContents.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "crown_shards");
                            int kudosQty = rewardContents.GetItemQuantity(RewardItem.RewardItemGroup.currencies, "kudos");
                            _rewardScreenCurrencySequence.CrownsEarned += crownsQty;
                            _rewardScreenCurrencySequence.CrownShardsEarned += crownShardsQty;
                            _rewardScreenCurrencySequence.KudosEarned += kudosQty;
                        }
                        else
                        {
                            if (ChallengesManager.UseFameFallback())
                            {
                                int quantity = rewardContents.Fame.FallBackItem.Quantity;
                                switch (rewardContents.Fame.FallBackItem.ItemId)
                                {
                                    case "crowns":
                                        _rewardScreenCurrencySequence.CrownsEarned += quantity;
                                        break;
                                    case "crown_shards":
                                        _rewardScreenCurrencySequence.CrownShardsEarned += quantity;
                                        break;
                                    case "kudos":
                                        _rewardScreenCurrencySequence.KudosEarned += quantity;
                                        break;
                                }
                            }
                            else
                            {
                                _rewardScreenCurrencySequence.FameEarned += rewardContents.Fame.Quantity;
                            }
                        }
                        StopGainingRewardsAudio();
                    }
                }
            }
        }

        /// <summary>
        /// A live-event entry only ever adds its configured XP.
        /// </summary>
        private void CreditRewards(LiveEventChallengeData challenge)
        {
            if (challenge != null && _rewardScreenCurrencySequence != null)
            {
                if (!_allRewardsCredited)
                {
                    StartGainingRewardsAudio();
                    _rewardScreenCurrencySequence.LiveEventXpEarned += challenge.DataCMS.XpAwarded;
                    StopGainingRewardsAudio();
                }
            }
        }
        
        /// <summary>
        /// When creation returns no value, no loop plays and the stored instance stays invalid.
        /// </summary>
        private void StartGainingRewardsAudio()
        {
            if (!_gainingRewardsAudioEvent.isValid())
            {
                EventInstance? rewardsAudioEvent = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.GainingRewardsLoop);
                if (rewardsAudioEvent.HasValue)
                {
                    _gainingRewardsAudioEvent = rewardsAudioEvent.Value;
                    _gainingRewardsAudioEvent.start();
                }
            }
        }

        /// <summary>
        /// Restarts the delayed stop so the loop ends waitTimeAfterCurrencies after the latest
        /// credit. With credits at 1.0s and 1.6s and a 2s wait, it stops at 3.6s.
        /// </summary>
        private void StopGainingRewardsAudio()
        {
            if (_stopRewardAudioLoopCoroutine != null)
            {
                StopCoroutine(_stopRewardAudioLoopCoroutine);
                _stopRewardAudioLoopCoroutine = null;
            }
            _stopRewardAudioLoopCoroutine = StartCoroutine(StopRewardAudioLoop());
        }

        /// <summary>
        /// Plays LevelUp once the loop is stopped, unless fast-forward cuts the wait short.
        /// </summary>
        private IEnumerator StopRewardAudioLoop()
        {
            //Stop sound at the end of the animation plus little wait
            yield return CoroutineUtils.WaitForSecondsSkippable(_rewardScreenSettings.waitTimeAfterCurrencies, FastForwardEnabled);
            AudioManager.StopAudioEvent(ref _gainingRewardsAudioEvent);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.LevelUp);
        }

        /// <summary>
        /// Zeroes all five totals and then credits each completed entry. The flag is only set
        /// afterwards, so these calls still add. It is set even when no currency sequence is
        /// linked, which blocks every later credit.
        /// </summary>
        private void CreditAllRewards(List<ChallengesSequenceData> diffChallengesData)
        {
            if (_rewardScreenCurrencySequence != null)
            {
                _rewardScreenCurrencySequence.CrownsEarned = 0;
                _rewardScreenCurrencySequence.CrownShardsEarned = 0;
                _rewardScreenCurrencySequence.KudosEarned = 0;
                _rewardScreenCurrencySequence.FameEarned = 0;
                _rewardScreenCurrencySequence.LiveEventXpEarned = 0;
                foreach (ChallengesSequenceData challengesSequenceData in diffChallengesData)
                {
                    if (challengesSequenceData != null)
                    {
                        if(challengesSequenceData.ChallengeData != null && challengesSequenceData.ChallengeData.IsCompleted)
                        {
                            CreditRewards(challengesSequenceData.ChallengeData);
                        }
                        else if (challengesSequenceData.LiveEventChallengeData != null && challengesSequenceData.LiveEventChallengeData.IsCompleted())
                        {
                            CreditRewards(challengesSequenceData.LiveEventChallengeData);
                        }
                    }
                }
            }

            _allRewardsCredited = true;
        }

    }
}
