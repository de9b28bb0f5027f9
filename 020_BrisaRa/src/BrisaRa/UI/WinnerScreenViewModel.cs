using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Timed winner banner: shows its title (a localisation key or a team's banner text), whether the show was won
    /// (true) or only the round (false), and in time attack the player's result row; it hides itself after
    /// _winnerMessageTime seconds and runs the caller's onClosed.
    /// </summary>
    public class WinnerScreenViewModel : ScreenViewModel
    {
        #region Serialized Fields
        [SerializeField] private float _winnerMessageTime = 3.5f;
        [SerializeField] private TimeAttackResultViewModel _timeAttackResultViewModel;
        #endregion

        #region Static Methods
        public static void Show(string titleId, bool isEpisodeWin, Action onClosed, object timeAttackData = null)
        {
            UIManager.Instance.ShowScreen<WinnerScreenViewModel>(new ScreenMetaData
            {
                Data = new Data
                {
                    TitleId = titleId,
                    IsEpisodeWin = isEpisodeWin,
                    TimeAttackData = timeAttackData
                },
                OnClosedAction = onClosed
            });
        }
        #endregion

        #region Properties
        private string _titleId;
        public string TitleId
        {
            get => _titleId;
            set
            {
                _titleId = value;
                RaisePropertyChanged(nameof(TitleId));
            }
        }

        private bool _isEpisodeWin;
        public bool IsEpisodeWin
        {
            get => _isEpisodeWin;
            set
            {
                _isEpisodeWin = value;
                RaisePropertyChanged(nameof(IsEpisodeWin), _isEpisodeWin);
            }
        }

        private bool _showTimeAttackResult;
        public bool ShowTimeAttackResult
        {
            get => _showTimeAttackResult;
            set
            {
                _showTimeAttackResult = value;
                RaisePropertyChanged(nameof(ShowTimeAttackResult), _showTimeAttackResult);
            }
        }
        #endregion

        #region ScreenViewModel Methods
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is Data wData)
            {
                TitleId = wData.TitleId;
                IsEpisodeWin = wData.IsEpisodeWin;
                _timeAttackResultViewModel.SetData(wData.TimeAttackData);
                ShowTimeAttackResult = wData.TimeAttackData != null;
            }
            else
            {
                ShowTimeAttackResult = false;
            }
        }

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
            Singleton<CoroutineRunner>.Instance.Invoke(HideScreen, _winnerMessageTime);
        }

        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);
        }
        #endregion

        public class Data
        {
            public string TitleId;

            public bool IsEpisodeWin;

            public object TimeAttackData;
        }
    }
}
