/*
 * Abstract base for one step of the reward screen. The screen first calls PrepareSequence with the
 * completed episode and the earlier service snapshot, then runs PerformRoutine as a coroutine.
 * PrepareSequence stores the debug flag and both inputs in fields before calling the subclass
 * hook, so subclasses can read the fields there. Fast-forward checks and stops are passed on to
 * the owning reward screen.
 */
using FallGuys.Player.Protocol.Client.Episodes;
using Rennelor.Tools.MVVM;
using System.Collections;
using UnityEngine;

namespace BrisaRa
{
    public abstract class RewardScreenSequence : ViewModel
    {
        [SerializeField] protected RewardScreenViewModel _rewardScreen = default;
        [SerializeField, DefaultToFirstInstance(typeof(RewardScreenSettings))] protected RewardScreenSettings _rewardScreenSettings = default;

        protected CompletedEpisodeDto _completedEpisodeDto;
        protected ServiceDataSnapshot _previousSnapshot;

        protected bool IsDebug { get; private set; }

        protected abstract void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot);

        /// <summary>
        /// Stores the inputs before calling the hook, so the hook sees the same values through its
        /// parameters and through the fields.
        /// </summary>
        public void PrepareSequence(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot, bool isDebug)
        {
            IsDebug = isDebug;

            _completedEpisodeDto = completedEpisodeDto;
            _previousSnapshot = previousSnapshot;

            PrepareSequenceImplementation(completedEpisodeDto, previousSnapshot);
        }

        public abstract IEnumerator PerformRoutine();

        /// <summary>
        /// Passed as a method group to the skippable waits, so the screen's fast-forward state is
        /// checked while the wait runs.
        /// </summary>
        protected bool FastForwardEnabled() => _rewardScreen.FastForwardEnabled();
        public void StopFastForward() => _rewardScreen.StopFastForward();
    }
}
