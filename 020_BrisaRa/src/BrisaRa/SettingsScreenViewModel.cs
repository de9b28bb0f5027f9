/*
 * Runs the settings screen. One SwitchableView holds the button list and each settings sub-screen.
 * While the screen is enabled, the top bar passed in through SettingsData is hidden and live-event
 * updates are paused, and the view always opens on the button list. Focus changes are forwarded to
 * a SwitchableViewFocusHandler, which passes them on to the currently shown sub-view.
 */
using FG.Common.UI;
using BrisaRa.LiveEvents;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Screen data that carries the top-bar object, which this screen hides while it is enabled.
    /// </summary>
    public struct SettingsData
    {
        public GameObject TopBar;

        public SettingsData(GameObject topBar)
        {
            TopBar = topBar;
        }
    }

    public class SettingsScreenViewModel : FocusableViewModel
    {
        [SerializeField] private SwitchableView _switchableView;
        [SerializeField] private SwitchableViewFocusHandler _focusHandler;
        [SerializeField] private GameObject _subScreenContainer;
        [SerializeField] private GameObject _achievementsButton;

        GameObject _topBar;
        MeshRenderer _backgroundImage;

        public override void SetData(object data)
        {
            base.SetData(data);

            // A data object of another type is logged, but the cast below still runs.
            if (!(data is SettingsData))
                Debug.LogWarning("Data was not SettingsData");

            var actualData = (SettingsData)data;
            _topBar = actualData.TopBar;
        }

        void OnEnable()
        {
            Singleton<LiveEventsManager>.Instance?.SetShouldUpdate(false);
            if (_topBar != null)
            {
                _topBar.SetActive(false);
            }

            // The screen always opens on the button list, whichever sub-screen was open last time.
            OpenSettingsOption(SettingsScreens.SelectButtons);
        }

        public void OnDisable()
        {
            Singleton<LiveEventsManager>.Instance?.SetShouldUpdate(true);
            if (_topBar != null)
            {
                _topBar.SetActive(true);
            }

            // Any button action still waiting for a toggle tween is cancelled, so it cannot run
            // after the screen is gone.
            ExecuteActionAfterToggleTween.CancelAction();
        }

        public void OpenSettingsOption(SettingsScreens option)
        {
            // The sub-screen container is active for every option except SelectButtons.
            _subScreenContainer.SetActive(option != SettingsScreens.SelectButtons);
            // The enum value is used as a view index, so the order of SettingsScreens must match
            // the order of the SwitchableView's views.
            _switchableView.SetView((int)option);
        }

        public void ExitSubMenu()
        {
            OpenSettingsOption(SettingsScreens.SelectButtons);
        }


        public override void OnGainFocus()
        {
            base.OnGainFocus();
            _focusHandler.OnParentViewGainedFocus();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _focusHandler.OnParentViewLostFocus();
        }
    }
}
