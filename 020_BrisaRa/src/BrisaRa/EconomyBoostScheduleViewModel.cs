/*
 * Turns an economy boost schedule into bindable flags and texts for four rewards: kudos, fame,
 * crowns and crown shards. A schedule arrives in one of two ways: a caller passes it through
 * SetData or SetBoostData, or UpdateBoostData asks the CMS data for the boost matching the current
 * server time. The two inspector flags decide whether that lookup runs on Start, on OnEnable, on
 * both or never. Awake caches the time service that UpdateBoostData reads. Unity runs Awake before
 * OnEnable and Start, so the service is in place for both.
 */
using System;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using Catapult.Network.Time;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
    public class EconomyBoostScheduleViewModel : ViewModel
    {
        /// <summary>
        /// When true, the server-time lookup repeats every time the object is enabled, not only the
        /// first time.
        /// </summary>
        [SerializeField] bool _updateBoostDataOnEnable = false;
        [SerializeField] bool _updateBoostDataOnStart = false;
        // Should contain a {0} where the number will be added for the actual level.
        [SerializeField] string _textFormat = "x{0}!";
        
        public bool IsBoostActive { get; private set; }
        
        public bool KudosBoostActive { get; private set; }
        public string KudosBoostText { get; private set; }
        
        public bool FameBoostActive { get; private set; }
        public string FameBoostText { get; private set; }

        public bool CrownsBoostActive { get; private set; }
        public string CrownsBoostText { get; private set; }

        public bool CrownShardsBoostActive { get; private set; }
        public string CrownShardsBoostText { get; private set; }

        private CMSEconomyBoostSchedulesSchema _currentBoost;
        
        private ITimeRemoteService _timeService;
        
        private void Awake()
        {
            if (CatapultServices.CatapultServices.Instance != null)
            {
                _timeService = CatapultServices.CatapultServices.Instance.TimeService;
            }
        }

        private void Start()
        {
            if (_updateBoostDataOnStart)
            {
                UpdateBoostData();
            }
        }

        private void OnEnable()
        {
            if (_updateBoostDataOnEnable)
            {
                UpdateBoostData();
            }
        }

        /// <summary>
        /// Reads the server time first, then the CMS schedule. If either the loader or the schedule
        /// data is absent, it blanks texts instead of calling SetBoostData.
        /// </summary>
        void UpdateBoostData()
        {
            DateTime currentTime = _timeService.GetCurrentServerTime();

            if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData?.EconomyBoostSchedulesData == null)
            {
                // With no CMS loader or no schedule data, the kudos, fame and crowns texts are
                // blanked and all bindings are refreshed immediately rather than deferred.
                KudosBoostText = FameBoostText = CrownsBoostText = "";
                RaiseAllPropertiesChanged();
            }
            else
            {
                // The schedule found for the current time goes through SetBoostData, which treats
                // null as no boost.
                var data = CMSLoader.Instance.CMSData.EconomyBoostSchedulesData.FindBoostForDate(currentTime);
                SetBoostData(data);
            }
        }

        
        /// <summary>
        /// Any payload that is not a boost schedule, null included, clears every boost flag and
        /// text.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is CMSEconomyBoostSchedulesSchema boostData)
            {
                SetBoostData(boostData);            
            }
            else
            {
                SetBoostData(null);
            }
        }

        public void SetBoostData(CMSEconomyBoostSchedulesSchema boostData)
        {
            _currentBoost = boostData;
            // True whenever a schedule is present, even if none of its multipliers is above 1.
            IsBoostActive = boostData != null;
            
            if (boostData == null)
            {
                KudosBoostActive = false;
                KudosBoostText = "";
                FameBoostActive = false;
                FameBoostText = "";
                CrownsBoostActive = false;
                CrownsBoostText = "";
                CrownShardsBoostActive = false;
                CrownShardsBoostText = "";
            }
            else
            {
                // A multiplier counts only when it is above 1. With the default format, KudosBoost
                // 2 makes the kudos boost active with the text "x2!", while 1 leaves it inactive
                // with an empty string.
                KudosBoostActive = boostData.KudosBoost > 1;
                // string.Format throws FormatException if _textFormat contains an index above {0},
                // since only one argument is passed.
                KudosBoostText = KudosBoostActive ? string.Format(_textFormat, boostData.KudosBoost) : "";
                FameBoostActive = boostData.FameBoost > 1;
                FameBoostText = FameBoostActive ? string.Format(_textFormat, boostData.FameBoost) : "";
                CrownsBoostActive = boostData.CrownsBoost > 1;
                CrownsBoostText = CrownsBoostActive ? string.Format(_textFormat, boostData.CrownsBoost) : "";
                CrownShardsBoostActive = boostData.CrownShardsBoost > 1;
                CrownShardsBoostText = CrownShardsBoostActive ? string.Format(_textFormat, boostData.CrownShardsBoost) : "";
            }
            // Notifies bindings once, after IsBoostActive and all eight reward properties have
            // been set.
            RaiseAllPropertiesChangedDeferred();
        }
    }
}
