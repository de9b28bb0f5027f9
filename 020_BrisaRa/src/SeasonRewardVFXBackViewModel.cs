/*
 * View model for the back layer of a season reward effect, driven by a list of presets indexed by
 * rarity. SetupVFX picks a preset, clamping rarity to the last entry, and copies its fields into
 * bindable properties. Every setter stores the value and raises a property-changed notification
 * carrying it, even when the value is the same. Until SetupVFX succeeds, the booleans are true,
 * the outline count is 3, and the curves and gradients hold their default struct values.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using UnityEngine;
using static UnityEngine.ParticleSystem;

public class SeasonRewardVFXBackViewModel : ViewModel
{
    /// <summary>
    /// One inspector-editable preset for each rarity; its position in _setups is the rarity it
    /// serves.
    /// </summary>
    [Serializable]
    public class VFXBackSetup
    {
        [Header("Outer Ray")]
        public bool ShowOuterRays = true;
        public MinMaxCurve OuterRayStartSizeX;
        public MinMaxCurve OuterRayStartSizeY;
        public MinMaxGradient OuterRayStartingColour;

        [Header("Outline")]
        public int OutlineParticleCount = 2;
        public MinMaxGradient OutlineLifetimeColor;

        [Header("RingFlare")]
        public bool ShowRingFlare = true;

    }

    /// <summary>
    /// Indexed directly by rarity; any rarity beyond the end uses the last preset.
    /// </summary>
    [SerializeField] private List<VFXBackSetup> _setups;

    #region Uninitialized Fields

    private MinMaxGradient _outlineLifetimeColor;

    private MinMaxCurve _outerRayStartSizeX;

    private MinMaxCurve _outerRayStartSizeY;

    private MinMaxGradient _outerRayStartingColour;

    #endregion

    #region Properties

    public MinMaxGradient OutlineLifetimeColor
    {
        get => _outlineLifetimeColor;
        set
        {
            _outlineLifetimeColor = value;
            RaisePropertyChanged(nameof(OutlineLifetimeColor), _outlineLifetimeColor);
        }
    }

    /// <summary>
    /// Views see this value until SetupVFX copies a preset's count over it.
    /// </summary>
    private int _outlineParticleCount = 3;
    public int OutlineParticleCount
    {
        get => _outlineParticleCount;
        set
        {
            _outlineParticleCount = value;
            RaisePropertyChanged(nameof(OutlineParticleCount), _outlineParticleCount);
        }
    }

    public MinMaxCurve OuterRayStartSizeX
    {
        get => _outerRayStartSizeX;
        set
        {
            _outerRayStartSizeX = value;
            RaisePropertyChanged(nameof(OuterRayStartSizeX), _outerRayStartSizeX);
        }
    }

    public MinMaxCurve OuterRayStartSizeY
    {
        get => _outerRayStartSizeY;
        set
        {
            _outerRayStartSizeY = value;
            RaisePropertyChanged(nameof(OuterRayStartSizeY), _outerRayStartSizeY);
        }
    }

    public MinMaxGradient OuterRayStartingColour
    {
        get => _outerRayStartingColour;
        set
        {
            _outerRayStartingColour = value;
            RaisePropertyChanged(nameof(OuterRayStartingColour), _outerRayStartingColour);
        }
    }

    private bool _showOuterRays = true;
    public bool ShowOuterRays
    {
        get => _showOuterRays;
        set
        {
            _showOuterRays = value;
            RaisePropertyChanged(nameof(ShowOuterRays), _showOuterRays);
        }
    }

    private bool _showRingFlare = true;
    public bool ShowRingFlare
    {
        get => _showRingFlare;
        set
        {
            _showRingFlare = value;
            RaisePropertyChanged(nameof(ShowRingFlare), _showRingFlare);
        }
    }

    #endregion

    #region Methods

    public void SetupVFX(int rarity)
    {
        // A negative rarity or an empty or missing list returns without touching any property, so
        // the previous values stay bound.
        if( rarity < 0 || _setups == null || _setups.Count == 0 )
            return;

        // Example: with 3 presets, rarity 5 becomes 2 and uses the last preset.
        if( rarity >= _setups.Count )
        {
            rarity = _setups.Count - 1;
        }

        VFXBackSetup targetSetup = _setups[rarity];

        // Seven assignments follow, so each successful call raises seven notifications, one per
        // property.
        OutlineParticleCount = targetSetup.OutlineParticleCount;
        ShowRingFlare = targetSetup.ShowRingFlare;
        ShowOuterRays = targetSetup.ShowOuterRays;
        OutlineLifetimeColor = targetSetup.OutlineLifetimeColor;
        OuterRayStartSizeX = targetSetup.OuterRayStartSizeX;
        OuterRayStartSizeY = targetSetup.OuterRayStartSizeY;
        OuterRayStartingColour = targetSetup.OuterRayStartingColour;
    }

    #endregion

}
