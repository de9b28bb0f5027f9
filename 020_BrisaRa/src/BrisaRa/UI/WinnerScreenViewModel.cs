/*
 * Opens the winner banner through the UI manager with a WinnerData payload, then reads that
 * payload back in SetData. The base handles the shared banner data first, and IsEpisodeWin is set
 * afterwards, raising a property change for the views bound to it.
 */
using System;
using BrisaRa.UI.Core;

namespace BrisaRa.UI
{
    /// <summary>
    /// Timed winner banner: the qualified banner's title, result row and timing, and whether the show was won (true)
    /// or only the round (false).
    /// </summary>
    public class WinnerScreenViewModel : QualifiedScreenViewModel
    {
        public static void Show(string titleId, bool isEpisodeWin, Action onClosed, object timeAttackData = null)
        {
            UIManager.Instance.ShowScreen<WinnerScreenViewModel>(new ScreenMetaData
            {
                Data = new WinnerData
                {
                    TitleId = titleId,
                    IsEpisodeWin = isEpisodeWin,
                    TimeAttackData = timeAttackData
                },
                OnClosedAction = onClosed
            });
        }

        private bool _isEpisodeWin;
        public bool IsEpisodeWin
        {
            get => _isEpisodeWin;
            set
            {
                _isEpisodeWin = value;
                // The change is raised on every assignment, even when the value stays the same.
                RaisePropertyChanged(nameof(IsEpisodeWin), _isEpisodeWin);
            }
        }

        public override void SetData(object data)
        {
            base.SetData(data);
            // Data that is not a WinnerData, including null, gives false.
            IsEpisodeWin = data is WinnerData winnerData && winnerData.IsEpisodeWin;
        }

        public class WinnerData : Data
        {
            public bool IsEpisodeWin;
        }
    }
}
