/*
 * Fills the time-attack end-of-run screen for the focused player. Enabling the object registers
 * for ranking updates and redraws immediately, and each ranking update redraws again. UpdateScreen
 * compares the latest lap with the sorted lap times to pick the title ("new best" or "this run")
 * and the time difference shown by the best-score display. UpdateTitleText shows how many players
 * advance. The reset button raises the reset-input event and then the hide event.
 */
using System.Linq;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.UI;
using Events;
using Levels.TimeAttack;
using Rennelor.Tools.ParsingUtils;
using TMPro;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Responsible for the time trial end of run interface
    /// </summary>
    public class GameplayTimeAttackEndOfRunViewModel : GameplayViewModel
    {
        [SerializeField] private TimeAttackLeaderboardViewModel _timeAttackLeaderboardViewModel;
        [SerializeField] private TimeAttackEndOfRunLapDisplay _bestScoreDisplay;
        [SerializeField] private TextMeshProUGUI _largeTitleText;
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings;
        
        private Events.EventSystem.Handle? _handleTimeAttackRankingUpdated = null;

        public override void Initialise(ClientGameManager clientGameManager)
        {
            base.Initialise(clientGameManager);
            // The leaderboard is given the same client game manager that UpdateScreen reads on
            // enable.
            _timeAttackLeaderboardViewModel.Init(_clientGameManager);
        }

        private void OnEnable()
        {
            _handleTimeAttackRankingUpdated = Broadcaster.Instance.Register<TimeAttackRankingUpdated>(HandleTimeAttackRankingUpdated);
            UpdateScreen();
        }

        private void OnDisable()
        {
            if (_handleTimeAttackRankingUpdated != null)
            {
                Broadcaster.Instance.Deregister(_handleTimeAttackRankingUpdated);
                _handleTimeAttackRankingUpdated = null;
            }
        }

        private void UpdateScreen()
        {
            var timeAttackEntryUI = _clientGameManager.GetFocusedTimeAttackScoreEntryUI();
            var timeAttackStats = _clientGameManager.GetFocusedTimeAttackStats();

            var orderedLaps = timeAttackStats.GetSortedLapTimes;
            // Assumes at least one recorded lap; Last() and orderedLaps[0] both fail on an empty
            // set.
            var lastScore = timeAttackStats.GetLapTimes.Last();
            var bestScore = orderedLaps[0];
            // A personal best means the latest lap matches the first sorted entry, checked with
            // TimeAttackManager.IsTimeZero rather than exact float equality.
            var hasPersonalBest = TimeAttackManager.IsTimeZero(bestScore - lastScore);
            float? difference = default;

            // Difference stays null with a single lap. Otherwise, with laps 30, 28, 25 (latest 25,
            // sorted 25, 28, 30) it is 25 − 28 = −3 against the previous best. With laps 25, 28
            // (latest 28) it is 28 − 25 = +3 against the best.
            if (orderedLaps.Length > 1)
            {
                difference = lastScore - (hasPersonalBest ? orderedLaps[1] : bestScore);
            }
            
            var bestScoreTitleText = _localisedStrings.GetString(hasPersonalBest ? "timeattack_new_best" : "timeattack_this_run");

            _bestScoreDisplay.Setup(lastScore, difference, bestScoreTitleText, timeAttackEntryUI.isInDangerPosition);
            
            UpdateTitleText();
        }

        private void UpdateTitleText()
        {
            var numAdvancingPlayers = _clientGameManager.RequiredQualifiedPlayerCount;
            if (_clientGameManager.GameRules.IsFinalRound)
            {
                // In the final round, the key depends on whether one or several players win; the
                // count is then formatted into the localised text.
                var locKey = numAdvancingPlayers <= 1
                    ? "timeattack_best_time_wins"
                    : "timeattack_fastest_times_win";

                _largeTitleText.SetText(string.Format(_localisedStrings.GetString(locKey), numAdvancingPlayers));
            }
            else
            {
                _largeTitleText.SetText(string.Format(_localisedStrings.GetString("timeattack_top_qualify"), numAdvancingPlayers));
            }
        }

        private void HandleTimeAttackRankingUpdated(TimeAttackRankingUpdated evt)
        {
            UpdateScreen();
        }

        // Listeners

        public void OnResetButtonPressed()
        {
            Broadcaster.Instance.RaiseEvent(new OnTimeAttackResetInputPressed());
            Broadcaster.Instance.RaiseEvent(new TimeAttackHideEndOfRunEvent());
        }
    }
}
