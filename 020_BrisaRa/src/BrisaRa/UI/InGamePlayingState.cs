/*
 * Handles input while the player is actively playing. It reads Rewired player one, whose input map
 * and touch-menu prompt are set when focus is gained. Each in-focus update checks the input, and
 * the previous map state is restored on losing focus.
 */
using Rewired;
using System.Collections.Generic;

namespace BrisaRa.UI
{
    public class InGamePlayingState : InGameUiState
    {
        private Player _rewiredPlayer;

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );
            // Cached once so that each InFocusUpdate can poll it without looking it up again.
            _rewiredPlayer = ReInput.players.GetPlayer( ( int )RewiredConsts.Player.One );
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            RewiredManager.Instance.SetActiveMap( RewiredConsts.Map.InGameActivePlayer, ( int )RewiredConsts.Player.One );

            Events.Broadcaster.Instance.RaiseEvent( new NavPromptChanged( new Dictionary<NavPrompt, System.Action>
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
            // The else-if gives the menu priority: on a frame where both are pressed, no reset is
            // raised.
            if( _rewiredPlayer.GetButtonDown( RewiredConsts.Action.Default_OpenInGameMenu ) )
            {
                InGameOptionsMenuManager.Instance.ShowScreen();
            }
            else if( _clientGameManager.GameRules.IsTimeAttackGameMode && _rewiredPlayer.GetButton( RewiredConsts.Action.Default_ResetRun ) )
            {
                Events.Broadcaster.Instance.RaiseEvent( new OnTimeAttackResetInputPressed() );
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // Restores the maps that were active before SetActiveMap, so the next focused state
            // starts from them.
            RewiredManager.Instance.RestorePreviousMapState( ( int )RewiredConsts.Player.One, false );
        }
    }
}
