/*
 * Shows a brief squad-eliminated message that fades in and out and dismisses itself. OnOpened
 * raises the in-game message audio parameter and schedules HideScreen on the shared coroutine
 * runner after _messageDuration seconds, and OnClosed resets that parameter to 0.
 */
using System;

using UnityEngine;

using BrisaRa.UI.Core;

using MIVAREX.Utility;

namespace BrisaRa
{
    public class EliminatedSquadScreenViewModel : ScreenViewModel
    {
        #region Serialized Fields
        [SerializeField]
        private float _messageDuration = 2.5f;
        #endregion

        #region Static Methods
        public static void Show(Action onClosed)
        {
            UIManager.Instance.ShowScreen<EliminatedSquadScreenViewModel>(new ScreenMetaData
            {
                Transition = ScreenTransitionType.FadeInAndOut,
                OnClosedAction = onClosed
            });
        }

        #endregion

        /// <summary>
        /// Removes the screen at once through UIManager instead of waiting for the scheduled
        /// HideScreen, which this method does not cancel.
        /// </summary>
        public void Hide()
        {
            UIManager.Instance.HideScreenImmediate(this);
        }

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
            MIVAREXMonoBehaviour runner = Singleton<CoroutineRunner>.Instance;
            runner.Invoke(HideScreen, this._messageDuration);
        }

        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);
        }


    }
}
