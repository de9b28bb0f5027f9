/*
 * Handles input on the time attack end-of-run screen for Rewired player one. Gaining focus
 * activates the run-complete map and offers only the touch-menu prompt. While in focus, the menu
 * button opens the options screen. A press of reset or submit broadcasts the event that hides the
 * end-of-run display. Losing focus restores the previous map state.
 */
using Rewired;

namespace BrisaRa.UI
{
    public class InGameTimeAttackEndOfRunState : InGameUiState
    {
        private Player _rewiredPlayer;

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );
            _rewiredPlayer = ReInput.players.GetPlayer( ( int )RewiredConsts.Player.One );
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // Only the run-complete map is made active, which leaves the actions read in
            // ProcessInput to that map.
            RewiredManager.Instance.SetActiveMap( RewiredConsts.Map.InGameTimeAttackRunComplete, ( int )RewiredConsts.Player.One );

            Events.Broadcaster.Instance.RaiseEvent( new NavPromptChanged( new System.Collections.Generic.Dictionary<NavPrompt, System.Action>
            {
                { NavPrompt.TouchMenu, InGameOptionsMenuManager.Instance.ShowScreen },
            } ) );
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            ProcessInput();
        }

        private void ProcessInput()
        {
            // The menu has priority, so a frame with both presses does not also hide the screen.
            if( _rewiredPlayer.GetButtonDown( RewiredConsts.Action.Default_OpenInGameMenu ) )
            {
                InGameOptionsMenuManager.Instance.ShowScreen();
            }
            else if( _rewiredPlayer.GetButtonDown( RewiredConsts.Action.Default_ResetRun ) || _rewiredPlayer.GetButtonDown( RewiredConsts.Action.Menu_UISubmit) )
            {
                Events.Broadcaster.Instance.Broadcast( new TimeAttackHideEndOfRunEvent() );
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            RewiredManager.Instance.RestorePreviousMapState( ( int )RewiredConsts.Player.One, false );
        }
    }

}
