/*
 * Runs the controls settings screen in keyboard or joystick mode, chosen by `_keyboardMode`. While
 * enabled it listens for controller connect and disconnect. In joystick mode it shows a warning
 * popup when player 0 has no joystick and hides it when one connects; closing the popup broadcasts
 * `CancelRebindEvent`. Gaining focus publishes navigation prompts and switches the Rewired map
 * state, which losing focus restores. `ResetToDefaults` resets every option and the rebinding,
 * except in joystick mode with no controller connected.
 */
using Events;
using Rewired;
using System.Collections.Generic;
using FG.Common;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using UnityEngine;

namespace BrisaRa
{
    public class ExtraControlsSettings : OptionsViewModel
    {
        [SerializeField] private bool _keyboardMode;
        [SerializeField] private SettingsInputHandler _screenInputHandler;
        [SerializeField] private FallGuysControlRebinding _controlRebinding;
        /// <summary>
        /// Always Rewired player 0, looked up again on each access.
        /// </summary>
        private Rewired.Player RewiredPlayer { get { return ReInput.players.GetPlayer(0); } }
        /// <summary>
        /// Holds the no-joystick popup this screen opened, so it is opened at most once and can be
        /// hidden when a joystick connects.
        /// </summary>
        private ScreenViewModel _noJoyStickPopUp;
        
        
        public SettingsInputHandler ScreenInputHandler { get { return _screenInputHandler; } }
        
        public bool KeyboardMode { get { return _keyboardMode; } }

        private void OnEnable()
        {
            ReInput.ControllerConnectedEvent += OnControllerChanged;
            ReInput.ControllerDisconnectedEvent += OnControllerChanged;
            CatapultAnalytics.NavigationEvent.TrackEvent(_keyboardMode ? "settings/keyboard-settings" : "settings/joystick-settings");
            HandleNoJoystickPopup();
        }

        private void OnDisable()
        {
            // Changed options are tracked as the screen is disabled, before the controller events
            // are unsubscribed.
            TrackChangedOptions();
            ReInput.ControllerConnectedEvent -= OnControllerChanged;
            ReInput.ControllerDisconnectedEvent -= OnControllerChanged;
        }

        private void OnControllerChanged(ControllerStatusChangedEventArgs args)
        {
            // Prompts are refreshed only when this screen is on top, so prompts belonging to a
            // screen above it are not replaced.
            if (IsViewOnTop)
                UpdateNavigationPrompts();
            
            HandleNoJoystickPopup();
        }
        
        private void HandleNoJoystickPopup()
        {
            if (_keyboardMode)
                return;
            
            // With a joystick present, this screen's popup is hidden. If it has none, whatever
            // popup is active is given focus again.
            if (RewiredPlayer.controllers.joystickCount > 0)
            {
                if(_noJoyStickPopUp != null)
                    _noJoyStickPopUp.HideScreen();
                else if(MIVAREX.Utility.Singleton<PopupManager>.Instance.ActivePopup != null)
                    MIVAREX.Utility.Singleton<PopupManager>.Instance.ActivePopup.OnGainFocus();
            }
            else
            {
                if (_noJoyStickPopUp == null)
                {
                    var modalMessage = "controls_no_joystick_title";
                    var modalMessageDesc = "controls_no_joystick_desc";

                    // `Show` returning true is taken to mean the popup was shown, and only then is
                    // the active popup stored as this screen's own.
                    if (MIVAREX.Utility.Singleton<PopupManager>.Instance.Show(PopupInteractionType.Warning,
                            new ModalMessageData()
                            {
                                Title = modalMessage,
                                Message = modalMessageDesc,
                                ModalType = UIModalMessage.ModalType.MT_OK,
                                OnCloseButtonPressed = value =>
                                {
                                    Broadcaster.Instance.Broadcast(new CancelRebindEvent());
                                }
                            }, null))
                    {
                        _noJoyStickPopUp = MIVAREX.Utility.Singleton<PopupManager>.Instance.ActivePopup;
                    }
                }
            }
        }

        public override void ResetToDefaults()
        {
            try
            {
                if (_keyboardMode)
                {
                    // Keyboard mode loads the default mouse maps and then still resets the options
                    // and rebinding below.
                    RewiredPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
                }
                else if (!RewiredManager.IsUsingDualSenseCustomController() && RewiredPlayer.controllers.joystickCount == 0)
                {
                    // cannot reset to default if no controller is connected. 
                    return;
                }

                foreach (OptionViewModel option in _options)
                {
                    option.ResetToDefaults();
                }

                _controlRebinding.ResetToDefaults();
            }
            catch (System.NullReferenceException e)
            {
                // Logs which link of `RewiredPlayer.controllers.maps` is null and then the
                // exception message; the reset is not retried.
                if(RewiredPlayer == null)
                    Debug.Log("ExtraControlsSettings.ResetToDefaults RewiredPlayer is null");
                else if ( RewiredPlayer.controllers == null)
                    Debug.Log("ExtraControlsSettings.ResetToDefaults RewiredPlayer.controllers is null");
                else if (RewiredPlayer.controllers.maps == null)
                    Debug.Log("ExtraControlsSettings.ResetToDefaults RewiredPlayer.controllers.maps is null");
                      
                Debug.LogError(e.Message);
            }
        }
        
        private void UpdateNavigationPrompts()
        {
            // The full rebinding prompts appear when any controller is usable or in keyboard mode.
            // Back then runs the unassigned-action check instead of a plain cancel.
            if((RewiredPlayer.controllers.joystickCount > 0 || RewiredManager.IsUsingDualSenseCustomController()) || _keyboardMode)
            {
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged
                (new Dictionary<NavPrompt, System.Action>
                {
                    {NavPrompt.Select, null},
                    { NavPrompt.Bind, _screenInputHandler.OnSelect },
                    { NavPrompt.Reset, ResetToDefaults},
                    { NavPrompt.Back, _controlRebinding.CheckUnassignedActions },
                    { NavPrompt.TouchBack, _controlRebinding.CheckUnassignedActions },
                }));
            }
            else 
            {
                // With no controller only back prompts are offered, so Bind and Reset are
                // unavailable.
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged
                (new Dictionary<NavPrompt, System.Action> 
                {
                    {NavPrompt.Back, _screenInputHandler.OnCancel},
                    { NavPrompt.TouchBack, _screenInputHandler.OnCancel },
                }));
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            UpdateNavigationPrompts();
            // This map change is undone by `RestorePreviousMapState(0)` in `OnLoseFocus`.
            MIVAREX.Utility.Singleton<RewiredManager>.Instance.SetActiveMap(1, 0);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            MIVAREX.Utility.Singleton<RewiredManager>.Instance.RestorePreviousMapState(0);
        }
    }
    
    /// <summary>
    /// An event with no data, broadcast when the no-joystick popup is closed.
    /// </summary>
    public class CancelRebindEvent : Events.IEvent {}
}
