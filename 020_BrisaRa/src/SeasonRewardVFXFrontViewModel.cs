/*
 * View model for the front layer of a season reward effect, choosing soft-spot and star settings
 * from a list of presets indexed by rarity. SetupVFX clamps rarity to the last preset and copies
 * its four values into properties that each raise a property-changed notification on assignment.
 * ShowSoftSpots starts true here, but a preset's flag defaults to false, so a preset left unticked
 * hides the soft spots.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using UnityEngine;
using static UnityEngine.ParticleSystem;

public class SeasonRewardVFXFrontViewModel : ViewModel
{
    [Serializable]
    public class VFXFrontSetup
    {
        [Header("Soft Spots")]
        public MinMaxGradient SoftSpotsStartingColor;
        /// <summary>
        /// No initializer, so new presets default to false.
        /// </summary>
        public bool ShowSoftSpots;

        [Header("Stars")]
        public MinMaxGradient StarsStartingColour;
        public MinMaxCurve StarsEmissionRateOverTime;
    }

    /// <summary>
    /// Indexed directly by rarity; any rarity beyond the end uses the last preset.
    /// </summary>
    [SerializeField]
    private List<VFXFrontSetup> _setups;

    #region Uninitialized Fields

    private MinMaxGradient _softSpotsStartingColor;

    private MinMaxGradient _starsStartingColour;

    private MinMaxCurve _starsEmissionRateOverTime;

    #endregion

    #region Properties

    public MinMaxGradient SoftSpotsStartingColor
    {
        get => _softSpotsStartingColor;
        set
        {
            _softSpotsStartingColor = value;
            RaisePropertyChanged(nameof(SoftSpotsStartingColor), _softSpotsStartingColor);
        }
    }

    private bool _showSoftSpots = true;
    public bool ShowSoftSpots
    {
        get => _showSoftSpots;
        set
        {
            _showSoftSpots = value;
            RaisePropertyChanged(nameof(ShowSoftSpots), _showSoftSpots);
        }
    }

    public MinMaxGradient StarsStartingColour
    {
        get => _starsStartingColour;
        set
        {
            _starsStartingColour = value;
            RaisePropertyChanged(nameof(StarsStartingColour), _starsStartingColour);
        }
    }

    public MinMaxCurve StarsEmissionRateOverTime
    {
        get => _starsEmissionRateOverTime;
        set
        {
            _starsEmissionRateOverTime = value;
            RaisePropertyChanged(nameof(StarsEmissionRateOverTime), _starsEmissionRateOverTime);
        }
    }

    #endregion

    #region Methods

    public void SetupVFX(int rarity)
    {
        // A negative rarity or an empty or missing list returns and leaves the current values in
        // place.
        if( rarity < 0 || _setups == null || _setups.Count == 0 )
            return;

        // Example: with 4 presets, rarity 10 becomes 3.
        if( rarity >= _setups.Count )
        {
            rarity = _setups.Count - 1;
        }

        VFXFrontSetup targetSetup = _setups[rarity];

        // Four assignments follow, so each successful call raises four notifications.
        SoftSpotsStartingColor = targetSetup.SoftSpotsStartingColor;
        StarsStartingColour = targetSetup.StarsStartingColour;
        ShowSoftSpots = targetSetup.ShowSoftSpots;
        StarsEmissionRateOverTime = targetSetup.StarsEmissionRateOverTime;
    }

    #endregion
}
