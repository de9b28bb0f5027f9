/*
 * Serializable record that ties a FruitBowl sub-round to a localised alert string ID, a flag for
 * showing a UI countdown, and an optional alert duration override.
 */
using Cinemachine.Utility;
using FG.Common.CMS;
using MIVAREX.Utility;
using Rennelor.Tools;
using Rennelor.Tools.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Levels.FruitBowl
{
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
