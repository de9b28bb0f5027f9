/*
 * Exposes a skin pattern option, its texture, and primary and secondary colour sets to UI
 * bindings. UpdateColour copies the six colour, smoothness and metallic values from a ColourOption
 * through the property setters. Each setter stores its value and raises a deferred change
 * notification, while setting the option raises its two notifications immediately.
 */
using BrisaRa;
using Rennelor.Tools.MVVM;
using UnityEngine;

public class SkinPatternOptionViewModel : BaseOptionViewModel<global::SkinPatternOption>
{
    public global::SkinPatternOption SkinPatternOption => OptionData;
    /// <summary>
    /// PatternTexture is null while no option is set.
    /// </summary>
    public Texture PatternTexture => SkinPatternOption != null ? SkinPatternOption.PatternTexture : null;

    private Color _primaryColour;
    public Color PrimaryColour
    {
        get => _primaryColour;
        set 
        {
            _primaryColour = value;
            RaisePropertyChangedDeferred(nameof(PrimaryColour));
        }
    }

    private float _primarySmoothness;
    public float PrimarySmoothness
    {
        get => _primarySmoothness;
        set
        {
            _primarySmoothness = value;
            RaisePropertyChangedDeferred(nameof(PrimarySmoothness));
        }
    }

    private float _primaryMetallic;
    public float PrimaryMetallic
    {
        get => _primaryMetallic;
        set
        {
            _primaryMetallic = value;
            RaisePropertyChangedDeferred(nameof(PrimaryMetallic));
        }
    }

    private Color _secondaryColour;
    public Color SecondaryColour
    {
        get => _secondaryColour;
        set
        {
            _secondaryColour = value;
            RaisePropertiesChangedDeferred(nameof(SecondaryColour));
        }
    }

    private float _secondarySmoothness;
    public float SecondarySmoothness
    {
        get => _secondarySmoothness;
        set
        {
            _secondarySmoothness = value;
            RaisePropertiesChangedDeferred(nameof(SecondarySmoothness));
        }
    }

    private float _secondaryMetallic;
    public float SecondaryMetallic
    {
        get => _secondaryMetallic;
        set
        {
            _secondaryMetallic = value;
            RaisePropertiesChangedDeferred(nameof(SecondaryMetallic));
        }
    }

    protected override void SetOptionImplementation(global::SkinPatternOption optionData)
    {
        RaisePropertyChanged(nameof(SkinPatternOption));
        RaisePropertyChanged(nameof(PatternTexture));
    }

    /// <summary>
    /// A null selection keeps the previous values and raises nothing. Otherwise all six setters
    /// run, even for values that did not change, so six notifications are raised.
    /// </summary>
    public void UpdateColour(ColourOption selected)
    {
        if (selected != null)
        {
            PrimaryColour = selected.primaryColour;
            PrimarySmoothness = selected.primarySmoothness;
            PrimaryMetallic = selected.primaryMetallic;

            SecondaryColour = selected.secondaryColour;
            SecondarySmoothness = selected.secondarySmoothness;
            SecondaryMetallic = selected.secondaryMetallic;
        }
    }
}
