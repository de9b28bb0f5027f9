/*
 * Debug HUD that mirrors one CharacterDataTracker. SetDataTracker fills the player name and type
 * once and subscribes to the tracker's events. Each basic-data update then copies its ready-made
 * strings into the text fields, and the stop-tracking event removes both subscriptions.
 */
using FG.Common;
using TMPro;
using UnityEngine;

namespace BrisaRa
{
    public class CharacterDebugDataHUD : MonoBehaviour
    {
        [Header("Player")]
        [SerializeField] private TextMeshProUGUI _playerNameText;
        [SerializeField] private TextMeshProUGUI _playerTypeText;
        [Header("Velocities")]
        [SerializeField] private TextMeshProUGUI _speedText;
        [SerializeField] private TextMeshProUGUI _angularSpeedText;
        [Header("Lod")]
        [SerializeField] private TextMeshProUGUI _lodText;
        [Header("Motor functions")]
        [SerializeField] private TextMeshProUGUI _currentMotorFunctionsStateText;
        [Header("Animation")]
        [SerializeField] private TextMeshProUGUI _currentAnimationStateText;

        private CharacterDataTracker _dataTracker;

        public void SetDataTracker(CharacterDataTracker dataTracker)
        {
            _dataTracker = dataTracker;

            // The ?. operator leaves the text null when the tracker has no static data.
            _playerNameText.text = dataTracker.StaticData?.PlayerName;
            _playerTypeText.text = dataTracker.StaticData?.PlayerType;

            _dataTracker.OnBasicDataUpdated += UpdateTexts;
            _dataTracker.OnStopTrackingData += OnStopTrackingData;
        }

        /// <summary>
        /// The values arrive as strings, so no formatting happens here.
        /// </summary>
        private void UpdateTexts(CharacterDataTracker.CharacterBasicData basicData)
        {
            _speedText.text = basicData.RigidbodySpeed;
            _angularSpeedText.text = basicData.RigidbodyAngularSpeed;
            _currentAnimationStateText.text = basicData.CurrentAnimationClip;
            _currentMotorFunctionsStateText.text = basicData.CurrentMotorFunctions;
            _lodText.text = basicData.LodData;
        }

        private void OnStopTrackingData(CharacterDataTracker dataTracker)
        {
            // Unsubscribes from the stored tracker rather than the argument, so both handlers come
            // off the tracker given to SetDataTracker.
            _dataTracker.OnBasicDataUpdated -= UpdateTexts;
            _dataTracker.OnStopTrackingData -= OnStopTrackingData;
        }
    }
}
