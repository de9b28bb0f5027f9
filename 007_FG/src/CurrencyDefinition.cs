/*
 * A currency item definition in the "currencies" group. It cannot be equipped, so TryEquipItem
 * returns false without touching the selections.
 */
using FG.Common;
using UnityEngine;

[CreateAssetMenu(fileName = "Currency", menuName = "Fall Guys/Definitions/Currency")]
public class CurrencyDefinition : ItemDefinitionSO, IItemDefinition
{
    public override string CMSGroupID => "currencies";

    public override bool IsEquippable => false;

    public override ItemType ItemType => ItemType.Currency;

    public override bool TryEquipItem(CustomisationSelections selections) => false;
}
