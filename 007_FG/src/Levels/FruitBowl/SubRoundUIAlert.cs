using Cinemachine.Utility;
using FG.Common.CMS;
using FG.Common.CMS.Data;
using FG.Common.Localisation;
using FG.Common.ShowFlow;
using MIVAREX.Utility;
using Rennelor.Tools;
using Rennelor.Tools.Utils;
using TMPro;
using UI.Dynamic;
using UnityEngine;
using UnityEngine.UI;
using UIElementConfig = UI.Dynamic.UIElementConfig;

namespace Levels.FruitBowl
{
    /// <summary>
    /// Alert settings for one sub-round. AlertDurationOverride is only meant to apply when
    /// OverrideAlertDuration is set.
    /// </summary>
    [System.Serializable]
    public class SubRoundUIAlert
    {
        public FruitBowlSubRound SubRound;
        public string LocalisedAlertStringID;
        public bool ShowUICountdown;
        public bool OverrideAlertDuration;
        public float AlertDurationOverride;
    }
}
