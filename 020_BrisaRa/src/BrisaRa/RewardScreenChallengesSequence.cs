/*
 * Plays the challenge part of a reward screen as a coroutine. It compares current challenges with
 * an earlier snapshot, builds one row per changed challenge and animates each row's progress from
 * the old value to the new one. When a completed row's animation reaches its check punch, that
 * challenge's reward is added to totals on a linked currency sequence. If fast-forward is active
 * after the row loop, the totals are rebuilt from every completed challenge, and a flag stops
 * later callbacks from adding again. Rewards are counted only if SetRewardScreenCurrencySequence
 * was called first, and all rows are closed and destroyed at the end.
 */
using DG.Tweening;
using FallGuys.Player.Protocol.Client.Challenges;
using FallGuys.Player.Protocol.Client.Episodes;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Play the reward sequence for challenges
    /// </summary>
    public class RewardScreenChallengesSequence : RewardScreenSequence
    {
        /// <summary>
        /// Number of rows after which each new row waits for its whole animation instead of the
        /// short gap; also the starting capacity of the row list.
        /// </summary>
        [SerializeField]
        private int _maxChallengesRows = 5;
        [SerializeField]
        private GameObject _challengePrefab = null;
        [SerializeField]
        private Transform _challengesContainer = null;

        /// <summary>
        /// Row n starts animating after _startAnimationDelay + _startAnimationOffset * (n - 1)
        /// seconds, so with the defaults the third row waits 0.5 + 0.3 * 2 = 1.1 s.
        /// </summary>
        [SerializeField]
        private float _startAnimationDelay = 0.5f;
        [SerializeField]
        private float _startAnimationOffset = 0.3f;
        /// <summary>
        /// Pause before the next row is built while the row limit has not been reached; rows
        /// started this way overlap.
        /// </summary>
        [SerializeField]
        private float _waitToShowNextChallenges = 0.2f;

        RewardScreenCurrencySequence _rewardScreenCurrencySequence;
        /// <summary>
        /// Set once all totals have been rebuilt in one pass, so CreditRewards ignores late
        /// callbacks from sequences that are still playing.
        /// </summary>
        bool _allRewardsCredited = false;

        /// <summary>
        /// Only the debug path does anything here; it swaps in a debug snapshot and changes the
        /// live challenge progress.
        /// </summary>
        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            // If we are testing this screen, add some of the debug challenges
            if (IsDebug)
            {
                AddDebugTestChallenges();
            }
        }

        /// <summary>
        /// Without this link, CreditRewards and CreditAllRewards add nothing to any total.
        /// </summary>
        public void SetRewardScreenCurrencySequence(RewardScreenCurrencySequence rewardScreenCurrencySequence)
        {
            _rewardScreenCurrencySequence = rewardScreenCurrencySequence;
        }

        public override IEnumerator PerformRoutine()
        {
            // With no challenge data in the snapshot, the routine ends at once, and nothing is
            // shown or credited.
            if (_previousSnapshot.ChallengesData != null)
            {
                // Optimize the lookups
                List<Challenges.ChallengeData> diffChallenges = Challenges.ChallengesManager.Instance.GetDiffChallenges(_previousSnapshot.ChallengesData);

                // Return if we don't have any challenges to display
                if (diffChallenges.IsNullOrEmpty())
                {
                    yield break;
                }

                //Sort the challenges
                diffChallenges.Sort((x, y) => y.IsCompleted.CompareTo(x.IsCompleted));

                // Allocate and preallocate memory (this reduces GC incidents)            
                List<GameObject> goRows = new List<GameObject>(_maxChallengesRows);
                Sequence animationSequence = DOTween.Sequence();

                _allRewardsCredited = false;

                // We only perform non-skippable animations for the max amount of rows 
                for (int i = 0; i < diffChallenges.Count; ++i)
                {
                    Challenges.ChallengeData challenge = diffChallenges[i];
                    if (challenge == null)
                    {
                        GDbg.DebugLogWarning($"PerformRoutine:cant find challenge at index:{i}");
                        continue;
                    }
                    // The earlier entry gives the row its starting state. Without it, the row
                    // cannot animate from the old value, so the challenge is skipped.
                    Challenges.ChallengeData previousChallengeData = _previousSnapshot.ChallengesData.GetChallenge(challenge.DataDto.Id);
                    if (previousChallengeData == null)
                    {
                        GDbg.DebugLogWarning($"PerformRoutine:cant find challengeId:{challenge.DataDto.Id} from the previousSnapshot");
                        continue;
                    }

                    // Instantiate the challenge row
                    GameObject challengeGO = Instantiate(_challengePrefab, _challengesContainer);
                    Challenges.ChallengesPostGameEntryViewModel rowViewmodel = challengeGO.GetComponent<Challenges.ChallengesPostGameEntryViewModel>();

                    // Track the rows used
                    goRows.Add(challengeGO);

                    // Prepare the challenge row elements (do the completed tweens directly)
                    rowViewmodel.SetData(previousChallengeData);
                    rowViewmodel.DoEntryTween();
                    // Moves the bar from the earlier progress to the current progress over
                    // timeToFillChallenges.
                    Tweener t = rowViewmodel.ChallengesEntryViewModel.SetCurrentProgressAnimated(challenge.DataDto.Progress,
                        _rewardScreenSettings.timeToFillChallenges, Ease.InOutSine).SetEase(_rewardScreenSettings.progressFillEase);

                    // Animation depends on whether the challenge is completed
                    animationSequence = DOTween.Sequence();
                    animationSequence.AppendInterval(_startAnimationDelay + (_startAnimationOffset * (goRows.Count - 1)));
                    animationSequence.Append(t);
                    if (challenge.IsCompleted)
                    {
                        // complete and update progress
                        animationSequence.Append(rowViewmodel.PunchCompletedCheck());
                        // The reward is credited at this point in the animation, so totals grow
                        // only as completed rows reach it.
                        animationSequence.AppendCallback(() => CreditRewards(challenge));
                        animationSequence.AppendInterval(0.1f);
                        animationSequence.Append(rowViewmodel.transform.DOPunchScale(Vector3.one * 0.1f, 0.25f, 10, 1f));
                    }

                    // Example with a limit of 5 and 7 challenges: rows 1 to 4 wait only the gap,
                    // and rows 5, 6 and 7 each wait for their full sequence, because the row count
                    // never drops. If the final challenges are skipped, no row waits here for the
                    // last sequence built.
                    if (goRows.Count >= _maxChallengesRows || (i + 1) == diffChallenges.Count)
                    {
                        // Wait for all animations
                        yield return animationSequence.WaitWhileSkippable(FastForwardEnabled);
                    }
                    else
                    {
                        // Next challenge row sequence will wait until the tween finishes or ticks
                        yield return CoroutineUtils.WaitForSecondsSkippable(_waitToShowNextChallenges, FastForwardEnabled);
                    }

                    // Tap pushed if skipEnabled
                    if (FastForwardEnabled())
                    {
                        // Kills only the newest sequence, without completing it, so its remaining
                        // callbacks do not run, and stops building rows.
                        DOTween.Kill(animationSequence, false);
                        break;
                    }
                }

                yield return CoroutineUtils.WaitForSecondsSkippable(0.5f, FastForwardEnabled);

                if (FastForwardEnabled())
                {
                    // Rebuilds the totals so that completed rows whose callbacks never fired are
                    // still counted.
                    CreditAllRewards(diffChallenges);
                }

                StopFastForward();
                // StopFastForward runs first, so the closing wait is not cut short by the earlier
                // tap.
                yield return DissapearAndDestroy(goRows);
            }
        }

        private IEnumerator DissapearAndDestroy(List<GameObject> goRows)
        {
            float waitTime = 0;
            foreach (GameObject challengeGO in goRows)
            {
                Challenges.ChallengesPostGameEntryViewModel anim = challengeGO.GetComponent<Challenges.ChallengesPostGameEntryViewModel>();
                if (anim != null)
                {
                    // waitTime keeps only the value from the last row that has the component. It
                    // stays 0 if the list is empty or no row has one.
                    waitTime = anim.DoCloseTween();
                }
                Destroy(challengeGO);
            }

            yield return CoroutineUtils.WaitForSeconds.Get(waitTime);

            // The caller's list is emptied after the wait, which drops the references to the
            // destroyed rows.
            goRows.Clear();
        }

        private void CreditRewards(Challenges.ChallengeData challenge)
        {
            // Nothing is added once _allRewardsCredited is set. CreditAllRewards relies on this
            // flag being set only after its own loop.
            if (challenge != null && _rewardScreenCurrencySequence != null && _allRewardsCredited == false)
            {
                string challengeRewardId = challenge?.DataDto?.RewardId;
                FG.Common.CMS.RewardContents rewardContentsCMS = challenge?.DataCMS?.Reward?.Contents;

                if (rewardContentsCMS != null)
                {
                    // Right now just look for the known items
                    if (rewardContentsCMS.Type == FG.Common.CMS.RewardContents.RewardType.Direct)
                    {
                        // Looks up each currency by its item id in the currencies group, then adds
                        // the result to the matching total.
                        int crowns = rewardContentsCMS.GetItemQuantity(FG.Common.CMS.RewardItem.RewardItemGroup.currencies, "crowns");
                        int crownShards = rewardContentsCMS.GetItemQuantity(FG.Common.CMS.RewardItem.RewardItemGroup.currencies, "crown_shards");
                        int kudos = rewardContentsCMS.GetItemQuantity(FG.Common.CMS.RewardItem.RewardItemGroup.currencies, "kudos");

                        _rewardScreenCurrencySequence.CrownsEarned += crowns;
                        _rewardScreenCurrencySequence.CrownShardsEarned += crownShards;
                        _rewardScreenCurrencySequence.KudosEarned += kudos;
                    }
                    else      // Fame Reward
                    {
                        if (Challenges.ChallengesManager.UseFameFallback())
                        {
                            // Fallback adds the fallback item's quantity to the matching currency
                            // total; any other item id adds nothing.
                            int quantity = rewardContentsCMS.Fame.FallBackItem.Quantity;
                            switch (rewardContentsCMS.Fame.FallBackItem.ItemId)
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
                            // Without the fallback, the fame quantity is added to the fame total.
                            _rewardScreenCurrencySequence.FameEarned += rewardContentsCMS.Fame.Quantity;
                        }
                    }
                }
            }
        }

        private void CreditAllRewards(List<Challenges.ChallengeData> challengeData)
        {
            if (_rewardScreenCurrencySequence != null)
            {
                // Zeroes the four totals first, discarding amounts added by callbacks that already
                // fired, so no challenge is counted twice.
                _rewardScreenCurrencySequence.CrownsEarned = 0;
                _rewardScreenCurrencySequence.CrownShardsEarned = 0;
                _rewardScreenCurrencySequence.KudosEarned = 0;
                _rewardScreenCurrencySequence.FameEarned = 0;

                foreach (Challenges.ChallengeData challenge in challengeData)
                {
                    if (challenge != null && challenge.IsCompleted)
                    {
                        CreditRewards(challenge);
                    }
                }
            }

            // Set after the loop so the calls inside it still pass CreditRewards' flag check; it
            // is set even when no currency sequence is linked.
            _allRewardsCredited = true;
        }

        private void AddDebugTestChallenges()
        {
            _previousSnapshot = ServiceDataSnapshot.CreateDebugChallengesSnapshot();

            if (_previousSnapshot.ChallengesData != null)
            {
                List<Challenges.ChallengeData> cachedChallengeData = Challenges.ChallengesManager.Instance.ActiveChallenges.GetAllChallenges();
                foreach (Challenges.ChallengeData challengeData in cachedChallengeData)
                {
                    ChallengeDto newChallenge = new ChallengeDto()
                    {
                        Id = challengeData.DataDto.Id,
                        Progress = Random.Range(challengeData.DataDto.Progress, challengeData.DataDto.Goal + 1),
                        Goal = challengeData.DataDto.Goal
                    };

                    // Replaces the DTO on the live active challenges; the new DTO carries only Id,
                    // Progress and Goal, and other fields are left at their defaults.
                    challengeData.DataDto = newChallenge;
                }
            }
        }
    }
}
