/*
 * A faceplate item definition with HDR eye and face colours, a display name ID, and smoothness and
 * metallic values for eyes and face. Equipping stores this asset as the selected faceplate.
 */
using FG.Common;
using FG.Common.Loadables;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "FaceplateOption", menuName = "Fall Guys/EditorFaceplateOption", order = 1)]
public class FaceplateOption : ItemDefinitionSO
{
    [ColorUsage(false, true)]
    public Color eyesColour = default;
    [ColorUsage(false, true)]
    public Color faceColour = default;
    public string displayNameID = default;

    [Range(0f, 1f)]
    public float eyesSmoothness = 0f;
    [Range(0f, 1f)]
    public float eyesMetallic = 0f;
    [Range(0f, 1f)]
    public float faceSmoothness = 0f;
    [Range(0f, 1f)]
    public float faceMetallic = 0f;

    public override string CMSGroupID => "costumes_faceplates";

    public override bool IsEquippable => true;
    public override ItemType ItemType => ItemType.Costume;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        // Always succeeds and replaces any earlier faceplate in the selections.
        selections.FaceplateOption = this;
        return true;
    }
}
