/*
 * Tied-squad banner screen. Show opens it with a close callback, and opening raises the in-game
 * message audio parameter and schedules HideScreen after _tiedMessageTime seconds, 3.5 by default.
 * Closing sets the parameter back to zero.
 */
using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class TiedSquadScreenViewModel : ScreenViewModel
    {
        public static void Show(Action onClosed)
        {
            UIManager.Instance.ShowScreen<TiedSquadScreenViewModel>(new ScreenMetaData
                {
                    OnClosedAction = onClosed
                }
            );
        }

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
            Singleton<CoroutineRunner>.Instance.Invoke(HideScreen, _tiedMessageTime);
        }

        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);
        }

        [SerializeField]
        private float _tiedMessageTime = 3.5f;
    }
}
