/*
 * View model for a pre-initialisation loading screen that exposes a title, info text, a progress
 * bar value and label, and two visibility flags for binding. Each setter stores the new value and
 * raises a change notification named after the property, so bound views refresh. The string and
 * bool setters skip both steps when the value is unchanged. The serialized fields hold
 * inspector-editable settings and message strings next to the bound state.
 */
using FG.Common.CMS;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public class PreInitLoadingScreenViewModel : ScreenViewModel
    {
        /// <summary>
        /// The literal name passed here has to match the property name, or listeners matching on
        /// the name will not see the change.
        /// </summary>
        public string TitleText
        {
            get => _titleText;
            set
            {
                if (_titleText == value) return;
                _titleText = value;
                RaisePropertyChanged("TitleText");
            }
        }

        public string MoreInfoText
        {
            get => _moreInfoText;
            set
            {
                if (_moreInfoText == value) return;
                _moreInfoText = value;
                RaisePropertyChanged("MoreInfoText");
            }
        }

        public string ProgressBarPercentageText
        {
            get => _progressBarPercentageText;
            set
            {
                if (_progressBarPercentageText == value) return;
                _progressBarPercentageText = value;
                RaisePropertyChanged("ProgressBarPercentageText");
            }
        }

        /// <summary>
        /// Unlike the other setters this one has no equality check, so every assignment raises a
        /// notification, even when the value is the same.
        /// </summary>
        public float ProgressBarPercentage
        {
            get => _progressBarPercentage;
            set
            {
                _progressBarPercentage = value;
                RaisePropertyChanged("ProgressBarPercentage");
            }
        }

        public bool ShowProgressBarSlider
        {
            get => _showProgressBarSlider;
            set
            {
                if (_showProgressBarSlider == value) return;
                _showProgressBarSlider = value;
                RaisePropertyChanged("ShowProgressBarSlider");
            }
        }

        public bool ShowLoadingSpinnerArea
        {
            get => _showLoadingSpinnerArea;
            set
            {
                if (_showLoadingSpinnerArea == value) return;
                _showLoadingSpinnerArea = value;
                RaisePropertyChanged("ShowLoadingSpinnerArea");
            }
        }

        [SerializeField]
        private float _fadeDuration = 0.25f;

        [SerializeField]
        private string _downloadingMessage = "Downloading Content... Please wait.";

        [SerializeField]
        private string _doneMessage = "Download Complete!";

        [SerializeField]
        private string _failedMessage = "Download failed! Please check your connection.";

        /// <summary>
        /// Backing fields for the bound properties; write them through the properties, since
        /// assigning a field directly raises no change notification.
        /// </summary>
        private string _titleText;

        private string _moreInfoText;

        private string _progressBarPercentageText;

        private float _progressBarPercentage;

        private bool _showProgressBarSlider;

        private bool _showLoadingSpinnerArea;
    }
}
