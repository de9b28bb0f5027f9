/*
 * Reveals the player's round medals one by one on the reward screen after an episode.
 * PrepareSequence on the base class stores the episode, and then PrepareSequenceImplementation
 * publishes the round list and the count of qualified rounds for binding. PerformRoutine switches
 * the left container to the medal style, finds the badge views under the grid root and, for each
 * round in order, shows its result and plays medal sounds, pausing between rounds. Each pause can
 * be cut short by fast forward.
 */
using DG.Tweening;
using FallGuys.Player.Protocol.Client.Episodes;
using Rennelor.Tools.Utils;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrisaRa
{
    /// <summary>
    /// Runs after PrepareSequence has set _completedEpisodeDto, which both methods below read.
    /// </summary>
    public class RewardScreenRoundsSequence : RewardScreenSequence
    {
        // -- Public Fields
        [Header("References")]
        [SerializeField] private Transform _badgeGridRoot;

        // -- Public Propertiess
        public List<CompletedRoundDto> CompleteRoundsData 
        { 
            get => _completedRoundsData;
            set
            {
                _completedRoundsData = value;
                RaisePropertyChanged(nameof(CompleteRoundsData));
            }
        }

        public int QualifiedRoundCount { get; private set; }

        /// <summary>
        /// Built from the count, for example three qualified rounds out of five gives "Qualified
        /// rounds 3".
        /// </summary>
        public string QualifiedRoundText => $"Qualified rounds {QualifiedRoundCount}";

        // -- Protected Methods
        protected override void PrepareSequenceImplementation(CompletedEpisodeDto completedEpisodeDto, ServiceDataSnapshot previousSnapshot)
        {
            CompleteRoundsData = _completedEpisodeDto?.Rounds;
            // Counts only rounds whose Qualified flag is set.
            QualifiedRoundCount = _completedEpisodeDto.Rounds.Count(x => x.Qualified);

            // The count is set through a private setter that raises nothing, so both the count and
            // the derived text are announced here.
            RaisePropertiesChanged(nameof(QualifiedRoundCount), nameof(QualifiedRoundText));
        }

        // -- Public Methods
        public override IEnumerator PerformRoutine()
        {
            // Opening pause before any medal shows, with fast forward stopped afterwards so it
            // skips only this wait.
            yield return CoroutineUtils.WaitForSecondsSkippable(_rewardScreenSettings.timeBetweenRounds, FastForwardEnabled);
            StopFastForward();

            _rewardScreen.SetLeftContainerStyle(RewardScreenViewModel.LeftContainerStyle.Medals);

            // Waits one frame after switching the container style before the badges are collected
            // below.
            yield return null; // next frame

            RewardScreenBadgeViewModel[] badges = _badgeGridRoot.GetComponentsInChildren<RewardScreenBadgeViewModel>();
            // Loops over the episode's rounds and indexes the badges by the same position, so
            // badge i is taken to show round i.
            for (int i = 0; i < _completedEpisodeDto.Rounds.Count; i++)
            {
                badges[i].IsResultVisible = true;

                // The round index is passed as an audio parameter before the medal sound, for
                // example 0 for the first round and 2 for the third.
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.RewardMedalParam, i);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.RewardScreenMedal);

                // A lost medal adds a second sound, and a qualified badge with id "gold" adds a
                // gold sound; other qualified badges play only the base medal sound.
                if (badges[i].IsQualified == false)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.RewardScreenMedalLost);
                }
                else
                {
                    if (badges[i].BadgeId == "gold")
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.RewardScreenMedalGold);
                    }
                }

                yield return CoroutineUtils.WaitForSecondsSkippable(_rewardScreenSettings.timeBetweenRounds, FastForwardEnabled);
                StopFastForward();
            }

            // This final wait is not skippable, unlike the waits above.
            yield return CoroutineUtils.WaitForSeconds.Get(_rewardScreenSettings.waitTimeAfterRounds);
        }

        // -- Private Fields
        private List<CompletedRoundDto> _completedRoundsData = new List<CompletedRoundDto>();
    }
}
