/*
 * Plays the 3-2-1 countdown once per instance. PlayAnimation starts a coroutine that waits for the
 * game state to begin counting down, then plays the opening stinger. Each frame it rounds the
 * remaining time up and plays the matching animation and voice line whenever that whole number
 * drops. When counting down ends, it plays the Go and start-play audio and broadcasts
 * IntroCountdownEndedEvent.
 */
using Events;
using System.Collections;
using FG.Common;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Plays the 3-2-1-Go countdown animations and audio before a round starts.
    /// </summary>
    public class CountdownViewModel : Rennelor.Tools.MVVM.ViewModel
    {
        [SerializeField] private Animator _countdownAnimator;

        private int _previousCountdown;
        private bool _countdownStarted;

        private IEnumerator _countdownCoroutine;
        
        private IGameStateView GameState => GameStateView.Instance;

        public void PlayAnimation()
        {
            // The flag is set inside the coroutine and nothing here clears it, so later calls are
            // ignored.
            if (!_countdownStarted)
            {
                StartCoroutine(DetermineCountdownState());
            }
        }

        private IEnumerator DetermineCountdownState()
        {
            // int.MaxValue makes the first reading always count as a drop.
            _previousCountdown = int.MaxValue;
            _countdownStarted = true;
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGameCountingDown);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownStinger);
            while (GameState.IsGameCountingDown)
            {
                // Rounding up means 2.3 seconds remaining reads as 3, so "3" plays for the whole
                // span between 3 and 2 seconds left.
                var countdownLeft = Mathf.CeilToInt(GameState.CountdownTimeRemaining);
                if (countdownLeft < _previousCountdown)
                {
                    string audioToPlay = null;

                    // Values above 3 or at 0 still update _previousCountdown but play nothing.
                    switch (countdownLeft)
                    {
                        case 3:
                            audioToPlay = AudioManager.EventMasterData.MatchStartCountdownThree;
                            _countdownAnimator.Play("Countdown_anim3");
                            break;
                        case 2:
                            audioToPlay = AudioManager.EventMasterData.MatchStartCountdownTwo;
                            _countdownAnimator.Play("Countdown_anim2");
                            break;
                        case 1:
                            audioToPlay = AudioManager.EventMasterData.MatchStartCountdownOne;
                            _countdownAnimator.Play("Countdown_anim1");
                            break;
                    }

                    if (audioToPlay != null)
                    {
                        AudioManager.PlayOneShot(audioToPlay);
                    }

                    _previousCountdown = countdownLeft;
                }

                // Re-checks every frame, so a skipped second (for example 3 straight to 1) plays
                // only the number reached.
                yield return null;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.MatchStartCountdownGo);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.StartPlay);
            Broadcaster.Instance.Broadcast(new IntroCountdownEndedEvent());
        }
    }
}
