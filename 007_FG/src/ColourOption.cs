/*
 * A ScriptableObject asset for a costume colour scheme. It holds two HDR colours without alpha, a
 * rim colour and rim power, and smoothness and metallic values for each of the two colours.
 * Equipping it stores the asset itself in the selections.
 */
using FG.Common;
using UnityEngine;

[CreateAssetMenu(fileName = "ColourOption", menuName = "Fall Guys/CharacterCustomisation/ColourOption", order = 3)]
public class ColourOption : ItemDefinitionSO
{
    public override string CMSGroupID => "costumes_colour_schemes";

    public override bool IsEquippable => true;

    public override ItemType ItemType => ItemType.Costume;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        // Equipping replaces any earlier colour option with this asset and never fails.
        selections.ColourOption = this;
        return true;
    }

    [ColorUsage(false, true)]
    public Color primaryColour;
    [ColorUsage(false, true)]
    public Color secondaryColour;
    public Color rimColor;
    [Range(0f, 8f)]
    public float rimPower;
    [Range(0f, 1f)]
    public float primarySmoothness = 0.5f;
    [Range(0f, 1f)]
    public float secondarySmoothness = 0.5f;
    [Range(0f, 1f)]
    public float primaryMetallic = 0.5f;
    [Range(0f, 1f)]
    public float secondaryMetallic = 0.5f;
}
