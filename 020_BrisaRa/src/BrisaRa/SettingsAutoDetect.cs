/*
 * Component holding the player profile, an ordered list of graphics presets, and a constant set to
 * the High graphics preset. It contains no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using Rennelor.Tools.Utils;
using DeviceIO;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class SettingsAutoDetect : MonoBehaviour
    {
        private const GraphicsSettings.GraphicPresets HighestAutoPreset = GraphicsSettings.GraphicPresets.High;
        
        [SerializeField] private PlayerProfile _playerProfile;
        [SerializeField] private List<GraphicsSettingsPreset> _orderedGraphicsPresets;
    }
}
