/*
 * Round-ended banner. Show opens the screen with a close callback, then sets its title from a
 * localisation key that defaults to round_over. Opening raises the in-game message audio parameter
 * and schedules HideScreen after the configured time, 2.75 seconds by default, and closing sets
 * the parameter back to zero.
 */
using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;

namespace BrisaRa
{
    public class RoundEndedScreenViewModel : ScreenViewModel
    {
        [SerializeField]
        private float _roundEndedMessageTime = 2.75f;

        [SerializeField]
        private TextMeshProUGUI _titleText;

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings _localisedStrings;

        public static void Show(Action onClosed, string titleText = "round_over")
        {
            var screen = UIManager.Instance.ShowScreen<RoundEndedScreenViewModel>(new ScreenMetaData
                {
                    OnClosedAction = onClosed
                }
            );

            // Runs after ShowScreen returns, so the title is set on the returned instance rather
            // than through SetData.
            screen.SetText(titleText);
        }

        protected override void OnOpened()
        {
            var animator = GetComponent<Animator>();
            // A zero-length update makes the animator evaluate its current state now instead of
            // waiting for the next frame.
            animator.Update(0.0f);

            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
            Singleton<CoroutineRunner>.Instance.Invoke(HideScreen, _roundEndedMessageTime);
        }

        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);
        }

        private void SetText(string textId)
        {
            _titleText.SetText(_localisedStrings.GetString(textId));
        }
    }
}
