/*
 * Nickname cosmetic in the cosmetics_nicknames CMS group that equips by storing itself in the
 * selection. It sorts by name text, culture-aware and ignoring case.
 */
using System;
using FG.Common;
using UnityEngine;

public class NicknameOption : ItemDefinitionClass, IComparable<NicknameOption>
{
    public override string CMSGroupID => "cosmetics_nicknames";
    public override bool IsEquippable => true;
    public override ItemType ItemType => ItemType.Interface;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        selections.NicknameOption = this;
        return true;
    }

    public int CompareTo(NicknameOption other)
    {
        // If either side lacks a name this returns 1, placing this item after the other.
        if (CMSData?.Name == null || other.CMSData?.Name == null)
        {
            return 1;
        }

        return string.Compare(CMSData.Name.Text, other.CMSData.Name.Text, StringComparison.CurrentCultureIgnoreCase);
    }
}
