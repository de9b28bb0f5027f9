/*
 * Squad-qualified banner screen. Show passes the score and a close callback through the UI
 * manager, and SetData turns the score into a localised banner string. Opening raises the in-game
 * message audio parameter and schedules the screen to hide itself, and closing resets the
 * parameter to zero.
 */
using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class QualifiedSquadScreenViewModel : ScreenViewModel
    {
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings _localisedStrings;

        public class Data
        {
            public int Score { get; set; }
        }

        public static void Show(int score, Action onClosed)
        {
            UIManager.Instance.ShowScreen<QualifiedSquadScreenViewModel>(new ScreenMetaData
            {
                Data = new Data
                {
                    Score = score
                },
                OnClosedAction = onClosed
            });
        }

        public string Score { get; private set; }

        public override void SetData(object data)
        {
            base.SetData(data);

            // Data of any other type, or null, leaves Score at its previous value.
            var qualifiedData = data as Data;

            if (qualifiedData != null)
            {
                Score = _localisedStrings.GetString("squads_qualified_for_now_banner_points", qualifiedData.Score);
            }
        }

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
            // HideScreen runs on the coroutine runner after _qualifiedMessageTime seconds, which
            // is 3.5 by default.
            Singleton<CoroutineRunner>.Instance.Invoke(HideScreen, _qualifiedMessageTime);
        }

        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);
        }

        [SerializeField]
        private float _qualifiedMessageTime = 3.5f;
    }
}
