/*
 * Chooses and sequences the end-of-round banners for the local player: qualified, eliminated,
 * round over and episode winner, with team texts when the game rules supply them.
 * HandleServerPlayerProgress reacts to the local player finishing and may show a qualified or
 * eliminated banner at once. HandleServerEndRound shows the round-over banner, or, while another
 * banner is still up, starts a coroutine that waits for State to return to None. The banner
 * callbacks reset State, and OnMessageRoundOverClosed reads the shown flag to choose between
 * leaving the game and showing a follow-up result banner. Reset clears this shared state and stops
 * any pending wait.
 */
using UnityEngine;
using System.Collections;

using Rennelor;
using Rennelor.Tools.Utils;

using FG.Common;
using BrisaRa;
using BrisaRa.UI;
using MIVAREX.Utility;

namespace BrisaRa
{
public class BannersDefault : IBannerBase
{
    /// <summary>
    /// Kept so Reset can stop the wait started by HandleServerEndRound; the coroutine runs on
    /// _inGameBannersState, which supplies StartCoroutine and StopCoroutine.
    /// </summary>
    private Coroutine _waitRoundEndCoroutine;
    private NetworkPlayerDataCommon _localPlayer;
    private ClientGameManager _clientGameManager;
    private readonly InGameBannersState _inGameBannersState;
        
    /// <summary>
    /// Which banner is on screen; None is the only value that lets the round-over banner start, as
    /// CanShowRoundEndBanner checks.
    /// </summary>
    private enum BannerActive
    {
        None,
        EndRound,
        Qualified,
        Eliminated
    };
    
    private BannerActive State { get; set; }

    /// <summary>
    /// Set once a qualified, team-won, eliminated or team-lost banner has appeared; when the
    /// round-over banner closes, true means the player already saw their result, so the flow leaves
    /// the game instead of showing a second one.
    /// </summary>
    private bool _isEliminateOrQualifiedMessageShowed = false;

    public BannersDefault(
        ClientGameManager clientGameManager,
        InGameBannersState inGameBannersState
    ) {
        _clientGameManager = clientGameManager;
        _inGameBannersState = inGameBannersState;
        
    }

    /// <summary>
    /// Updates for other players return before anything happens, and the local player's data is
    /// kept for OnMessageRoundOverClosed. Time attack and team games show nothing here and get
    /// their result banner from the round-end path.
    /// </summary>
    public void HandleServerPlayerProgress(NetworkPlayerDataCommon _playerFinished, bool succeeded, bool isFinalRound, bool isLocalPlayer)
    {   
        if (isLocalPlayer)
        {
            _localPlayer = _playerFinished;
        }
        else
        {
            return;
        }
        
        if ( _clientGameManager.GameRules.IsTimeAttackGameMode )
        {
            // time attack passes messages through a different route
            return;
        }

        if ( UseTeamBanners )
        {
            // wait for message killfeed to move through to end of round.
            return;
        }

        CreateBanner(succeeded, isFinalRound);
    }

    /// <summary>
    /// True only when every condition holds, including a text for this team: for team id 2, an
    /// array of 3 texts passes and an array of 2 fails, which keeps the qualified-text index used
    /// by the team win banners in range.
    /// </summary>
    private bool UseTeamBanners => _clientGameManager.GameRules.IsTeamGameMode // needs to be team game mode 
        && ClientGameManager.LocalPlayerTeamId != (int)FGConstants.TeamColours.None // local player is in a team 
        && _clientGameManager.GameRules.TeamQualifiedBannerTexts != null // has strings set up 
        && _clientGameManager.GameRules.TeamQualifiedBannerTexts.Length > ClientGameManager.LocalPlayerTeamId; // has strings for this team id 

    private bool DidThisPlayerWin => _clientGameManager.PlayerSucceeded;

    private bool DidThisPlayerWinFinalRound => _clientGameManager.IsFinalRound && DidThisPlayerWin;

    public void HandleServerEndRound(NetworkPlayerDataCommon localPlayer)
    {
        _localPlayer = localPlayer;

        // With no banner up, the round-over step runs at once; otherwise the coroutine runs it
        // once the current banner's callback sets State back to None. Without a banners state
        // object nothing is scheduled.
        if (State == BannerActive.None)
        {
            CreateMessageRoundEnded();
        }
        else
        {
            // we need to wait for one of the other banners to resolve first before going to the round end banner
            // this is a complex flow and waiting here covers nearly all cases
            if (_inGameBannersState != null)
                _waitRoundEndCoroutine = _inGameBannersState.StartCoroutine(WaitingToShowEndRound());
        }
    }

    #region CreateBanners

    private void CreateBanner(bool succeeded, bool isFinalRound)
    {
        if (succeeded)
        {
            // A qualified banner appears unless this is a final round in a non-solo-scoring mode
            // with no qualification percentage. For example, a final team round with percentage 0
            // shows nothing here, while the same round with percentage 10, or any non-final round,
            // shows it; its callback moves the player to spectating.
            if (!(isFinalRound && !_clientGameManager.GameRules.IsSoloScoringGameMode) || _clientGameManager.GameRules.QualificationPercentage > 0)
            {
                CreateMessageQualified(
                    OnMessageQualifiedEnded
                );
            }
        }
        else
        {
            CreateMessageEliminated();
        }
    }

    private bool CanShowRoundEndBanner()
    {
        return State == BannerActive.None;
    }

    IEnumerator WaitingToShowEndRound()
    {
        // wait until the high priority banner has exited to show the round end
        // When timeout is triggered it needs to be able to play before the round end UI plays otherwise two banners will play around the same time
        yield return CoroutineUtils.WaitUntil(CanShowRoundEndBanner);

        CreateMessageRoundEnded();
    }
    
    private void CreateMessageRoundEnded()
    {
        // A final-round win skips the round-over banner and goes straight to the episode winner
        // screen.
        if (DidThisPlayerWinFinalRound)
        {
            HandleWonEpisode();
        }
        else
        {
            CreateMessageRoundOver();
        }
    }
    
    private void CreateMessageRoundOver()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.RoundOver, Vector3.zero);
        
        // State stays EndRound until OnMessageRoundOverClosed, so a later round-end call waits
        // behind this banner.
        State = BannerActive.EndRound;
        
        var localiseId = _clientGameManager.GameRules.IsTimeAttackGameMode ? FGCMSLangKeys.timeattack_time_up : FGCMSLangKeys.round_over;
        RoundEndedScreenViewModel.Show(OnMessageRoundOverClosed, localiseId);
    }

    private void OnMessageRoundOverClosed()
    {
        State = BannerActive.None;

        if ( !Singleton<GlobalGameStateClient>.Instance.IsInGameplay )
        {
            GDbg.DebugLog( "[BannersDefault] Exiting flow after round ended message disappeared, we're no longer in an episode" );
            return;
        }

        // Without local player data, or for a non-participant, there is no result to show, so the
        // game is left.
        if (_localPlayer == null || !_localPlayer.isParticipant)
        {
            ExitGame();

            return;
        }

        // If the result banner already appeared through HandleServerPlayerProgress, the player
        // leaves; otherwise the win or loss banner is shown now, which is the path for team and
        // time attack rounds that skipped it earlier.
        if (DidThisPlayerWin)
        {
            if (_clientGameManager.IsFinalRound)
            {
                HandleWonEpisode();
            }
            else if(_isEliminateOrQualifiedMessageShowed)
            {
                ExitGame();
            }
            else
            {
                HandleWonRound();
            }
        }
        else
        {
            if(_isEliminateOrQualifiedMessageShowed)
            {
                ExitGame();
            }
            else
            {
                HandleLostRound();
            }
        }
    }

    private void HandleWonEpisode()
    {
        if (UseTeamBanners)
        {
            CreateMessageTeamWonEpisode();
        }
        else
        {
            CreateMessageWonEpisode();
        }
    }

    private void HandleWonRound()
    {
        if (UseTeamBanners)
        {
            // Here the banner's callback is ExitGame, so closing it leaves the game rather than
            // spectating.
            CreateMessageTeamWon(ExitGame);
        }
        else
        {
            CreateMessageQualified(ExitGame);
        }
    }

    private void HandleLostRound()
    {
        if (UseTeamBanners)
        {
            CreateMessageTeamLost();
        }
        else
        {
            CreateMessageEliminated();
        }
    }

    private void CreateMessageWonEpisode()
    {
        AudioManager.PlayGameplayEndAudio(true);

        // Closing the winner screen moves the client to the result state; the team variant below
        // passes no time attack entry.
        WinnerScreenViewModel.Show(FGCMSLangKeys.winner, true, () => _clientGameManager.GotoResultState(), GetTimeAttackEntry());
    }

    private void CreateMessageTeamWonEpisode()
    {
        AudioManager.PlayGameplayEndAudio(true);

        var text = _clientGameManager.GameRules.TeamQualifiedBannerTexts[ClientGameManager.LocalPlayerTeamId];

        WinnerScreenViewModel.Show(text, true, () => _clientGameManager.GotoResultState());
    }

    private void ExitGame()
    {
        //Going through the page routing system back to main menu
        _clientGameManager?.HandlePlayerExitGame();
    }
    
    private void CreateMessageQualified(System.Action callback)
    {
        AudioManager.PlayGameplayEndAudio(true);

        // Setting State makes a round-end call wait until a callback sets it back to None.
        State = BannerActive.Qualified;

        _isEliminateOrQualifiedMessageShowed = true;
        
        QualifiedScreenViewModel.Show(FGCMSLangKeys.qualified, callback, GetTimeAttackEntry());
    }

    private void CreateMessageTeamWon(System.Action callback)
    {
        AudioManager.PlayGameplayEndAudio(true);

        State = BannerActive.Qualified;

        _isEliminateOrQualifiedMessageShowed = true;
        
        var text = _clientGameManager.GameRules.TeamQualifiedBannerTexts[ClientGameManager.LocalPlayerTeamId];

        WinnerScreenViewModel.Show(text, false, callback, GetTimeAttackEntry());
    }

    private void CreateMessageEliminated()
    {
        AudioManager.PlayGameplayEndAudio(false);

        _isEliminateOrQualifiedMessageShowed = true;

        State = BannerActive.Eliminated;

        // The eliminated screen gets two callbacks: SwitchToSpectator, which also resets State,
        // and ExitGame.
        EliminatedScreenViewModel.Show(FGCMSLangKeys.eliminated, SwitchToSpectator, ExitGame, GetTimeAttackEntry());
    }

    private void CreateMessageTeamLost()
    {
        AudioManager.PlayGameplayEndAudio(false);

        _isEliminateOrQualifiedMessageShowed = true;

        State = BannerActive.Eliminated;
        
        var text = _clientGameManager.GameRules.TeamEliminatedBannerTexts[ClientGameManager.LocalPlayerTeamId];

        EliminatedScreenViewModel.Show(text, SwitchToSpectator, ExitGame);
    }

    #endregion

    #region Callbacks
    private void SwitchToSpectator()
    {
        State = BannerActive.None;

        // Spectating is entered only while the game continues; once it has ended the player leaves
        // instead.
        if( !Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGameEnded )
        {
            _clientGameManager.SwitchToSpectatorMode();
        }
        else
        {
            ExitGame();
        }
    }

    private void OnMessageQualifiedEnded()
    {
        State = BannerActive.None;

        _clientGameManager.SwitchToSpectatorMode();
    }
    #endregion

    /// <summary>
    /// Stops any pending round-end wait so it cannot show a banner after the reset, and drops the
    /// game manager along with the per-round state.
    /// </summary>
    public void Reset()
    {
        State = BannerActive.None;
        _localPlayer = null;
        if (_waitRoundEndCoroutine != null)
        {
            _inGameBannersState.StopCoroutine(_waitRoundEndCoroutine);
        }
        _waitRoundEndCoroutine = null;
        _isEliminateOrQualifiedMessageShowed = false;
        _clientGameManager = null;
    }

    private TimeAttackUI.TimeAttackEntryUI GetTimeAttackEntry()
    {
        // Only time attack rounds pass a score entry to the banners; other modes pass null.
        return _clientGameManager.GameRules.IsTimeAttackGameMode ? _clientGameManager.GetFocusedTimeAttackScoreEntryUI() : null;
    }

}
}
