/*
 * Controls the notification pip on the store menu tab. After login it compares a saved target time
 * with the current server time and shows the pip once that time has passed. Later
 * NewStoreContentAvailable events change the pip, but only while the player-target setting that
 * enables it was on at the last check.
 */
using System;
using System.Globalization;
using BrisaRa.CatapultServices;
using FG.Common;
using Events;

namespace BrisaRa
{
    public class SymphonyStoreMenuTabViewModel : MenuTabViewModel
    {
        /// <summary>
        /// Set only in CheckForNewStoreContent, so it stays false until a login finds the saved
        /// key. Until then ShowNewContentPip ignores events.
        /// </summary>
        private bool _storeNotificationPipEnabledCms;

        public const string NewStoreContentTargetDateTimeKey = "NewStoreContentTargetDateTime";

        public void Awake()
        {
            Broadcaster.Instance.Register<NewStoreContentAvailable>(ShowNewContentPip);
            Broadcaster.Instance.Register<LoginSuccessfulEvent>(CheckForNewStoreContent);
        }

        private void CheckForNewStoreContent(LoginSuccessfulEvent e)
        {
            if (PlayerPrefsWrapper.HasKey(NewStoreContentTargetDateTimeKey))
            {
                // The saved value must be in the round-trip "O" format, because ParseExact below
                // uses that format.
                string newStoreContentTargetDateTime = PlayerPrefsWrapper.GetString(NewStoreContentTargetDateTimeKey, "");

                _storeNotificationPipEnabledCms = PlayerTargetSettings.StoreRefreshNotificationPipEnabled;

                if (_storeNotificationPipEnabledCms)
                {
                    DateTime targetTime =
                        DateTime.ParseExact(newStoreContentTargetDateTime, "O", CultureInfo.InvariantCulture);

                    DateTime currentServerTime = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();

                    // The pip turns on only when server time is strictly later than the target. An
                    // earlier time leaves ShowPip as it was.
                    if (DateTime.Compare(currentServerTime, targetTime) > 0)
                    {
                        ShowPip = true;
                    }
                }
                else
                {
                    // When the setting is off, any pip already shown is cleared.
                    ShowPip = false;
                }
            }
        }

        void ShowNewContentPip(NewStoreContentAvailable evt)
        {
            if (_storeNotificationPipEnabledCms)
            {
                ShowPip = evt.ContentAvailable;
            }
        }

        /// <summary>
        /// Both handlers registered in Awake are removed here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Broadcaster.Instance.Deregister<NewStoreContentAvailable>(ShowNewContentPip);
            Broadcaster.Instance.Deregister<LoginSuccessfulEvent>(CheckForNewStoreContent);
        }
    }
}
