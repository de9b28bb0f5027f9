/*
 * Adds character-plinth rotation to the shared menu input handling. On each misc-input update it
 * reads the rotate axis from the Rewired player, applies its own 0.1 deadzone and broadcasts the
 * value through one reused MainMenuCharacterRotateEvent. While enabled, it wires the first entry
 * of an optional EventTrigger to the cancel handler. Initialise must run before any update,
 * because it creates the event that HandleCharacterRotation mutates.
 */
using Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

//Dev
using FGDebug;
//Dev - End

namespace BrisaRa
{
    public class CharacterCustomiserInputHandler : MenuInputHandler
    {
        public delegate void GoToPageDelegate(int pageIndex, bool activateToggle);
        public delegate void TabLeftDelegate();
        public delegate void TabRightDelegate();

        public event GoToPageDelegate onGoToPage;

        [SerializeField] private EventTrigger _subMenuNavigationEventTrigger = null;
        private MainMenuCharacterRotateEvent _mainMenuCharacterRotateEvent;

        private void OnEnable()
        {
            if (_subMenuNavigationEventTrigger != null)
            {
                // Only triggers[0] is used, so an assigned trigger must have at least one entry,
                // or the indexer throws.
                _subMenuNavigationEventTrigger.triggers[0].callback.AddListener((eventData) => OnCancel());
            }
        }

        private void OnDisable()
        {
            if (_subMenuNavigationEventTrigger != null)
            {
                // RemoveAllListeners clears every listener on that callback, not just the one
                // added in OnEnable.
                _subMenuNavigationEventTrigger.triggers[0].callback.RemoveAllListeners();
            }
        }

        public override void Initialise()
        {
            base.Initialise();

            // Created once and then mutated and rebroadcast on every update, so no event is
            // allocated per frame.
            _mainMenuCharacterRotateEvent = new MainMenuCharacterRotateEvent(0f);
        }

        /// <summary>
        /// Puts the handler into the held state as if navigation were being held, and blocks input
        /// until the longer first-hold cooldown runs out.
        /// </summary>
        public void SimulateHoldNavigationInput()
        {
            IsHoldingNavigationInput = true;
            _canAcceptNavigationInput = false;
            _cooldownTimeRemaining = _navigationHoldFirstInputCooldown;
        }

        private void StartNavigationResetTimer()
        {
            _canAcceptNavigationInput = false;
            _cooldownTimeRemaining = _navigationInputCooldown;
        }

        private bool AxisIsBelowThreshold(float axisValue)
        {
            // Both bounds are strict, so exactly 0.1 or -0.1 counts as outside the threshold.
            return axisValue < 0.1f && axisValue > -0.1f;
        }

        protected override void UpdateMiscInput()
        {
            base.UpdateMiscInput();

            HandleCharacterRotation();
        }

        private void HandleCharacterRotation()
        {
            // The axis is negated, so a raw input of 0.5 becomes -0.5.
            float characterRotateAxis = -_rewiredPlayer.GetAxis(RewiredConsts.Action.Menu_RotatePlinth);

            // This is because we have our own deadzone, we wanted a larger one in this case
            if (Mathf.Abs(characterRotateAxis) < 0.1f)
            {
                characterRotateAxis = 0.0f;
            }

            // The value is broadcast on every update, even when it is zero, so listeners also see
            // the rotation stop. For example, a raw 0.05 becomes -0.05, falls inside the deadzone
            // and is sent as 0.
            _mainMenuCharacterRotateEvent.AxisValue = characterRotateAxis;
            Broadcaster.Instance.Broadcast<MainMenuCharacterRotateEvent>(_mainMenuCharacterRotateEvent);
        }
    }
}
