/*
 * Sets up the time attack HUD. When the game rules are not time attack, the object is disabled and
 * initialisation stops. Otherwise the localised strings are passed to the client game manager, and
 * the lap display, leaderboard and item popup children each get the manager.
 */
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// This class holds display logic for the UI in gameplay when in the time attack game mode.
    /// </summary>
    public class GameplayTimeAttackViewModel : GameplayViewModel
    {
        [SerializeField, DefaultToFirstInstanceAttribute( typeof( LocalisedStrings ) )]
        private LocalisedStrings                _localisedStrings;
        [SerializeField]
        private TimeAttackLeaderboardViewModel  _timeAttackLeaderboardViewModel;
        [SerializeField]
        private TimeAttackLapDisplay            _timeAttackLapDisplay;
        [SerializeField]
        private TimeAttackItemPopupManagerViewModel   _timeAttackItemPopupManager;

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );
            if( !_clientGameManager.GameRules.IsTimeAttackGameMode )
            {
                // The return skips the child Init calls, so in other modes the three children are
                // never initialised.
                gameObject.SetActive( false );
                return;
            }

            _clientGameManager.SetTimeAttackManagerLocalisedStrings( _localisedStrings );
            _timeAttackLapDisplay.Init( clientGameManager );
            _timeAttackLeaderboardViewModel.Init( clientGameManager );
            _timeAttackItemPopupManager.Init( clientGameManager );
        }
    }
}
