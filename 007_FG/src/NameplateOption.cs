/*
 * Nameplate cosmetic in the cosmetics_nameplates CMS group, typed as an interface item; equipping
 * always succeeds by storing this asset as the selection's nameplate.
 */
using FG.Common;
using UnityEngine;

[CreateAssetMenu(fileName = "Nameplate", menuName = "Fall Guys/CharacterCustomisation/NameplateOption", order = 2)]
public class NameplateOption : ItemDefinitionSO
{
    public override string CMSGroupID => "cosmetics_nameplates";
    public override bool IsEquippable => true;
    public override ItemType ItemType => ItemType.Interface;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        selections.NameplateOption = this;
        return true;
    }
}
