using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BrisaRa;
using BrisaRa.Challenges;
using BrisaRa.LiveEvents;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using FallGuys.Player.Protocol.Client.Challenges;
using Rennelor.Tools.ParsingUtils;
using FallGuys.Player.Protocol.Client.LiveEvents;

/// <summary>
/// Handles the live events challenges sequence for the reward screen.
/// If the previous snapshot has a live event, it calculates the live event challenges that haven't been seen before and
/// shows their progress.
/// </summary>
public class RewardScreenLiveEventsSequence : RewardScreenSequence
{
    [SerializeField]
    int _maxLiveEventsRows = 5;
    [SerializeField]
    GameObject _eventChallengePrefab;
    [SerializeField]
    Transform _eventChallengesContainer;
    /// <summary> How many seconds after the game starts before showing challenges. </summary>
    [SerializeField]
    float _startAnimationDelay = 0.5f;
    /// <summary> How many seconds between showing each new row. </summary>
    [SerializeField]
    float _startAnimationOffset = 0.3f;

    /// <summary> How many seconds between fading out rows and showing next rows </summary>
    [SerializeField]
    float _waitToShowNextLiveEventChallenges = 0.2f;


    RewardScreenCurrencySequence _rewardScreenCurrencySequence;
    bool _allRewardsCredited = false;

    protected override void PrepareSequenceImplementation(FallGuys.Player.Protocol.Client.Episodes.CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
    {
        if(IsDebug)
        {
            AddDebugTestChallenges();
        }
    }

    public void SetRewardScreenCurrencySequence(RewardScreenCurrencySequence rewardScreenCurrencySequence)
    {
        _rewardScreenCurrencySequence = rewardScreenCurrencySequence;
    }

    public override IEnumerator PerformRoutine()
    {
        // Nothing is shown unless the previous snapshot had a live event.
        if(_previousSnapshot.LiveEvent == null)
        {
            yield break;
        }

        List<LiveEventChallengeData> challengeList = LiveEventsManager.Instance.GetDiffChallenges(_previousSnapshot.LiveEvent);
        if(challengeList.IsNullOrEmpty())
        {
            yield break;
        }

        //show completed first
        challengeList.Sort((x,y) =>
        {
            return y.IsCompleted().CompareTo(x.IsCompleted());
        });

        // Rows are shown in batches of at most _maxLiveEventsRows, then removed before the next
        // batch.
        var challengeGORows = new List<GameObject>(_maxLiveEventsRows);

        Sequence seqAnimations = DOTween.Sequence();
        _allRewardsCredited = false;

        for (int challengeId = 0; challengeId < challengeList.Count; challengeId++)
        {
            LiveEventChallengeData currentChallengeData = challengeList[challengeId];
            if (currentChallengeData == null)
            {
                Debug.LogError($"PerformRoutine:cant find challenge at index:{challengeId}");
                continue;
            }

            LiveEventChallengeData previousChallengeData = _previousSnapshot.LiveEvent.GetChallengeData(currentChallengeData.DataDto.Id);
            if (previousChallengeData == null)
            {
                Debug.LogError($"PerformRoutine:cant find challengeId:{currentChallengeData.DataDto.Id} from the previousSnapshot");
                continue;
            }

            // Despite its name, this is the current progress; the row starts from previous data
            // and tweens up to it.
            int beforeValue = currentChallengeData.DataDto.Progress.Value;

            GameObject liveChallengeGO = GameObject.Instantiate(_eventChallengePrefab, _eventChallengesContainer);
            var challengeViewModel = liveChallengeGO.GetComponent<LiveEventsChallengeViewModel>();
            challengeGORows.Add(liveChallengeGO);

            challengeViewModel.DisableTextAnimation = true;
            challengeViewModel.SetData(previousChallengeData);
            // Completion is judged from current progress against the CMS target, for example 10
            // out of 10 counts as completed.
            bool isCompleted = beforeValue >= currentChallengeData.DataCMS.Goal.Target.Value;

            challengeViewModel.ChallengeAnims.DoEntryTween(isCompleted);

            Tween progressTween = challengeViewModel.SetCurrentProgressAnimated(beforeValue, _rewardScreenSettings.timeToFillLiveEventChallenge).SetEase(_rewardScreenSettings.progressFillEase);

            seqAnimations = DOTween.Sequence();
            // Rows in a batch start staggered: with the defaults the third row waits 0.5 + 0.3 × 2
            // = 1.1 seconds.
            seqAnimations.AppendInterval(_startAnimationDelay + _startAnimationOffset * (challengeGORows.Count -1));
            seqAnimations.Append(progressTween);

            if(isCompleted)
            {
                seqAnimations.Append(challengeViewModel.ChallengeAnims.PunchCompletedCheck());

                //live event xp only awarded when is completed
                seqAnimations.AppendCallback(() => CreditRewards(currentChallengeData));
                seqAnimations.AppendInterval(.1f);
                seqAnimations.Append(challengeViewModel.transform.DOPunchScale(Vector3.one * .1f, .25f));
            }

            //clean the rows
            if (challengeGORows.Count >= _maxLiveEventsRows || challengeId+1 == challengeList.Count)
            {         
                yield return CoroutineUtils.WaitWhileSkippable(seqAnimations, FastForwardEnabled);

                //wait a bit to show next live event challenges
                yield return CoroutineUtils.WaitForSecondsSkippable(_waitToShowNextLiveEventChallenges, FastForwardEnabled);
                yield return DissapearAndDestroy(challengeGORows);
            }
            // On fast forward the loop stops and rewards are recounted from the full list below.
            if (FastForwardEnabled())
            {
                DOTween.Kill(seqAnimations);
                break;
            }
        }

        //for live events the server knows the progress state, so the we must tween the last segments of rows
        yield return CoroutineUtils.WaitForSecondsSkippable(0.5f, FastForwardEnabled);

        if (FastForwardEnabled())
        {
            // Replaces any partial XP credited so far, so nothing is counted twice.
            CreditAllRewards(challengeList);
        }
        StopFastForward();

        // Removes rows left over when the loop broke out early; an empty list waits zero seconds.
        yield return DissapearAndDestroy(challengeGORows);
    }

    IEnumerator DissapearAndDestroy(List<GameObject> goRows)
    {
        // Waits only for the last row's close tween, so every row should close in the same time.
        float waitTime = 0;
        foreach (GameObject liveGO in goRows)
        {
            LiveEventsChallengeAnims anim = liveGO.GetComponent<LiveEventsChallengeAnims>();
            if (anim != null)
            {
                waitTime = anim.DoCloseTween();
            }
        }
        yield return CoroutineUtils.WaitForSeconds.Get(waitTime);

        foreach (GameObject liveGO in goRows)
        {
            // Destroyed once its close tween has been awaited.
            Destroy(liveGO);
        }
        goRows.Clear();
    }

    void CreditRewards(LiveEventChallengeData challenge)
    {
        //each challenge awards xp independently, so we must add only completed challenges in this batch of challenges that are seen
        if (challenge != null && _rewardScreenCurrencySequence != null && !_allRewardsCredited)
        {
            _rewardScreenCurrencySequence.LiveEventXpEarned += challenge.DataCMS.XpAwarded;
        }
    }

    /// <summary>
    /// to be used in fast forward to ensure all rewards are awarded
    /// </summary>
    /// <param name="challengeData"></param>
    void CreditAllRewards(List<LiveEventChallengeData> challengeData)
    {
        if (_rewardScreenCurrencySequence != null)
        {
            // Resets the total before recounting every completed challenge.
            _rewardScreenCurrencySequence.LiveEventXpEarned = 0;
            foreach (var challenge in challengeData)
            {
                if (challenge != null && challenge.IsCompleted())
                {
                    CreditRewards(challenge);
                }
            }
        }
        _allRewardsCredited = true;
    }

    void AddDebugTestChallenges()
    {
        //force already some progress in the server response
        //fake a previous snapshot in the debug menu
        _previousSnapshot = ServiceDataSnapshot.CreateDebugLiveEventsSnapshot();

        if (_previousSnapshot.LiveEvent != null)
        {
            DebugPrintLiveEvent("RewardScreenLiveEventsSequence:PreviousLiveEvent", _previousSnapshot.LiveEvent);

            foreach (var challengeCMS in LiveEventsManager.Instance.GetActiveLiveEvent().ChallengeDatas)
            {
                LiveEventChallengeDto challengeDto = new LiveEventChallengeDto()
                {
                    Id = challengeCMS.DataDto.Id,
                    Progress = UnityEngine.Random.Range(challengeCMS.DataDto.Progress.GetValueOrDefault(), challengeCMS.DataCMS.Goal.Target.Value + 1),
                };

                challengeCMS.DataDto = challengeDto;
            }

            DebugPrintLiveEvent("RewardScreenLiveEventsSequence:CurrentLiveEvent", LiveEventsManager.Instance.GetActiveLiveEvent());
        }
    }

    void DebugPrintLiveEvent(string title, LiveEventData eventData)
    {
        if (eventData != null)
        {
            string data = "//////////////////////\n";
            // Challenge lines follow on from this line with no line break between them.
            data += $"{title}\n LiveEventId:{((CMSDataGroup)eventData.DataCMS).Id}";

            foreach (var challenge in eventData.ChallengeDatas)
            {
                data += $"Progress:{challenge.DataDto.Progress} target:{challenge.DataCMS.Goal.Target.Value}\n";
            }
            data += "//////////////////////";
            Debug.Log(data);
        }
    }
}
