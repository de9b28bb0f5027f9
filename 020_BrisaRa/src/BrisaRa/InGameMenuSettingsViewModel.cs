/*
 * Shows one settings panel inside a popup screen. SetData takes an InGameMenuSettingsData, maps
 * its SettingsOption to one of the serialized option panels, activates that panel and remembers
 * it, so later focus gains are passed on to it. Outside code can close the keyboard and joystick
 * rebinding popups through ClosePopups. Leaving the sub-menu plays the cancel sound and then hides
 * the screen. Until SetData has picked a panel, OnGainFocus only runs the base behaviour.
 */
using UnityEngine;

namespace BrisaRa
{
    public class InGameMenuSettingsViewModel : BrisaRa.UI.Core.ScreenViewModel
    {
        [SerializeField] private OptionsViewModel _audioSettings = default(OptionsViewModel);
        [SerializeField] private FallGuysControlRebinding _keyboardControlRebinding = null;
        [SerializeField] private OptionsViewModel _keyboardControlsSettings = default(OptionsViewModel);
        [SerializeField] private FallGuysControlRebinding _joystickControlRebinding = null;
        [SerializeField] private OptionsViewModel _joystickControlsSettings = default(OptionsViewModel);
        [SerializeField] private OptionsViewModel _touchControlSettings = default(OptionsViewModel);
        [SerializeField] private OptionsViewModel _serverSettings = default(OptionsViewModel);

        /// <summary>
        /// Panel picked by the last valid SetData call. It stays null before then, and OnGainFocus
        /// skips forwarding while it is null.
        /// </summary>
        private OptionsViewModel settingsObject = default(OptionsViewModel);
        private Rewired.Player RewiredPlayer => Rewired.ReInput.players.GetPlayer(0);
        // --- MVVM.ViewModel overrides --- //

        public override void SetData(object data)
        {
            // Any other payload, including null, is logged and ignored, and the panel picked
            // earlier stays in place.
            if (!(data is InGameMenuSettingsData castedData))
            {
                Debug.LogError($"[{GetType()}.{nameof(SetData)}] ERROR. Data is not {nameof(InGameMenuSettingsData)} as expected");
                return;
            }

            settingsObject = GetSettingsObject(castedData.SettingsOption);
            settingsObject.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each listed SettingsScreens value maps to its own serialized panel. Any value without a
        /// case, Server excepted, returns null.
        /// </summary>
        private OptionsViewModel GetSettingsObject(SettingsScreens option)
        {
            switch (option)
            {
                case SettingsScreens.Audio:
                    return _audioSettings;
                case SettingsScreens.Keyboard:
                    return _keyboardControlsSettings;
                case SettingsScreens.Controller:
                    return _joystickControlsSettings;
                case SettingsScreens.Touch:
                    return _touchControlSettings;
                case SettingsScreens.Server:
                    return _serverSettings;
                default:
                    return null;
            }
        }

        public void OnExitSubMenu()
        {
            CloseScreen();
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            settingsObject?.OnGainFocus();
        }

        /// <summary>
        /// Both rebinding references are optional, so only the assigned ones are asked to close
        /// their popups. InGameMenuViewModel.ToggleOpen calls this before hiding the settings
        /// screen.
        /// </summary>
        public void ClosePopups()
        {
            if (this._keyboardControlRebinding != null)
            {
                _keyboardControlRebinding.ClosePopups();
            }

            if (this._joystickControlRebinding != null)
            {
                _joystickControlRebinding.ClosePopups();
            }
        }

        private void CloseScreen()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);
            HideScreen();
        }
    }
}
