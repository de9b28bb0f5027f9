/*
 * Shows a banner for a fixed time. Show wraps the title key and the optional time attack data in a
 * Data and opens the screen with the caller's callback as its OnClosedAction. SetData copies the
 * title into the view, passes the time attack data to the child result view model, and shows that
 * row only when the data is non-null. While the banner is open, the in-game message audio
 * parameter is held at 1, and a scheduled HideScreen ends it.
 */
using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Timed qualified banner: shows its title (a localisation key) and, in time attack, the player's result row,
    /// then hides itself after _messageTime seconds and runs the caller's onClosed. The winner banner is one too.
    /// </summary>
    public class QualifiedScreenViewModel : ScreenViewModel
    {
        #region Serialized Fields
        /// <summary>
        /// Number of seconds before the banner hides itself; it is read once, in OnOpened.
        /// </summary>
        [SerializeField] private float _messageTime = 3.5f;
        [SerializeField] private TimeAttackResultViewModel _timeAttackResultViewModel;
        #endregion

        #region Static Methods
        public static void Show(string titleId, Action onClosed, object timeAttackData = null)
        {
            UIManager.Instance.ShowScreen<QualifiedScreenViewModel>(new ScreenMetaData
            {
                Data = new Data
                {
                    TitleId = titleId,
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

        private bool _showTimeAttackResult;
        public bool ShowTimeAttackResult
        {
            get => _showTimeAttackResult;
            set
            {
                _showTimeAttackResult = value;
                // The new value is passed along with the property name.
                RaisePropertyChanged(nameof(ShowTimeAttackResult), _showTimeAttackResult);
            }
        }
        #endregion

        #region ScreenViewModel Methods
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is Data qData)
            {
                TitleId = qData.TitleId;
                // The child view model receives the data even when it is null; whether the row is
                // shown is decided separately.
                _timeAttackResultViewModel.SetData(qData.TimeAttackData);
                ShowTimeAttackResult = qData.TimeAttackData != null;
            }
            else
            {
                // Any other data hides the result row and keeps the previous title.
                ShowTimeAttackResult = false;
            }
        }

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
            // HideScreen runs _messageTime seconds after opening. With the default of 3.5, the
            // banner hides 3.5 seconds in.
            Singleton<CoroutineRunner>.Instance.Invoke(HideScreen, _messageTime);
        }

        protected override void OnClosed()
        {
            // Resets the parameter to 0, undoing the 1 set in OnOpened.
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);
        }
        #endregion

        public class Data
        {
            public string TitleId;

            public object TimeAttackData;
        }
    }
}
