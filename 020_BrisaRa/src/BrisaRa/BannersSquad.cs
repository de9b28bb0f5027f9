/*
 * Drives the squad-mode banners on the client, from a player's own qualify or eliminate
 * interstitial through the round-over screen to the final result screen.
 * HandleServerPlayerProgress and HandleServerEndRound are the entry points: they record the local
 * player and pick a banner from ClientSquadManager data. State records which banner is up, and
 * each banner's callback sets it back to None. A round end that arrives while a banner is up is
 * deferred by a coroutine hosted on InGameBannersState until State returns to None. Reset clears
 * state, stops that coroutine and drops the game manager reference.
 */
using System.Collections;
using Events;
using FG.Common;
using static FG.Common.CommonEvents;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

namespace BrisaRa
{
    public class BannersSquad : IBannerBase
    {
        /// <summary>
        /// Title id handed to the winner screen by CreateMessageEpisodeWinSquad.
        /// </summary>
        public const string SQUADS_WINNER_BANNER_TITLE_ID = "winners";
        
        /// <summary>
        /// None means no banner is on screen, which is the only state that lets the round-over
        /// banner show straight away.
        /// </summary>
        private enum BannerActive
        {
            None,
            BannerSquadPlayerQualified,
            BannerSquadPlayerEliminated,
            EndRound,
            Qualified,
            Eliminated,
            Tied,
            EpisodeWin
        }

        private BannerActive State
        {
            get;
            set;
        }
        
        /// <summary>
        /// Kept so Reset can stop a deferred round-over that has not yet shown.
        /// </summary>
        private Coroutine _waitRoundEndCoroutine;
        
        /// <summary>
        /// Null means either no local player is known yet or their squad was already found
        /// eliminated; OnMessageRoundEnded treats null as a spectator and exits.
        /// </summary>
        private NetworkPlayerDataCommon _localPlayer;
        
        private ClientGameManager _clientGameManager;

        private readonly InGameBannersState _inGameBannersState;

        public BannersSquad(ClientGameManager clientGameManager, InGameBannersState inGameBannersState)
        {
            _clientGameManager = clientGameManager;
            _inGameBannersState = inGameBannersState;
        }

        /// <summary>
        /// Called for every player's progress, not only the local one. The local player is cached
        /// from its own event, and after that any event reruns the squad-eliminated check.
        /// Interstitial banners are only created from the local player's own event.
        /// </summary>
        public void HandleServerPlayerProgress(NetworkPlayerDataCommon _playerFinished, bool succeeded, bool isFinalRound, bool isLocalPlayer)
        {
            if (isLocalPlayer)
            {
                _localPlayer = _playerFinished;
            }

            if (_localPlayer != null)
            {
                if (ClientSquadManager.Instance.IsSquadEliminated(_localPlayer.SquadID))
                {
                    // this player's squad has been eliminated earlier in the game so banner is inappropriate - switch to spectator and display an eliminated banner
                    Broadcaster.Instance.Broadcast(new ClientGameManagerSpectatorModeChanged(true));
                    CreateMessageEliminatedSquad();
                    // Later progress events then skip this whole block until a new local event or
                    // a round end sets the reference again.
                    _localPlayer = null; // kill reference to prevent future messages
                }
                else
                {
                    if (isLocalPlayer)
                        CreateBanner(_localPlayer, succeeded, isFinalRound);
                }
            }
        }
        
        /// <summary>
        /// A round end during an interstitial is deferred rather than cutting it off; the deferral
        /// needs _inGameBannersState to host the coroutine.
        /// </summary>
        public void HandleServerEndRound(NetworkPlayerDataCommon localPlayer)
        {
            _localPlayer = localPlayer;

            if (State == BannerActive.None)
            {
                CreateMessageRoundEnded();
            }
            else
            {
                if (_inGameBannersState != null)
                    _waitRoundEndCoroutine = _inGameBannersState.StartCoroutine(WaitingToShowEndRound());
            }
        }
        
        /// <summary>
        /// A success in the final round shows nothing here; the episode-win screen comes later from
        /// OnMessageRoundEnded.
        /// </summary>
        private void CreateBanner(NetworkPlayerDataCommon _playerLocal, bool succeeded, bool isFinalRound)
        {
            if (succeeded)
            {
                if (!isFinalRound)
                {
                    CreateMessageSquadPlayerQualified(_playerLocal);
                }
            }
            else
            {
                CreateMessageSquadPlayerEliminated();
            }
        }
        
        private void CreateMessageSquadPlayerQualified(NetworkPlayerDataCommon _playerFinished)
        {
            // When every squad player has a final score or the timer has run out, the round-end
            // screens follow at once. The interstitial is skipped, and State None lets the
            // round-over banner show immediately.
            if (ClientSquadManager.Instance.AreAllSquadPlayersWithFinalScore() || 
                _clientGameManager.IsTimerEnded())
            {
                State = BannerActive.None;
                return;
            }
            
            int score = ClientSquadManager.Instance.GetSquadPlayerScore(_playerFinished);
            
            // Set before Show, so a round end arriving while this banner is up is deferred.
            State = BannerActive.BannerSquadPlayerQualified;
            AudioManager.PlayGameplayEndAudio(isVictory: true);
            QualifiedSquadScreenViewModel.Show(score, OnSquadPlayerQualifiedBannerEnd);
        }

        private void CreateMessageSquadPlayerEliminated()
        {
            if (ClientSquadManager.Instance.AreAllSquadPlayersWithFinalScore() || 
                _clientGameManager.IsTimerEnded())
            {
                State = BannerActive.None;
                return;
            }

            State = BannerActive.BannerSquadPlayerEliminated;

            AudioManager.PlayOneShot(AudioManager.EventMasterData.OutForNowMusic, Vector3.zero);
            EliminatedSquadScreenViewModel.Show(OnSquadPlayerEliminatedBannerEnd);
        }

        /// <summary>
        /// Both interstitial callbacks free the banner slot, which releases any waiting round-over,
        /// and then move the player to spectating.
        /// </summary>
        private void OnSquadPlayerQualifiedBannerEnd()
        {
            State = BannerActive.None;
            _clientGameManager.SwitchToSpectatorMode();
        }

        private void OnSquadPlayerEliminatedBannerEnd()
        {
            State = BannerActive.None;
            _clientGameManager.SwitchToSpectatorMode();
        }

        private bool CanShowRoundEndBanner()
        {
            return State == BannerActive.None;
        }
        
        /// <summary>
        /// Resumes only after an interstitial callback, or ExitGame or SwitchToSpectator, has set
        /// State back to None.
        /// </summary>
        private IEnumerator WaitingToShowEndRound()
        {
            // wait for the banner sequence to end
            yield return CoroutineUtils.WaitUntil(CanShowRoundEndBanner);

            CreateMessageRoundEnded();
        }
        
        private void CreateMessageRoundEnded()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.RoundOver, Vector3.zero);
            // Any state other than None makes a second round end arriving now wait for this
            // banner's callback.
            State = BannerActive.EndRound;
            RoundEndedScreenViewModel.Show(OnMessageRoundEnded, titleText: "round_over");
        }

        /// <summary>
        /// For example, if all squads qualified, two squads share the top of the leaderboard and
        /// this is not the final round, the tied screen shows. If instead the local squad qualified
        /// in the final round, the episode-win screen shows. Otherwise the qualified or eliminated
        /// screen shows.
        /// </summary>
        private void OnMessageRoundEnded()
        {
            State = BannerActive.None;
            if (_localPlayer == null || !_localPlayer.isParticipant)
            {
                // must be a spectator
                ExitGame();
            }
            else
            {
                // end of round check for squads
                bool allSquadsQualified = ClientSquadManager.Instance.AreAllSquadsQualified();

                if (allSquadsQualified &&
                    ClientSquadManager.Instance.GetWinnerSquads().Count > 1 &&  // 2 or more squads on the top of episode leaderboard
                    !_clientGameManager.IsFinalRound)
                {
                    // all squads have qualified and are tied on top of leaderboard, but game is NOT final 
                    CreateMessageTiedSquad();
                }
                else
                {
                    // Squad membership comes from the cached player's SquadID, which is non-null
                    // here because the spectator branch above handled null.
                    bool isLocalPlayerSquadQualified =
                        ClientSquadManager.Instance.GetPlayerQualifiedInSquads(_localPlayer.SquadID);
                    if (isLocalPlayerSquadQualified)
                    {
                        if (_clientGameManager.IsFinalRound)
                        {
                            CreateMessageEpisodeWinSquad();
                        }
                        else
                            CreateMessageQualifiedSquad();
                    }
                    else
                        CreateMessageEliminatedSquad();
                }
            }
        }

        /// <summary>
        /// The tied and qualified screens both close through ExitGame, which resets State to None.
        /// </summary>
        private void CreateMessageTiedSquad()
        {
            AudioManager.PlayGameplayEndAudio(isVictory: true);

            State = BannerActive.Tied;
            TiedSquadScreenViewModel.Show(ExitGame);
        }
        
        private void CreateMessageQualifiedSquad()
        {
            AudioManager.PlayGameplayEndAudio(isVictory: true);
            
            State = BannerActive.Qualified;
            global::BrisaRa.UI.QualifiedScreenViewModel.Show("qualified", ExitGame, null);
        }

        /// <summary>
        /// Can be reached both from a progress event and from the round end, so the guard below
        /// keeps a second call from restarting the screen and audio.
        /// </summary>
        private void CreateMessageEliminatedSquad()
        {
            if (State == BannerActive.Eliminated)
                return; // already eliminated so keep the screen the same as before

            if (State == BannerActive.BannerSquadPlayerEliminated)
            {
                // If still showing the interstitial banner, can SKIP it as now we're about to show the real thing... 
                // We used to add a callback to the interstitial to continue after, but in cases where the interstitial never hides
                // (network disconnects and some other cases) then the banners are never shown to the client so check below handles this
                Singleton<UIManager>.Instance.GetScreen<EliminatedSquadScreenViewModel>(ScreenStackType.Default)?.Hide();
            }
            
            AudioManager.PlayGameplayEndAudio(isVictory: false);
            
            State = BannerActive.Eliminated;
            
            // Both screens take the same spectate and exit callbacks; the flag only picks which
            // elimination screen is used.
            if (_clientGameManager.NoNewTeamsCouldQualify)
            {
                global::BrisaRa.EliminatedSquadEarlyScreenViewModel.Show(SwitchToSpectator, ExitGame, 5);
            }
            else
            {
                global::BrisaRa.EliminatedScreenViewModel.Show("eliminated", SwitchToSpectator, ExitGame, null, 5);
            }
        }
        
        private void SwitchToSpectator()
        {
            // Frees the banner slot before leaving, so a deferred round-over can run.
            State = BannerActive.None;
            
            // this is a safeguard - if game ended during elimination banners then skip spectator mode as it is not required
            if (!GlobalGameStateClient.Instance.GameStateView.IsGameEnded)
                _clientGameManager?.SwitchToSpectatorMode();
            else
            {
                ExitGame();
            }
        }
        
        private void CreateMessageEpisodeWinSquad()
        {
            AudioManager.PlayGameplayEndAudio(isVictory: true);
            
            State = BannerActive.EpisodeWin;
            // Closing this screen goes to the result state instead of ExitGame, and State is left
            // as EpisodeWin.
            global::BrisaRa.UI.WinnerScreenViewModel.Show(SQUADS_WINNER_BANNER_TITLE_ID, true, () => _clientGameManager.GotoResultState(), null);
        }
        
        /// <summary>
        /// Reset nulls _clientGameManager, so a screen callback that fires after Reset only clears
        /// State.
        /// </summary>
        private void ExitGame()
        {
            State = BannerActive.None;
            _clientGameManager?.HandlePlayerExitGame();
        }
        
        /// <summary>
        /// The coroutine is stopped through _inGameBannersState, which is readonly and never
        /// cleared, before the handle is dropped.
        /// </summary>
        public void Reset()
        {
            State = BannerActive.None;

            _localPlayer = null;
            
            if (_waitRoundEndCoroutine != null)
                _inGameBannersState.StopCoroutine(_waitRoundEndCoroutine);

            _waitRoundEndCoroutine = null;
            _clientGameManager = null;
        }
    }
}
