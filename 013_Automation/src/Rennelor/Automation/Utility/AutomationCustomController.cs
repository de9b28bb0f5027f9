using Rewired;
using System;
using System.Collections;
using UnityEngine;

namespace Rennelor.Automation.Utility
{
    /// <summary>
    /// Virtual gamepad base class that drives a Rewired player through a per-frame input loop.
    /// Subclasses set their fields, push them in UpdateController and release them in ResetInput.
    /// </summary>
    public class AutomationCustomController : MonoBehaviour
    {
        public bool InputActive { get => _inputActive; }
        public int PlayerNumber { get { return _playerNumber; } }
        protected CustomController _controller;

        // Number of the Player object that this Rewired CustomController is associated with
        private int _playerNumber = -1;

        // Indicates whether the input loop is currently running
        private bool _inputActive = false;

        // The Rewired Player for this controller
        private Player _player;

        // The input loop coroutine to support ending it
        private Coroutine _inputLoop;

        /// <summary>
        /// Initializes the controller.
        /// </summary>
        public virtual void Init(int playerNumber, params int[] categoryIds)
        {
            // The player number must be stored before any map calls, because PlayerNumber reports
            // -1 until Init runs.
            _playerNumber = playerNumber;

            _player = ReInput.players.GetPlayer(playerNumber);
            _controller = ReInput.controllers.CreateCustomController(0);
            // The controller is added without removing the player's other controllers, so real
            // devices stay assigned alongside it.
            _player.controllers.AddController(_controller, false);

            //Reset the active maps for the given player by disabling every category
            Type t = typeof(RewiredConsts.Category);
            // The category count comes from the number of public fields on RewiredConsts.Category.
            // This assumes the category ids run from 0 to count-1 with no gaps.
            int numCat = t.GetFields().Length;
            for (int i = 0; i < numCat; i++)
            { 
                RewiredManager.Instance.DisableMap(i, playerNumber);
            }

            // Enable the provided categories (and load their maps)
            foreach (int catId in categoryIds)
            {
                // Maps are loaded from layout 0 and start enabled. The categories are enabled only
                // after every category has been disabled, so only the ones passed in stay active.
                _player.controllers.maps.LoadMap(ControllerType.Custom, _controller.id, catId, 0, true);
                RewiredManager.Instance.EnableMap(catId, playerNumber, false);
            }

            // Without this, input from the virtual controller would be ignored whenever the game
            // window loses focus, for example during unattended test runs.
            ReInput.configuration.ignoreInputWhenAppNotInFocus = false;

            // Start the instance input loop
            ToggleActive(true);

            //Activate the menu control map
            SetRewiredActiveMap(RewiredManager.MenuControlMap);
        }

        /// <summary>
        /// This coroutine is responsible for updating the controller every frame and resetting
        /// its state when needed.
        /// </summary>
        public IEnumerator InputLoop()
        {
            // Each pass sets state, then pushes it to Rewired, then resets it and yields.
            // Reversing this order would release one-frame presses before Rewired ever sees them.
            while (_inputActive)
            {
                UpdateState();
                UpdateController();
                yield return ResetInput();
            }
        }

        /// <summary>
        /// Handles the processing required to update the internal state of the controller.
        /// This is called before UpdateController.
        /// </summary>
        public virtual void UpdateState() { }

        /// <summary>
        /// Updates the state of the Rewired custom controller where appropriate.
        /// </summary>
        public virtual void UpdateController() { }

        /// <summary>
        /// Implement this coroutine to perform any resetting of the controller's input state.
        /// This is necessary for certain actions.
        /// </summary>
        public virtual IEnumerator ResetInput()
        {
            yield return null;
        }

        /// <summary>
        /// Sets the Rewired active map using the provided integer.
        /// </summary>
        public void SetRewiredActiveMap(int map)
        {
            // The map is set for the player number that was passed to Init.
            RewiredManager.Instance.SetActiveMap(map, _playerNumber, false, false);
        }

        /// <summary>
        /// Toggles instance active state.
        /// </summary>
        public void ToggleActive(bool active)
        {
            // Only one loop runs at a time. Calling ToggleActive(true) twice will not start a
            // second coroutine, and setting the flag to false also ends the while loop.
            _inputActive = active;
            if (_inputActive)
            {
                if (_inputLoop == null)
                {
                    _inputLoop = StartCoroutine(InputLoop());
                }
            }
            else
            {
                if (_inputLoop != null)
                {
                    StopCoroutine(_inputLoop);
                    _inputLoop = null;
                }
            }
        }

        /// <summary>
        /// Enables the provided keyboard and all its maps
        /// </summary>
        public void SetKeyboardAsActive(int playerNumber, params int[] categoryIds)
        {
            // The player number is also used as the layout passed to LoadMap.
            var keyboard = ReInput.controllers.Keyboard;
            _player.controllers.AddController(keyboard, false);

            // Enable all standard maps on keyboard
            foreach (int catId in categoryIds)
            {
                // The map is loaded as a Keyboard controller type.
                _player.controllers.maps.LoadMap(ControllerType.Keyboard, keyboard.id, catId, playerNumber, true);
                RewiredManager.Instance.EnableMap(catId, playerNumber, false);
            }

            // Notify the RM that the controllers have changed and that it should reload the input maps
            RewiredManager.Instance.BroadcastChangedControllers(keyboard);
        }
    }
}
