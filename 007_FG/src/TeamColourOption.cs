/*
 * Colour option registered under the "#team_colours" CMS group, adding an HDR costume tint colour
 * with no alpha channel.
 */
using FG.Common;
using UnityEngine;

[CreateAssetMenu(fileName = "TeamColourOption", menuName = "Fall Guys/CharacterCustomisation/TeamColourOption", order = 4)]
public class TeamColourOption : ColourOption
{
    public const string GroupName = "#team_colours";
    public override string CMSGroupID => GroupName;

    [ColorUsage(false, true)]
    public Color costumeTintColour;
}
