/*
 * Base class for controls option rows. On Awake it finds the nearest ExtraControlsSettings parent,
 * takes that parent's input handler and keyboard-mode flag, and hides the row when
 * ShouldShowOption returns false. Subclasses use the flag to choose mouse or joystick maps for the
 * first Rewired player.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine.Events;
using Controller = Rewired.Controller;

namespace BrisaRa
{
    public abstract class ControlsOptionViewModel : OptionViewModel
    {
        protected ExtraControlsSettings _viewModel;
        protected bool _keyboardMode;
        
        public override string TrackingCategory => _keyboardMode ? "Keyboard settings" : "Controller settings";
        /// <summary>
        /// Shared between lookups, so each caller must clear it before filling it.
        /// </summary>
        protected List<ActionElementMap> _reusableMapsList = new List<ActionElementMap>();

        protected Player RewiredPlayer
        {
            get
            {
                return ReInput.players.GetPlayer(0);
            }
        }
        
        protected virtual void Awake()
        {
            // Needs an ExtraControlsSettings on this object or one of its parents; without one,
            // the following lines have nothing to read from.
            _viewModel = GetComponentInParent<ExtraControlsSettings>();
            _screenInputHandler = _viewModel.ScreenInputHandler;
            _settingConfigurationViewModel.SetInputHandler(_screenInputHandler);
            _keyboardMode = _viewModel.KeyboardMode;
            RefreshVisibility();
        }

        protected void RefreshVisibility()
        {
            gameObject.SetActive(ShouldShowOption());
        }

        public virtual bool ShouldShowOption()
        {
            return true;
        }
        
        protected ControllerType GetControllerType()
        {
            // Keyboard mode selects Mouse maps rather than Keyboard maps.
            return _keyboardMode ? ControllerType.Mouse : ControllerType.Joystick;
        }
    }
}
