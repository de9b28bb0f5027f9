/*
 * RewardSequence stores the completed episode, the previous service snapshot and a debug flag,
 * then hands off to a subclass hook to prepare. Callers then run PerformRoutine as a coroutine,
 * and fast-forward queries and stops go to the reward screen. SeasonRewardSequence prepares
 * nothing, and its routine ends at once.
 */
using System.Collections;
using FallGuys.Player.Protocol.Client.Episodes;
using UnityEngine;

namespace BrisaRa
{
    public abstract class RewardSequence : Rennelor.Tools.MVVM.ViewModel
    {
        [SerializeField] protected RewardScreenViewModel _rewardScreen;
        
        [DefaultToFirstInstance(typeof(RewardScreenSettings))]
        [SerializeField] protected RewardScreenSettings _rewardScreenSettings;

        protected CompletedEpisodeDto _completedEpisodeDto;
        protected ServiceDataSnapshot _previousSnapshot;
        
        protected bool IsDebug { get; private set; }

        /// <summary>
        /// The fields are set before the hook runs, so both the hook and a later PerformRoutine can
        /// read them. Call this before PerformRoutine.
        /// </summary>
        public void PrepareSequence(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot, bool isDebug)
        {
            IsDebug = isDebug;
            _completedEpisodeDto = completedEpisodeDto;
            _previousSnapshot = previousSnapshot;
            PrepareSequenceImplementation(completedEpisodeDto, previousSnapshot);
        }
        
        protected abstract void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot);
        public abstract IEnumerator PerformRoutine();

        /// <summary>
        /// Both fast-forward members go straight to _rewardScreen, which must be assigned.
        /// </summary>
        protected bool FastForwardEnabled() => _rewardScreen.FastForwardEnabled();
        public void StopFastForward() => _rewardScreen.StopFastForward();
    }
    
    public class SeasonRewardSequence : RewardSequence
    {
        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
        }

        public override IEnumerator PerformRoutine()
        {
            yield break;
        }
    }
}
