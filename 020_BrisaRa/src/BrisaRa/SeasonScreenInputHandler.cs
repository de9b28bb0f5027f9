/*
 * Season screen input handling on top of MenuInputHandler, reading Rewired actions. Tab buttons
 * fire onTabRight or onTabLeft, and base navigation runs too, except while SeasonScreenManager
 * shows the Rewards view, where all navigation is blocked. Each UpdateMiscInput pass also
 * broadcasts the plinth rotation axis for the main menu character.
 */
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace BrisaRa
{
    public class SeasonScreenInputHandler : MenuInputHandler
    {
        public delegate void GoToPage(int pageIndex, bool activateToggle);
        
        public event TabLeft onTabLeft;
        public event TabRight onTabRight;
        public delegate void TabLeft();
        public delegate void TabRight();

        [SerializeField] 
        private SeasonScreenManager _seasonScreenManager;

        private void StartNavigationResetTimer()
        {
            _canAcceptNavigationInput = false;
            _cooldownTimeRemaining = _navigationInputCooldown;
        }

        private bool AxisIsBelowThreshold(float axisValue)
        {
            return axisValue < 0.1f && axisValue > -0.1f;
        }
        
        protected override void UpdateMiscInput()
        {
            base.UpdateMiscInput();
            HandleCharacterRotation();
        }

        /// <summary>
        /// On the Rewards view this returns false before anything is read. Otherwise base
        /// navigation always runs because it is evaluated first, and next tab takes priority over
        /// previous tab in the same update.
        /// </summary>
        protected override bool UpdateNavigationInput()
        {
            if (_seasonScreenManager != null && _seasonScreenManager.IsOnSwitchableViewScreen(SeasonScreenManager.SeasonScreenSwitchableView.Rewards))
            {
                return false;
            }
            bool hasInput = false;
            if (_rewiredPlayer.GetButtonDown(RewiredConsts.Action.Menu_UINextTab))
            {
                hasInput = true;
                onTabRight?.Invoke();
            }
            else if(_rewiredPlayer.GetButtonDown(RewiredConsts.Action.Menu_UIPreviousTab))
            {
                hasInput = true;
                onTabLeft?.Invoke();
            }
            return base.UpdateNavigationInput() || hasInput;
        }
        
        /// <summary>
        /// The axis is negated, and values within 0.1 of zero become 0; the event is still
        /// broadcast then, which carries a zero rotation.
        /// </summary>
        private void HandleCharacterRotation()
        {
            float characterRotation = -_rewiredPlayer.GetAxis(RewiredConsts.Action.Menu_RotatePlinth);
            if (Mathf.Abs(characterRotation) < 0.1f)
            {
                characterRotation = 0;
            }
            Events.Broadcaster.Instance.Broadcast( new MainMenuCharacterRotateEvent(characterRotation) );
        }
    }
}
