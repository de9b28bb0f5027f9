/*
 * Exposes a bindable flag that copies PlayerTargetSettings.PlayerReportEnabled on each enable and
 * again whenever an OnTargetsUpdatedEvent is broadcast. The subscription is made in Awake and
 * released in OnDestroy.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using Events;

namespace BrisaRa
{
    public class IsPlayerReportEnabled : ViewModel
    {
        /// <summary>
        /// Stays true until the first refresh copies the setting in.
        /// </summary>
        private bool _playerReportEnabled = true;
        public bool PlayerReportEnabled
        {
            get { return _playerReportEnabled; }
            set { _playerReportEnabled = value; RaisePropertyChanged("PlayerReportEnabled"); }
        }

        private EventSystem.Handle? _cmsParsedHandle;

        private void Awake()
        {
            _cmsParsedHandle = Broadcaster.Instance.Register<CatapultServices.OnTargetsUpdatedEvent>(OnTargetsUpdated);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Broadcaster.Instance.Deregister(_cmsParsedHandle);
        }

        private void OnEnable()
        {
            CheckEnabled();
        }

        private void CheckEnabled()
        {
            PlayerReportEnabled = PlayerTargetSettings.PlayerReportEnabled;
        }

        private void OnTargetsUpdated(CatapultServices.OnTargetsUpdatedEvent evt)
        {
            CheckEnabled();
        }
    }
}
