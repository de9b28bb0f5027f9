/*
 * Hosts the emote wheel as a screen. SetData passes CustomiserEmoteWheelData to the wheel view
 * model and keeps its input handler. Gaining focus publishes Back/TouchBack prompts and activates
 * the Customiser and Default input map categories. Losing focus raises an empty prompt change,
 * restores the previous map state and makes the input handler simulate held navigation. The screen
 * hides when an emote spinner selection event arrives, when OnEmote forwards a direction, or when
 * Back closes it. SetData with matching data must run before focus is lost, because OnLoseFocus
 * uses _inputHandler.
 */
using MIVAREX.Utility;
using Events;
using Rennelor.Logging;
using System.Collections.Generic;
using BrisaRa.UI.Core;
using UnityEngine;

namespace BrisaRa.Customiser
{
    public class CustomiserEmoteWheelScreenViewModel : ScreenViewModel
    {
        [SerializeField]
        private CustomiserEmoteWheelViewModel _customiserEmoteWheelViewModel;

        /// <summary>
        /// Handle returned by Register in Awake, kept so OnDestroy deregisters exactly this
        /// listener.
        /// </summary>
        EventSystem.Handle _emoteSpinnerOptionSelected;

        private CharacterCustomiserInputHandler _inputHandler;
        protected override void Awake()
        {
            base.Awake();

            // Registered once per lifetime rather than on focus, so a spinner selection hides the
            // screen until OnDestroy deregisters it.
            _emoteSpinnerOptionSelected = Broadcaster.Instance.Register<OnEmoteSpinnerOptionSelected>(OnEmoteSelected);
        }

        private void OnEmoteSelected(OnEmoteSpinnerOptionSelected obj)
        {
            HideScreen();
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            UpdateNavPrompts();

            HashSet<int> mapsToAdd = new HashSet<int>
            {
                RewiredConsts.Category.Customiser,
                RewiredConsts.Category.Default
            };

            // Sets the active maps to these two categories for all players; OnLoseFocus calls
            // RestorePreviousMapState to return to the earlier maps.
            Singleton<RewiredManager>.Instance.SetActiveMaps(mapsToAdd, 0 /*all players*/, false);

        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            // Raises NavPromptChanged with no action map, replacing the Back/TouchBack set
            // published on focus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());

            Singleton<RewiredManager>.Instance.RestorePreviousMapState(0 /*all players*/, false);

            _inputHandler.SimulateHoldNavigationInput();
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // On any other data type only an error is logged, so the wheel and _inputHandler keep
            // their earlier values.
            if (data is CustomiserEmoteWheelData customiserEmoteWheelData)
            {
                _customiserEmoteWheelViewModel.SetData(customiserEmoteWheelData);
                _inputHandler = customiserEmoteWheelData.InputHandler;
            }
            else
            {
                MTLog.Debug.LogError(Rennelor.Logging.Category.Customiser, "Data was not CustomiserEmoteWheelData");
            }
        }
        /// <summary>
        /// Forwards the D-pad direction to the wheel and then hides, so one emote closes the
        /// screen.
        /// </summary>
        void OnEmote(DPadIconDirection direction)
        {
            _customiserEmoteWheelViewModel.OnEmote(direction);

            HideScreen();
        }


        private void UpdateNavPrompts()
        {

            // Back and TouchBack share CloseEmoteWheel, so controller and touch exits behave the
            // same.
            Dictionary<NavPrompt, global::System.Action> navActions = new Dictionary<NavPrompt, global::System.Action>
            {
                {NavPrompt.Back, CloseEmoteWheel },
                {NavPrompt.TouchBack, CloseEmoteWheel },
            };

            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(navActions));

        }

        public void CloseEmoteWheel()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.MainMenuMidBack, Vector3.zero);
            HideScreen();
        }

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_emoteSpinnerOptionSelected);
            base.OnDestroy();
        }
    }
    /// <summary>
    /// Passed boxed through SetData(object) and matched by pattern there.
    /// </summary>
    public struct CustomiserEmoteWheelData
    {
        public CustomiserEmotesSection CustomiserEmotesSection;
        public EmotesOption SelectedEmote;
        public CharacterCustomiserInputHandler InputHandler;

        public CustomiserEmoteWheelData(CustomiserEmotesSection customiserEmotesSection, EmotesOption selectedEmote, CharacterCustomiserInputHandler inputHandler)
        {
            this.CustomiserEmotesSection = customiserEmotesSection;
            this.SelectedEmote = selectedEmote;
            this.InputHandler = inputHandler;
        }
    }
}
